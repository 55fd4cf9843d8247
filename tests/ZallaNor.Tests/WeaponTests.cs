/*
 * Tests the helicopter's weapons end to end in the running game: machine gun, the four missile
 * kinds, heat-seeking homing, bombs, the cluster bomb and the cockpit instruments. Each test
 * drives input through StandIn (key taps, held or clicked HUD buttons, axis values) and advances
 * game time with Run. It then checks scene objects found by their clone names, the tank's health,
 * the stock counters from WeponsAndFeaturesController.getAchieveValue, the HUD button labels and
 * the info message text. Some tests cut a launcher's stock by setting its public fields, either
 * directly or by name through reflection, to reach the empty-stock branches.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZallaNor;
using R = ZallaNor.WeponsAndFeaturesController.RequestValueType;
using W = ZallaNor.WeponsAndFeaturesController;

public class WeaponTests : GameTest
{
    /// <summary>
    /// A tap: key down immediately followed by key up, so one press fires once; held fire uses
    /// StandIn.Press and StandIn.Release on the HUD button instead.
    /// </summary>
    static void Press(string key) { StandIn.KeyDown(key); StandIn.KeyUp(key); }
    /// <summary>
    /// Reads the Text on the child named "Text" under the named HUD button, which is where the
    /// remaining-stock count is shown.
    /// </summary>
    static string Label(string button) { return GameObject.Find(button).transform.Find("Text").GetComponent<Text>().text; }
    /// <summary>
    /// The message line that the weapon code fills with kill notices and out-of-stock warnings, as
    /// the assertions below expect.
    /// </summary>
    static Text Info { get { return GameObject.Find("textMessageInfo").GetComponent<Text>(); } }
    /// <summary>
    /// Reads BBEnemyController's private instance field myHealt through reflection, so the object
    /// passed must still exist and carry that component.
    /// </summary>
    static float Health(GameObject tank) { return (float)typeof(BBEnemyController).GetField("myHealt", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tank.GetComponent<BBEnemyController>()); }
    static GameObject Tank() { return GameObject.Find("Tank"); }

    /// <summary>
    /// Creates a root-level object at the given position with a box collider of the given size; the
    /// tag ("destructible", "enemy" or the default "Untagged") decides how the weapons treat it.
    /// </summary>
    static GameObject Box(string name, Vector3 at, Vector3 size, string tag = "Untagged")
    {
        GameObject go = Sortie.Child(null, name, at);
        go.AddComponent<BoxCollider>().size = size;
        go.tag = tag;
        return go;
    }

    // Launches with the key, then puts the tank in the launched missile's path, `ahead` metres on.
    static GameObject LaunchAtTank(GameObject heli, string key, string launched, float ahead = 40f)
    {
        Press(key);
        Run(0.45f);
        GameObject missile = GameObject.Find(launched);
        // The tank goes `ahead` metres along the helicopter's forward from the missile and 1 m
        // lower; with the default 40 that is 40 m down the flight line. The 0.45 s run above gives
        // the launch time to spawn the named clone.
        Tank().transform.position = missile.transform.position + heli.transform.forward * ahead - Vector3.up;
        return missile;
    }

    [Fact]
    public void J6_MachineGunKeyFiresOnceAndHeldButtonFiresUntilReleased()
    {
        GameObject heli = FlyingHeli();
        Transform gun = heli.transform.Find("GunEmitter");
        GameObject tank = Tank();
        // Puts the tank 30 m straight down the gun's line of fire and 1 m below it.
        tank.transform.position = gun.position + gun.forward * 30f - Vector3.up;
        Press("b");
        Run(0.1f);
        // One tap takes one round from the stock of 1000 and one hit takes 5 from the tank's
        // health; the untouched tank reads 100 in the multiplayer test.
        Assert.Equal(999, W.getAchieveValue(R.Bullets));
        Assert.Equal("999", Label("Button_ShootBullet_OnHUD"));
        Assert.Equal(95f, Health(tank));
        Assert.NotNull(GameObject.Find("BulletImpact(Clone)"));

        GameObject button = GameObject.Find("Button_ShootBullet_OnHUD");
        // Holding the HUD button keeps firing; after 2.5 s the tank is gone and 21 to 29 more
        // rounds have been used, hence the range 970–978.
        StandIn.Press(button);
        Run(2.5f);
        Assert.True(tank == null);
        Assert.Equal("Enemy Destroyed : Tank", Info.text);
        Assert.InRange(W.getAchieveValue(R.Bullets), 970, 978);
        StandIn.Release(button);
        // Once the button is released the count must stay the same for a further second, showing
        // that firing stopped.
        int left = W.getAchieveValue(R.Bullets);
        Run(1f);
        Assert.Equal(left, W.getAchieveValue(R.Bullets));

        // Reads the private static list of recorded GUI draws; each entry is read as a tuple whose
        // second element is the drawn texture, so the aim texture is found by reference.
        var drawn = (System.Collections.IEnumerable)typeof(GUI).GetField("drawn", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        Texture aim = heli.GetComponent<BBHeliWeapons>()._aimTEX;
        Assert.DoesNotContain(drawn.Cast<ITuple>(), d => d[1] == aim);
        // The aim overlay is drawn only after cameraAIM(true) is sent to the helicopter.
        heli.SendMessage("cameraAIM", true);
        Run(0.1f);
        Assert.Contains(drawn.Cast<ITuple>(), d => d[1] == aim);
        NoErrors();
    }

    [Fact]
    public void MachineGunIsSilentOnGround_RemovesDestructibleOnOneHit_WarnsWhenEmpty()
    {
        // A fresh Sortie scene with the helicopter still on the ground: the tap below must not
        // fire, so the stock stays at 1000.
        StandIn.LoadScene("Sortie");
        Run(0.5f);
        Press("b");
        Run(0.2f);
        Assert.Equal(1000, W.getAchieveValue(R.Bullets));

        // After twelve more seconds of game time the gun fires; one hit on a "destructible" box
        // removes it and spawns Smoke and BigExplosion.
        Run(12f);
        GameObject heli = GameObject.FindGameObjectWithTag("Player");
        Transform gun = heli.transform.Find("GunEmitter");
        GameObject crate = Box("Crate", gun.position + gun.forward * 20f, Vector3.one * 2f, "destructible");
        Press("b");
        Run(0.1f);
        Assert.True(crate == null);
        Assert.NotNull(GameObject.Find("Smoke(Clone)"));
        Assert.NotNull(GameObject.Find("BigExplosion(Clone)"));

        // With no rounds left a tap shows the warning and the counter stays at 999, the value left
        // by the single shot above.
        heli.GetComponent<BBHeliWeapons>().avaiableBullets = 0;
        Press("b");
        Run(0.1f);
        Assert.Equal("Your Bullets Are Over...", Info.text);
        Assert.Equal(999, W.getAchieveValue(R.Bullets));
    }

    [Fact]
    public void J7_SpaceAndHudButtonLaunchMissilesOneAtATime()
    {
        FlyingHeli();
        Press("space");
        // The second tap comes 0.1 s after the first and launches nothing, so only one
        // Missile(Clone) exists and the stock drops once, to 99.
        Run(0.1f);
        Press("space");
        Run(0.5f);
        Assert.Single(GameObject.FindObjectsOfType<MissileTrajectory>(), m => m.name == "Missile(Clone)");
        Assert.Equal(99, W.getAchieveValue(R.Missile));
        Assert.Equal("99", Label("ButtonShootMissileOnHud"));
        // A HUD click launches a second missile and takes the count to 98.
        StandIn.Click(GameObject.Find("ButtonShootMissileOnHud"));
        Run(0.5f);
        Assert.Equal(2, GameObject.FindObjectsOfType<MissileTrajectory>().Count(m => m.name == "Missile(Clone)"));
        Assert.Equal("98", Label("ButtonShootMissileOnHud"));
    }

    /// <summary>
    /// Each row gives the fire key, its HUD button, the name of the launcher's public stock field
    /// and the warning expected when that stock is empty.
    /// </summary>
    [Theory]
    [InlineData("space", "ButtonShootMissileOnHud", "avaiableMissile", "Your Missile are Over...")]
    [InlineData("v", "ButtonShootMissileHeatOnHud", "avaiableMissileHeat", "Your Heat Seeking Missile are Over...")]
    [InlineData("n", "ButtonShootMissileAntiSoldierOnHud", "avaiableMissileAntiSoldier", "Your Anti Soldiers Missile are Over...")]
    [InlineData("m", "ButtonShootClusterBombOnHud", "avaiableMissileClusterBombs", "Your Cluster Bombs Missile are Over...")]
    public void MissilesRefuseOnGroundAndWhenTheirStockIsOut(string key, string button, string stock, string over)
    {
        StandIn.LoadScene("Sortie");
        Run(1.2f);
        Press(key);
        StandIn.Click(GameObject.Find(button));
        Run(0.5f);
        // On the ground neither the key nor the HUD click launches anything.
        Assert.Empty(GameObject.FindObjectsOfType<MissileTrajectory>());
        Run(12f);
        BBHeliMissileLauncer launcher = GameObject.FindGameObjectWithTag("Player").GetComponent<BBHeliMissileLauncer>();
        typeof(BBHeliMissileLauncer).GetField(stock).SetValue(launcher, 0);
        foreach (Action fire in new Action[] { () => Press(key), () => StandIn.Click(GameObject.Find(button)) })
        {
            // The message is cleared before each attempt, so the assertion sees the text written
            // by that attempt and not by the previous one.
            Info.text = "";
            fire();
            Run(0.5f);
            Assert.Equal(over, Info.text);
        }
        // Refused launches leave the counters at their starting 100.
        Assert.Equal(100, W.getAchieveValue(R.Missile));
        Assert.Equal(100, W.getAchieveValue(R.MissileHeat));
    }

    [Fact]
    public void MissilesAndBombsLaunchAgainWhenTheirHudButtonsAreMissing()
    {
        StandIn.LoadScene("Sortie");
        // The HUD buttons are destroyed before play, so launching has to work without them and
        // raise no errors.
        GameObject.Destroy(GameObject.Find("ButtonShootMissileOnHud"));
        GameObject.Destroy(GameObject.Find("ButtonShootMissileHeatOnHud"));
        GameObject.Destroy(GameObject.Find("ButtonShootBombOnHud"));
        Run(12f);
        // Each kind is fired twice, 1.5 s apart, so each counter goes 100 → 98.
        foreach (string key in new[] { "space", "v", "x", "space", "v", "x" }) { Press(key); Run(1.5f); }
        Assert.Equal((98, 98, 98), (W.getAchieveValue(R.Missile), W.getAchieveValue(R.MissileHeat), W.getAchieveValue(R.Bomb)));
        NoErrors();
    }

    /// <summary>
    /// Receives the ApplyDamageMultiplayer message by name and keeps its argument so the test can
    /// inspect it.
    /// </summary>
    public class MultiplayerProbe : MonoBehaviour
    {
        public string[] got;
        void ApplyDamageMultiplayer(string[] data) { got = data; }
    }

    [Fact]
    public void MultiplayerMissileHitSendsTheMultiplayerDamage()
    {
        GameObject heli = FlyingHeli();
        heli.GetComponent<BBHelicopterScript>().isMultiplayer = true;
        MultiplayerProbe probe = Tank().AddComponent<MultiplayerProbe>();
        GameObject missile = LaunchAtTank(heli, "space", "Missile(Clone)");
        Run(1.5f);
        Assert.True(missile == null);
        // In multiplayer the hit sends this three-string payload to the tank, and the tank's own
        // health stays at 100.
        Assert.Equal(new[] { "5", "", "Tank" }, probe.got);
        Assert.Equal(100f, Health(Tank()));
        NoErrors();
    }

    [Fact]
    public void ClusterShellActsOnItsFirstHitOnly()
    {
        GameObject heli = FlyingHeli();
        // A single cluster shell is spawned 3 m above the First box at (60, 0, 60), with the
        // cluster flag set.
        GameObject shell = GameObject.Instantiate(heli.GetComponent<BBHeliMissileLauncer>().clusterBombMissilePrefab.GetComponent<ClusterBombController>().clusterPrefab, new Vector3(60f, 3f, 60f), Quaternion.identity);
        shell.GetComponent<ShellExplosion>().isClusterBomb = true;
        EnemyTests.Probe first = Box("First", new Vector3(60f, 0f, 60f), Vector3.one * 2f, "enemy").AddComponent<EnemyTests.Probe>();
        EnemyTests.Probe second = Box("Second", new Vector3(70f, 0f, 60f), Vector3.one * 2f, "enemy").AddComponent<EnemyTests.Probe>();
        Run(1f);
        Assert.Equal(2f, first.damage);
        // The shell is moved over the Second box at x = 70, and after 0.8 s the second box has
        // still taken nothing. Only one ClusterShellExplosion exists, so the shell acted on its
        // first hit only.
        shell.transform.position = new Vector3(70f, 3f, 60f);
        Run(0.8f);
        Assert.Equal(0f, second.damage);
        Assert.Single(GameObject.FindObjectsOfType<Transform>(), t => t.name == "ClusterShellExplosion(Clone)");
    }

    [Theory]
    [InlineData("n", "MissileAntiSoldier(Clone)")]
    [InlineData("m", "MissileClusterBomb(Clone)")]
    public void KeysNAndMLaunchTheirOwnMissile(string key, string launched)
    {
        FlyingHeli();
        Press(key);
        // N and M must spawn their own prefab clones and no plain Missile(Clone).
        Run(0.5f);
        Assert.NotNull(GameObject.Find(launched));
        Assert.Null(GameObject.Find("Missile(Clone)"));
    }

    [Theory]
    [InlineData("ButtonShootMissileAntiSoldierOnHud", R.MissileAntiSoldier, "avaiableMissileAntiSoldier", "Your Anti Soldiers Missile are Over...")]
    [InlineData("ButtonShootClusterBombOnHud", R.MissileClusterBombs, "avaiableMissileClusterBombs", "Your Cluster Bombs Missile are Over...")]
    public void AntiSoldierAndClusterLaunchesTakeFromTheirOwnStock(string button, R kind, string stock, string over)
    {
        BBHeliMissileLauncer launcher = FlyingHeli().GetComponent<BBHeliMissileLauncer>();
        // With exactly one round in stock, the first click launches and the second click shows the
        // warning.
        typeof(BBHeliMissileLauncer).GetField(stock).SetValue(launcher, 1);
        for (int i = 0; i < 2; i++) { StandIn.Click(GameObject.Find(button)); Run(0.5f); }
        Assert.Equal(over, Info.text);
        // Only the chosen kind's counter and label drop to 99; the plain missile stays at 100.
        Assert.Equal((99, "99", 100, "100"), (W.getAchieveValue(kind), Label(button), W.getAchieveValue(R.Missile), Label("ButtonShootMissileOnHud")));
    }

    [Fact]
    public void J8_MissileFliesOnItsThrustHitsTheTankAndIsGone()
    {
        GameObject heli = FlyingHeli();
        GameObject missile = LaunchAtTank(heli, "space", "Missile(Clone)");
        Run(1.5f);
        Assert.True(missile == null);
        // One missile hit takes 5 health, the same amount as a bullet.
        Assert.Equal(95f, Health(Tank()));
        Assert.NotNull(GameObject.Find("MissileExplosion(Clone)"));

        // A second missile with nothing in its path is alive about 9.95 s after the tap and gone
        // by about 10.45 s, which brackets its lifetime.
        Press("space");
        Run(0.45f);
        missile = GameObject.Find("Missile(Clone)");
        Run(9.5f);
        Assert.False(missile == null);
        Run(0.5f);
        Assert.True(missile == null);
        NoErrors();
    }

    [Fact]
    public void AntiSoldierMissileSparesTheTankItHitsAndBlastsBaseStuffNearby()
    {
        GameObject heli = FlyingHeli();
        GameObject missile = LaunchAtTank(heli, "n", "MissileAntiSoldier(Clone)");
        // A 3 m box with BaseStuffObjectController is placed 6 m to the side of the tank, inside
        // the blast.
        BaseStuffObjectController bunker = Box("Bunker", Tank().transform.position + Vector3.right * 6f, Vector3.one * 3f).AddComponent<BaseStuffObjectController>();
        Run(1.5f);
        Assert.True(missile == null);
        Transform blast = GameObject.Find("AntiSoldierExplosion(Clone)").transform;
        // The anti-soldier missile removes itself on the tank but does not lower the tank's
        // health.
        Assert.Equal(100f, Health(Tank()));
        // 20 damage falling off over 20 m leaves the bunker its distance from the blast.
        Assert.Equal(Vector3.Distance(blast.position, bunker.transform.position), bunker.damageBeforeDestroy, 3);
    }

    [Fact]
    public void Missile2DRemovesTargetAndItsPointsLabelAddsToThePlayerAndRisesAway()
    {
        GameObject heli = FlyingHeli();
        // In the 2D game mode the player's points are read from and written to TextPointsOnPlayer
        // on the helicopter's Canvas, which starts at 50.
        heli.GetComponent<BBHeliMissileLauncer>().is2DGame = true;
        Text points = Sortie.Child(Sortie.Child(heli, "Canvas", typeof(Canvas)), "TextPointsOnPlayer", typeof(Text)).GetComponent<Text>();
        points.text = "50";
        Press("space");
        Run(0.45f);
        GameObject missile = GameObject.Find("Missile(Clone)");
        // A 4 m "destructible" crate is placed 30 m ahead of the missile, carrying a points label
        // worth 100.
        GameObject crate = Box("Crate", missile.transform.position + heli.transform.forward * 30f, Vector3.one * 4f, "destructible");
        GameObject label = Sortie.Child(crate, "PointsLabel", typeof(Canvas));
        BB2DGame.BBOnObjectiveController objective = label.AddComponent<BB2DGame.BBOnObjectiveController>();
        objective.canvas = label.GetComponent<Canvas>();
        objective.textPointsValue = Sortie.Child(label, "Text", typeof(Text)).GetComponent<Text>();
        Run(1f);
        Assert.True(crate == null);
        Assert.True(missile == null);
        // The label is detached from the crate, so it outlives the crate's removal and shows
        // "Points : 100".
        Assert.Null(label.transform.parent);
        Assert.True(objective.canvas.enabled);
        Assert.Equal("Points : 100", objective.textPointsValue.text);
        // 50 + 100 = 150 is added to the player's points.
        Assert.Equal("150", points.text);
        // After ten seconds the detached label has removed itself as well.
        Run(10f);
        Assert.True(label == null);
        NoErrors();
    }

    [Fact]
    public void J9_KeyVSendsOneHeatSeekingMissileIntoTheTankOffToOneSide()
    {
        GameObject heli = FlyingHeli();
        GameObject tank = Tank();
        // The tank sits 70 m to the side, 20 m below and 10 m ahead, off the helicopter's line of
        // flight, so only homing can reach it.
        tank.transform.position = heli.transform.position + new Vector3(70f, -20f, 10f);
        Press("v");
        Run(3f);
        Assert.Equal(95f, Health(tank));
        Assert.Equal(99, W.getAchieveValue(R.MissileHeat));
        Assert.Equal("99", Label("ButtonShootMissileHeatOnHud"));
        Assert.Null(GameObject.Find("MissileHeatSeeking(Clone)"));
        NoErrors();
    }

    [Fact]
    public void HeatSeekingWithNoEnemyLaunchesNothingAndSaysSo()
    {
        FlyingHeli();
        UnityEngine.Object.Destroy(Tank());
        Press("v");
        Run(0.5f);
        // With no enemy in the scene nothing is launched, the stock stays at 100 and the message
        // reports it.
        Assert.Equal("Not Emey Found For Heat Seeking Rockets", Info.text);
        Assert.Null(GameObject.Find("MissileHeatSeeking(Clone)"));
        Assert.Equal(100, W.getAchieveValue(R.MissileHeat));
        Assert.Equal("100", Label("ButtonShootMissileHeatOnHud"));
    }

    [Fact]
    public void ObjectiveFinderHomesOnTheNearestTaggedObjectOrFliesStraight()
    {
        // Near is about 31.6 m from the origin and Far about 60.8 m, so the seeker starting at the
        // origin must pick Near.
        GameObject near = Box("Near", new Vector3(30f, 0f, 10f), Vector3.one * 2f, "enemy");
        Box("Far", new Vector3(-60f, 0f, 10f), Vector3.one * 2f, "enemy");
        GameObject prefab = Sortie.Missile("Seeker", true);
        prefab.GetComponent<MissileTrajectory>().isHeatSeeking = true;
        GameObject seeker = (GameObject)UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        GameObject straight = (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(0f, 50f, 0f), Quaternion.identity);
        // With an empty target tag this copy finds no target and flies straight.
        straight.GetComponent<BBObjectiveFinder>().targetTag = string.Empty;
        Run(0.05f);
        Assert.Same(near.transform, seeker.GetComponent<BBObjectiveFinder>().target);
        Run(0.95f);
        Assert.True(seeker == null);
        // With identity rotation, forward is +z; after 1 s the straight copy has gone 60 m from
        // (0, 50, 0) to (0, 50, 60).
        Assert.InRange(Vector3.Distance(new Vector3(0f, 50f, 60f), straight.transform.position), 0f, 0.01f);
    }

    [Fact]
    public void J10_KeyXAndHudButtonDropOneBombEachOnTheTankBelow()
    {
        GameObject heli = FlyingHeli();
        GameObject tank = Tank();
        // The tank is placed on the ground directly below the helicopter.
        tank.transform.position = new Vector3(heli.transform.position.x, 0f, heli.transform.position.z);
        Press("x");
        Run(0.1f);
        Press("x");
        // A second tap 0.1 s after the first drops nothing, so the count is 99 and the tank loses
        // 5.
        Run(2f);
        Assert.Equal(99, W.getAchieveValue(R.Bomb));
        Assert.Equal("99", Label("ButtonShootBombOnHud"));
        Assert.Equal(95f, Health(tank));
        Assert.NotNull(GameObject.Find("BombExplosion(Clone)"));
        // The HUD button drops a second bomb: count 98, tank 95 → 90, and no Bomb(Clone) is left
        // behind.
        StandIn.Click(GameObject.Find("ButtonShootBombOnHud"));
        Run(2f);
        Assert.Equal("98", Label("ButtonShootBombOnHud"));
        Assert.Equal(90f, Health(tank));
        Assert.Null(GameObject.Find("Bomb(Clone)"));
    }

    [Fact]
    public void BombRemovesDestructibleBelowAndWarnsWhenOut()
    {
        GameObject heli = FlyingHeli();
        // The crate is 15 m straight below the helicopter, in the bomb's fall path.
        GameObject crate = Box("Crate", heli.transform.position - Vector3.up * 15f, Vector3.one * 2f, "destructible");
        Press("x");
        Run(1.5f);
        Assert.True(crate == null);
        // With no bombs left a tap warns and the count stays at 99 from the first drop.
        heli.GetComponent<BBBombLauncher>().avaiableBombs = 0;
        Press("x");
        Run(0.5f);
        Assert.Equal("Your Bombs are Over...", Info.text);
        Assert.Equal(99, W.getAchieveValue(R.Bomb));
    }

    [Fact]
    public void J11_ClusterBombReleasesNineShellsThatDamageTheTankBelow()
    {
        FlyingHeli();
        Press("m");
        // After 3.7 s the body part is gone and every external part is detached with its own
        // Rigidbody; one shell exists so far, flagged as cluster and with mass 100.
        Run(3.7f);
        GameObject bomb = GameObject.Find("MissileClusterBomb(Clone)");
        ClusterBombController cluster = bomb.GetComponent<ClusterBombController>();
        Assert.True(cluster.bodyPart == null);
        Assert.All(cluster.externalParts, p => Assert.True(p.transform.parent == null && p.GetComponent<Rigidbody>() != null));
        ShellExplosion first = Assert.Single(GameObject.FindObjectsOfType<ShellExplosion>());
        Assert.True(first.isClusterBomb);
        Assert.Equal(100f, first.GetComponent<Rigidbody>().mass);
        GameObject tank = Tank();
        // The tank's NavMeshAgent is stopped so it stays under the first shell while the others
        // are released.
        tank.GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = true;
        tank.transform.position = new Vector3(first.transform.position.x, 0f, first.transform.position.z);
        Run(1.8f);
        // 1.8 s later all nine shells exist and the carrier is gone.
        Assert.Equal(9, GameObject.FindObjectsOfType<ShellExplosion>().Length);
        Assert.True(bomb == null);
        Run(1f);
        // 100 − 98 = 2, the damage of one shell, the same amount the single-shell test records.
        Assert.Equal(98f, Health(tank));
        Assert.NotNull(GameObject.Find("ClusterShellExplosion(Clone)"));
        NoErrors();
    }

    [Fact]
    public void J16_CockpitInstrumentsReadTheHelicopter()
    {
        BBHelicopterScript h = FlyingHeli().GetComponent<BBHelicopterScript>();
        Text force = Sortie.Child(null, "textRotationValue", typeof(Text)).GetComponent<Text>();
        Text fuel = Sortie.Child(null, "textFuelValue", typeof(Text)).GetComponent<Text>();
        // Builds one root instrument per strumentType from altimeter through fuel, each with a
        // fast needle ("needle") and a slow needle ("needleSlow").
        var needles = new System.Collections.Generic.Dictionary<BBRotatePlane.strumentType, BBRotatePlane>();
        for (var kind = BBRotatePlane.strumentType.altimeter; kind <= BBRotatePlane.strumentType.fuel; kind++)
        {
            BBRotatePlane p = Sortie.Child(null, kind.ToString()).AddComponent<BBRotatePlane>();
            p._strumentType = kind;
            p.needleSeconds = Sortie.Child(p.gameObject, "needle").transform;
            p.needleMinutes = Sortie.Child(p.gameObject, "needleSlow").transform;
            needles[kind] = p;
        }
        StandIn.Axis("Vertical", 1f);
        Run(2f);
        // Checks a needle is turned deg degrees about Vector3.back, within 0.5°; for example,
        // altitude 50 gives 180° on the fast altimeter needle and 18° on the slow one.
        Action<Transform, float> turned = (n, deg) => Assert.InRange(Quaternion.Angle(n.rotation, Quaternion.AngleAxis(deg, Vector3.back)), 0f, 0.5f);
        turned(needles[BBRotatePlane.strumentType.altimeter].needleSeconds, h.altitude * 3.6f);
        turned(needles[BBRotatePlane.strumentType.altimeter].needleMinutes, h.altitude * 0.36f);
        turned(needles[BBRotatePlane.strumentType.speed].needleSeconds, h.speed * 3.6f);
        turned(needles[BBRotatePlane.strumentType.force].needleSeconds, h.aerodynamicForce * 333f);
        turned(needles[BBRotatePlane.strumentType.compass].needleSeconds, h.airplaneangley);
        turned(needles[BBRotatePlane.strumentType.fuel].needleSeconds, h.fuel * 3.6f);
        // The text readouts show the same values rounded to whole numbers.
        Assert.Equal(Mathf.Round(h.aerodynamicForce * 333f).ToString(), force.text);
        Assert.Equal(Mathf.Round(h.fuel).ToString(), fuel.text);
        // The horizon needle follows the helicopter's x and z angles, with y held at 0, within 1°.
        Assert.InRange(Quaternion.Angle(needles[BBRotatePlane.strumentType.horizon].needleSeconds.rotation, Quaternion.Euler(h.airplaneanglex, 0f, h.airplaneanglez)), 0f, 1f);
        // A negative fuel value is clamped back to 0 within 0.1 s.
        h.fuel = -5f;
        Run(0.1f);
        Assert.Equal(0f, h.fuel);
        NoErrors();
    }
}
