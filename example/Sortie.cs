// The host's part of the start: builds the scenes and prefabs as the game's scenes would hold them,
// from the game's own classes only. The tests build through the same methods.
using System;
using SelmeBex.GameManagement;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using ZallaNor;

/// <summary>
/// Builds the scenes and prefabs by creating objects with Child and colliders with Box, then
/// filling the fields the game's components read. Program calls Register before it loads "Sortie",
/// so the scene names and resource names resolve.
/// </summary>
public static class Sortie
{
    /// <summary>
    /// Creates a named object, parents it when a parent is given and adds the components in order.
    /// With a null parent the object stays at the scene root.
    /// </summary>
    public static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the local values, so the new object sits at its parent's origin with
        // the parent's rotation and scale.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// Same as the other overload, but the local position is set before the components are added.
    /// </summary>
    public static GameObject Child(GameObject parent, string name, Vector3 localPosition, params Type[] components)
    {
        // Called without the component list, so that each component is added once, in the loop
        // below.
        GameObject go = Child(parent, name);
        go.transform.localPosition = localPosition;
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// Always adds a BoxCollider, whatever T is, and returns it through "as". With T = BoxCollider
    /// the collider itself comes back, which the soldier line uses to disable it.
    /// </summary>
    static T Box<T>(GameObject go, Vector3 size, Vector3 center, bool trigger = false) where T : Collider
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        // Size and center are in the object's local space. A trigger box reports overlaps instead
        // of blocking, as the refuel pad and the hangar cubes need.
        box.size = size; box.center = center; box.isTrigger = trigger;
        return box as T;
    }

    /// <summary>Registers the resources the scripts load by name and the scenes they load.</summary>
    public static void Register()
    {
        // Each entry maps a name to a factory. The soundRunTime prefab carries an AudioSource next
        // to MeldaRix.SoundRunTime.
        StandIn.Resource("soundRunTime", () => { GameObject p = StandIn.Prefab("soundRunTime"); p.AddComponent<AudioSource>(); p.AddComponent<MeldaRix.SoundRunTime>(); return p; });
        StandIn.Resource("TankExplosion", () => new AudioClip { name = "TankExplosion" });
        StandIn.Resource("NULL", () => new Texture2D(2, 2) { name = "NULL" });
        // The damaging form of Explosion, carrying ExplosionOnAir.
        StandIn.Resource("ExplosionMobileDamageApply", () => Explosion("ExplosionMobileDamageApply", true));
        // These names are the ones StandIn.LoadScene and the "scene" event of Program ask for.
        StandIn.Scene("Sortie", BuildSortie);
        StandIn.Scene("MoneyControlScene", BuildMoneyControlScene);
        StandIn.Scene("Hangar", BuildHangar);
    }

    /// <summary>A plain effect prefab; with damage it carries the game's radial explosion.</summary>
    public static GameObject Explosion(string name, bool damage = false)
    {
        // Every effect gets a ParticleSystem; only the damaging one also gets ExplosionOnAir.
        GameObject p = StandIn.Prefab(name);
        p.AddComponent<ParticleSystem>();
        if (damage) p.AddComponent<ZallaNor.ExplosionOnAir>();
        return p;
    }

    /// <summary>
    /// Missiles are tagged "missile", carry a body with gravity off and a box 1.2 long along z, and
    /// fly through MissileTrajectory. Each call makes its own explosion, smoke and big explosion
    /// prefabs.
    /// </summary>
    public static GameObject Missile(string name, bool heatSeeking = false)
    {
        GameObject p = StandIn.Prefab(name);
        p.tag = "missile";
        Rigidbody rb = p.AddComponent<Rigidbody>();
        // With gravity off the body does not fall under physics, so any change of course comes
        // from the scripts.
        rb.useGravity = false;
        Box<BoxCollider>(p, new Vector3(0.3f, 0.3f, 1.2f), Vector3.zero);
        MissileTrajectory mt = p.AddComponent<MissileTrajectory>();
        mt.explosion = Explosion("MissileExplosion");
        mt.smoke = Explosion("Smoke");
        mt.bigExplosion = Explosion("BigExplosion");
        // BBObjectiveFinder locks onto the nearest object tagged "enemy", its default targetTag,
        // and moves the missile at its moveSpeed of 60 units per second.
        if (heatSeeking) p.AddComponent<BBObjectiveFinder>();
        return p;
    }

