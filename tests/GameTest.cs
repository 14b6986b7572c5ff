using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a reset engine and empty prefs, drives the scenes as the host
/// builds them with the host's own commands, and fails when a script threw.</summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        Scenes.Register(Scenes.DefaultSheet);
    }

    public virtual void Dispose()
    {
        Assert.DoesNotContain(Engine.Log, line => line.StartsWith("[exception]"));
    }

    protected static void Load(string scene)
    {
        Engine.LoadScene(scene);
        Engine.Step();
    }

    /// <summary>After the menu's first run, into the driving scene with that taxi, mission and mode.</summary>
    protected static Game_Manager Drive(int car = 0, int mission = 0, int mode = 0)
    {
        Load("Splash");
        PlayerPrefs.SetInt("SelectedCar", car);
        PlayerPrefs.SetInt("MissionSelected", mission);
        PlayerPrefs.SetInt("Mode", mode);
        Load("PlayArea");
        return Game_Manager.instance;
    }

    /// <summary>Lets the player walk to the taxi and take the wheel.</summary>
    protected static void GetIn()
    {
        RunUntil(() => DriveVehicle.instance.inCar && Game_Manager.instance.RCCV3.canControl, 5f);
    }

    /// <summary>Presses the button wired to that handler, as the host's click does.</summary>
    protected static void Click(string handler, object argument = null)
    {
        Assert.Equal("", Commands.Run("click " + handler + (argument == null ? "" : " " + argument)));
    }

    protected static string Do(string command) { return Commands.Run(command); }

    /// <summary>The scene's component of that type, an active one first.</summary>
    protected static T Get<T>() where T : Component
    {
        var all = Engine.Objects.Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();
        return all.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? all.FirstOrDefault();
    }

    protected static bool IsOpen(Component panel) { return panel.gameObject.activeInHierarchy && panel.GetComponent<Animation>().IsPlaying("Open"); }

    protected static bool Logged(string text) { return Engine.Log.Any(line => line.Contains(text)); }

    protected static void RunUntil(Func<bool> condition, float seconds)
    {
        for (int frames = (int)(seconds / Engine.FrameTime); !condition(); frames--)
        {
            Assert.True(frames > 0, "timed out");
            Engine.Step();
        }
    }
}
