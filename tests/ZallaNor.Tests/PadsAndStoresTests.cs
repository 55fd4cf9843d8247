/*
 * Exercises the refuel, repair and weapons pads, the supply screen, the hangar, the spawner, the
 * loader, in-app products, the coin wallet and the point tally as a player would meet them. Each
 * test loads a scene or builds objects with Sortie.Child, advances time with Run, and presses UI
 * through StandIn. It then reads HUD labels, PlayerPrefs, the active scene or the static getters
 * on W. Stock counts behind W and GetCoinsController.sceneToBack are static and carry over between
 * tests, so tests reset them or read a baseline before acting.
 */
using System;
using System.Linq;
using SelmeBex.LoginController;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZallaNor;
using R = ZallaNor.WeponsAndFeaturesController.RequestValueType;
using W = ZallaNor.WeponsAndFeaturesController;

public class PadsAndStoresTests : GameTest
{
    /// <summary>
    /// Looks the HUD controller up anew on every call, so no reference from before a LoadScene is
    /// ever reused.
    /// </summary>
    static ControllerOnCanvasMainHeliHud Hud() { return Object.FindObjectOfType<ControllerOnCanvasMainHeliHud>(); }
    /// <summary>
    /// The path is a slash-separated child path under root; a wrong path makes Find return null,
    /// and the test then fails with a NullReferenceException rather than an assertion.
    /// </summary>
    static Text Label(GameObject root, string path) { return root.transform.Find(path).GetComponent<Text>(); }

    /// <summary>
    /// The trigger box is 10 x 2 x 10 with its centre one unit up, so it spans 5 units each way
    /// horizontally and 0 to 2 vertically around the pad's position.
    /// </summary>
    static GameObject Pad(string name, Type script)
    {
        GameObject pad = Sortie.Child(null, name, script);
        BoxCollider box = pad.AddComponent<BoxCollider>();
        box.size = new Vector3(10f, 2f, 10f); box.center = Vector3.up; box.isTrigger = true;
        return pad;
    }

    [Fact]
    public void J28_RefuelPadShowsFuelThenPanelButtonAddsHundredAndHides()
    {
        StandIn.LoadScene("Sortie");
        // Moving the spawn point onto the scene's RefuelPad before Run makes the helicopter appear
        // inside that pad's trigger.
        GameObject.Find("HeliSpawnPoint").transform.position = GameObject.Find("RefuelPad").transform.position;
        Run(1.5f);
        GameObject panel = Hud().PanelGetFuel;
        Assert.True(panel.activeSelf);
        Assert.Equal("500", Label(panel, "TextCurrentFuel/TextFuelValue").text);
        // The simulate toggle is switched on before the rewarded button is pressed, and the grant
        // only follows after that order.
        StandIn.Click(panel.transform.Find("ToggleSimulate").gameObject);
        StandIn.Click(panel.transform.Find("ButtonGetFuelViewRewarded").gameObject);
        Run(2.5f);
        // Partway through, the fuel label reads about 550, between the starting 500 and the final
        // 600, so fuel counts up over time rather than jumping.
        Assert.InRange(float.Parse(Label(panel, "TextCurrentFuel/TextFuelValue").text), 540f, 560f);
        Assert.True(panel.activeSelf);
        Run(3f);
        Assert.False(panel.activeSelf);
        // The stored fuel ends at exactly 500 + 100 = 600, while the helicopter's own fuel field
        // may trail it by up to half a unit.
        Assert.Equal(600f, W.getFuelValue());
        Assert.InRange(GameObject.FindGameObjectWithTag("Player").GetComponent<BBHelicopterScript>().fuel, 599.5f, 600f);
        NoErrors();
    }

