using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the player's scenes and typed commands on a clean engine, and reads what they show.
/// </summary>
static class Play
{
    static StringWriter output = new StringWriter();

    /// <summary>Loads a scene of the player and runs its first frame, as the player does; setup runs
    /// just before the load.</summary>
    public static void Start(string scene, RuntimePlatform platform = RuntimePlatform.LinuxPlayer, Action setup = null)
    {
        Host.Reset();
        GameConstants.levelNo = 0;
        GameConstants.CurrentGameMode = GameMode.CareerMode;
        GameConstants.isAdsEnabled = true;
        Scenes.Register();
        Host.SetPlatform(platform);
        setup?.Invoke();
        output = new StringWriter();
        Console.SetOut(output);
        Host.Load(scene);
        Host.Frame();
    }

    public static void Do(params string[] commands)
    {
        foreach (var command in commands)
        {
            Commands.Run(command);
        }
    }

    public static string Output => output.ToString();
    public static GameObject Find(string name) => GameObject.Find(name);
    public static bool Shown(string name) => GameObject.Find(name) != null;
    public static string Text(string name) => GameObject.Find(name).GetComponent<TextMesh>().text;
    public static Vector3 ScreenPoint(string name) => Find("HUD Camera").GetComponent<Camera>().WorldToScreenPoint(Find(name).transform.position);

    /// <summary>Holds the Vertical axis toward the stop the arrow shows until a step takes the
    /// controls, then lets go.</summary>
    public static void DriveToStop()
    {
        Until(() => Shown("Controller"), () => Do("wait 0.05"));
        Until(() => !Shown("Controller"), Steer);
        Do("axis Vertical 0");
    }

    /// <summary>Plays the level from its objective dialog to its end.</summary>
    public static void DriveLevel()
    {
        Do("click CrossButton");
        Until(() => Shown("GameOverDialog"), Steer);
        Do("axis Vertical 0");
    }

    static void Steer()
    {
        var target = Find("Arrow")?.GetComponent<Arrow>().target;
        float ahead = target ? target.position.z - Find("Taxi").transform.position.z : 0;
        Do("axis Vertical " + Math.Sign(Math.Round(ahead)), "wait 0.05");
    }

    static void Until(Func<bool> done, Action step)
    {
        for (int i = 0; i < 20000 && !done(); i++)
        {
            step();
        }

        Assert.True(done());
    }
}
