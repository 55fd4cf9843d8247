/*
 * Checks the helicopter HUD and the player's damage. This covers the life slider and injury fire,
 * death with its Android ad call, the game-over panel and points, take-off protection and the
 * shield's use limit, and a crash followed by a level restart. It also covers camera cycling, HUD
 * panels and scene buttons, enemy and base counters, game-over timing against remaining respawns,
 * and the soldier mode that leaves and boards the heli. Tests act through HUD clicks, keys,
 * buttons and named SendMessage calls, then step time and read UI components.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZallaNor;

public class HudAndDamageTests : GameTest
{
    static ControllerOnCanvasMainHeliHud Hud() { return Object.FindObjectOfType<ControllerOnCanvasMainHeliHud>(); }

    /// <summary>
    /// Life starts at 30, so 28 damage leaves the slider at 2 with the injury fire lit, and 5 more
    /// destroys the heli. Only the Android run must call ShowAD.
    /// </summary>
    [Theory]
    [InlineData(RuntimePlatform.Android, true)]
    [InlineData(RuntimePlatform.LinuxPlayer, false)]
    public void J12_DamageLowersLifeThenDeathShowsAdOnAndroidRemovesEnemiesAndShowsGameOver(RuntimePlatform platform, bool ad)
    {
        StandIn.platform = platform;
        GameObject heli = FlyingHeli();
        BBHeliDamageControl damage = heli.GetComponent<BBHeliDamageControl>();
        // With automatic restart off, the level stays in place while the game-over panel is read.
        damage.automaticallyRestartOnPlayerDie = false;
        heli.SendMessage("ApplyDamage", 28f);
        Assert.Equal(2f, GameObject.Find("SliderPlayerDamage").GetComponent<Slider>().value);
        Assert.True(damage.inJuredFire.activeSelf);
        Assert.False(damage.isDestroying);

        heli.SendMessage("ApplyDamage", 5f);
        Assert.True(damage.isDestroying);
        Assert.Equal(ad, StandIn.androidCalls.Contains("ShowAD"));
        Assert.NotNull(GameObject.Find("HeliExplosion(Clone)"));
        Run(0.1f);
        // After 0.1 s no enemy-tagged object is left, and the panel shows the current points.
        Assert.Empty(GameObject.FindGameObjectsWithTag("enemy"));
        Assert.True(Hud().PanelGameOver.activeSelf);
        Assert.Equal(GamePointsController.getPlayerPoints().ToString(), Hud().PanelGameOver.transform.Find("TextPoints/TextPointsValue").GetComponent<Text>().text);
        NoErrors();
    }

    /// <summary>
    /// In multiplayer the 40 damage comes from a separate life, leaving 60. The same hit would use
    /// up the single-player life of 30.
    /// </summary>
    [Fact]
    public void MultiplayerDamageTakesFromTheMultiplayerLife()
    {
        GameObject heli = FlyingHeli();
        heli.GetComponent<BBHelicopterScript>().isMultiplayer = true;
        heli.SendMessage("ApplyDamage", 40f);
        Assert.Equal(60f, GameObject.Find("SliderPlayerDamage").GetComponent<Slider>().value);
        Assert.False(heli.GetComponent<BBHeliDamageControl>().isDestroying);
    }

    /// <summary>
    /// With doNotGetDamageOnTakeOff off, a hit at 4.5 s is ignored; with it on, a hit at 5.5 s is
    /// ignored too. The shield blocks hits while shown and lasts about 11 s with a countdown, and
    /// after six uses its button stays disabled.
    /// </summary>
    [Fact]
    public void J12_NoDamageFor5sBelow10OrUnderShieldWhichLasts11sAndIsUsedUpAfter6()
    {
        StandIn.LoadScene("Sortie");
        StandIn.Frame();
        GameObject heli = GameObject.FindGameObjectWithTag("Player");
        Object.Destroy(GameObject.FindGameObjectWithTag("enemy"));
        BBHeliDamageControl damage = heli.GetComponent<BBHeliDamageControl>();
        Slider life = GameObject.Find("SliderPlayerDamage").GetComponent<Slider>();
        damage.doNotGetDamageOnTakeOff = false;
        Run(4.5f);
        heli.SendMessage("ApplyDamage", 5f);
        Assert.Equal(30f, life.value);
        damage.doNotGetDamageOnTakeOff = true;
        Run(1f);
        heli.SendMessage("ApplyDamage", 5f);
        Assert.Equal(30f, life.value);

        Run(8f);
        GameObject button = GameObject.Find("ButtonShield");
        StandIn.Click(button);
        Assert.True(damage.shieldGo.activeSelf);
        Assert.False(button.GetComponent<Button>().interactable);
        // The use counter reads 5 right after the first use.
        Assert.Equal("5", button.transform.Find("TextAvaiableUseShild").GetComponent<Text>().text);
        heli.SendMessage("ApplyDamage", 5f);
        Assert.Equal(30f, life.value);
        Run(1.05f);
        // About 1 s into the shield, the countdown shows 10.
        Assert.Equal("10", button.transform.Find("TextShieldCountDown").GetComponent<Text>().text);
        Run(9.5f);
        Assert.True(damage.shieldGo.activeSelf);
        Run(1f);
        Assert.False(damage.shieldGo.activeSelf);
        Assert.True(button.GetComponent<Button>().interactable);
        heli.SendMessage("ApplyDamage", 5f);
        Assert.Equal(25f, life.value);

        // Five more uses, each waited out for 12 s, make six in all, and the seventh click must
        // not raise the shield.
        for (int i = 0; i < 5; i++) { StandIn.Click(button); Run(12f); }
        StandIn.Click(button);
        Assert.False(damage.shieldGo.activeSelf);
        Assert.False(button.GetComponent<Button>().interactable);
        NoErrors();
    }

    /// <summary>
    /// On Android, C first switches away from camera 0; then height hold goes off and the engine
    /// stops, so the heli crashes. ShowAD must be called, with camera 0 active again and camera 1
    /// off. The heli is gone 6 s later, and after 5 s more the level has a new player and one
    /// enemy.
    /// </summary>
    [Fact]
    public void J12_J13_CrashKillsResetsCamerasRemovesTheHeliAndRestartsTheLevel()
    {
        StandIn.platform = RuntimePlatform.Android;
        GameObject heli = FlyingHeli();
        BBCamerasControl cameras = heli.GetComponent<BBCamerasControl>();
        StandIn.KeyDown("C");
        StandIn.Frame();
        StandIn.KeyUp("C");
        Assert.False(cameras.Cameras[0].activeSelf);
        StandIn.Click(GameObject.Find("ButtonKeepQuote"));
        StandIn.Click(GameObject.Find("ButtonStopEngine"));
        Run(12f);
        Assert.True(heli.GetComponent<BBHeliDamageControl>().isDestroying);
        Assert.Contains("ShowAD", StandIn.androidCalls);
        Assert.True(cameras.Cameras[0].activeSelf);
        Assert.False(cameras.Cameras[1].activeSelf);
        Run(6f);
        Assert.True(heli == null);
        Run(5f);
        Assert.NotNull(GameObject.FindGameObjectWithTag("Player"));
        Assert.Single(GameObject.FindGameObjectsWithTag("enemy"));
    }

    /// <summary>
    /// Each C press moves on through cameras 1, 2, then back to 0, with only the shown one active.
    /// Camera 0 must then follow the tank after MUI_changeCamera_toEnemy and come back to the heli
    /// after MUI_changeCamera.
    /// </summary>
    [Fact]
    public void J13_KeyCCyclesCamerasAndEnemyViewFollowsTheTankUntilSwitchedBack()
    {
        GameObject heli = FlyingHeli();
        GameObject[] cams = heli.GetComponent<BBCamerasControl>().Cameras;
        Transform follow = cams[0].transform, tank = GameObject.FindGameObjectWithTag("enemy").transform;
        Assert.True(Vector3.Distance(follow.position, heli.transform.position) < 15f);
        foreach (int shown in new[] { 1, 2, 0 })
        {
            StandIn.KeyDown("C");
            StandIn.Frame();
            StandIn.KeyUp("C");
            for (int i = 0; i < 3; i++) Assert.Equal(i == shown, cams[i].activeSelf);
        }
        heli.SendMessage("MUI_changeCamera_toEnemy");
        Run(3f);
        Assert.True(Vector3.Distance(follow.position, tank.position) < 15f);
        heli.SendMessage("MUI_changeCamera");
        Run(3f);
        Assert.True(Vector3.Distance(follow.position, heli.transform.position) < 15f);
        NoErrors();
    }

    [Fact]
    public void J14_HudShowsRadarHidesHelpAfter12sAndButtonsSwapRadarChatHudAndFuelPanel()
    {
        StandIn.LoadScene("Sortie");
        ControllerOnCanvasMainHeliHud hud = Hud();
        // The first ToremoveAfterNseconds entry must still exist at 5.1 s and be gone by 13.6 s.
        GameObject help = hud.ToremoveAfterNseconds[0];
        Run(2.5f);
        // ButtonOpenChat is expected to be absent from the scene.
        Assert.Null(GameObject.Find("ButtonOpenChat"));
        Assert.True(hud.RadarGO.activeSelf);
        Assert.False(hud.CameraDownGO.activeSelf);
        StandIn.Click(GameObject.Find("ButtonRadar"));
        Assert.True(hud.CameraDownGO.activeSelf && !hud.RadarGO.activeSelf);
        StandIn.Click(GameObject.Find("ButtonChat"));
        Assert.True(hud.chatComponent.activeSelf);
        StandIn.Click(GameObject.Find("ButtonHideHud"));
        Assert.False(hud.chatComponent.activeSelf);
        Assert.True(hud.ButtonShowHud.activeSelf);
        // Hiding the HUD must set the Close animator parameter, and showing it sets Open.
        Assert.True(hud.HUDAnim.parameters.ContainsKey(Animator.StringToHash("Close")));
        Run(1.1f);
        StandIn.Click(hud.ButtonShowHud);
        Assert.False(hud.ButtonShowHud.activeSelf);
        Assert.True(hud.HUDAnim.parameters.ContainsKey(Animator.StringToHash("Open")));

        hud.PanelGetFuel.SetActive(true);
        Run(1.5f);
        Assert.NotNull(help);
        GameObject rewarded = GameObject.Find("ButtonGetFuelViewRewarded"), exit = GameObject.Find("ButtonExitOnGetFuel");
        StandIn.Click(rewarded);
        // After the rewarded click both fuel panel buttons must be disabled.
        Assert.False(rewarded.GetComponent<Button>().interactable || exit.GetComponent<Button>().interactable);
        StandIn.Click(exit);
        Assert.False(hud.PanelGetFuel.activeSelf);
        Run(8.5f);
        Assert.True(help == null);
    }

    /// <summary>
    /// Level2 is built like Sortie, so Repeat must reload the current level rather than Sortie.
    /// Exit and ExitGame go to Sortie and BuyStuff to MoneyControlScene; the old HUD must be
    /// destroyed by the load.
    /// </summary>
    [Theory]
    [InlineData("ButtonRepeatOnGameOverPanel", "Level2")]
    [InlineData("ButtonExitOnGameOverPanel", "Sortie")]
    [InlineData("ButtonBuyStuffScene", "MoneyControlScene")]
    [InlineData("ButtonExitGame", "Sortie")]
    public void J14_J15_ButtonsLoadTheirScene(string button, string scene)
    {
        StandIn.Scene("Level2", Sortie.BuildSortie);
        StandIn.LoadScene("Level2");
        Run(3.5f);
        ControllerOnCanvasMainHeliHud hud = Hud();
        hud.PanelGameOver.SetActive(true);
        Run(1.5f);
        StandIn.Click(GameObject.Find(button));
        StandIn.Frame();
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        Assert.True(hud == null);
    }

    /// <summary>
    /// A base target tagged EnemiesBaseTarget counts 1. After it is destroyed,
    /// gotEnemiesStuffDestroyed sets the count to 0 and turns its image red. An enemy death report
    /// shows the name, drops the enemy count to 0 and turns the enemy image green.
    /// </summary>
    [Fact]
    public void J15_CountsEnemiesAndBaseTargetsAndReportsEnemyDeath()
    {
        StandIn.LoadScene("Sortie");
        GameObject depot = new GameObject("Depot") { tag = "EnemiesBaseTarget" };
        Run(12f);
        GameObject heli = GameObject.FindGameObjectWithTag("Player");
        Assert.Equal("1", GameObject.Find("TextCurrentEnemies").GetComponent<Text>().text);
        Text bases = GameObject.Find("TextEnemiesBaseStuff").GetComponent<Text>();
        Assert.Equal("1", bases.text);
        Object.Destroy(depot);
        // Destroy takes effect at the end of the frame, so 0.1 s is run before the recount.
        Run(0.1f);
        heli.SendMessage("gotEnemiesStuffDestroyed");
        Assert.Equal("0", bases.text);
        Assert.Equal(Color.red, GameObject.Find("ImageEnemiesBaseStuff").GetComponent<Image>().color);

        heli.SendMessage("gotEnemyDie", "Tank");
        Assert.Equal("Enemy Destroyed : Tank", GameObject.Find("textMessageInfo").GetComponent<Text>().text);
        Assert.Equal("0", GameObject.Find("TextCurrentEnemies").GetComponent<Text>().text);
        Assert.Equal(Color.green, GameObject.Find("ImageEnemiesNumber").GetComponent<RawImage>().color);
        NoErrors();
    }

    /// <summary>
    /// Game over comes about 4 s after the last enemy dies, and only when no respawn can follow.
    /// With 3 respawns left in the tank slot it never comes; with 0 left, or without the respawn
    /// controller, the panel appears between 3.5 and 4.5 s.
    /// </summary>
    [Theory]
    [InlineData(3, true, false)]
    [InlineData(0, true, true)]
    [InlineData(3, false, true)]
    public void J15_GameOverAfter4sOnlyWithoutRespawnsLeft(int respawnTimes, bool respawnSystem, bool gameOver)
    {
        GameObject heli = FlyingHeli();
        EnemiesControllerOnScene enemies = Object.FindObjectOfType<EnemiesControllerOnScene>();
        enemies.respawnSystemTank[0].respawnTimes = respawnTimes;
        if (!respawnSystem) Object.Destroy(enemies.gameObject);
        // This lets the controller's removal take effect before the death report is sent.
        Run(0.1f);
        heli.SendMessage("gotEnemyDie", "Tank");
        Run(3.5f);
        Assert.False(Hud().PanelGameOver.activeSelf);
        Run(1f);
        Assert.Equal(gameOver, Hud().PanelGameOver.activeSelf);
    }

    /// <summary>
    /// A boat slot left at its defaults keeps game over away even with no tank respawns left. Dying
    /// then shows the panel with 10 more points than before the boat report.
    /// </summary>
    [Fact]
    public void BoatWithRespawnsLeftHoldsOffGameOverAndKillsScoreOnThePanel()
    {
        GameObject heli = FlyingHeli();
        heli.GetComponent<BBHeliDamageControl>().automaticallyRestartOnPlayerDie = false;
        EnemiesControllerOnScene enemies = Object.FindObjectOfType<EnemiesControllerOnScene>();
        enemies.respawnSystemTank[0].respawnTimes = 0;
        enemies.respawnSystemBoat = new[] { new EnemiesControllerOnScene.RespawnSystemBoat() };
        int points = GamePointsController.getPlayerPoints();
        heli.SendMessage("gotEnemyDie", "Boat");
        Run(4.5f);
        Assert.False(Hud().PanelGameOver.activeSelf);
        heli.SendMessage("ApplyDamage", 100f);
        Assert.Equal((points + 10).ToString(), Hud().PanelGameOver.transform.Find("TextPoints/TextPointsValue").GetComponent<Text>().text);
    }

    /// <summary>
    /// Activating the soldier hides the HUD behind the show button, turns off the follow camera,
    /// enables the soldier objects and creates the touch controller. Go detaches the body and
    /// enables its collider, and pressing go again 30 units away puts it back 1 unit above the
    /// heli. Cancel undoes all of this.
    /// </summary>
    [Fact]
    public void J15_SoldierButtonHidesHudAndCamerasGoLeavesAndBoardsCancelReturns()
    {
        GameObject heli = FlyingHeli();
        GameControlerOnHeli.SoldierOnHeliController soldier = heli.GetComponent<GameControlerOnHeli>().soldierOnHeliController;
        Camera follow = GameObject.Find("SharedCameraFollow").GetComponent<Camera>();
        Transform body = soldier.SoldierRootController.transform;
        StandIn.Click(GameObject.Find("ButtonActivateSoldier"));
        Assert.True(soldier.isSoldierActive);
        Assert.True(Hud().ButtonShowHud.activeSelf);
        Assert.False(follow.enabled);
        Assert.True(soldier.toEnableOnActivateSoldier[0].activeSelf);
        Assert.NotNull(soldier.MobileTouchControllInstatiated);

        StandIn.Button("go");
        StandIn.Frame();
        Assert.Null(body.parent);
        Assert.True(body.GetComponent<Collider>().enabled);
        body.position += Vector3.right * 30f;
        StandIn.Button("go");
        StandIn.Frame();
        Assert.Equal(heli.transform, body.parent);
        Assert.Equal(new Vector3(0f, 1f, 0f), body.localPosition);

        StandIn.Button("Cancel");
        StandIn.Frame();
        Assert.False(soldier.isSoldierActive);
        Assert.True(follow.enabled);
        Assert.False(Hud().ButtonShowHud.activeSelf);
        Assert.False(soldier.toEnableOnActivateSoldier[0].activeSelf);
        Assert.True(soldier.MobileTouchControllInstatiated == null);
        NoErrors();
    }

    /// <summary>
    /// One toEnableOnActivateSoldier entry is null. Switching off by button and by Cancel must
    /// still restore the follow camera, remove the touch controller and leave NewMobileControl in
    /// the scene.
    /// </summary>
    [Fact]
    public void SoldierSwitchedOffByItsButtonOrByCancelGivesTheHeliBackWithAnEmptySlotInItsList()
    {
        GameObject heli = FlyingHeli();
        GameControlerOnHeli.SoldierOnHeliController soldier = heli.GetComponent<GameControlerOnHeli>().soldierOnHeliController;
        soldier.toEnableOnActivateSoldier[1] = null;
        Camera follow = GameObject.Find("SharedCameraFollow").GetComponent<Camera>();
        GameObject button = GameObject.Find("ButtonActivateSoldier");
        foreach (bool byCancel in new[] { false, true })
        {
            StandIn.Click(button);
            Assert.False(follow.enabled);
            if (byCancel) StandIn.Button("Cancel");
            else StandIn.Click(button);
            StandIn.Frame();
            Assert.False(soldier.isSoldierActive);
            Assert.True(follow.enabled);
            Assert.False(soldier.toEnableOnActivateSoldier[0].activeSelf);
            Assert.True(soldier.MobileTouchControllInstatiated == null);
            Assert.NotNull(GameObject.Find("NewMobileControl"));
        }
        NoErrors();
    }

    /// <summary>
    /// Camera 1 is removed. The enemy view must still use camera 0, and three switches skip the
    /// empty slot (0 to 2 to 0 to 2), ending on camera 2.
    /// </summary>
    [Fact]
    public void CamerasSwitchPastAnEmptySlot()
    {
        GameObject heli = FlyingHeli();
        GameObject[] cams = heli.GetComponent<BBCamerasControl>().Cameras;
        cams[1] = null;
        heli.SendMessage("MUI_changeCamera_toEnemy");
        Assert.True(cams[0].activeSelf);
        for (int i = 0; i < 3; i++) heli.SendMessage("MUI_changeCamera");
        Assert.True(cams[2].activeSelf && !cams[0].activeSelf);
        NoErrors();
    }
}