    /// <summary>The player's helicopter prefab with what its scripts need.</summary>
    public static GameObject HeliPrefab(string name)
    {
        // The Player tag is what Status and every HUD button with receiver tag "Player" use to
        // find the helicopter.
        GameObject heli = StandIn.Prefab(name);
        heli.tag = "Player";
        Rigidbody rb = heli.AddComponent<Rigidbody>();
        rb.mass = 1200f;
        rb.drag = 0.5f;
        rb.angularDrag = 3f;
        // A 3 x 2 x 6 box centred 1 unit up spans y 0 to 2, so its bottom sits at the pivot.
        Box<BoxCollider>(heli, new Vector3(3f, 2f, 6f), new Vector3(0f, 1f, 0f));
        heli.AddComponent<AudioSource>();
        // Sits 0.1 above the pivot, just over the bottom of the collider.
        Child(heli, "altitudeSensor", new Vector3(0f, 0.1f, 0f));
        GameObject mainRotor = Child(heli, "MainRotor", new Vector3(0f, 2.2f, 0f));
        GameObject tailRotor = Child(heli, "TailRotor", new Vector3(0f, 1.5f, -5f));
        // A kinematic body with its collider disabled lets the soldier ride along without pushing
        // against the helicopter's own box.
        GameObject soldier = Child(heli, "SoldierOnHeli", new Vector3(0f, 1f, 0f), typeof(Rigidbody));
        soldier.GetComponent<Rigidbody>().isKinematic = true;
        Box<BoxCollider>(soldier, new Vector3(0.5f, 1.8f, 0.5f), Vector3.zero).enabled = false;
        // The soldier, cockpit and tail cameras start inactive, so the scene's SharedCameraFollow
        // is the only camera and audio listener working at start.
        GameObject soldierCamera = Child(heli, "SoldierCamera", typeof(Camera), typeof(AudioListener));
        soldierCamera.SetActive(false);
        GameObject cockpitCamera = Child(heli, "CockpitCamera", new Vector3(0f, 1.5f, 2f), typeof(Camera), typeof(AudioListener));
        cockpitCamera.SetActive(false);
        GameObject tailCamera = Child(heli, "TailCamera", new Vector3(0f, 4f, -12f), typeof(Camera), typeof(AudioListener));
        tailCamera.SetActive(false);

        BBHelicopterScript script = heli.AddComponent<BBHelicopterScript>();
        script.isMultiplayer = false;
        script.main_Rotor_GameObject = mainRotor;
        script.tail_Rotor_GameObject = tailRotor;
        // Two sprites in this order: green first, red second.
        script._greenRedSprite = new[] { new Sprite { name = "green" }, new Sprite { name = "red" } };

        // The fire effect and the shield both start inactive under the helicopter.
        BBHeliDamageControl damage = heli.AddComponent<BBHeliDamageControl>();
        damage.collisionFactor = 3f;
        damage.selfExplosion = Explosion("HeliExplosion");
        damage.inJuredFire = Child(heli, "InjuredFire", typeof(ParticleSystem));
        damage.inJuredFire.SetActive(false);
        damage.shieldGo = Child(heli, "Shield");
        damage.shieldGo.SetActive(false);

        GameControlerOnHeli control = heli.AddComponent<GameControlerOnHeli>();
        control.soldierOnHeliController.SoldierRootController = soldier;
        // The array holds the soldier camera and a null second entry.
        control.soldierOnHeliController.toEnableOnActivateSoldier = new[] { soldierCamera, null };
        control.soldierOnHeliController.MobileTouchControllPrefab = StandIn.Prefab("MobileTouchControl");

        BBCamerasControl cameras = heli.AddComponent<BBCamerasControl>();
        // Index 0 is null; the cockpit and tail cameras follow at 1 and 2.
        cameras.Cameras = new GameObject[] { null, cockpitCamera, tailCamera };

        BBHeliWeapons gun = heli.AddComponent<BBHeliWeapons>();
        // The emitter sits 3.5 forward and 0.5 up, and its ParticleSystem is added on that same
        // object.
        gun.gun_Emitter_Object = Child(heli, "GunEmitter", new Vector3(0f, 0.5f, 3.5f), typeof(AudioSource));
        gun.emitterParticle = gun.gun_Emitter_Object.AddComponent<ParticleSystem>();
        gun.weapon_Fire_Delay = 0.1f;
        gun.bullet_Impact_Prefab = Explosion("BulletImpact");
        gun.smoke = Explosion("Smoke");
        gun.bigExplosion = Explosion("BigExplosion");
        gun.isMachineGunActive = true;
        gun._aimTEX = new Texture2D(8, 8) { name = "aim" };

        // Three launch points: left and right at x ∓2.5, and one below the centre line.
        BBHeliMissileLauncer launcher = heli.AddComponent<BBHeliMissileLauncer>();
        launcher.missile = Missile("Missile");
        launcher.heatSeekingMissilePrefab = Missile("MissileHeatSeeking", true);
        launcher.antiSoldierMissilePrefab = Missile("MissileAntiSoldier");
        // Instantiate copies field values, so every anti-soldier copy carries this flag.
        launcher.antiSoldierMissilePrefab.GetComponent<MissileTrajectory>().isMissileAntiSoldier = true;
        // This replaces the plain MissileExplosion made in Missile with a damaging one.
        launcher.antiSoldierMissilePrefab.GetComponent<MissileTrajectory>().explosion = Explosion("AntiSoldierExplosion", true);
        launcher.clusterBombMissilePrefab = ClusterBomb();
        launcher.missileLaunchPoint_1 = Child(heli, "MissileLaunchPoint_1", new Vector3(-2.5f, 0.5f, 3.5f));
        launcher.missileLaunchPoint_2 = Child(heli, "MissileLaunchPoint_2", new Vector3(2.5f, 0.5f, 3.5f));
        launcher.missileLaunchPoint_3 = Child(heli, "MissileLaunchPoint_3", new Vector3(0f, -0.5f, 3.5f));
        launcher.isLaucherActive = true;

        // The bomb is released 1 unit below the pivot.
        BBBombLauncher bomber = heli.AddComponent<BBBombLauncher>();
        bomber.bomb = Bomb();
        bomber.bombLaunchPoint = Child(heli, "BombLaunchPoint", new Vector3(0f, -1f, 0f));
        bomber.isLaucherActive = true;

        heli.AddComponent<BBHeliAutoPilot>();
        return heli;
    }

