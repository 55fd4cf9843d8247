/*
 * Checks the automatic take-off: after 0.5 s the helicopter is still on the ground with about 500
 * fuel. By 14.5 s it holds height between 19.5 and 23, and it is still there 5 s later.
 */
using UnityEngine;
using Xunit;
using ZallaNor;

public class HelicopterTests : GameTest
{
    [Fact]
    public void J1_TakesOffByItselfAndHoldsHeightNear20()
    {
        StandIn.LoadScene("Sortie");
        Run(0.5f);
        GameObject heli = GameObject.FindGameObjectWithTag("Player");
        BBHelicopterScript script = heli.GetComponent<BBHelicopterScript>();
        Assert.True(script.altitude < 1f);
        Assert.InRange(script.fuel, 499f, 500f);
        Run(14f);
        Assert.InRange(script.altitude, 19.5f, 23f);
        Assert.True(script.keepLastY);
        Run(5f);
        Assert.InRange(script.altitude, 19.5f, 23f);
        NoErrors();
    }
}
