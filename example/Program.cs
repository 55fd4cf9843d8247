// The start: does the host's part (builds the sortie from the game's own classes, feeds input,
// runs the frame loop, prints the log). Usage: dotnet run --project example -- [seconds] [event ...]
// Events: T:key:NAME, T:keyup:NAME, T:axis:NAME=VALUE, T:click:OBJECTNAME, T:press:OBJECTNAME,
// T:release:OBJECTNAME, T:scene:NAME
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZallaNor;

/// <summary>
/// Runs the sortie without a window: it parses the arguments, loads the scene, applies the timed
/// events between frames and prints a status line every five game seconds and at the end.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // The invariant culture makes every float parse and format use a dot, whatever the
        // machine's locale, for new threads as well as this one.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Only a first argument without a colon counts as seconds, since every event has one. "12
        // 3:key:Space" runs 12 s, while "3:key:Space" alone runs the default 30 s.
        bool hasSeconds = args.Length > 0 && !args[0].Contains(":");
        float seconds = hasSeconds ? float.Parse(args[0], CultureInfo.InvariantCulture) : 30f;
        // The split stops at three parts, so "2.5:axis:Horizontal=1" gives "2.5", "axis",
        // "Horizontal=1". OrderBy is stable, so events with the same time keep their argument
        // order.
        List<string[]> events = args.Skip(hasSeconds ? 1 : 0)
            .Select(e => e.Split(new[] { ':' }, 3)).OrderBy(e => float.Parse(e[0], CultureInfo.InvariantCulture)).ToList();

        // The host renders 100 frames a game second, as a desktop player does; physics keeps its 0.02 s step.
        StandIn.FrameTime = 1f / 100f;
        StandIn.OnLog += line => Console.WriteLine("[{0,6:F2}] {1}", Time.time, line);
        Sortie.Register();
        StandIn.LoadScene("Sortie");
        // The 0.001 margin absorbs rounding in the summed frame times, so the loop does not run
        // one extra frame.
        while (Time.time < seconds - 0.001f)
        {
            // Every event whose time has come is applied before the next frame, in order.
            while (events.Count > 0 && float.Parse(events[0][0], CultureInfo.InvariantCulture) <= Time.time + 0.001f)
            {
                Apply(events[0]);
                events.RemoveAt(0);
            }
            StandIn.Frame();
            // This holds for the one frame after each 5 s mark. At t=5.00, Repeat gives 0.001,
            // which is below 0.01, so it prints; at t=5.01 it gives 0.011 and does not.
            if (Mathf.Repeat(Time.time + 0.001f, 5f) < StandIn.FrameTime || Time.time >= seconds - 0.001f) Console.WriteLine(Status());
        }
        // The exit code is 1 as soon as any error was recorded during the run.
        return StandIn.errors.Count == 0 ? 0 : 1;
    }

    static void Apply(string[] e)
    {
        Console.WriteLine("[{0,6:F2}] > {1}", Time.time, string.Join(":", e));
        switch (e[1])
        {
            // A key event presses and releases in the same call, so it acts as a tap. Kinds not
            // listed here are echoed but do nothing.
            case "key": StandIn.KeyDown(e[2]); StandIn.KeyUp(e[2]); break;
            case "keyup": StandIn.KeyUp(e[2]); break;
            case "axis": string[] a = e[2].Split('='); StandIn.Axis(a[0], float.Parse(a[1], CultureInfo.InvariantCulture)); break;
            case "click": StandIn.Click(GameObject.Find(e[2])); break;
            case "press": StandIn.Press(GameObject.Find(e[2])); break;
            case "release": StandIn.Release(GameObject.Find(e[2])); break;
            case "scene": SceneManager.LoadScene(e[2]); break;
        }
    }

    /// <summary>
    /// Reports the helicopter tagged Player, or else the hangar camera, then the stocks and the
    /// enemy count. "HUD hidden" is added when ButtonShowHud is found, and GameObject.Find returns
    /// only active objects.
    /// </summary>
    public static string Status()
    {
        GameObject heli = GameObject.FindGameObjectWithTag("Player"), hudEnemies = GameObject.Find("TextCurrentEnemies");
        GameObject hangarCamera = GameObject.Find("HangarCamera");
        string flight = heli == null ? hangarCamera == null ? "no helicopter" : string.Format(CultureInfo.InvariantCulture, "hangar camera x {0:F2}", hangarCamera.transform.position.x) : string.Format(CultureInfo.InvariantCulture, "{2} altitude {0:F1}, fuel {1:F2}",
            heli.GetComponent<BBHelicopterScript>().altitude, heli.GetComponent<BBHelicopterScript>().fuel, heli.name);
        return string.Format(CultureInfo.InvariantCulture,
            "STATUS t={0:F2}: {1}; stocks: bullets {2}, missiles {3}, heat-seeking {4}, anti-soldier {5}, cluster {6}, bombs {7}; enemies left {8} (HUD {9}); scene {10}{11}",
            Time.time, flight,
            WeponsAndFeaturesController.getAchieveValue(WeponsAndFeaturesController.RequestValueType.Bullets),
            WeponsAndFeaturesController.getAchieveValue(WeponsAndFeaturesController.RequestValueType.Missile),
            WeponsAndFeaturesController.getAchieveValue(WeponsAndFeaturesController.RequestValueType.MissileHeat),
            WeponsAndFeaturesController.getAchieveValue(WeponsAndFeaturesController.RequestValueType.MissileAntiSoldier),
            WeponsAndFeaturesController.getAchieveValue(WeponsAndFeaturesController.RequestValueType.MissileClusterBombs),
            WeponsAndFeaturesController.getAchieveValue(WeponsAndFeaturesController.RequestValueType.Bomb),
            GameObject.FindGameObjectsWithTag("enemy").Length, hudEnemies == null ? "-" : hudEnemies.GetComponent<UnityEngine.UI.Text>().text, SceneManager.GetActiveScene().name,
            GameObject.Find("ButtonShowHud") == null ? "" : "; HUD hidden");
    }
}