    /// <summary>
    /// Unlike the missiles, the bomb keeps the Rigidbody's default gravity, so it falls.
    /// </summary>
    public static GameObject Bomb()
    {
        GameObject p = StandIn.Prefab("Bomb");
        p.tag = "missile";
        p.AddComponent<Rigidbody>();
        Box<BoxCollider>(p, new Vector3(0.4f, 0.4f, 1f), Vector3.zero);
        BBBombTraiectory bt = p.AddComponent<BBBombTraiectory>();
        bt.explosion = Explosion("BombExplosion");
        bt.bigExplosion = Explosion("BigExplosion");
        bt.smoke = Explosion("Smoke");
        return p;
    }

    /// <summary>
    /// A cluster missile with gravity off. It has a body part, two fins and one release point 0.6
    /// below its centre.
    /// </summary>
    public static GameObject ClusterBomb()
    {
        GameObject p = StandIn.Prefab("MissileClusterBomb");
        p.tag = "missile";
        p.AddComponent<Rigidbody>().useGravity = false;
        Box<BoxCollider>(p, new Vector3(0.4f, 0.4f, 1.5f), Vector3.zero);
        ClusterBombController cluster = p.AddComponent<ClusterBombController>();
        cluster.bodyPart = Child(p, "Body");
        cluster.externalParts = new[] { Child(p, "FinLeft", new Vector3(-0.3f, 0f, -0.5f)), Child(p, "FinRight", new Vector3(0.3f, 0f, -0.5f)) };
        cluster.instatiatePositions = new[] { Child(p, "ReleasePoint", new Vector3(0f, -0.6f, 0f)).transform };
        cluster.explosionOnFreeClusters = Explosion("ClusterRelease");
        // The shells' names hold "ClusterBomb", so they do not blow each other up.
        GameObject shell = StandIn.Prefab("ClusterBombShell");
        shell.AddComponent<Rigidbody>();
        Box<BoxCollider>(shell, new Vector3(0.3f, 0.3f, 0.3f), Vector3.zero);
        // The shells apply damage to objects tagged "enemy", with a maximum lifetime of 5.
        ShellExplosion blast = shell.AddComponent<ShellExplosion>();
        blast.ClusterBonbTargetToApplyDamage = "enemy";
        blast.m_MaxLifeTime = 5f;
        blast.explosionExtra = Explosion("ClusterShellExplosion");
        cluster.clusterPrefab = shell;
        return p;
    }

