using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the stand-ins afresh and builds its scenes with example/'s builders. What the
/// scripts and the ad stand-ins print is kept, so a test can read which ad was shown.
/// </summary>
public abstract class SceneTest : IDisposable
{
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected SceneTest()
    {
        EngineHost.Reset();
        AdsManager.Instance = null;
        UiController.selectedBike = 0;
        UiController.selectedPlayer = 0;
        UiController.SelectedLevel = 0;
        Program.AddScenes();
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    protected string Log
    {
        get { return log.ToString(); }
    }

    protected void ClearLog()
    {
        log.GetStringBuilder().Clear();
    }

    protected static void Frames(int count)
    {
        Program.RunFrames(count);
    }

    protected static UiController Menu()
    {
        SceneManager.LoadScene("Menu");
        Frames(1);
        return Object.FindObjectOfType<UiController>();
    }

    /// <summary>
    /// Launches the Menu, as the player does, then enters GamePlay with the vehicle and level chosen.
    /// </summary>
    protected static Uimanager GamePlay(int vehicle, int level)
    {
        Menu();
        UiController.selectedBike = vehicle;
        UiController.SelectedLevel = level;
        SceneManager.LoadScene("GamePlay");
        Frames(1);
        return Object.FindObjectOfType<Uimanager>();
    }
}
