/*
 * Flies the player helicopter in the Sortie scene and checks its controls. These cover stick and
 * pedal axes, throttle, the height-hold, engine-stop and alarm buttons, landing and take-off, fuel
 * burn and alerts, the autopilot and a multiplayer start. Most tests start from FlyingHeli, which
 * waits 12 s after loading so the heli is airborne. Inputs are set through StandIn before time is
 * stepped.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZallaNor;

public class FlightTests : GameTest
{
    static BBHelicopterScript Script(GameObject heli) { return heli.GetComponent<BBHelicopterScript>(); }

    /// <summary>
    /// Vertical pushes along z (index 2) and Horizontal2 along x (index 0). Either must move more
    /// than 5 units in 3 s while height stays in the 19.5 to 23 band.
    /// </summary>
    [Theory]
    [InlineData("Vertical", 2)]
    [InlineData("Horizontal2", 0)]
    public void J2_StickMovesItForwardAndSideways(string axis, int along)
    {
        Transform t = FlyingHeli().transform;
        Vector3 start = t.position;
        StandIn.Axis(axis, 1f);
        Run(3f);
        Assert.True((t.position - start)[along] > 5f);
        Assert.InRange(t.position.y, 19.5f, 23f);
    }

    /// <summary>
    /// One flight goes through the controls in order: yaw and throttle first. Then height hold is
    /// turned off so held throttle climbs to the maxAltitude ceiling. Then the engine stop drops
    /// engine pitch, and finally the alarm button toggles colour.
    /// </summary>
    [Fact]
    public void J2_PedalsThrottleHoldCeilingEngineStopAndAlarmButtons()
    {
        GameObject heli = FlyingHeli();
        BBHelicopterScript s = Script(heli);
        AudioSource engine = heli.GetComponent<AudioSource>();
        float yaw = heli.transform.eulerAngles.y, throttle = engine.pitch;
        StandIn.Axis("Horizontal", 1f);
        StandIn.Axis("Vertical2", 1f);
        Run(1f);
        // DeltaAngle handles the 360 wrap, so a turn from 350 to 15 reads as 25.
        Assert.True(Mathf.DeltaAngle(yaw, heli.transform.eulerAngles.y) > 20f);
        Assert.True(engine.pitch > throttle);
        StandIn.Axis("Horizontal", 0f);

        GameObject keep = GameObject.Find("ButtonKeepQuote");
        StandIn.Click(keep);
        // The click turns height hold off, and both the button and its light show red.
        Assert.False(s.keepLastY);
        Assert.Equal(Color.red, keep.GetComponent<Image>().color);
        Assert.Equal("red", GameObject.Find("lightRedGreenKeepQuote").GetComponent<Image>().sprite.name);
        s.maxAltitude = 40f;
        float top = 0f;
        // Over 600 frames the highest point is tracked; with throttle held, it must level off
        // between 38 and 41 under maxAltitude 40.
        for (int i = 0; i < 600; i++) { StandIn.Frame(); top = Mathf.Max(top, heli.transform.position.y); }
        Assert.InRange(top, 38f, 41f);

        StandIn.Axis("Vertical2", 0f);
        throttle = engine.pitch;
        StandIn.Click(GameObject.Find("ButtonStopEngine"));
        Run(2f);
        Assert.True(engine.pitch < throttle - 0.1f);
        heli.SendMessage("gotDownEngineDOWN");
        Assert.Equal(-1f, s.v_2);

        GameObject alarm = GameObject.Find("ButtonAlarm");
        StandIn.Click(alarm);
        Assert.Equal(Color.red, alarm.GetComponent<Image>().color);
        StandIn.Click(alarm);
        Assert.Equal(Color.green, alarm.GetComponent<Image>().color);
        NoErrors();
    }

    /// <summary>
    /// Stop engine is clicked while height hold is still on from take-off, and the heli must still
    /// drop more than 5 units in 10 s.
    /// </summary>
    [Fact]
    public void StopEngineWithHeightHoldOnLetsItFall()
    {
        GameObject heli = FlyingHeli();
        float y = heli.transform.position.y;
        StandIn.Click(GameObject.Find("ButtonStopEngine"));
        Run(10f);
        Assert.True(heli.transform.position.y < y - 5f);
    }

    /// <summary>
    /// In 2D mode, toggling height hold off and back on must keep z position and y rotation frozen
    /// each time. The mask checks only those two constraint bits.
    /// </summary>
    [Fact]
    public void In2DHeightHoldToggledInFlightKeepsThePlane()
    {
        GameObject heli = FlyingHeli();
        Script(heli).is2DGame = true;
        RigidbodyConstraints plane = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY;
        for (int i = 0; i < 2; i++)
        {
            StandIn.Click(GameObject.Find("ButtonKeepQuote"));
            StandIn.Frame();
            Assert.Equal(plane, heli.GetComponent<Rigidbody>().constraints & plane);
        }
    }

    /// <summary>
    /// Landing is offered only in the air and take-off only on the ground. Landing turns height
    /// hold off and settles the heli below 0.5 without destroying it. Take-off climbs back into the
    /// 19.5 to 23 band with height hold on.
    /// </summary>
    [Fact]
    public void J3_LandingButtonLandsItAndTakeOffButtonClimbsBackTo20()
    {
        StandIn.LoadScene("Sortie");
        StandIn.Frame();
        GameObject heli = GameObject.FindGameObjectWithTag("Player");
        Object.Destroy(GameObject.FindGameObjectWithTag("enemy"));
        BBHelicopterScript s = Script(heli);
        Button landing = GameObject.Find("ButtonLanding").GetComponent<Button>();
        Button takeOff = GameObject.Find("ButtonTakeOff").GetComponent<Button>();
        Run(14f);
        Assert.True(landing.interactable);
        Assert.False(takeOff.interactable);

        StandIn.Click(landing.gameObject);
        Assert.False(s.keepLastY);
        Assert.False(landing.interactable);
        Run(30f);
        Assert.InRange(s.altitude, 0f, 0.5f);
        Assert.True(takeOff.interactable);
        Assert.False(heli.GetComponent<BBHeliDamageControl>().isDestroying);

        StandIn.Click(takeOff.gameObject);
        Run(10f);
        Assert.InRange(s.altitude, 19.5f, 23f);
        Assert.True(s.keepLastY);
        NoErrors();
    }

    [Fact]
    public void J4_FuelBurnsIsSavedEvery10sAlertsUnder10AndStopsTheEngineUnder0()
    {
        GameObject heli = FlyingHeli();
        BBHelicopterScript s = Script(heli);
        float saved = WeponsAndFeaturesController.getFuelValue();
        // The saved fuel is below the 500 start, and the live fuel is below the last saved value.
        Assert.True(saved < 500f && s.fuel < saved);

        s.textMessageFuelAlert = Sortie.Child(null, "TextFuelAlert", typeof(Text)).GetComponent<Text>();
        // 10.01 falls under 10 within 0.5 s, so the alert text must read 9 after its label.
        s.fuel = 10.01f;
        Run(0.5f);
        Assert.Contains("FUEL Alert : 9", s.textMessageFuelAlert.text);

        // Below zero fuel the heli loses height hold, every Rigidbody constraint and its throttle.
        // 10 s later the saved fuel is negative too.
        s.fuel = 0.01f;
        Run(0.5f);
        Assert.False(s.keepLastY);
        Assert.Equal(RigidbodyConstraints.None, heli.GetComponent<Rigidbody>().constraints);
        float throttle = heli.GetComponent<AudioSource>().pitch;
        Run(2f);
        Assert.True(heli.GetComponent<AudioSource>().pitch < throttle - 0.1f);
        Run(10f);
        Assert.True(WeponsAndFeaturesController.getFuelValue() < 0f);
    }

    /// <summary>
    /// The autopilot takes the heli to height 25 and flies toward the only enemy. It switches
    /// itself off within 60 units of it, and the state image goes green, then red.
    /// </summary>
    [Fact]
    public void J5_AutopilotFliesAt25ToTheNearestEnemyAndStopsWithin60()
    {
        GameObject heli = FlyingHeli();
        Transform tank = GameObject.FindGameObjectWithTag("enemy").transform;
        Image state = GameObject.Find("ImageAutopilot").GetComponent<Image>();
        StandIn.Click(GameObject.Find("ButtonAutopilot"));
        Assert.Equal(Color.green, state.color);
        Run(1f);
        Assert.False(Script(heli).controlledByInput);
        Assert.Equal(25f, heli.transform.position.y, 1);
        Run(7f);
        Assert.False(heli.GetComponent<BBHeliAutoPilot>().goAutopilot);
        Assert.Equal(Color.red, state.color);
        Assert.True(Vector3.Distance(heli.transform.position, tank.position) <= 60f);
        NoErrors();
    }

    [Fact]
    public void J5_AutopilotRefusedBelow18AndWithoutEnemy()
    {
        // The loop waits only until altitude 12, below the 18 the refusal names, so the first
        // click is refused. The second refusal comes after the enemy is destroyed.
        StandIn.LoadScene("Sortie");
        Run(1.5f);
        BBHelicopterScript s = Script(GameObject.FindGameObjectWithTag("Player"));
        while (s.altitude < 12f) StandIn.Frame();
        GameObject button = GameObject.Find("ButtonAutopilot");
        Text info = GameObject.Find("textMessageInfo").GetComponent<Text>();
        StandIn.Click(button);
        Assert.Equal("Can Not Autopilot Now...", info.text);
        Run(10f);
        Object.Destroy(GameObject.FindGameObjectWithTag("enemy"));
        Run(0.1f);
        StandIn.Click(button);
        Assert.Equal("Not Enemy Found...", info.text);
        Assert.False(s.GetComponent<BBHeliAutoPilot>().goAutopilot);
    }

    /// <summary>
    /// With isMultiplayer switched on right after loading, the heli must still take off into the
    /// hold band. Landing must become available and the height-hold light must be green.
    /// </summary>
    [Fact]
    public void J1_HeliLeftInMultiplayerModeFindsItsHudAndTakesOff()
    {
        StandIn.LoadScene("Sortie");
        StandIn.Frame();
        GameObject heli = GameObject.FindGameObjectWithTag("Player");
        Script(heli).isMultiplayer = true;
        Run(14f);
        Assert.InRange(Script(heli).altitude, 19.5f, 23f);
        Assert.True(GameObject.Find("ButtonLanding").GetComponent<Button>().interactable);
        Assert.Equal("green", GameObject.Find("lightRedGreenKeepQuote").GetComponent<Image>().sprite.name);
        NoErrors();
    }
}