    /// <summary>The HUD canvas with the named objects the scripts look up.</summary>
    public static GameObject Hud()
    {
        // The canvas is tagged GameController, so every HUD button whose receiver tag is
        // "GameController" reaches the ControllerOnCanvasMainHeliHud placed on this same object.
        GameObject canvas = Child(null, "CanvasMainHeliHud", typeof(Canvas));
        canvas.tag = "GameController";
        GameObject root = Child(canvas, "HeliHud");
        ControllerOnCanvasMainHeliHud hud = canvas.AddComponent<ControllerOnCanvasMainHeliHud>();
        hud.textMessageInfo = Child(root, "textMessageInfo", typeof(Text)).GetComponent<Text>();
        hud.chatComponent = Child(root, "Chat");
        hud.chatComponent.SetActive(false);
        hud.RadarGO = Child(root, "Radar");
        hud.RadarGO.SetActive(false);
        hud.CameraDownGO = Child(root, "Camera_below", typeof(Camera));
        hud.completeHudRoot = root;
        // The show button sits on the canvas, outside the HUD root, and starts inactive; Status
        // reports "HUD hidden" whenever it is active.
        hud.ButtonShowHud = HudButton(canvas, "ButtonShowHud", "gotButtonShowHud", "GameController");
        hud.ButtonShowHud.SetActive(false);
        hud.HUDAnim = root.AddComponent<Animator>();
        hud.SoldierCommandsOnStandAlone = Child(canvas, "SoldierCommandsOnStandAlone");
        hud.SoldierCommandsOnStandAlone.SetActive(false);
        // The help text is the single object the HUD controller holds in this list.
        hud.ToremoveAfterNseconds = new[] { Child(root, "TextHelpOnStart", typeof(Text)) };

        Slider damage = Child(root, "SliderPlayerDamage", typeof(Slider)).GetComponent<Slider>();
        damage.maxValue = 100f;
        Slider speed = Child(root, "SliderHeliSpeedFactor", typeof(Slider)).GetComponent<Slider>();
        // The speed slider starts at its minimum of 0.1, and the damage slider's maximum is 100.
        speed.minValue = 0.1f; speed.value = 0.1f;
        Child(root, "_alarm", typeof(AudioSource));
        Child(root, "lightRedGreenKeepQuote", typeof(Image));
        Child(root, "MUI_Panel");
        Child(root, "ButtonOpenChat", typeof(Button));
        Child(root, "NewMobileControl");
        // The inner Child returns the image, so the text becomes its child. TextCurrentEnemies is
        // the label Status reads.
        Child(Child(root, "ImageEnemiesNumber", typeof(RawImage)), "TextCurrentEnemies", typeof(Text));
        Child(Child(root, "ImagePlayerBaseStuff", typeof(Image)), "TextPlayerBaseStuff", typeof(Text));
        Child(Child(root, "ImageEnemiesBaseStuff", typeof(Image)), "TextEnemiesBaseStuff", typeof(Text));

        // The dashboard sits three levels down: dragImage, then viewContainer, then DashBoard.
        GameObject dash = Child(Child(Child(root, "dragImage"), "viewContainer"), "DashBoard");
        // Forwarder returns the same button, so chaining puts two senders on it: pressing sends
        // gotMachineGunShootDOWN and releasing sends gotMachineGunShootUP. The Text child is added
        // to that same button.
        GameObject gun = Forwarder(Child(dash, "Button_ShootBullet_OnHUD", typeof(Button)), "gotMachineGunShootDOWN", "Player", GallaDexSendMessage._EventType.ButtDown);
        Child(Forwarder(gun, "gotMachineGunShootUP", "Player", GallaDexSendMessage._EventType.buttUP), "Text", typeof(Text));
        // The five fire buttons each have a Text child and send to the helicopter.
        HudButton(dash, "ButtonShootMissileOnHud", "MUI_Shoot", "Player", true);
        HudButton(dash, "ButtonShootMissileHeatOnHud", "MUI_ShootHeatSeeking", "Player", true);
        HudButton(dash, "ButtonShootMissileAntiSoldierOnHud", "MUI_Shoot_Antisoldier", "Player", true);
        HudButton(dash, "ButtonShootClusterBombOnHud", "MUI_Shoot_ClusterBombs", "Player", true);
        HudButton(dash, "ButtonShootBombOnHud", "MUI_Bomb", "Player", true);
        // Landing and take-off send the same message.
        HudButton(root, "ButtonLanding", "gotLansTakeOffButton", "Player");
        HudButton(root, "ButtonTakeOff", "gotLansTakeOffButton", "Player");
        HudButton(root, "ButtonKeepQuote", "MUI_keepQuote", "Player").AddComponent<Image>();
        HudButton(root, "ButtonChangeCamera", "MUI_changeCamera", "Player");
        HudButton(root, "ButtonAlarm", "gotAlarmButton", "Player").AddComponent<Image>();
        HudButton(root, "ButtonStopEngine", "gotStopEngine", "Player");
        // Three buttons share one message name.
        HudButton(root, "ButtonBuyStuffScene", "gotButtonClickOnGameControllerOnHeli", "Player");
        HudButton(root, "ButtonActivateSoldier", "gotButtonClickOnGameControllerOnHeli", "Player");
        HudButton(root, "ButtonExitGame", "gotButtonClickOnGameControllerOnHeli", "Player");
        HudButton(root, "ButtonRadar", "gotTogleRadarButton", "GameController");
        HudButton(root, "ButtonChat", "gotOpenChatButton", "GameController");
        HudButton(canvas, "ButtonHideHud", "gotButtonHideHud", "GameController");
        // The shield button holds its countdown text and its availability images;
        // ImageAvaiableShield starts with its Image disabled.
        GameObject shield = HudButton(root, "ButtonShield", "gotShieldRequest", "Player");
        Child(shield, "TextShieldCountDown", typeof(Text));
        Child(shield, "ImageCanActivateShield", typeof(Image));
        Child(shield, "TextAvaiableUseShild", typeof(Text));
        Child(shield, "ImageAvaiableShield", typeof(Image)).GetComponent<Image>().enabled = false;
        GameObject autopilot = HudButton(root, "ButtonAutopilot", "gotAutoPilotRequest", "Player");
        Child(autopilot, "ImageAutopilot", typeof(Image));

        // The game over panel's two buttons both send processButtonClick to the canvas, and the
        // panel starts inactive.
        hud.PanelGameOver = Child(canvas, "PanelGameOver");
        Child(Child(hud.PanelGameOver, "TextPoints", typeof(Text)), "TextPointsValue", typeof(Text));
        HudButton(hud.PanelGameOver, "ButtonExitOnGameOverPanel", "processButtonClick", "GameController");
        HudButton(hud.PanelGameOver, "ButtonRepeatOnGameOverPanel", "processButtonClick", "GameController");
        hud.PanelGameOver.SetActive(false);

        // The fuel panel has a value label, a ToggleSimulate toggle and two buttons, and starts
        // inactive.
        hud.PanelGetFuel = Child(canvas, "PanelGetFuel");
        Child(Child(hud.PanelGetFuel, "TextCurrentFuel", typeof(Text)), "TextFuelValue", typeof(Text));
        Child(hud.PanelGetFuel, "ToggleSimulate", typeof(Toggle));
        HudButton(hud.PanelGetFuel, "ButtonExitOnGetFuel", "processButtonClick", "GameController");
        HudButton(hud.PanelGetFuel, "ButtonGetFuelViewRewarded", "processButtonClick", "GameController");
        hud.PanelGetFuel.SetActive(false);

        // The repair panel's label child is also named TextCurrentFuel and holds TextDamagelValue;
        // the panel starts inactive.
        hud.PanelHeliRepair = Child(canvas, "PanelHeliRepair");
        Child(Child(hud.PanelHeliRepair, "TextCurrentFuel", typeof(Text)), "TextDamagelValue", typeof(Text));
        hud.PanelHeliRepair.SetActive(false);
        return canvas;
    }

