/*
 * Tests the enemy-plane AI, its rockets and avoid trigger, the respawn slots of the scene enemy
 * controller, and the destruction of base buildings. Game objects are built in code, and time is
 * stepped with Run. The helpers build a ground box, buildings that carry a damage budget, and a
 * plane whose runway, circuit, target, rocket and avoid trigger are its children. That plane is
 * then cloned, so the test works on the scene copy while the template stays in planePrefab. Each
 * test advances game time, often polling with RunUntil, then checks positions, counters, tags and
 * the info texts on screen; most also end with NoErrors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using galladex.planeFramework.enemyPlane;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;
using ZallaNor;
using Base = BaseStuffObjectController;
using Blast = galladex.planeFramework.enemyPlane.ExplosionOnAir;
using E = EnemiesControllerOnScene;
using Mode = ZallaNor.BBEnemyController.AttakMode;
using UObject = UnityEngine.Object;

public class PlaneAndRespawnTests : GameTest
{
    /// <summary>
    /// World position of a new plane. Child offsets are written as a world point minus this value,
    /// so the children land at those world points; respawned planes are checked against it too.
    /// </summary>
    static readonly Vector3 PlaneStart = new Vector3(300f, 1.5f, -250f);

    /// <summary>
    /// Adds a BoxCollider and returns the same object, so calls can be chained. centerY lifts the
    /// box: a 6-high box with centerY 3 spans y 0 to 6, so it stands on the ground.
    /// </summary>
    static GameObject Box(GameObject go, float x, float y, float z, float centerY = 0f, bool trigger = false)
    {
        BoxCollider b = go.AddComponent<BoxCollider>();
        b.size = new Vector3(x, y, z); b.center = new Vector3(0f, centerY, 0f); b.isTrigger = trigger;
        return go;
    }

    /// <summary>
    /// Steps in 0.02 s frames until done() holds or the given game time has passed. It never
    /// asserts, so callers check the condition themselves afterwards. If done() is already true, no
    /// frame is run.
    /// </summary>
    static void RunUntil(Func<bool> done, float seconds)
    {
        for (float end = Time.time + seconds; !done() && Time.time < end;) Run(0.02f);
    }

    // The tank would shoot the helicopter down in a long run.
    static void SortieWithoutTank()
    {
        StandIn.LoadScene("Sortie");
        UObject.Destroy(GameObject.Find("Tank"));
    }

    /// <summary>
    /// A 4000 by 4000 slab centred at y -0.5, so its top face is at y 0.
    /// </summary>
    static void Ground() => Box(Sortie.Child(null, "Ground"), 4000f, 1f, 4000f, -0.5f);

    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    /// <summary>
    /// A 12 by 6 by 12 box lifted by 3 so that it sits on y 0. The tests read damageBeforeDestroy
    /// back as the life left after hits, so life is also the starting value of that field.
    /// </summary>
    static Base Building(string name, Vector3 at, float life, string tag = "PlayerBaseTarget")
    {
        GameObject go = Box(Sortie.Child(null, name, at), 12f, 6f, 12f, 3f);
        go.tag = tag;
        Base b = go.AddComponent<Base>();
        b.damageBeforeDestroy = life;
        return b;
    }

    /// <summary>
    /// Overwritten by every Plane call; the respawn tests hand it to a slot as the prefab to spawn
    /// from.
    /// </summary>
    static GameObject planePrefab;

    // An enemy plane built as its prefab must be: its runway, its circuit and the target going
    // round it are the prefab's children. The scene holds one instance of it.
    static BBPlaneAIController Plane(params string[] attackTags)
    {
        GameObject plane = Box(planePrefab = StandIn.Prefab("EnemyPlane"), 10f, 2f, 8f);
        plane.transform.position = PlaneStart;
        plane.AddComponent<Rigidbody>();
        // Offset of world (300,0,0) from the start point. The 600-long runway spans z -300 to 300,
        // and the plane starts at z -250, so it begins at one end, 1.5 m above the runway's 0.4 m
        // top.
        GameObject runway = Box(Sortie.Child(plane, "Runway", new Vector3(300f, 0f, 0f) - PlaneStart), 30f, 0.4f, 600f, 0.2f);
        GameObject circuit = Sortie.Child(plane, "Circuit");
        // Four waypoints 60 m up, given in world coordinates. J23 expects them to be reached in
        // the order 0, 1, 2, 3 and then 0 again.
        foreach (Vector3 p in new[] { new Vector3(300f, 60f, 500f), new Vector3(700f, 60f, 600f), new Vector3(800f, 60f, 0f), new Vector3(600f, 60f, -300f) })
            Sortie.Child(circuit, "WP", p - PlaneStart);
        GameObject target = Sortie.Child(plane, "CircuitTarget");

        BBPlaneController pc = plane.AddComponent<BBPlaneController>();
        pc.WayPointCircuitGo = circuit; pc.targetCiquit = target.transform; pc.Runway = runway;
        plane.AddComponent<BBWaypointProgressTracker>();
        EnemyDamageController damage = plane.AddComponent<EnemyDamageController>();
        damage.explosionOnAutoDestroy = Sortie.Explosion("PlaneExplosion");
        damage.explosionOnKamikazeHit = Sortie.Explosion("Blast");
        damage.explosionOnKamikazeHit.AddComponent<Blast>();
        damage.soundOnKamikazeHit = new AudioClip();

        // Rocket template hung 2 m below the plane. J24 finds a launched copy by the name
        // bombRocket(Clone).
        GameObject rocket = Box(Sortie.Child(plane, "bombRocket", new Vector3(0f, -2f, 0f), typeof(AudioSource)), 0.4f, 0.4f, 2f);
        BombController bomb = rocket.AddComponent<BombController>();
        bomb.tailEffect = Sortie.Child(rocket, "Tail");
        // The trail starts hidden; J24 expects it to be active on a launched rocket.
        bomb.tailEffect.SetActive(false);
        bomb.explosionOnHit = damage.explosionOnKamikazeHit;
        // Trigger volume centred 40 m ahead of the nose. The avoid tests hold an "enemy"-tagged
        // box at exactly that point.
        Box(Sortie.Child(plane, "AvoidCollision", new Vector3(0f, 0f, 40f), typeof(AvoidCollisionTrigger)), 40f, 20f, 60f, 0f, true);

        BBPlaneAIController ai = plane.AddComponent<BBPlaneAIController>();
        ai.TagToAttakOrder = attackTags;
        ai.SetTarget(target.transform);
        // Clones the whole plane with its children, and the clone is what the test drives. The
        // template stays behind as planePrefab.
        ai = UObject.Instantiate(ai);
        // Drops the "(Clone)" suffix, so the first plane is reported as EnemyPlane while respawned
        // planes keep the suffix.
        ai.name = plane.name;
        return ai;
    }

    [Fact]
    public void J23_PlaneTakesOffFromItsRunwayAndFliesItsCircuitRound()
    {
        Ground();
        BBPlaneAIController ai = Plane();
        BBPlaneController pc = ai.GetComponent<BBPlaneController>();
        BBWaypointCircuit circuit = ai.GetComponent<BBWaypointProgressTracker>().circuit;
        // Four seconds in, the plane is still grounded, with its engine power held at 40; takeoff
        // must then come within another 10 s.
        Run(4f);
        Assert.False(ai.takenOff);
        Assert.Equal(40f, pc.MaxEnginePower);
        RunUntil(() => ai.takenOff, 10f);
        // Takeoff counts only once altitude is within 3 m above takeoffHeight; after that the
        // engine cap changes to the after-takeoff value.
        Assert.InRange(pc.Altitude, ai.takeoffHeight, ai.takeoffHeight + 3f);
        Assert.Equal(ai.maxEnginePowerAfterTakeOff, pc.MaxEnginePower);

        // Records each change of circuit index. The loop gives at most 3000 frames of 0.02 s, that
        // is 60 s, to collect five entries.
        List<int> visited = new List<int> { circuit.currentPoint };
        float lowest = float.MaxValue;
        for (int i = 0; i < 3000 && visited.Count < 5; i++)
        {
            Run(0.02f);
            lowest = Mathf.Min(lowest, pc.Altitude);
            if (circuit.currentPoint != visited[visited.Count - 1]) visited.Add(circuit.currentPoint);
        }
        Assert.Equal(new[] { 0, 1, 2, 3, 0 }, visited);
        // Once airborne, the plane must never sink back to its takeoff height while flying the
        // circuit.
        Assert.True(lowest > ai.takeoffHeight);
        NoErrors();
    }

    [Fact]
    public void J24_InRangeOfTheAttackPointThePlaneLaunchesOneRocketThatHitsTheTarget()
    {
        Ground();
        Base hangar = Building("Hangar", new Vector3(800f, 0f, 300f), 100f);
        BBPlaneAIController ai = Plane("EnemiesBaseTarget", "PlayerBaseTarget");
        ai.weaponSettings.distanceToShoot = 150f;
        ai.weaponSettings.targetFinderRoketmoveSpeed = 100f;
        // Seeded each frame so that the launch is a guided one (8 in 10 are).
        RunUntil(() => { UnityEngine.Random.InitState(3); return GameObject.Find("bombRocket(Clone)"); }, 40f);
        GameObject rocket = GameObject.Find("bombRocket(Clone)");
        // The plane must pick the hangar as its attack point. At launch its ground distance to the
        // hangar must lie between 100 m and the 150 m shooting distance.
        Assert.Same(hangar.transform, ai.attakPointTransform);
        Vector3 off = ai.transform.position - hangar.transform.position;
        Assert.InRange(new Vector2(off.x, off.z).magnitude, 100f, 150f);
        Assert.True(rocket.GetComponent<BombController>().tailEffect.activeSelf);

        // Within 2.5 s the rocket hits and is destroyed. It must take between 1 and 20 points off
        // the hangar's 100.
        Run(2.5f);
        Assert.False(rocket);
        Assert.InRange(hangar.damageBeforeDestroy, 80f, 99f);
        Assert.Null(GameObject.Find("bombRocket(Clone)"));
        NoErrors();
    }

    [Fact]
    public void KamikazePlaneDivesAtTheAttackPointAndItsCrashReportsItsDeath()
    {
        SortieWithoutTank();
        Run(13f);
        // The hangar at x 300, z 450 lies straight ahead along the runway, which runs along z from
        // the start at x 300.
        Base hangar = Building("Hangar", new Vector3(300f, 0f, 450f), 100f);
        BBPlaneAIController ai = Plane("PlayerBaseTarget");
        ai.isKamikazeMode = true;
        RunUntil(() => ai.takenOff, 12f);
        Run(0.5f);
        // Half a second after takeoff the nose must point within 2 degrees of the hangar, and the
        // body must be kinematic, so physics no longer moves it.
        Assert.True(Vector3.Angle(ai.transform.forward, hangar.transform.position - ai.transform.position) < 2f);
        Assert.True(ai.GetComponent<Rigidbody>().isKinematic);

        // Waits up to 15 s for the dive to end with the plane destroyed. Its crash must post the
        // kill message and damage the hangar.
        RunUntil(() => !ai, 15f);
        Assert.False(ai);
        Assert.Equal("Enemy Destroyed : EnemyPlane", Text("textMessageInfo"));
        Assert.True(hangar.damageBeforeDestroy < 100f);
    }

    [Fact]
    public void PlaneDiesOfDamage100LeavingNothingOfItsOwnAndItsSlotRespawnsOneThatFliesItsOwnCircuit()
    {
        SortieWithoutTank();
        BBPlaneAIController ai = Plane();
        // A single slot that owns the scene plane and respawns it 5 s after each death.
        E.RespawnSystemAIPlane slot = new E.RespawnSystemAIPlane { AIPlanePrefab = planePrefab, CurrentAIPlaneOnScene = ai.gameObject, respawnAfterSeconds = 5 };
        UObject.FindObjectOfType<E>().respawnSystemAIPlane = new[] { slot };
        for (int round = 0; round < 3; round++)
        {
            BBWaypointCircuit circuit = ai.GetComponent<BBWaypointProgressTracker>().circuit;
            // Reaching waypoint 2 proves that each plane, including a respawned one, is flying its
            // own circuit.
            RunUntil(() => circuit.currentPoint == 2, 60f);
            Assert.Equal(2, circuit.currentPoint);
            Assert.Same(ai.gameObject, slot.CurrentActiveAIPlaneOnScene);

            // Four hits of 20 make 80, which leaves the plane alive; the fifth brings the total to
            // 100 and kills it.
            for (int i = 0; i < 4; i++) ai.SendMessage("ApplyDamage", 20f);
            Run(0.5f);
            Assert.True(ai);
            ai.SendMessage("ApplyDamage", 20f);
            Run(0.5f);
            Assert.False(ai);
            Assert.Equal("Enemy Destroyed : " + (round == 0 ? "EnemyPlane" : "EnemyPlane(Clone)"), Text("textMessageInfo"));
            // The plane's children go with it, leaving no circuit, target, runway or waypoint
            // behind.
            foreach (string part in new[] { "Circuit", "CircuitTarget", "Runway", "WP" }) Assert.Null(GameObject.Find(part));

            // Allows 6 s for the 5 s respawn delay.
            RunUntil(() => GameObject.Find("EnemyPlane(Clone)"), 6f);
            if (round == 2) break;
            ai = GameObject.Find("EnemyPlane(Clone)").GetComponent<BBPlaneAIController>();
            Assert.Same(ai.gameObject, slot.CurrentAIPlaneOnScene);
            // A respawned plane must appear within 1 m of the start point.
            Assert.True(Vector3.Distance(PlaneStart, ai.transform.position) < 1f);
        }
        // After the third death no new plane appears within the 6 s wait, so the slot gives two
        // respawns in all.
        Assert.Null(GameObject.Find("EnemyPlane(Clone)"));
        NoErrors();
    }

    [Fact]
    public void EnemyInsideTheAvoidTriggerBrakesThePlaneAndLeavingReleasesIt()
    {
        Ground();
        BBPlaneAIController ai = Plane();
        ai.isKamikazeMode = true;
        BBPlaneController pc = ai.GetComponent<BBPlaneController>();
        GameObject wingman = Box(Sortie.Child(null, "Wingman"), 4f, 4f, 4f);
        wingman.tag = "enemy";
        // Fifteen seconds of flight give a cruise speed to compare against.
        Run(15f);
        float speed = pc.ForwardSpeed;
        // Keeps the wingman at the trigger's centre for 120 frames, about 2 s, so it stays inside
        // while the plane moves.
        for (int i = 0; i < 120; i++, Run(1f / 60f)) wingman.transform.position = ai.transform.TransformPoint(new Vector3(0f, 0f, 40f));
        Assert.True(pc.AirBrakes);
        // While braking, the kamikaze speed factor drops to 1; it must return to 3 once the way is
        // clear.
        Assert.Equal(1f, ai.speedMultiplierFactorOnKamikazeAttak);
        Assert.True(pc.ForwardSpeed < speed - 8f);

        wingman.transform.position = Vector3.zero;
        Run(0.1f);
        Assert.False(pc.AirBrakes);
        Assert.Equal(3f, ai.speedMultiplierFactorOnKamikazeAttak);
    }

    [Fact]
    public void EnemyAtTheAvoidTriggerInThePlanesFirstSecondIsNoFault()
    {
        Ground();
        BBPlaneAIController ai = Plane();
        // The wingman already sits in the trigger when the plane appears and leaves half a second
        // later; the only check is that nothing logs an error.
        GameObject wingman = Box(Sortie.Child(null, "Wingman", ai.transform.TransformPoint(new Vector3(0f, 0f, 40f))), 4f, 4f, 4f);
        wingman.tag = "enemy";
        Run(0.5f);
        wingman.transform.position = Vector3.zero;
        Run(0.2f);
        NoErrors();
    }

    [Fact]
    public void PlaneKilledByDamageThatCrashesBeforeItIsRemovedDiesOnce()
    {
        Ground();
        E ec = Sortie.Child(null, "EnemiesControllerOnScene").AddComponent<E>();
        BBPlaneAIController ai = Plane();
        E.RespawnSystemAIPlane slot = new E.RespawnSystemAIPlane { AIPlanePrefab = planePrefab, CurrentAIPlaneOnScene = ai.gameObject };
        ec.respawnSystemAIPlane = new[] { slot };
        RunUntil(() => ai.takenOff, 15f);
        ai.SendMessage("ApplyDamage", 100f);
        // A hill dropped on the airborne plane makes it crash in the same 0.2 s as the 100-damage
        // kill. The slot's respawnTimes must still read 2.
        Box(Sortie.Child(null, "Hill", ai.transform.position), 40f, 40f, 40f);
        Run(0.2f);
        Assert.Equal(2, slot.respawnTimes);
        NoErrors();
    }

    /// <summary>
    /// Rows: an untagged target on land takes 20 damage; an "enemy" target takes none; at sea an
    /// untagged target takes none; a playerShip target at sea takes 20.
    /// </summary>
    [Theory]
    [InlineData("Untagged", false, 80f)]
    [InlineData("enemy", false, 100f)]
    [InlineData("Untagged", true, 100f)]
    [InlineData("playerShip", true, 80f)]
    public void RocketDamagesWhatItHitsButNotItsOwnSideNorAtSea(string tag, bool seaBattle, float lifeLeft)
    {
        Base target = Building("Target", Vector3.zero, 100f, tag);
        // The rocket has a Rigidbody and starts 8 m above the target's base, so it falls onto the
        // target's collider.
        GameObject rocket = Box(Sortie.Child(null, "Rocket", new Vector3(0f, 8f, 0f), typeof(Rigidbody)), 0.5f, 0.5f, 0.5f);
        BombController bomb = rocket.AddComponent<BombController>();
        bomb.isOnSeaBattle = seaBattle;
        bomb.explosionOnHit = Sortie.Explosion("Hit");
        Run(1.5f);
        Assert.Equal(lifeLeft, target.damageBeforeDestroy);
        // The rocket must be destroyed exactly in the cases where damage was dealt.
        Assert.Equal(lifeLeft < 100f, !rocket);
    }

    /// <summary>
    /// Creates a scene object named after T, carrying a NavMeshAgent, an AudioSource and a T, and
    /// returns the T.
    /// </summary>
    static T Enemy<T>(Vector3 at) where T : Component =>
        Sortie.Child(null, typeof(T).Name, at, typeof(NavMeshAgent), typeof(AudioSource), typeof(T)).GetComponent<T>();

    [Fact]
    public void J26_StartPushesEachSlotsSettingsOntoItsSceneEnemyAndRecordsItsPlace()
    {
        E ec = Sortie.Child(null, "EnemiesControllerOnScene").AddComponent<E>();
        // Seven places 9 m apart along x at z 20, from (9,0,20) to (63,0,20), one for each slot.
        Vector3[] at = Enumerable.Range(1, 7).Select(i => new Vector3(9f * i, 0f, 20f)).ToArray();
        Func<Vector3, BBEnemyController> Tank = p => UObject.Instantiate(Sortie.TankPrefab(), p, Quaternion.identity).GetComponent<BBEnemyController>();
        BBEnemyController tank = Tank(at[0]), boat = Tank(at[1]);
        BBFollowTarget heli = Enemy<BBFollowTarget>(at[2]);
        SGTroopGroupController rifles = Enemy<SGTroopGroupController>(at[3]), builders = Enemy<SGTroopGroupController>(at[5]);
        builders.troopControllerType = SGTroopGroupController.TroopControllerType.WallBuilder;
        FlakControllerAsEnemy flak = Enemy<FlakControllerAsEnemy>(at[4]);
        // The first tank slot has no scene tank; the test only requires that it causes no error
        // alongside the filled slot.
        ec.respawnSystemTank = new[] { new E.RespawnSystemTank(), new E.RespawnSystemTank { CurrentTankOnScene = tank.gameObject, tankSpeed = 4f, tankDistanceToStartShoot = 150f, damageToApplyOnHit = 30f, attakMode = Mode.Stand } };
        ec.respawnSystemBoat = new[] { new E.RespawnSystemBoat { CurrentBoatOnScene = boat.gameObject, boatSpeed = 6f, boatDistanceToStartShoot = 220f, damageToApplyOnHit = 35f, attakMode = Mode.Stand } };
        ec.respawnSystemHeli = new[] { new E.RespawnSystemHelicopter { CurrentHeliOnScene = heli.gameObject, heliSpeed = 7f, heliDistanceToStartShoot = 90f } };
        ec.respawnSystemTroopsSoldierRifle = new[] { new E.RespawnSystemTroopsSoldierRifle { CurrentTroopsSoldierRifleOnScene = rifles.gameObject, TroopsSoldierRifleSpeed = 3f, TroopsSoldierRifleDistanceToStartShoot = 120f, soldierBulletDamageToApply = 5f, soldierTroopStopMoveAtDistance = 60f } };
        ec.respawnSystemFlak = new[] { new E.RespawnSystemFlak { CurrentFlakOnScene = flak.gameObject, flakDistanceToStartShoot = 700f, MinMaxFlaksShootRateSeconds = new Vector2(2f, 3f) } };
        ec.respawnSystemTroopsSoldierBuilder = new[] { new E.RespawnSystemTroopsSoldierBuilder { CurrentTroopsSoldierBuilderOnScene = builders.gameObject, TroopsSoldierBuilderSpeed = 1.5f } };
        // The plane slot gets a bare object with a Rigidbody; only its starting place is checked.
        ec.respawnSystemAIPlane = new[] { new E.RespawnSystemAIPlane { CurrentAIPlaneOnScene = Enemy<Rigidbody>(at[6]).gameObject } };
        Run(0.1f);

        Assert.Equal((4f, 150f, 30f, 6f, 220f, 35f), (tank.tankSpeed, tank.distanceToShoot, tank.damageToApplyOnHit, boat.tankSpeed, boat.distanceToShoot, boat.damageToApplyOnHit));
        Assert.Equal((Mode.Stand, Mode.Stand), (tank.attakMode, boat.attakMode));
        Assert.Equal((7f, 90f, 1.5f), (heli.moveSpeed, heli.distanceToShoot, builders.moveingSpeed));
        Assert.Equal((3f, 120f, 60f, 5f), (rifles.moveingSpeed, rifles.shootDistance, rifles.stopAtDistance, rifles.soldierRifleBulletDamageToApply));
        Assert.Equal((700f, new Vector2(2f, 3f)), (flak.startShootAtMeter, flak.MinMaxFlaksShootRateSeconds));
        // Each slot must record its enemy's position in the order of at.
        Assert.Equal(at, new[] { ec.respawnSystemTank[1].tankStartingPos, ec.respawnSystemBoat[0].boatStartingPos, ec.respawnSystemHeli[0].heliStartingPos, ec.respawnSystemTroopsSoldierRifle[0].TroopsSoldierRifleStartingPos,
            ec.respawnSystemFlak[0].flakStartingPos, ec.respawnSystemTroopsSoldierBuilder[0].TroopsSoldierBuilderStartingPos, ec.respawnSystemAIPlane[0].AIPlaneStartingPos });
        NoErrors();
    }

    [Fact]
    public void SceneBoatRespawnsTwiceAtItsStartWithItsSlotSettings()
    {
        E ec = Sortie.Child(null, "EnemiesControllerOnScene").AddComponent<E>();
        GameObject prefab = Sortie.TankPrefab();
        prefab.GetComponent<BBEnemyController>().isABoatEnemy = true;
        Vector3 start = new Vector3(60f, 0f, -40f);
        // Boats come back 2 s after a death, at the start place, with these slot settings.
        E.RespawnSystemBoat slot = new E.RespawnSystemBoat { boatPrefab = prefab, boatSpeed = 6f, boatDistanceToStartShoot = 220f, damageToApplyOnHit = 35f, attakMode = Mode.Stand, respawnAfterSeconds = 2 };
        slot.CurrentBoatOnScene = UObject.Instantiate(prefab, start, Quaternion.identity);
        ec.respawnSystemBoat = new[] { slot };
        Run(0.1f);
        for (int death = 1; death <= 3; death++)
        {
            GameObject boat = slot.CurrentBoatOnScene;
            BBEnemyController c = boat.GetComponent<BBEnemyController>();
            Assert.Equal(start, boat.transform.position);
            Assert.Equal((6f, 220f, 35f, Mode.Stand), (c.tankSpeed, c.distanceToShoot, c.damageToApplyOnHit, c.attakMode));
            boat.SendMessage("ApplyDamage", 100f);
            // 2.5 s covers the 2 s respawn delay, so each later pass reads the new boat from the
            // slot.
            Run(2.5f);
            Assert.False(boat);
        }
        // After the third death no boat is left, and the slot's respawnTimes reads 0.
        Assert.False(slot.CurrentBoatOnScene);
        Assert.Equal(0, slot.respawnTimes);
    }

    [Fact]
    public void J27_DestroyedBaseObjectExplodesReportsKillsWhoIsInsideAndCollapses()
    {
        SortieWithoutTank();
        Base hangar = Building("Hangar", new Vector3(-100f, 0f, 100f), 20f);
        Base depot = Building("Depot", new Vector3(-150f, 0f, 100f), 20f, "EnemiesBaseTarget");
        depot.baseStuffType = Base.BaseStuffType.EnemyBaseStuff;
        hangar.explosionOnDestroy = Sortie.Explosion("BaseExplosion");
        hangar.smoleEffectOnDestroy = Sortie.Child(hangar.gameObject, "Smoke");
        hangar.smoleEffectOnDestroy.SetActive(false);
        hangar._animator = hangar.gameObject.AddComponent<Animator>();
        hangar._animator.enabled = false;
        hangar.containsEnemyInside = true;
        GameObject tank = UObject.Instantiate(Sortie.TankPrefab(), hangar.transform);
        Run(13f);

        // 15 of the hangar's 20 life leaves its tag in place; the next 10 takes it past 20, and
        // the tag becomes Untagged.
        hangar.SendMessage("ApplyDamage", 15f);
        Assert.Equal("PlayerBaseTarget", hangar.tag);
        hangar.SendMessage("ApplyDamage", 10f);
        depot.SendMessage("ApplyDamage", 25f);
        Assert.Equal("Untagged", hangar.tag);
        // With both buildings destroyed, both on-screen base counters read 0.
        Assert.Equal(("0", "0"), (Text("TextPlayerBaseStuff"), Text("TextEnemiesBaseStuff")));
        Assert.Equal(10f, GameObject.Find("BaseExplosion(Clone)").GetComponent<ParticleSystem>().main.startSizeMultiplier);
        // The collapse animation starts when the hangar is destroyed.
        Assert.True(hangar._animator.enabled);
        Run(0.5f);
        Assert.False(depot);
        // The tank placed inside the hangar dies with it and is reported as a kill.
        Assert.False(tank);
        Assert.Equal("Enemy Destroyed : Tank(Clone)", Text("textMessageInfo"));
        // The hangar itself stays for between 4.5 and 5.5 s after its death. Its smoke is moved to
        // the scene root first, so the smoke outlives it.
        Run(4f);
        Assert.True(hangar);
        Run(1f);
        Assert.False(hangar);
        Assert.Null(GameObject.Find("Smoke").transform.parent);
        NoErrors();
    }
}