    [Fact]
    public void J29_RepairPadCountsLifeUpTo100()
    {
        StandIn.LoadScene("Sortie");
        // The repair pad is created after the scene loads, and the test relies on the spawned
        // helicopter being inside its trigger.
        Pad("RepairPad", typeof(HeliRepairController));
        Run(0.5f);
        GameObject panel = Hud().PanelHeliRepair;
        Assert.True(panel.activeSelf);
        // Right after landing, the damage label reads about 34.
        Assert.InRange(float.Parse(Label(panel, "TextCurrentFuel/TextDamagelValue").text), 32f, 36f);
        // After 7 more seconds, life and its slider have both reached the 100 cap, and the panel
        // has closed.
        Run(7f);
        BBHeliDamageControl damage = GameObject.FindGameObjectWithTag("Player").GetComponent<BBHeliDamageControl>();
        Assert.Equal(100f, damage.singlePlayerLife);
        Assert.Equal(100f, damage.SliderPlayerDamage.value);
        Assert.False(panel.activeSelf);
        NoErrors();
    }

    /// <summary>
    /// These are the toggle names that BuyCanvas creates; each label starts as "+", so any amount
    /// seen later was written by the pad script.
    /// </summary>
    static readonly string[] Kinds = { "ToggleBombs", "ToggleBullets", "ToggleFuel", "ToggleMissile", "ToggleMissileHeat", "ToggleMissileAntiSoldier", "ToggleMissileClusterBomb" };

    /// <summary>
    /// Builds the bare hierarchy that the weapons pad looks up by path. The HUD clones it, which is
    /// why tests search for "CanvasBuyWeapons(Clone)".
    /// </summary>
    static GameObject BuyCanvas()
    {
        GameObject canvas = StandIn.Prefab("CanvasBuyWeapons");
        GameObject panel = Sortie.Child(canvas, "PanelGetTypeChoice");
        foreach (string kind in Kinds)
            Sortie.Child(Sortie.Child(panel, kind, typeof(Toggle)), "Label", typeof(Text)).GetComponent<Text>().text = "+";
        Sortie.Child(panel, "ButtonWatchRewarded", typeof(Button));
        Sortie.Child(panel, "ButtonNotWatch", typeof(Button));
        return canvas;
    }

    /// <summary>
    /// Each row gives the platform, the toggle to click (null keeps the default choice), the stock
    /// type, the HUD button that shows it, and the expected stock. Heat missiles go from 100 to 200
    /// on OSXEditor but stay at 100 on LinuxPlayer, so no grant is made there. Bullets reach 1000 +
    /// 500 = 1500.
    /// </summary>
    [Theory]
    [InlineData(RuntimePlatform.OSXEditor, "ToggleMissileHeat", R.MissileHeat, "ButtonShootMissileHeatOnHud", 200)]
    [InlineData(RuntimePlatform.WebGLPlayer, "ToggleBombs", R.Bomb, "ButtonShootBombOnHud", 200)]
    [InlineData(RuntimePlatform.OSXPlayer, null, R.Bullets, "Button_ShootBullet_OnHUD", 1500)]
    [InlineData(RuntimePlatform.LinuxPlayer, "ToggleMissileHeat", R.MissileHeat, "ButtonShootMissileHeatOnHud", 100)]
    public void J30_WeaponsPadGrantsChosenStuffOnlyWhereSimulated(RuntimePlatform platform, string toggle, R type, string hudButton, int stock)
    {
        StandIn.LoadScene("Sortie");
        Hud().CanvasBuyWeaponsPrefab = BuyCanvas();
        Pad("ShopPad", typeof(ByuWeaponsOnHeliPad));
        Run(0.5f);
        GameObject canvas = GameObject.Find("CanvasBuyWeapons(Clone)");
        // The pad rewrites the "+" labels with the amounts it grants: 500 bullets and 100 heat
        // missiles.
        Assert.Equal("+500", Label(canvas, "PanelGetTypeChoice/ToggleBullets/Label").text);
        Assert.Equal("+100", Label(canvas, "PanelGetTypeChoice/ToggleMissileHeat/Label").text);
        if (toggle != null) StandIn.Click(canvas.transform.Find("PanelGetTypeChoice/" + toggle).gameObject);
        // The platform is set after the canvas is open and just before the rewarded click, so only
        // the click handling sees it.
        StandIn.platform = platform;
        StandIn.Click(canvas.transform.Find("PanelGetTypeChoice/ButtonWatchRewarded").gameObject);
        Run(0.1f);
        // The test uses Unity's overloaded == because a destroyed object compares equal to null,
        // while Assert.Null checks the raw reference.
        Assert.True(canvas == null);
        Assert.Equal(stock, W.getAchieveValue(type));
        Assert.Equal(stock.ToString(), Label(GameObject.Find(hudButton), "Text").text);
        NoErrors();
    }