    /// <summary>A HUD button whose GallaDexSendMessage sends its message to the objects with that tag.</summary>
    public static GameObject HudButton(GameObject parent, string name, string message, string receiverTag, bool withText = false)
    {
        // A button with one click sender; withText adds a child named "Text".
        GameObject b = Forwarder(Child(parent, name, typeof(Button)), message, receiverTag);
        if (withText) Child(b, "Text", typeof(Text));
        return b;
    }

    /// <summary>Gives the button one more GallaDexSendMessage, sending its message on that pointer event.</summary>
    public static GameObject Forwarder(GameObject b, string message, string receiverTag, GallaDexSendMessage._EventType on = GallaDexSendMessage._EventType.click)
    {
        // Each call adds another sender, so one button can carry several, each on its own pointer
        // event. DontRequireReceiver is the SendMessage option that lets a receiver lack the
        // method without an error.
        GallaDexSendMessage send = b.AddComponent<GallaDexSendMessage>();
        send.useEvent = on;
        send.functionReceiverName = message;
        send.tagToFind = receiverTag;
        send.sendMessageOptions = SendMessageOptions.DontRequireReceiver;
        return b;
    }

    /// <summary>
    /// The tank is tagged "enemy", so heat-seeking missiles and the status count both find it. It
    /// fires a missile prefab with speedFactor 50 and swaps to the inactive DestroyedTank child.
    /// </summary>
    public static GameObject TankPrefab()
    {
        GameObject tank = StandIn.Prefab("Tank");
        tank.tag = "enemy";
        Box<BoxCollider>(tank, new Vector3(3f, 2f, 5f), new Vector3(0f, 1f, 0f));
        tank.AddComponent<NavMeshAgent>();
        tank.AddComponent<AudioSource>();
        BBEnemyController enemy = tank.AddComponent<BBEnemyController>();
        GameObject shell = Missile("TankMissile");
        shell.GetComponent<MissileTrajectory>().speedFactor = 50f;
        enemy.missilePrefab = shell;
        enemy.missileLaunchingPoint = Child(tank, "MissileLaunchingPoint", new Vector3(0f, 2.5f, 3.5f)).transform;
        enemy.t_cannon = Child(tank, "Cannon", new Vector3(0f, 2f, 0f)).transform;
        enemy.explosionOnDestroy = Explosion("TankExplosion");
        enemy.smokeEffectParticle = Explosion("TankSmoke");
        enemy.destroyedTank = Child(tank, "DestroyedTank");
        enemy.destroyedTank.SetActive(false);
        return tank;
    }

