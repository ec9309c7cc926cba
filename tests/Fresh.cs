using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a test on empty player prefs in a file of its own and on StaticData as a new run
/// finds it (the engine stand-in and StaticData are static).
/// </summary>
static class Fresh
{
    public static readonly string Prefs = Path.Combine(Path.GetTempPath(), "spearfishing-prefs-" + Environment.ProcessId + ".txt");

    /// <summary>With keepPrefs, a new run that finds what the last one saved.</summary>
    public static void Start(bool keepPrefs = false)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Prefs);
        if (!keepPrefs) PlayerPrefs.DeleteAll();
        typeof(StaticData).GetField("loaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        typeof(StaticData).GetProperty("Exp").SetValue(null, 0);
        typeof(StaticData).GetProperty("Gold").SetValue(null, 0);
        StaticData.MissionLevel = 1;
        StaticData.TutorialCompleted = false;
        StaticData.ShowedCrosPromo = false;
        StaticData.OnGoldChanged = null;
        StaticData.OnStatsChange = null;
        StaticData.Init();
        Time.timeScale = 1f;
        Input.Clear();
        UnityEngine.Random.InitState(7);
    }
}