    [Fact]
    public void WeaponsPadLandedOnTwiceGrantsOncePerClickTheSecondTime()
    {
        StandIn.LoadScene("Sortie");
        Hud().CanvasBuyWeaponsPrefab = BuyCanvas();
        GameObject pad = Pad("ShopPad", typeof(ByuWeaponsOnHeliPad));
        StandIn.platform = RuntimePlatform.OSXPlayer;
        // Each pass lands, buys, then moves the pad 50 units away so the helicopter leaves the
        // trigger, and moves it back for the next landing.
        for (int landing = 1; landing <= 2; landing++)
        {
            Run(0.5f);
            StandIn.Click(GameObject.Find("CanvasBuyWeapons(Clone)/PanelGetTypeChoice/ButtonWatchRewarded"));
            // Landing 1 gives 1000 + 500 = 1500 and landing 2 gives 2000, so the second visit's
            // click adds 500 once and not twice.
            Assert.Equal(1000 + 500 * landing, W.getAchieveValue(R.Bullets));
            pad.transform.position = new Vector3(50f, 0f, 0f);
            Run(0.5f);
            pad.transform.position = Vector3.zero;
        }
        NoErrors();
    }

    [Fact]
    public void WeaponsPadLeftWithoutChoosingKeepsOneCanvasThatItsButtonCloses()
    {
        StandIn.LoadScene("Sortie");
        Hud().CanvasBuyWeaponsPrefab = BuyCanvas();
        GameObject pad = Pad("ShopPad", typeof(ByuWeaponsOnHeliPad));
        Run(0.5f);
        // Leaving and re-entering without choosing must not stack a second canvas. After one
        // ButtonNotWatch click, no clone remains.
        pad.transform.position = new Vector3(50f, 0f, 0f);
        Run(0.5f);
        pad.transform.position = Vector3.zero;
        Run(0.5f);
        StandIn.Click(GameObject.Find("CanvasBuyWeapons(Clone)/PanelGetTypeChoice/ButtonNotWatch"));
        Run(0.1f);
        Assert.Null(GameObject.Find("CanvasBuyWeapons(Clone)"));
        NoErrors();
    }

    [Fact]
    public void Pads_OpenNothingForObjectsNotUnderThePlayer()
    {
        StandIn.LoadScene("Sortie");
        Hud().CanvasBuyWeaponsPrefab = BuyCanvas();
        // All three pads are moved to x = 30, where only the enemy tank sits, away from the
        // helicopter.
        foreach (Type pad in new[] { typeof(RefuelController), typeof(HeliRepairController), typeof(ByuWeaponsOnHeliPad) })
            Pad(pad.Name, pad).transform.position = new Vector3(30f, 0f, 0f);
        GameObject tank = Sortie.Child(null, "EnemyTank", new Vector3(30f, 1f, 0f), typeof(BoxCollider), typeof(Rigidbody));
        tank.tag = "enemy";
        // A kinematic rigidbody lets the tank's collider raise trigger events without falling, yet
        // no pad opens anything for it.
        tank.GetComponent<Rigidbody>().isKinematic = true;
        Run(0.5f);
        Assert.False(Hud().PanelGetFuel.activeSelf);
        Assert.False(Hud().PanelHeliRepair.activeSelf);
        Assert.Null(GameObject.Find("CanvasBuyWeapons(Clone)"));
    }

    /// <summary>
    /// Resets the static stocks before loading the money scene, then waits 1.1 s before the screen
    /// is used.
    /// </summary>
    static GetCoinsController Supply()
    {
        W.setAchieveStartingValue();
        StandIn.LoadScene("MoneyControlScene");
        Run(1.1f);
        return Object.FindObjectOfType<GetCoinsController>();
    }