    /// <summary>The sortie: ground, the player's spawn, the HUD, an enemy tank in a respawn slot, a refuel pad.</summary>
    public static void BuildSortie()
    {
        // A 2000 x 1 x 2000 box centred at y -0.5 spans y -1 to 0, so the ground's top is at y 0.
        GameObject ground = Child(null, "Ground");
        Box<BoxCollider>(ground, new Vector3(2000f, 1f, 2000f), new Vector3(0f, -0.5f, 0f));

        // The follow camera starts 5 up and 10 behind the origin, and is tagged MainCamera.
        GameObject follow = Child(null, "SharedCameraFollow", new Vector3(0f, 5f, -10f), typeof(Camera), typeof(AudioListener), typeof(NewSmoothFollow));
        follow.tag = "MainCamera";
        Hud();

        ExampleGameController spawner = Child(null, "ExampleGameController").AddComponent<ExampleGameController>();
        spawner.useHelicopterChoosenInHangarScene = true;
        // Three helicopter prefabs at indices 0 to 2; the spawn point stays at the world origin.
        spawner.playerHeliPrefabList = new[] { HeliPrefab("PlayerHeli0"), HeliPrefab("PlayerHeli1"), HeliPrefab("PlayerHeli2") };
        spawner.heliPlayerSpawnPoint = Child(null, "HeliSpawnPoint").transform;

        GameObject tankPrefab = TankPrefab();
        // A tank placed in the scene at (40, 0, 120). Renaming it drops the "(Clone)" suffix
        // Instantiate adds, so it keeps the name "Tank".
        GameObject tank = (GameObject)UnityEngine.Object.Instantiate(tankPrefab, new Vector3(40f, 0f, 120f), Quaternion.identity);
        tank.name = "Tank";
        EnemiesControllerOnScene enemies = Child(null, "EnemiesControllerOnScene").AddComponent<EnemiesControllerOnScene>();
        // The respawn slot holds both the prefab and the instance placed in the scene.
        enemies.respawnSystemTank = new[] { new EnemiesControllerOnScene.RespawnSystemTank { tankPrefab = tankPrefab, CurrentTankOnScene = tank } };

        // The trigger box, 10 x 2 x 10 centred 1 up, covers y 0 to 2 around x -60.
        GameObject pad = Child(null, "RefuelPad", new Vector3(-60f, 0f, 0f), typeof(RefuelController));
        Box<BoxCollider>(pad, new Vector3(10f, 2f, 10f), new Vector3(0f, 1f, 0f), true);
    }

