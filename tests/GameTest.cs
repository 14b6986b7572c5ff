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
    protected const string CashKey = "Taxi_Simulator_Total_Cash";

    protected GameTest()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Restart();
    }

    /// <summary>A fresh start of the app, its marketing sheet at that address.</summary>
    protected static void Restart(string sheet = Scenes.DefaultSheet)
    {
        Engine.Reset();
        Scenes.Register(sheet);
    }

    protected static int Cash { get { return PlayerPrefs.GetInt(CashKey); } }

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

    protected static T Get<T>() where T : Component { return (T)Commands.Find(typeof(T).Name); }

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