    [Fact]
    public void J31_SupplyScreenLabelsSimulatedGrantResultAndExit()
    {
        // With sceneToBack empty, the exit button is expected to lead to Sortie.
        GetCoinsController.sceneToBack = string.Empty;
        GetCoinsController coins = Supply();
        // The labels are read in allToogleTypeList order.
        Assert.Equal(new[] { "+100", "+500", "+200", "+100", "+100", "+100", "+100" }, coins.allToogleTypeList.Select(t => Label(t.gameObject, "Label").text));
        Assert.Null(GameObject.Find("ButtonGetCoinsByRewardedVideo"));
        Assert.Null(GameObject.Find("ButtonGetCoinsByInAppPurchase"));
        StandIn.Click(GameObject.Find("ButtonSimulateGetStuff"));
        // The simulate button removes itself once clicked.
        Assert.Null(GameObject.Find("ButtonSimulateGetStuff"));
        Assert.Equal("免费获取!", coins.TextInfoOnPanel.text);
        StandIn.Click(GameObject.Find("ToggleMissile"));
        StandIn.Click(GameObject.Find("ButtonWatchRewarded"));
        Assert.False(coins.PanelGetTypeChoice.activeSelf);
        Assert.Equal(200, W.getAchieveValue(R.Missile));
        Assert.Equal("拥有 导弹 : 200", coins.TextAbsoluteMoneyWon.text);
        StandIn.Click(GameObject.Find("ButtonExit"));
        // One frame lets the scene switch take effect before the active scene is read.
        StandIn.Frame();
        Assert.Equal("Sortie", SceneManager.GetActiveScene().name);
        NoErrors();
    }

    /// <summary>
    /// The last row clicks bombs and then cluster bomb; the result names only cluster bombs.
    /// </summary>
    [Theory]
    [InlineData("", "拥有 子弹 : 1500")]
    [InlineData("ToggleFuel", "拥有燃料 : 700")]
    [InlineData("ToggleBombs,ToggleMissileClusterBomb", "拥有 集束炸弹 : 200")]
    public void SupplyScreen_ToggleChoiceDecidesGrantAndResultText(string on, string result)
    {
        GetCoinsController coins = Supply();
        StandIn.Click(GameObject.Find("ButtonSimulateGetStuff"));
        foreach (string t in on.Split(',', StringSplitOptions.RemoveEmptyEntries)) StandIn.Click(GameObject.Find(t));
        StandIn.Click(GameObject.Find("ButtonWatchRewarded"));
        Assert.Equal(result, coins.TextAbsoluteMoneyWon.text);
        // Bombs stay at their starting 100 in every row, including the row that clicks ToggleBombs
        // first, so only the final choice pays out.
        Assert.Equal(100, W.getAchieveValue(R.Bomb));
    }