    /// <summary>The supply screen: GetCoinsController with its toggles, labels, panel and buttons.</summary>
    public static void BuildMoneyControlScene()
    {
        // The canvas is tagged GameController, so the four buttons below reach its
        // GetCoinsController.
        GameObject canvas = Child(null, "CanvasGetCoins", typeof(Canvas));
        canvas.tag = "GameController";
        GetCoinsController coins = canvas.AddComponent<GetCoinsController>();
        // Listed in the same order as the members of UnityAdvertisingController.GetStuffType, from
        // bombs to missileClusterBomb.
        string[] toggles = { "ToggleBombs", "ToggleBullets", "ToggleFuel", "ToggleMissile", "ToggleMissileHeat", "ToggleMissileAntiSoldier", "ToggleMissileClusterBomb" };
        coins.allToogleTypeList = new Toggle[toggles.Length];
        coins.PanelGetTypeChoice = Child(canvas, "PanelGetTypeChoice");
        for (int i = 0; i < toggles.Length; i++)
        {
            coins.allToogleTypeList[i] = Child(coins.PanelGetTypeChoice, toggles[i], typeof(Toggle)).GetComponent<Toggle>();
            // Each toggle gets a Label child whose text is "+".
            Child(coins.allToogleTypeList[i].gameObject, "Label", typeof(Text)).GetComponent<Text>().text = "+";
        }
        coins.TextAbsoluteMoneyWon = Child(canvas, "TextAbsoluteMoneyWon", typeof(Text)).GetComponent<Text>();
        coins.TextInfoOnPanel = Child(coins.PanelGetTypeChoice, "TextInfoOnPanel", typeof(Text)).GetComponent<Text>();
        GameObject watch = Child(coins.PanelGetTypeChoice, "ButtonWatchRewarded", typeof(Button));
        // The watch button is wired straight to gotViewRewarded through onClick rather than
        // through a sender, and its Text child is kept for the controller.
        watch.GetComponent<Button>().onClick.AddListener(coins.gotViewRewarded);
        coins.TextButtonWatchRewarded = Child(watch, "Text", typeof(Text)).GetComponent<Text>();
        // The choice panel starts inactive.
        coins.PanelGetTypeChoice.SetActive(false);
        // All four buttons send OnGenericButtonClick to the canvas.
        foreach (string b in new[] { "ButtonGetCoinsByRewardedVideo", "ButtonGetCoinsByInAppPurchase", "ButtonExit", "ButtonSimulateGetStuff" })
            HudButton(canvas, b, "OnGenericButtonClick", "GameController");
    }

