/*
 * Tests for the start-up flow: the intro, the loading screens, the fade overlay, menu music,
 * first-run seeding, starting a drive and walking to the taxi. Each test sets PlayerPrefs first,
 * loads a scene, and advances game time with Engine.Run, Engine.Step or RunUntil. It then checks
 * component state, Engine.Log lines, or the GUI draw lines in Engine.Gui.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 to 5 (start, loading, overlay, music, first run), 27 and 28 (drive start, getting in).</summary>
public class StartTests : GameTest
{
    [Fact]
    public void IntroAnimatesThePlayButtonThenLoadsTheMenuShowingProgress()
    {
        Load("Loading_Start");
        var start = Get<Loading_Start>();
        // The play animation is not running at 1.9 s but is running by 2.1 s.
        Engine.Run(1.9f);
        Assert.False(start.playAnim.isPlaying);
        Engine.Run(0.2f);
        Assert.True(start.playAnim.isPlaying);

        // The click plays the button sound, swaps the play animation for the loader and shows a
        // two-digit percentage. One Step must raise the fill.
        Click("Loading_Start.Play");
        Assert.True(BGSound.Instance.BTSound.isPlaying);
        Assert.True(start.loadingObj.activeSelf);
        Assert.False(start.playAnim.gameObject.activeSelf);
        Assert.Matches("^[0-9]{2}%$", start.loadingText.text);
        float first = start.loadingImage.fillAmount;
        Engine.Step();
        Assert.True(start.loadingImage.fillAmount > first);
        RunUntil(() => Engine.ActiveScene == "Splash", 1f);
    }

    [Fact]
    public void LoadingScreenAddsDotsThenLoadsTheSceneNamedByThePref()
    {
        // The SceneName pref names the scene that Loading goes to next.
        PlayerPrefs.SetString("SceneName", "Splash");
        Load("Loading");
        var text = Get<Loading>().loadingText;
        // One dot at 1.55 s and two at 2.05 s. Still in Loading at 4.45 s, then in Splash within
        // another 0.5 s.
        Engine.Run(1.55f);
        Assert.Equal("Loading.", text.text);
        Engine.Run(0.5f);
        Assert.Equal("Loading..", text.text);
        Engine.Run(2.4f);
        Assert.Equal("Loading", Engine.ActiveScene);
        RunUntil(() => Engine.ActiveScene == "Splash", 0.5f);
    }

    [Fact]
    public void FadeDrawsOverTheScreenThenStopsWhileTheFpsLabelStays()
    {
        Load("PlayArea");
        // On load, a full 1280x720 fade texture is drawn at alpha 0.9, next to a label in the form
        // "ms (fps)".
        Assert.Contains(Engine.Gui, g => g.StartsWith("texture Fade at (0, 0, 1280, 720) alpha 0.9"));
        Assert.Contains(Engine.Gui, g => System.Text.RegularExpressions.Regex.IsMatch(g, @"^label ""[0-9]+\.[0-9] ms \([0-9]+ fps\)"""));
        Engine.Run(1.5f);
        // The alpha reaches 0 by 1.5 s, and the texture is gone by 2.5 s. The label stays: 20.0 ms
        // matches 50 fps, since 1000 / 20 = 50.
        Assert.Contains(Engine.Gui, g => g.StartsWith("texture Fade") && g.Contains("alpha 0.000"));
        Engine.Run(1f);
        Assert.DoesNotContain(Engine.Gui, g => g.StartsWith("texture"));
        Assert.Contains("label \"20.0 ms (50 fps)\" at (0, 20, 1280, 21)", Engine.Gui);
    }

    [Fact]
    public void MenuMusicFollowsTheSoundPrefWithOneSoundObjectAcrossScenes()
    {
        // Sound 0 means menu music plays. Sound 1 later means it stays silent.
        PlayerPrefs.SetInt("Sound", 0);
        Load("Loading_Start");
        var sound = BGSound.Instance;
        Assert.True(sound.BackGroundSound.isPlaying);
        Assert.False(sound.Playarea.isPlaying);
        Click("Loading_Start.Play");
        RunUntil(() => Engine.ActiveScene == "Splash", 1f);
        Engine.Step();
        // After the scene change the same BGSound is still the instance, and exactly one object
        // carries it.
        Assert.Same(sound, BGSound.Instance);
        Assert.Single(Engine.Objects, o => o.GetComponent<BGSound>() != null);

        Restart();
        PlayerPrefs.SetInt("Sound", 1);
        Load("Loading_Start");
        Assert.False(BGSound.Instance.BackGroundSound.isPlaying);
    }

    [Fact]
    public void FirstRunSeedsThePrefsOnceAndPicksFiveDistinctUnclearedMissions()
    {
        // Mission 3 is marked cleared beforehand, so the random pick must leave it out.
        PlayerPrefs.SetInt("MissionCleared3", 1);
        Load("Splash");
        var ui = UI_Manager.instance;
        Assert.Equal(123, PlayerPrefs.GetInt("FirstTimeStart"));
        Assert.Equal(1, PlayerPrefs.GetInt("Car_0Lock"));
        Assert.Equal(0, PlayerPrefs.GetInt("Car_1Lock"));
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        // For each car, its fuel pref equals its configured fuel, and colour 8 is both selected
        // and owned.
        for (int k = 0; k < ui.choose_Car_Panel.car.Length; k++)
        {
            var car = ui.choose_Car_Panel.car[k].GetComponent<CarCustomization>();
            Assert.Equal(car.fuel, PlayerPrefs.GetFloat("Car_" + k + "_Fuel"));
            Assert.Equal(8, PlayerPrefs.GetInt("TaxiColor_" + k));
            Assert.Equal(1, PlayerPrefs.GetInt("TaxiColor_" + k + "_8"));
            Assert.Equal(new Color32(0x76, 0x5E, 0x07, 255), car.bodyColorMaterial.color);
        }
        var missions = Level_Manager.Instance.missionNo;
        Assert.Equal(5, missions.Distinct().Count());
        Assert.DoesNotContain(3, missions);
        Assert.True(ui.missionSelect_Panel.gameObjects[2].activeSelf);
        Assert.False(ui.missionSelect_Panel.gameObjects[0].activeSelf);

        // The second load must not reseed anything: the fuel of 5 stays, it reaches the car's tank
        // and header, and MissionCompleted 4 enables every mission button.
        PlayerPrefs.SetFloat("Car_1_Fuel", 5f);
        PlayerPrefs.SetInt("SelectedCar", 1);
        PlayerPrefs.SetInt("MissionCompleted", 4);
        Load("Splash");
        Assert.Equal(5f, PlayerPrefs.GetFloat("Car_1_Fuel"));
        Assert.Equal(5f, UI_Manager.instance.choose_Car_Panel.car[1].GetComponent<RCC_CarControllerV3>().fuelTank);
        Assert.Equal("5/50", UI_Manager.instance.header.fuelText.text);
        Assert.True(UI_Manager.instance.missionSelect_Panel.gameObjects.All(b => b.activeSelf));
    }

    [Fact]
    public void DriveStartSpawnsTheChosenTaxiAndCountsTimeAndFareDistanceWhileRunning()
    {
        PlayerPrefs.SetFloat("Total_Play_Time", 100f);
        var gm = Drive(2);
        // Drive(2) spawns the Taxi_2 clone at the origin and hides the banner.
        Assert.Equal("Taxi_2(Clone)", gm.car.name);
        Assert.Equal(Vector3.zero, gm.car.transform.position);
        Assert.True(Logged("[ads] banner hidden"));

        GetIn();
        // passengerIn is set directly before driving, ahead of the tempDistance check.
        gm.passengerIn = true;
        Do("axis Vertical 1");
        Engine.Run(2f);
        Assert.Matches("^[1-9][0-9] KMH$", gm.control_Panel.kmhText.text);
        Assert.True(gm.tempDistance > 0f);
        Assert.True(PlayerPrefs.GetFloat("Total_Play_Time") > 100f);
        // The dome follows the player's x and z but stays at domeYPos.
        Assert.Equal(new Vector3(gm.player.transform.position.x, gm.domeYPos, gm.player.transform.position.z), gm.dome.position);

        // In pause mode, both fare distance and total play time stop growing.
        gm.playerMode = Game_Manager.GameMode.pause;
        float distance = gm.tempDistance, time = PlayerPrefs.GetFloat("Total_Play_Time");
        Engine.Run(1f);
        Assert.Equal(distance, gm.tempDistance);
        Assert.Equal(time, PlayerPrefs.GetFloat("Total_Play_Time"));
    }

    [Fact]
    public void PlayerWalksToTheTaxiAndGetsInOnceShowingHowToPlayOnce()
    {
        PlayerPrefs.SetInt("Sound", 0);
        Load("PlayArea");
        var gm = Game_Manager.instance;
        Vector3 start = gm.player.transform.position;
        Engine.Run(0.5f);
        // Within 0.5 s the player has moved closer to the car, while the controls stay hidden and
        // disabled.
        Assert.True(Vector3.Distance(gm.player.transform.position, gm.car.transform.position) < Vector3.Distance(start, gm.car.transform.position));
        Assert.False(gm.control_Panel.gameObject.activeSelf);
        Assert.False(gm.RCCV3.canControl);

        // The RCC camera is absent while the player is in the trigger. It appears once the door
        // opens, when the player camera is switched off.
        RunUntil(() => DriveVehicle.instance.playerCarStatus == PlayerCarStatus.InTrigger, 3f);
        Engine.Step();
        Assert.False(GameObject.Find("RCCCamera"));
        RunUntil(() => DriveVehicle.instance.playerCarStatus == PlayerCarStatus.OpenDoor, 1f);
        Engine.Step();
        Assert.True(GameObject.Find("RCCCamera"));
        Assert.False(gm.player_Camera.activeSelf);
        // Once control is enabled, the player is the car's driver, the panel and minimap icons are
        // on, and how-to-play and play-area music appear.
        RunUntil(() => gm.RCCV3.canControl, 2f);
        Assert.Same(gm.player.transform, gm.car.GetComponent<PlayerCarComponents>().driver);
        Assert.True(gm.control_Panel.gameObject.activeSelf);
        Assert.True(gm.gasStationIcons[0].GetComponent<bl_MiniMapItem>().enabled);
        Assert.True(IsOpen(gm.howtoPlay_Panel));
        Assert.True(BGSound.Instance.Playarea.isPlaying);

        // After Continue, reloading and getting in again must not reopen how-to-play.
        Click("HowtoPlay_Panel.ContinueButton");
        Assert.False(IsOpen(gm.howtoPlay_Panel));
        Load("PlayArea");
        GetIn();
        Assert.False(IsOpen(Game_Manager.instance.howtoPlay_Panel));
    }
}