    [Fact]
    public void SupplyScreen_FailureResultReenablesExitBackToCallingScene()
    {
        GetCoinsController.sceneToBack = "Hangar";
        GetCoinsController coins = Supply();
        Button exit = GameObject.Find("ButtonExit").GetComponent<Button>();
        // The exit button is disabled by hand so the test can see the FAIL response turn it back
        // on.
        exit.interactable = false;
        // SendMessage reaches the handler by name, whatever its access level.
        coins.SendMessage("gotResponseFromAdv", "FAIL");
        Assert.Equal("任务失败", coins.TextAbsoluteMoneyWon.text);
        Assert.True(exit.interactable);
        StandIn.Click(exit.gameObject);
        StandIn.Frame();
        Assert.Equal("Hangar", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void J32_HangarCameraMovesWithinBoundsAndCubeInViewIsSaved()
    {
        StandIn.LoadScene("Hangar");
        GameObject right = GameObject.Find("ButtonDX");
        Transform cam = GameObject.Find("HangarCamera").transform;
        Text choice = GameObject.Find("CanvasHangar/ButtonGetIt/Text").GetComponent<Text>();
        Run(1.1f);
        StandIn.Press(right);
        Run(0.5f);
        StandIn.Release(right);
        // Holding the right button for 0.5 s puts the camera between x = 5 and 9. The next 0.5 s
        // shows it stops once released.
        float x = cam.position.x;
        Run(0.5f);
        Assert.Equal(x, cam.position.x);
        Assert.InRange(x, 5f, 9f);
        Assert.Equal("攻击船上的士兵", choice.text);
        StandIn.Press(right);
        Run(1f);
        // Holding longer clamps the camera at x = 10; holding the left button clamps it at -10.
        Assert.Equal(10f, cam.position.x);
        Assert.Equal("运输攻击士兵到船上", choice.text);
        StandIn.Press(GameObject.Find("ButtonSX"));
        Run(2f);
        Assert.Equal(-10f, cam.position.x);
        StandIn.Click(GameObject.Find("ButtonGetIt"));
        StandIn.Frame();
        // Choosing at x = -10 saves helicopter index 0 and loads Sortie.
        Assert.Equal(0, PlayerPrefs.GetInt("PLAYER_HELI"));
        Assert.Equal("Sortie", SceneManager.GetActiveScene().name);
        NoErrors();
    }

    [Theory]
    [InlineData(2, "Heli2")]
    [InlineData(-1, "Heli0")]
    public void J33_SpawnsTheHeliChosenInHangarAtSpawnPoint(int chosen, string expected)
    {
        // A chosen value of -1 writes nothing to PLAYER_HELI, and Heli0 is expected.
        if (chosen >= 0) PlayerPrefs.SetInt("PLAYER_HELI", chosen);
        ExampleGameController spawner = Sortie.Child(null, "ExampleGameController").AddComponent<ExampleGameController>();
        spawner.useHelicopterChoosenInHangarScene = true;
        spawner.playerHeliPrefabList = new[] { StandIn.Prefab("Heli0"), StandIn.Prefab("Heli1"), StandIn.Prefab("Heli2") };
        spawner.heliPlayerSpawnPoint = Sortie.Child(null, "HeliSpawnPoint", new Vector3(5f, 0f, 7f)).transform;
        Run(0.1f);
        Assert.Equal(new Vector3(5f, 0f, 7f), GameObject.Find(expected + "(Clone)").transform.position);
        // Exactly one helicopter clone may exist, so the spawner instantiates only the chosen
        // prefab.
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("Heli") && t.name.EndsWith("(Clone)"));
        NoErrors();
    }

    [Fact]
    public void J34_LoadingSceneOpensTheSceneNamedInPreferences()
    {
        PlayerPrefs.SetString("SCENE_TO_LOAD", "Hangar");
        Sortie.Child(null, "Loading", typeof(BBLoading));
        Run(0.1f);
        Assert.Equal("Hangar", SceneManager.GetActiveScene().name);
        Assert.NotNull(Object.FindObjectOfType<HangarGetHeliController>());
        // The Loading object is gone once the named scene is active.
        Assert.Null(GameObject.Find("Loading"));
    }

    /// <summary>
    /// The array order is the bundle index used by J36: 0 bullets, 1 bombs, 2 missiles, 3 heat
    /// missiles, 4 fuel, 5 anti-soldier, 6 cluster bombs.
    /// </summary>
    static readonly Func<float>[] Stocks =
    {
        () => W.getAchieveValue(R.Bullets), () => W.getAchieveValue(R.Bomb), () => W.getAchieveValue(R.Missile), () => W.getAchieveValue(R.MissileHeat),
        W.getFuelValue, () => W.getAchieveValue(R.MissileAntiSoldier), () => W.getAchieveValue(R.MissileClusterBombs),
    };

    /// <summary>
    /// Plain and MAC_ ids credit the same bundle. A wrong-case id, an unknown id and null use
    /// bundle -1, which matches no index, so every stock must stay unchanged.
    /// </summary>
    [Theory]
    [InlineData("get_10000_bullets", 0, 10000)]
    [InlineData("MAC_get_10000_bullets", 0, 10000)]
    [InlineData("get_1000_bombs", 1, 1000)]
    [InlineData("MAC_get_1000_bombs", 1, 1000)]
    [InlineData("get_1000_missile", 2, 1000)]
    [InlineData("MAC_get_1000_missile", 2, 1000)]
    [InlineData("get_1000_missileHeat", 3, 1000)]
    [InlineData("MAC_get_1000_missileHeat", 3, 1000)]
    [InlineData("get_1000_gallonsFuel", 4, 1000)]
    [InlineData("MAC_get_1000_gallonsFuel", 4, 1000)]
    [InlineData("get_1000_missileAntiSoldier", 5, 1000)]
    [InlineData("MAC_get_1000_missileAntiSoldier", 5, 1000)]
    [InlineData("get_1000_missileClusterBombs", 6, 1000)]
    [InlineData("MAC_get_1000_missileClusterBombs", 6, 1000)]
    [InlineData("get_1000_Bombs", -1, 0)]
    [InlineData("get_1000_coins", -1, 0)]
    [InlineData(null, -1, 0)]
    public void J36_InAppProductCreditsItsBundleOnly(string productId, int bundle, int amount)
    {
        W.setAchieveStartingValue();
        // Snapshotting all seven stocks means a product that also changed another stock fails the
        // loop below.
        float[] before = Stocks.Select(s => s()).ToArray();
        W.GotInAppPurchaseSuccess(productId);
        for (int i = 0; i < Stocks.Length; i++)
            Assert.Equal(before[i] + (i == bundle ? amount : 0), Stocks[i]());
    }

    [Fact]
    public void J37_CoinsWalletSeedsOnceAndGatesPlayAndBets()
    {
        InAppConfigScriptableAsset config = ScriptableObject.CreateInstance<InAppConfigScriptableAsset>();
        CoinsController wallet = Sortie.Child(null, "Coins").AddComponent<CoinsController>();
        wallet.inAppConfigScriptableAsset = config;
        Run(0.1f);
        // A fresh config seeds the first wallet with 1000.
        Assert.Equal(1000f, wallet.getPlayerCoins());
        Text cash = Sortie.Child(null, "TextCash", typeof(Text)).GetComponent<Text>();
        Assert.Equal(1250f, wallet.addCoins(250f, cash));
        // The cash text uses a thousands separator: 1250 shows as "1,250".
        Assert.Equal("1,250", cash.text);
        // 1250 - 1150 = 100.
        Assert.Equal(100f, wallet.removeCoins(1150f));
        Assert.True(wallet.canStartGame());
        Assert.True(wallet.canExecuteBet(100f));
        // A bet equal to the balance is allowed, but a bet of 0.5 more is not.
        Assert.False(wallet.canExecuteBet(100.5f));
        Assert.Equal(99.5f, wallet.removeCoins(0.5f));
        // At 99.5, play is refused, so the start threshold lies above 99.5 and at most 100.
        Assert.False(wallet.canStartGame());
        config.gameMoneysettings.playerInitialMoney = 5000f;
        Sortie.Child(null, "Coins2").AddComponent<CoinsController>().inAppConfigScriptableAsset = config;
        Run(0.1f);
        // A second wallet with a 5000 setting does not reseed, and the balance stays 99.5, so
        // seeding happens only once.
        Assert.Equal(99.5f, wallet.getPlayerCoins());
        NoErrors();
    }

    /// <summary>
    /// Names match by exact case: "Troops_Rifle" earns 0 while "Troops_rifle" earns 20. Clone
    /// suffixes still earn points.
    /// </summary>
    [Theory]
    [InlineData("Tank(Clone)", 10)]
    [InlineData("EnemyHeli", 40)]
    [InlineData("Plane_1", 100)]
    [InlineData("Flak(Clone)", 30)]
    [InlineData("HeliBoat", 10)]
    [InlineData("EnemyBaseStuff_2", 10)]
    [InlineData("Troops_rifle", 20)]
    [InlineData("Troops_builder", 10)]
    [InlineData("Troops_Rifle", 0)]
    public void J38_PointsTallyAddsByEnemyName(string enemy, int points)
    {
        // The tally is static and accumulates across tests, so only the difference is checked.
        int before = GamePointsController.getPlayerPoints();
        GamePointsController.gotEnemyKilled(enemy);
        Assert.Equal(before + points, GamePointsController.getPlayerPoints());
    }
}