    /// <summary>The hangar: a camera moving over three cubes, each with a HangarTrigger, the arrow
    /// buttons that move it while held and the button that takes the helicopter in view.</summary>
    public static void BuildHangar()
    {
        // Trigger events need a Rigidbody on one of the two colliders. The camera's kinematic body
        // moves by its transform and still sets off the cubes' triggers.
        GameObject cam = Child(null, "HangarCamera", typeof(Camera), typeof(Rigidbody));
        cam.GetComponent<Rigidbody>().isKinematic = true;
        Box<BoxCollider>(cam, new Vector3(1f, 1f, 1f), Vector3.zero);
        HangarGetHeliController hangar = Child(null, "HangarGetHeliController").AddComponent<HangarGetHeliController>();
        hangar.cam = cam.transform;
        // Setting a component's tag sets its object's tag, so the arrow buttons and ButtonGetIt
        // reach this controller.
        hangar.tag = "GameController";
        // The limits -10 and 10 match the outer cubes' x positions.
        hangar.minMaxCamXPos = new Vector2(-10f, 10f);
        GameObject canvas = Child(null, "CanvasHangar", typeof(Canvas));
        // Each arrow button gets two senders: pressing sends gotDXButtonDown or gotSXButtonDown,
        // and releasing sends gotStopButtonDown.
        foreach (string side in new[] { "DX", "SX" })
            Forwarder(Forwarder(Child(canvas, "Button" + side, typeof(Button)), "got" + side + "ButtonDown", "GameController", GallaDexSendMessage._EventType.ButtDown),
                "gotStopButtonDown", "GameController", GallaDexSendMessage._EventType.buttUP);
        // withText creates the child named "Text", which transform.Find then returns as the label.
        hangar.buttGetIt = HudButton(canvas, "ButtonGetIt", "gotHeliChoice", "GameController", true).transform.Find("Text").GetComponent<Text>();
        for (int i = 0; i < 3; i++)
        {
            // The cubes stand at x -10, 0 and 10, each with a 2-unit trigger box. Each
            // HangarTrigger points back to the controller.
            GameObject cube = Child(null, "Cube_" + i, new Vector3(-10f + 10f * i, 0f, 0f));
            Box<BoxCollider>(cube, new Vector3(2f, 2f, 2f), Vector3.zero, true);
            cube.AddComponent<HangarTrigger>().hangarGetHeliController = hangar;
        }
    }
}
