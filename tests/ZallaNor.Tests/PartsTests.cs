/*
 * Checks the smaller gameplay and utility scripts one at a time: HUD message routing, the rocket
 * launcher and rockets, motion helpers, water displacement keywords and mesh write-back,
 * screenshots, gift dialogs and the single-instance flag. Objects are built with the statically
 * imported Child helper, and time advances with Run. Input, platform, Android calls and the data
 * path go through StandIn. Probe is attached wherever a script sends messages, so a test can read
 * what arrived. Drawn lists which textures GUI drew and where.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using GallaDex.FPSSoldierOnHeli;
using SelmeBex.GameManagement;
using SelmeBex.LobbyManagement;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Water;
using Xunit;
using ZallaNor;
using static Sortie;

public class PartsTests : GameTest
{
    /// <summary>
    /// gotValue keeps the last value, while ApplyDamage sums: two rocket hits of 20 would read 40.
    /// </summary>
    public class Probe : MonoBehaviour
    {
        public float got;
        void gotValue(float v) { got = v; }
        void ApplyDamage(float d) { got += d; }
    }

    /// <summary>
    /// Reads the non-public static field "drawn" on GUI by reflection. Each entry is a tuple whose
    /// first two items become a (Rect, Texture) pair, so Contains can compare whole pairs.
    /// </summary>
    static (Rect, Texture)[] Drawn() { return ((System.Collections.IEnumerable)typeof(GUI).GetField("drawn", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Cast<ITuple>().Select(t => ((Rect)t[0], (Texture)t[1])).ToArray(); }

    [Fact]
    public void J44_HudButtonsReachReceiversFoundByTag_SliderForwardsValue_DisabledGetsNoClick()
    {
        StandIn.LoadScene("Sortie");
        GameObject chat = Object.FindObjectOfType<ControllerOnCanvasMainHeliHud>().chatComponent;
        Slider slider = Child(GameObject.Find("HeliHud"), "SliderProbe", typeof(Slider)).GetComponent<Slider>();
        Text label = Child(slider.gameObject, "TextValue", typeof(Text)).GetComponent<Text>();
        GallaDexSendMessage send = slider.gameObject.AddComponent<GallaDexSendMessage>();
        send.controlType = GallaDexSendMessage.ControlType.slider;
        send.functionReceiverName = "gotValue";
        send.tagToFind = "Player";
        // The slider's changes go to the sender, which looks up the Player-tagged object and calls
        // gotValue on it.
        slider.onValueChanged.AddListener(send.onSliderChangeValue);
        Run(0.5f);
        GameObject heli = GameObject.FindGameObjectWithTag("Player");
        Probe probe = heli.AddComponent<Probe>();
        StandIn.Click(GameObject.Find("ButtonChat"));
        slider.value = 0.25f;
        Assert.False(chat.activeSelf);
        // At 0.5 s, the click and the slider change reach nothing: chat stays hidden and the probe
        // reads 0.
        Assert.Equal(0f, probe.got);
        Run(0.6f);
        StandIn.Click(GameObject.Find("ButtonChat"));
        slider.value = 0.5f;
        Assert.True(chat.activeSelf);
        // After another 0.6 s, both arrive, and the slider's label shows the same value.
        Assert.Equal(0.5f, probe.got);
        Assert.Equal("0.5", label.text);

        GameObject shield = heli.GetComponent<BBHeliDamageControl>().shieldGo;
        StandIn.Click(GameObject.Find("ButtonShield"));
        Assert.True(shield.activeSelf);
        StandIn.Click(GameObject.Find("ButtonShield"));
        // A second shield click leaves the shield on rather than toggling it off.
        Assert.True(shield.activeSelf);
        NoErrors();
    }

    /// <summary>
    /// Gravity is off so the rocket flies straight, and the box collider is longest along z, its
    /// direction of travel.
    /// </summary>
    static GameObject RocketPrefab()
    {
        GameObject p = StandIn.Prefab("rocket");
        p.AddComponent<MeshRenderer>();
        p.AddComponent<Rigidbody>().useGravity = false;
        p.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 1f);
        p.AddComponent<Rocket>().physicExplosion = Explosion("RocketExplosion").transform;
        return p;
    }

    /// <summary>
    /// Each target carries a Probe, so damage from ApplyDamage adds up in got.
    /// </summary>
    static GameObject Target(string name, Vector3 at, string tag = "Untagged")
    {
        GameObject t = Child(null, name, at, typeof(Probe));
        t.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 2f);
        t.tag = tag;
        return t;
    }

    [Fact]
    public void J45_LauncherFiresLoadedRocketThatDamagesTarget_ReloadsAfter2s_SightsAndMuzzleLight()
    {
        GameObject rpg = Child(null, "RPG", typeof(Animation), typeof(AudioSource));
        RocketLauncher rl = rpg.AddComponent<RocketLauncher>();
        rl._RocketLauncher = rpg.transform;
        rl.RocketRespawn = Child(rpg, "RocketRespawn", new Vector3(0f, 0f, 1f)).transform;
        rl.rocket = RocketPrefab().transform;
        rl.fakeProjectile = Child(rpg, "FakeRocket");
        rl._Idle = rl._Reload = rl._Shoot = new AnimationClip { name = "clip" };
        // The target sits 25 units ahead, on the launcher's forward line.
        Probe target = Target("Target", new Vector3(0f, 0f, 25f)).GetComponent<Probe>();
        Light flash = Child(null, "Flash", typeof(Light)).GetComponent<Light>();
        Child(null, "Muzzle", typeof(light_delete)).GetComponent<light_delete>().Light = flash;
        Texture2D cross = new Texture2D(64, 32), scope = new Texture2D(8, 8), black = new Texture2D(8, 8);
        Child(null, "Crosshair", typeof(Crosshair)).GetComponent<Crosshair>().crosshairTexture = cross;
        var sniper = Child(null, "Scope", typeof(SnaiperRifle_AimControl)).GetComponent<SnaiperRifle_AimControl>();
        sniper.CrossFire = scope; sniper.CrossFireBlack = black;
        Run(0.2f);
        Assert.Equal(15f, flash.range);
        Transform loaded = rpg.transform.Find("rocket(Clone)");
        // After 0.2 s, a rocket clone is loaded under the launcher with its renderer hidden, and
        // the muzzle light's range is 15; by 0.7 s the range is 0.
        Assert.False(loaded.GetComponent<MeshRenderer>().enabled);
        Run(0.5f);
        Assert.Equal(0f, flash.range);
        // Centred drawing on a 1280 x 720 screen: (1280 - 64) / 2 = 608 and (720 - 32) / 2 = 344.
        // The scope is a 720 square at (1280 - 720) / 2 = 280, with a 280-wide black bar to its
        // left.
        Assert.Contains((new Rect(608, 344, 64, 32), cross), Drawn());
        Assert.Contains((new Rect(280, 0, 720, 720), scope), Drawn());
        Assert.Contains((new Rect(0, 0, 280, 720), black), Drawn());

        StandIn.Button("Fire1");
        Run(0.1f);
        // Firing detaches the loaded rocket and hides the fake projectile.
        Assert.Null(loaded.parent);
        Assert.False(rl.fakeProjectile.activeSelf);
        Run(0.5f);
        // Within 0.6 s the rocket covers the 25 units and deals 20 damage.
        Assert.Equal(20f, target.got);
        Assert.NotNull(GameObject.Find("RocketExplosion(Clone)"));
        Run(1f);
        // The fired rocket is gone 1.6 s after firing, and 0.5 s later a new one is loaded and the
        // launcher can shoot again.
        Assert.True(loaded == null);
        Assert.Null(rpg.transform.Find("rocket(Clone)"));
        Run(0.5f);
        Assert.NotNull(rpg.transform.Find("rocket(Clone)"));
        Assert.True(rl.fakeProjectile.activeSelf && rl.CanShoot);
        NoErrors();
    }

    [Fact]
    public void Rocket_IgnoresFPSController_RemovesDestructibleWithoutExplosion_ExplodesAloneAfter10s()
    {
        GameObject prefab = RocketPrefab();
        Probe player = Target("FPSController", new Vector3(0f, 0f, 10f)).GetComponent<Probe>();
        GameObject crate = Target("Crate", new Vector3(10f, 0f, 10f), "destructible");
        // Instantiate returns Object here, so the result is cast before GetComponent.
        Rocket toPlayer = ((GameObject)Object.Instantiate(prefab)).GetComponent<Rocket>();
        Rocket toCrate = ((GameObject)Object.Instantiate(prefab, new Vector3(10f, 0f, 0f), Quaternion.identity)).GetComponent<Rocket>();
        toPlayer.Activate = toCrate.Activate = true;
        Run(2f);
        // The rocket aimed at the object tagged destructible removes that object and itself
        // without spawning an explosion. The rocket aimed at FPSController deals no damage and
        // keeps flying.
        Assert.True(crate == null);
        Assert.True(toCrate == null);
        Assert.Null(GameObject.Find("RocketExplosion(Clone)"));
        Assert.Equal(0f, player.got);
        Assert.True(toPlayer != null);
        Run(8.5f);
        // The rocket that hit nothing explodes on its own by 10.5 s.
        Assert.True(toPlayer == null);
        Assert.NotNull(GameObject.Find("RocketExplosion(Clone)"));
        NoErrors();
    }

    [Fact]
    public void RocketDamagesOnlyWhatItHitsFirst()
    {
        Probe first = Target("First", new Vector3(0f, 0f, 10f)).GetComponent<Probe>();
        Probe second = Target("Second", new Vector3(0f, 0f, 16f)).GetComponent<Probe>();
        ((GameObject)Object.Instantiate(RocketPrefab())).GetComponent<Rocket>().Activate = true;
        Run(0.5f);
        Assert.Equal(20f, first.got);
        // The first target is moved 20 units aside so the second target lies clear in the old
        // flight line.
        first.transform.position += Vector3.right * 20f;
        Run(0.4f);
        Assert.Equal(0f, second.got);
        // The second target takes nothing, and only one explosion exists, so the rocket ends at
        // its first hit.
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "RocketExplosion(Clone)");
    }

    [Fact]
    public void J46_MotionHelpersSpinBobPulseFollowAndSelfDestruct()
    {
        Transform ship = Child(null, "Ship", typeof(BBShipBobble)).transform;
        Transform radar = Child(null, "Radar", typeof(MeshRenderer), typeof(BBRotate)).transform;
        BBRotate fan = Child(null, "Fan", typeof(MeshRenderer), typeof(BBRotate)).GetComponent<BBRotate>();
        fan.useRot = true;
        fan.rot = new Vector3(0f, 0.1f, 0f);
        Transform hidden = Child(null, "Hidden", typeof(MeshRenderer), typeof(BBRotate)).transform;
        hidden.GetComponent<MeshRenderer>().enabled = false;
        Transform lobby = Child(null, "LobbyHeli", typeof(BBRotateMultiplayer)).transform;
        Light beacon = Child(null, "Beacon", typeof(Light), typeof(Light_Pulse_Script)).GetComponent<Light>();
        GameObject smoke = Child(null, "Smoke", typeof(BBAutodestroy));
        Transform target = Child(null, "Target", new Vector3(0f, 10f, 0f)).transform;
        target.eulerAngles = new Vector3(0f, 90f, 0f);
        Child(null, "Cam1").AddComponent<ZallaNor.NewSmoothFollow>().target = target;
        Child(null, "Cam2").AddComponent<galladex.planeFramework.enemyPlane.NewSmoothFollow>().target = target;
        Run(2f);
        // Radar and lobby helicopter both reach 60 degrees about z after 2 s.
        Assert.Equal(60f, radar.eulerAngles.z, 1);
        Assert.Equal(60f, lobby.eulerAngles.z, 1);
        // With useRot and rot.y = 0.1, the fan reaches 120 degrees about y in the same 2 s.
        Assert.Equal(120f, fan.transform.eulerAngles.y, 1);
        // A rotator whose renderer is disabled does not turn.
        Assert.Equal(Quaternion.identity, hidden.rotation);
        Assert.Equal(Mathf.Sin(Time.time), beacon.intensity);
        float pitch = Mathf.DeltaAngle(0f, ship.localEulerAngles.x), roll = Mathf.DeltaAngle(0f, ship.localEulerAngles.z);
        Assert.InRange(pitch, -1.5f, 1.5f);
        Assert.InRange(roll, -3f, 3f);
        // The ship must both pitch and roll, within 1.5 and 3 degrees respectively.
        Assert.NotEqual(0f, pitch * roll);
        Assert.True(smoke != null);
        Run(1.1f);
        // The smoke object survives 2 s and is destroyed by 3.1 s.
        Assert.True(smoke == null);
        foreach (Transform cam in new[] { GameObject.Find("Cam1").transform, GameObject.Find("Cam2").transform })
        {
            // The target faces +x after its 90-degree yaw, so "behind and above" is 10 units along
            // -x and 5 up, at (-10, 15, 0). Both follow scripts must settle there and look at the
            // target.
            Assert.True(Vector3.Distance(new Vector3(-10f, 15f, 0f), cam.position) < 0.1f);
            Assert.True(Vector3.Angle(cam.forward, target.position - cam.position) < 0.1f);
        }
        NoErrors();
    }

    [Fact]
    public void J47_DisplaceSwitchesGlobalKeywords_MeshContainerWritesBackOnUpdate()
    {
        // Checks that the ON and OFF displacement keywords are always in opposite states.
        void Displaced(bool yes) { Assert.Equal(yes, Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON")); Assert.Equal(!yes, Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF")); }
        GameObject pond = Child(null, "Pond");
        pond.SetActive(false);
        pond.AddComponent<Displace>().enabled = false;
        GerstnerDisplace ocean = Child(null, "Ocean").AddComponent<GerstnerDisplace>();
        Displaced(true);
        pond.SetActive(true);
        Displaced(false);
        pond.GetComponent<Displace>().enabled = true;
        Displaced(true);
        ocean.enabled = false;
        // The most recent enable or disable decides the global keyword state: adding the ocean
        // turns it on, activating the pond with Displace disabled turns it off, enabling Displace
        // turns it on, and disabling the ocean turns it off.
        Displaced(false);

        Mesh mesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.one }, normals = new[] { Vector3.up, Vector3.up } };
        MeshContainer container = new MeshContainer(mesh);
        container.vertices[1] = new Vector3(1f, 2f, 1f);
        container.normals[0] = Vector3.forward;
        // Edits to the container's arrays leave the mesh unchanged until Update writes them back.
        Assert.Equal(Vector3.one, mesh.vertices[1]);
        container.Update();
        Assert.Equal(new Vector3(1f, 2f, 1f), mesh.vertices[1]);
        Assert.Equal(Vector3.forward, mesh.normals[0]);
    }

    [Fact]
    public void J48_KeyJSavesNumberedScreenshotsOnlyOnceEnabled()
    {
        StandIn.LoadScene("Sortie");
        BBGetScreenShoot shooter = Child(null, "ScreenShoot", typeof(BBGetScreenShoot)).GetComponent<BBGetScreenShoot>();
        string first = Path.Combine(StandIn.DataPath, "Screenshot_Sortie_0.png");
        for (int i = 0; i < 3; i++)
        {
            if (i == 1) shooter.enabled = true;
            StandIn.KeyDown("J");
            StandIn.KeyUp("J");
            Run(0.1f);
            // Pass 0 presses J while the shooter is not yet enabled and saves nothing. Passes 1
            // and 2 write files numbered 0 and 1, leaving progr at 2.
            Assert.Equal(i > 0, File.Exists(first));
        }
        Assert.True(File.Exists(Path.Combine(StandIn.DataPath, "Screenshot_Sortie_1.png")));
        Assert.Equal(2, shooter.progr);
        NoErrors();
    }

    [Theory]
    [InlineData(typeof(gameGift), "popGiftTimer")]
    [InlineData(typeof(gift), "popGift")]
    public void J49_GiftAsksAndroidAtStart_DialogStaysOnTop_HideCallsBilling(System.Type kind, string startCall)
    {
        GameObject canvas = Child(null, "Canvas", typeof(Canvas));
        GameObject dialog = Child(canvas, "GiftDialog");
        dialog.SetActive(false);
        Child(canvas, "Panel");
        GameObject host = Child(canvas, "Gift");
        StandIn.platform = RuntimePlatform.Android;
        // giftDialog is set by reflection because the two kinds share the field name but not a
        // type.
        kind.GetField("giftDialog").SetValue(host.AddComponent(kind), dialog);
        Run(0.1f);
        // On Android, starting the component makes exactly one Android call, the one named in the
        // row.
        Assert.Equal(new[] { startCall }, StandIn.androidCalls);
        host.SendMessage("ShowGiftDialog");
        Child(canvas, "Toast");
        Run(0.1f);
        // Toast is added after the dialog is shown, yet the dialog ends at sibling index 3, last
        // of four, so it keeps raising itself above later siblings.
        Assert.Equal(3, dialog.transform.GetSiblingIndex());
        host.SendMessage("HideGiftDialog");
        Assert.False(dialog.activeSelf);
        // Hiding the dialog deactivates it and adds one Android call named "jifei".
        Assert.Equal(new[] { startCall, "jifei" }, StandIn.androidCalls);
        NoErrors();
    }

    [Fact]
    public void J50_InstanceCheckIsRemovedOnQuit()
    {
        PlayerPrefs.SetInt("instanceCheck", 1);
        Child(null, "SingleInstance", typeof(CheckForSingleInstance));
        Run(0.1f);
        Assert.True(PlayerPrefs.HasKey("instanceCheck"));
        StandIn.Quit();
        Assert.False(PlayerPrefs.HasKey("instanceCheck"));
        // The key stays while the app runs and is removed on quit, both from PlayerPrefs and from
        // the saved prefs file.
        Assert.DoesNotContain("instanceCheck", File.ReadAllText(Path.Combine(StandIn.DataPath, "PlayerPrefs.txt")));
    }
}
