/*
 * Runs enemy units through whole fights in the engine loop. Builder methods assemble helicopters,
 * flak guns and soldier squads from components, and a Probe player records the damage and death
 * reports sent to it. An EnemiesControllerOnScene holds respawn slots that each test fills with a
 * prefab and the live object. Each test steps time with Run, checks movement, firing, death
 * effects and the report to the player, then waits past respawnAfterSeconds and checks the slot's
 * new object. Most tests end with NoErrors, which requires an empty error log.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using ZallaNor;
using E = EnemiesControllerOnScene;
using T = ZallaNor.SGTroopGroupController.TroopControllerType;

public class EnemyTests : GameTest
{
    /// <summary>
    /// Receives the game's messages by method name: ApplyDamage adds up every amount, and
    /// gotEnemyDie keeps the last reported name. Tests read the totals after Run.
    /// </summary>
    public class Probe : MonoBehaviour
    {
        public float damage { get; private set; }
        public string died { get; private set; }
        void ApplyDamage(float d) { damage += d; }
        void gotEnemyDie(string n) { died = n; }
    }

    /// <summary>
    /// Adds a cube collider with the given edge length and returns the same object, so calls can be
    /// nested.
    /// </summary>
    static GameObject Box(GameObject go, float size) { go.AddComponent<BoxCollider>().size = Vector3.one * size; return go; }
    /// <summary>
    /// Instantiate returns an Object, hence the cast. Unity names each copy with a "(Clone)"
    /// suffix, which Count and the died assertions match.
    /// </summary>
    static GameObject Spawn(GameObject prefab, Vector3 at) { return (GameObject)Object.Instantiate(prefab, at, Quaternion.identity); }
    /// <summary>
    /// Matches the whole name, so only instantiated copies named "...(Clone)" are counted.
    /// </summary>
    static int Count(string name) { return Object.FindObjectsOfType<Transform>().Count(t => t.name == name); }
    /// <summary>
    /// The tests then assign this controller's slot arrays; each slot names a prefab, the object
    /// now on scene and its respawn settings.
    /// </summary>
    static E Slots() { return new GameObject("EnemiesControllerOnScene").AddComponent<E>(); }

    /// <summary>
    /// Makes a box tagged Player, named "Target", carrying a Probe that collects hits and death
    /// reports; size is the collider edge and defaults to 4.
    /// </summary>
    static Probe Player(Vector3 at, float size = 4f)
    {
        GameObject p = Box(new GameObject("Target") { tag = "Player" }, size);
        p.transform.position = at;
        return p.AddComponent<Probe>();
    }

    /// <summary>
    /// Enemy helicopter prefab: a follow-target controller aimed at the Player tag, main and tail
    /// rotor children, and a missile launched from a point below and ahead of the body. It also
    /// carries the explosion used when it dies.
    /// </summary>
    static GameObject HeliPrefab()
    {
        GameObject p = Box(StandIn.Prefab("EnemyHeli"), 3f);
        p.tag = "enemy";
        BBFollowTarget f = p.AddComponent<BBFollowTarget>();
        f.TargetTag = "Player";
        f.isEnemyHeli = true;
        f.main_Rotor_GameObject = Sortie.Child(p, "MainRotor", new Vector3(0f, 2f, 0f));
        f.tail_Rotor_GameObject = Sortie.Child(p, "TailRotor", new Vector3(0f, 1f, -4f));
        f.missilePrefab = Sortie.Missile("HeliMissile");
        f.missileLaunchingPoint = Sortie.Child(p, "LaunchPoint", new Vector3(0f, -1f, 3.5f)).transform;
        f.explosionOnDestroy = Sortie.Explosion("HeliExplosion");
        return p;
    }

    /// <summary>
    /// Flak shell: a small rigid body with one explosion for contact hits and a second for timed
    /// bursts. The burst built with true carries an ExplosionOnAir, which the flak test finds
    /// later.
    /// </summary>
    static GameObject ShellPrefab()
    {
        GameObject s = Box(StandIn.Prefab("FlakBullet"), 0.3f);
        s.AddComponent<Rigidbody>();
        s.AddComponent<AudioSource>();
        BulletController b = s.AddComponent<BulletController>();
        b.explosionOnHit = Sortie.Explosion("ShellHit");
        b.explosionOnTimed = Sortie.Explosion("FlakBurst", true);
        Sortie.Child(s, "Trail Left");
        return s;
    }

    /// <summary>
    /// The flak gun is nested as base, then block, then cannon group. Its two barrels sit at x =
    /// -0.6 and 0.6, matching the two shootDataContainer entries, and both fire ShellPrefab.
    /// </summary>
    static GameObject FlakPrefab()
    {
        GameObject p = Box(StandIn.Prefab("Flak"), 3f);
        p.tag = "enemy";
        p.AddComponent<AudioSource>();
        FlakControllerAsEnemy f = p.AddComponent<FlakControllerAsEnemy>();
        f.blockGroup = Sortie.Child(p, "Block", new Vector3(0f, 2f, 0f)).transform;
        f.cannonsGroup = Sortie.Child(f.blockGroup.gameObject, "Cannons", new Vector3(0f, 1f, 0f)).transform;
        f.projecticleSpawnList = new[] { -0.6f, 0.6f }.Select(x => Sortie.Child(f.cannonsGroup.gameObject, "Barrel", new Vector3(x, 0f, 3f)).transform).ToArray();
        f.shootDataContainer = new FlakControllerAsEnemy.ShootDataContainer[2];
        f.projectile = ShellPrefab();
        f.explosionOnDestroyed = Sortie.Explosion("FlakExplosion");
        return p;
    }

    // A squad root with its agent and group controller, members side by side.
    static GameObject Squad(string name, T type, int members)
    {
        // The NavMeshAgent sits on the squad root, and the rifle test later reads its isStopped
        // state.
        GameObject p = StandIn.Prefab(name);
        p.AddComponent<NavMeshAgent>();
        SGTroopGroupController g = p.AddComponent<SGTroopGroupController>();
        g.troopControllerType = type;
        g.canMove = true;
        // All rifle members share this one shell prefab, which has gravity off, a mass of 0.01 and
        // a ShellExplosion.
        GameObject shell = Box(StandIn.Prefab("SoldierShell"), 0.2f);
        shell.AddComponent<Rigidbody>().useGravity = false;
        shell.GetComponent<Rigidbody>().mass = 0.01f;
        shell.AddComponent<MeshRenderer>();
        shell.AddComponent<ShellExplosion>();
        // Members stand 4 units apart along x (0, 4, 8 ...), each with an Animation and a 1-unit
        // box collider.
        for (int i = 0; i < members; i++)
        {
            GameObject m = Box(Sortie.Child(p, "Member_" + i, new Vector3(4f * i, 0f, 0f), typeof(Animation)), 1f);
            // Wall builders get a wall prefab, a spawn point 2 units ahead and a wall held in
            // their hands; continue skips the rifle setup.
            if (type == T.WallBuilder)
            {
                SGWallBuilderController w = m.AddComponent<SGWallBuilderController>();
                w.anim = m.GetComponent<Animation>();
                w.wallPrefab = Box(StandIn.Prefab("Wall"), 2f);
                w.toInstantiateWallPos = Sortie.Child(m, "WallPos", new Vector3(0f, 0f, 2f)).transform;
                w.wallOnHands = Sortie.Child(m, "WallOnHands", new Vector3(0f, 1f, 0.5f));
                w.dieRagDoll = Sortie.Explosion("Ragdoll");
                continue;
            }
            m.AddComponent<SGSoldierController>().dieRagDoll = Sortie.Explosion("Ragdoll");
            SoldierShooting s = m.AddComponent<SoldierShooting>();
            s.m_Shell = shell;
            s.m_FireTransform = Sortie.Child(m, "shellPoint", new Vector3(0f, 0.5f, 1.5f)).transform;
        }
        return p;
    }

    /// <summary>
    /// Runs once as a tank and once as a boat. The unit drives toward a player 80 units away on z
    /// and lands exactly one hit within 14 s. On 100 damage it leaves one explosion and a wreck and
    /// reports its clone name. After the 2 s respawn delay a new object stands in its slot.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void J17_TankOrBoatChasesFiresOnPlayerDiesWithWreckReportsAndRespawns(bool boat)
    {
        Probe player = Player(new Vector3(0f, 20f, 80f), 6f);
        E slots = Slots();
        GameObject prefab = Sortie.TankPrefab();
        prefab.GetComponent<BBEnemyController>().isABoatEnemy = boat;
        GameObject tank = Spawn(prefab, Vector3.zero);
        if (boat) slots.respawnSystemBoat = new[] { new E.RespawnSystemBoat { boatPrefab = prefab, CurrentBoatOnScene = tank, respawnAfterSeconds = 2 } };
        else slots.respawnSystemTank = new[] { new E.RespawnSystemTank { tankPrefab = prefab, CurrentTankOnScene = tank, respawnAfterSeconds = 2 } };
        BBEnemyController enemy = tank.GetComponent<BBEnemyController>();
        Run(14f);
        // The unit must have advanced but stopped short: z between 20 and 60, with the player at z
        // = 80.
        Assert.InRange(tank.transform.position.z, 20f, 60f);
        Assert.Equal(enemy.damageToApplyOnHit, player.damage);

        tank.SendMessage("ApplyDamage", 100f);
        Assert.Equal(1, Count("TankExplosion(Clone)"));
        GameObject wreck = GameObject.Find("DestroyedTank");
        // The wreck is expected at the scene root, not under the tank.
        Assert.Null(wreck.transform.parent);
        Assert.Equal("Tank(Clone)", player.died);
        // This covers respawnAfterSeconds = 2. Unity's == makes a destroyed object compare equal
        // to null.
        Run(2.5f);
        Assert.True(tank == null);
        GameObject next = boat ? slots.respawnSystemBoat[0].CurrentBoatOnScene : slots.respawnSystemTank[0].CurrentTankOnScene;
        Assert.True(next != null && next != tank);
        // The replacement appears within 2 units of the origin, where the first unit was spawned.
        Assert.InRange(next.transform.position.magnitude, 0f, 2f);
        NoErrors();
    }

    /// <summary>
    /// The depot is 200 units ahead and the player 100 units to the side. The tank first targets
    /// the depot; once the depot is destroyed, the after-attack mode decides between chasing the
    /// player with missiles and returning to its start point.
    /// </summary>
    [Theory]
    [InlineData(BBEnemyController.AfterAttakMode.AttakPlayer)]
    [InlineData(BBEnemyController.AfterAttakMode.GoBackToBase)]
    public void TankOnBaseTargetsChasesPlayerOrGoesHomeWhenTheLastFalls(BBEnemyController.AfterAttakMode after)
    {
        Probe player = Player(new Vector3(100f, 20f, 0f));
        GameObject depot = Box(new GameObject("Depot") { tag = "PlayerBaseTarget" }, 4f);
        depot.transform.position = new Vector3(0f, 0f, 200f);
        BBEnemyController tank = Spawn(Sortie.TankPrefab(), Vector3.zero).GetComponent<BBEnemyController>();
        tank.attakMode = BBEnemyController.AttakMode.MovingAttakPlayerBaseStuff;
        tank.afterAttakMode = after;
        tank.tankSpeed = 10f;
        Run(14f);
        Assert.True(tank.currentTarget == depot);
        // The goal is the player's ground point (100, 0, 0) or the tank's start at the origin.
        Vector3 goal = after == BBEnemyController.AfterAttakMode.AttakPlayer ? new Vector3(100f, 0f, 0f) : Vector3.zero;
        float before = Vector3.Distance(tank.transform.position, goal);
        Object.Destroy(depot);
        Run(6f);
        // At tankSpeed 10 the tank must close more than 8 units toward the chosen goal within 6 s.
        Assert.True(Vector3.Distance(tank.transform.position, goal) < before - 8f);
        Assert.Equal(after == BBEnemyController.AfterAttakMode.AttakPlayer, tank.currentTarget == player.gameObject);
        // missileLauncher must be scheduled through Invoke only in the AttakPlayer mode.
        Assert.Equal(after == BBEnemyController.AfterAttakMode.AttakPlayer, tank.IsInvoking("missileLauncher"));
        NoErrors();
    }

    /// <summary>
    /// Speed and attack mode come from the slot, not the component, and the test expects them
    /// applied to the tank already on scene.
    /// </summary>
    [Fact]
    public void TankSlotInBaseAttackModeDrivesToTheBaseTarget()
    {
        Player(new Vector3(100f, 20f, 0f));
        GameObject depot = Box(new GameObject("Depot") { tag = "PlayerBaseTarget" }, 4f);
        depot.transform.position = new Vector3(0f, 0f, 200f);
        E slots = Slots();
        GameObject tank = Spawn(Sortie.TankPrefab(), Vector3.zero);
        slots.respawnSystemTank = new[] { new E.RespawnSystemTank { CurrentTankOnScene = tank, tankSpeed = 10f, attakMode = BBEnemyController.AttakMode.MovingAttakPlayerBaseStuff } };
        Run(22f);
        Assert.True(tank.GetComponent<BBEnemyController>().currentTarget == depot);
        // After 22 s the tank is expected to hold about 40 units short of the depot at z = 200.
        Assert.InRange(Vector3.Distance(tank.transform.position, depot.transform.position), 39f, 41f);
    }

    /// <summary>
    /// The enemy helicopter starts on the ground and is about 10 high after 5 s. It hits the player
    /// for 5 by 12 s, and by 25 s it holds height 20, level with the player and 60 units from it.
    /// 40 damage kills it, and the respawned heli takes the slot's heliSpeed.
    /// </summary>
    [Fact]
    public void J18_EnemyHeliClimbsFiresFollowsDiesAndRespawns()
    {
        Probe player = Player(new Vector3(0f, 20f, 140f), 10f);
        E slots = Slots();
        GameObject prefab = HeliPrefab();
        GameObject heli = Spawn(prefab, Vector3.zero);
        slots.respawnSystemHeli = new[] { new E.RespawnSystemHelicopter { helicopterPrefab = prefab, CurrentHeliOnScene = heli, respawnAfterSeconds = 2, heliSpeed = 10f } };
        Run(5f);
        Assert.InRange(heli.transform.position.y, 9f, 11f);
        Run(7f);
        Assert.Equal(5f, player.damage);
        Run(13f);
        // The third argument compares to three decimal places.
        Assert.Equal(20f, heli.transform.position.y, 3);
        Assert.InRange(Vector3.Distance(heli.transform.position, player.transform.position), 59f, 60.01f);

        heli.SendMessage("ApplyDamage", 40f);
        Assert.Equal(1, Count("HeliExplosion(Clone)"));
        Assert.Equal("EnemyHeli(Clone)", player.died);
        Run(2.5f);
        Assert.True(heli == null);
        GameObject next = slots.respawnSystemHeli[0].CurrentHeliOnScene;
        // A moveSpeed of 10 matches the slot's heliSpeed, not a value set on the prefab.
        Assert.Equal(10f, next.GetComponent<BBFollowTarget>().moveSpeed);
        Assert.InRange(next.transform.position.y, 0f, 2f);
        NoErrors();
    }

    /// <summary>
    /// The gun turns to face a player 150 units along +x. Two button clicks leave two shells, each
    /// aimed at the player; within 1 s both shells are gone and two FlakBurst copies exist. 3 s
    /// later two player-side air bursts lie within 52 units of the player. The gun then dies,
    /// reports and respawns.
    /// </summary>
    [Fact]
    public void J19_FlakAimsFiresVolleysByButtonAndByItselfDiesAndRespawns()
    {
        Probe player = Player(new Vector3(150f, 30f, 0f));
        E slots = Slots();
        GameObject prefab = FlakPrefab();
        GameObject flak = Spawn(prefab, Vector3.zero);
        slots.respawnSystemFlak = new[] { new E.RespawnSystemFlak { flakPrefab = prefab, CurrentFlakOnScene = flak, respawnAfterSeconds = 2 } };
        GameObject button = Sortie.HudButton(null, "ButtonFireOnFlak", "gotButtonClick", "enemy");
        Run(3f);
        FlakControllerAsEnemy f = flak.GetComponent<FlakControllerAsEnemy>();
        // After 3 s the block must point along +x, toward the player, within 1 degree.
        Assert.True(Vector3.Angle(f.blockGroup.forward, Vector3.right) < 1f);
        StandIn.Click(button);
        StandIn.Click(button);
        BulletController[] shells = Object.FindObjectsOfType<BulletController>();
        Assert.Equal(2, shells.Length);
        Assert.All(shells, s => Assert.True(s.autoFindTarget && s.targetToHit == player.transform));
        Run(1f);
        Assert.Empty(Object.FindObjectsOfType<BulletController>());
        Assert.Equal(2, Count("FlakBurst(Clone)"));
        Run(3f);
        ExplosionOnAir[] bursts = Object.FindObjectsOfType<ExplosionOnAir>();
        Assert.Equal(2, bursts.Length);
        Assert.All(bursts, b => Assert.True(b.explosionToPlayer && Vector3.Distance(b.transform.position, player.transform.position) < 52f));

        Assert.True(player.damage > 0f);
        flak.SendMessage("ApplyDamage", 100f);
        Assert.Equal(1, Count("FlakExplosion(Clone)"));
        Assert.Equal("Flak(Clone)", player.died);
        Run(2.5f);
        Assert.True(flak == null);
        // The respawned gun is read through the slot's CurrentFlakOnScene, and its
        // startShootAtMeter must be 300.
        Assert.Equal(300f, slots.respawnSystemFlak[0].CurrentFlakOnScene.GetComponent<FlakControllerAsEnemy>().startShootAtMeter);
        NoErrors();
    }

    /// <summary>
    /// The player is 9000 units away and every shell is set to timed. Once a burst exists, a
    /// Player-tagged probe 10 units in front of it must be damaged, and an enemy-tagged probe 10
    /// units behind must not be.
    /// </summary>
    [Fact]
    public void FlakShellBurstingOnItsTimerHitsThePlayerSideNotEnemies()
    {
        Player(new Vector3(9000f, 30f, 0f));
        Spawn(FlakPrefab(), Vector3.zero);
        GameObject button = Sortie.HudButton(null, "ButtonFireOnFlak", "gotButtonClick", "enemy");
        Run(3f);
        StandIn.Click(button);
        Assert.All(Object.FindObjectsOfType<BulletController>(), s => Assert.Equal(BulletController.ShootType.timed, s.shootType));
        while (GameObject.Find("FlakBurst(Clone)") == null) StandIn.Frame();
        Vector3 at = GameObject.Find("FlakBurst(Clone)").transform.position;
        Probe heli = Player(at + Vector3.forward * 10f, 1f), tank = Player(at - Vector3.forward * 10f, 1f);
        tank.tag = "enemy";
        Run(0.1f);
        Assert.Equal(2, Object.FindObjectsOfType<BulletController>().Length); // the shells fly on: timer bursts
        Assert.Equal(0f, tank.damage);
        Assert.True(heli.damage > 0f);
    }

    /// <summary>
    /// A shell at 50 units/s along z meets the enemy-tagged Hull child 10 units ahead. The damage
    /// must land on the untagged root's Probe, equal to
    /// BBCommonStaticData.playerBulletDamageToApplyOnHit, and the shell must be gone.
    /// </summary>
    [Fact]
    public void BulletDirectHitOnAnEnemyPartDamagesItsRoot()
    {
        Probe root = new GameObject("EnemyRoot").AddComponent<Probe>();
        Box(Sortie.Child(root.gameObject, "Hull", new Vector3(0f, 0f, 10f)), 2f).tag = "enemy";
        GameObject shell = Spawn(ShellPrefab(), Vector3.zero);
        // With gravity off the shell stays on the z axis and passes through the hull box.
        shell.GetComponent<Rigidbody>().useGravity = false;
        shell.GetComponent<Rigidbody>().velocity = Vector3.forward * 50f;
        Run(1f);
        Assert.Equal(galladex.utility.BBCommonStaticData.playerBulletDamageToApplyOnHit, root.damage);
        Assert.True(shell == null);
        NoErrors();
    }

    /// <summary>
    /// The flak must drop a player whose tag was removed within 9 s. Once the tag is back, it must
    /// fire on its own, with no button click.
    /// </summary>
    [Fact]
    public void FlakLetsGoOfATargetThatLostItsTagAndFiresByItselfOnceItIsBack()
    {
        Probe player = Player(new Vector3(150f, 30f, 0f));
        FlakControllerAsEnemy flak = Spawn(FlakPrefab(), Vector3.zero).GetComponent<FlakControllerAsEnemy>();
        Run(7f);
        player.tag = "Untagged";
        Run(9f);
        Assert.True(flak.target == null);
        player.tag = "Player";
        while (Object.FindObjectsOfType<BulletController>().Length == 0 && Time.time < 40f) StandIn.Frame();
        Assert.NotEmpty(Object.FindObjectsOfType<BulletController>());
        NoErrors();
    }

    /// <summary>
    /// The slot sets speed 10, stop distance 40, shooting distance 100 and 3 damage per bullet. The
    /// two-man squad must stop 40 units from a player 120 away with its agent halted, and its fire
    /// totals 12 by 12 s, that is four hits of 3. It reports only after both members die, then
    /// respawns with the slot speed.
    /// </summary>
    [Fact]
    public void J20_RifleSquadApproachesStopsFiresMembersDieEmptySquadReportsAndRespawns()
    {
        Probe player = Player(new Vector3(0f, 1f, 120f), 6f);
        E slots = Slots();
        GameObject prefab = Squad("RifleSquad", T.SoldierRifle, 2);
        GameObject squad = Spawn(prefab, Vector3.zero);
        slots.respawnSystemTroopsSoldierRifle = new[] { new E.RespawnSystemTroopsSoldierRifle { TroopsSoldierRiflePrefab = prefab, CurrentTroopsSoldierRifleOnScene = squad,
            respawnAfterSeconds = 2, TroopsSoldierRifleSpeed = 10f, soldierTroopStopMoveAtDistance = 40f, TroopsSoldierRifleDistanceToStartShoot = 100f, soldierBulletDamageToApply = 3f } };
        Run(12f);
        Assert.InRange(Vector3.Distance(squad.transform.position, player.transform.position), 39.5f, 40.1f);
        Assert.True(squad.GetComponent<NavMeshAgent>().isStopped);
        Assert.Equal(12f, player.damage);

        squad.transform.Find("Member_0").SendMessage("ApplyDamage", 1f);
        Run(3.5f);
        // With one member still alive, the squad has not reported.
        Assert.Null(player.died);
        squad.transform.Find("Member_1").SendMessage("ApplyDamage", 1f);
        // Each dead member is expected to leave its own ragdoll.
        Assert.Equal(2, Count("Ragdoll(Clone)"));
        // The squad's report is expected within 3.1 s of the last member's death.
        Run(3.1f);
        Assert.Equal("RifleSquad(Clone)", player.died);
        Run(2.5f);
        Assert.True(squad == null);
        Assert.Equal(10f, slots.respawnSystemTroopsSoldierRifle[0].CurrentTroopsSoldierRifleOnScene.GetComponent<SGTroopGroupController>().moveingSpeed);
        NoErrors();
    }

    /// <summary>
    /// A soldier blast on the middle member kills all three. The squad must end with no children,
    /// and the slot's respawnTimes must read 2.
    /// </summary>
    [Fact]
    public void SquadKilledByOneBlastReportsOnceAndRespawnsOnce()
    {
        Player(new Vector3(0f, 1f, 300f));
        E slots = Slots();
        GameObject prefab = Squad("RifleSquad", T.SoldierRifle, 3);
        GameObject squad = Spawn(prefab, Vector3.zero);
        E.RespawnSystemTroopsSoldierRifle slot = new E.RespawnSystemTroopsSoldierRifle { TroopsSoldierRiflePrefab = prefab, CurrentTroopsSoldierRifleOnScene = squad, respawnAfterSeconds = 2 };
        slots.respawnSystemTroopsSoldierRifle = new[] { slot };
        Run(3.5f);
        GameObject blast = Sortie.Explosion("Blast", true);
        blast.GetComponent<ExplosionOnAir>().isToSoldierExplosion = true;
        Spawn(blast, squad.transform.Find("Member_1").position);
        Run(3.5f);
        Assert.Equal(0, squad.transform.childCount);
        Assert.Equal(2, slot.respawnTimes);
    }

    /// <summary>
    /// Member 0 is destroyed directly, so no death message is sent. The remaining member must keep
    /// firing, for exactly 1 damage over 5.5 s with the default settings.
    /// </summary>
    [Fact]
    public void RifleSquadStillFiresWithTheMembersLeftWhenOneIsGoneUnreported()
    {
        Probe player = Player(new Vector3(0f, 1f, 60f), 6f);
        GameObject squad = Spawn(Squad("RifleSquad", T.SoldierRifle, 2), Vector3.zero);
        Run(1f);
        Object.Destroy(squad.transform.Find("Member_0").gameObject);
        Run(5.5f);
        Assert.Equal(1f, player.damage);
        NoErrors();
    }

    /// <summary>
    /// For both squad types, killing the only member 1 s after spawn must still remove it and make
    /// the squad report within 3.5 s.
    /// </summary>
    [Theory]
    [InlineData(T.SoldierRifle)]
    [InlineData(T.WallBuilder)]
    public void MemberKilledBeforeItsStartDelayEndsDiesAndItsSquadReports(T type)
    {
        Probe player = Player(new Vector3(0f, 1f, 300f));
        GameObject squad = Spawn(Squad("Squad", type, 1), Vector3.zero);
        Run(1f);
        squad.transform.Find("Member_0").SendMessage("ApplyDamage", 1f);
        Run(3.5f);
        Assert.Equal(0, squad.transform.childCount);
        Assert.Equal("Squad(Clone)", player.died);
        NoErrors();
    }

    /// <summary>
    /// Builders walk toward the player. A carrier killed on the way drops its wall as a free rigid
    /// body. The other builder stops at the slot's 30-unit build distance, places one wall, halts
    /// the group and empties its hands, and its death makes the squad report.
    /// </summary>
    [Fact]
    public void J21_BuildersApproachToTheSlotBuildDistanceBuildWallsAndDie()
    {
        Probe player = Player(new Vector3(0f, 1f, 100f));
        E slots = Slots();
        GameObject prefab = Squad("Builders", T.WallBuilder, 2);
        GameObject squad = Spawn(prefab, Vector3.zero);
        slots.respawnSystemTroopsSoldierBuilder = new[] { new E.RespawnSystemTroopsSoldierBuilder { TroopsSoldierBuilderPrefab = prefab, CurrentTroopsSoldierBuilderOnScene = squad,
            TroopsSoldierBuilderSpeed = 10f, TroopsSoldierBuilderDistanceToStartBuild = 30f } };
        Run(5f);
        // After 5 s the squad is still on its way, 40 to 70 units out, with no wall placed.
        Assert.InRange(Vector3.Distance(squad.transform.position, player.transform.position), 40f, 70f);
        Assert.Equal(0, Count("Wall(Clone)"));
        GameObject carrier = squad.transform.Find("Member_0").gameObject;
        GameObject carried = carrier.GetComponent<SGWallBuilderController>().wallOnHands;
        carrier.SendMessage("ApplyDamage", 1f);
        // The dropped wall must be detached from the carrier and given a Rigidbody.
        Assert.True(carried.transform.parent == null && carried.GetComponent<Rigidbody>() != null);

        Run(5f);
        // 29.7 to 30 matches TroopsSoldierBuilderDistanceToStartBuild = 30.
        Assert.InRange(Vector3.Distance(squad.transform.position, player.transform.position), 29.7f, 30f);
        Assert.Equal(1, Count("Wall(Clone)"));
        Assert.False(squad.GetComponent<SGTroopGroupController>().canMove);
        GameObject builder = squad.transform.Find("Member_1").gameObject;
        Assert.False(builder.GetComponent<SGWallBuilderController>().wallOnHands.activeSelf);
        builder.SendMessage("ApplyDamage", 1f);
        Run(3.1f);
        Assert.Equal("Builders(Clone)", player.died);
        NoErrors();
    }

    /// <summary>
    /// Seven toGo_ points lie on a circle of radius 8, with point i at angle i·2π/7, so point 0 is
    /// at (0, 0, 8). The root is sampled every 0.25 s for 144 × 0.25 = 36 s. A point is recorded
    /// when the root is within 0.1 of it, unless it was the last one recorded. The expected
    /// "1234560" means the patrol starts at point 1 and wraps around to 0.
    /// </summary>
    [Fact]
    public void J22_SoldiersAtBasePatrolEveryPointInTurn()
    {
        GameObject prefab = Squad("BaseGuards", T.SoldierAtBase, 1);
        for (int i = 0; i < 7; i++)
            Sortie.Child(prefab, "toGo_" + i, new Vector3(8f * Mathf.Sin(i * 2f * Mathf.PI / 7f), 0f, 8f * Mathf.Cos(i * 2f * Mathf.PI / 7f)));
        GameObject squad = Spawn(prefab, Vector3.zero);
        Transform[] points = Enumerable.Range(0, 7).Select(i => squad.transform.Find("toGo_" + i)).ToArray();
        string seen = "";
        for (int s = 0; s < 144; s++)
        {
            Run(0.25f);
            for (int i = 0; i < 7; i++)
                if (Vector3.Distance(points[i].position, squad.transform.position) < 0.1f && !seen.EndsWith(i.ToString())) seen += i;
        }
        Assert.Equal("1234560", seen);
        NoErrors();
    }

    /// <summary>
    /// Four 1-unit probes stand 10 units from a blast at the origin: +x named flakGun and untagged,
    /// -x untagged, +z tagged Player, -z tagged enemy. Both ExplosionOnAir classes are run in every
    /// mode. Custom mode hits only flakGun, soldier mode hits both untagged probes, player mode
    /// hits only the Player probe and enemy mode only the enemy probe.
    /// </summary>
    [Theory]
    [InlineData(false, "custom", 9f, 0f, 0f, 0f)]
    [InlineData(true, "custom", 9f, 0f, 0f, 0f)]
    [InlineData(false, "soldier", 10f, 10f, 0f, 0f)]
    [InlineData(true, "soldier", 10f, 10f, 0f, 0f)]
    [InlineData(false, "enemy", 0f, 0f, 0f, 16f)]
    [InlineData(true, "enemy", 0f, 0f, 0f, 16f)]
    [InlineData(false, "player", 0f, 0f, 16f, 0f)]
    [InlineData(true, "player", 0f, 0f, 16f, 0f)]
    public void J25_RadialExplosionDamagesByModeWithLinearFalloff(bool plane, string mode, float flak, float soldier, float heli, float tank)
    {
        Probe[] probes = { Player(new Vector3(10f, 0f, 0f), 1f), Player(new Vector3(-10f, 0f, 0f), 1f), Player(new Vector3(0f, 0f, 10f), 1f), Player(new Vector3(0f, 0f, -10f), 1f) };
        probes[0].name = "flakGun";
        probes[0].tag = probes[1].tag = "Untagged";
        probes[3].tag = "enemy";
        System.Type type = plane ? typeof(galladex.planeFramework.enemyPlane.ExplosionOnAir) : typeof(ExplosionOnAir);
        GameObject prefab = StandIn.Prefab("Blast");
        prefab.AddComponent(type);
        GameObject go = Spawn(prefab, Vector3.zero);
        // dynamic lets one path set the same-named fields on either ExplosionOnAir class, which
        // are separate types.
        dynamic blast = go.GetComponent(type);
        blast.customControlled = mode == "custom";
        blast.isToSoldierExplosion = mode == "soldier";
        blast.explosionToPlayer = mode == "player";
        Run(0.1f);
        Assert.Equal(new[] { flak, soldier, heli, tank }, probes.Select(p => p.damage).ToArray());
        Run(20f);
        // After 20 s the blast object is expected to have removed itself.
        Assert.True(go == null);
    }
}
