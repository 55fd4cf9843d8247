using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty engine stand-in with its own preferences folder.</summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        StandIn.Reset();
        StandIn.DataPath = Path.Combine(Path.GetTempPath(), "zallanor-tests", Guid.NewGuid().ToString("N"));
        Sortie.Register();
    }

    public void Dispose()
    {
        try { Directory.Delete(StandIn.DataPath, true); } catch (IOException) { }
    }

    protected static void Run(float seconds) { StandIn.Step(seconds); }

    /// <summary>Loads the sortie as the start does and returns the spawned helicopter after take-off.</summary>
    protected static GameObject FlyingHeli(float seconds = 12f)
    {
        StandIn.LoadScene("Sortie");
        Run(seconds);
        return GameObject.FindGameObjectWithTag("Player");
    }

    protected static bool Logged(string text) { return StandIn.log.Any(l => l.Contains(text)); }

    protected static void NoErrors() { Assert.Empty(StandIn.errors); }
}
