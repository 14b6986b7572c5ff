/*
 * Plays the main menu as a player would: each scenario loads the Splash scene through Menu, which
 * also writes the starting cash, and then presses buttons only through Click or through the host's
 * set, buy, key and net commands. Assertions read PlayerPrefs, the header texts and panel state,
 * so they fix prices, what is stored per car and which panel ends up open. Customize and Reopen
 * keep garage work on car 0 first and car 1 second. Buy approves a store product before buying it,
 * so only approved purchases pay out.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Jobs 6 to 26: the menu, from the Splash scene as a player reaches each job.</summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// The cash key is written after the scene's first frame, so Menu() with no argument sets the
    /// balance to 0. Callers that need money either pass it here or write it afterwards.
    /// </summary>
    static UI_Manager Menu(int cash = 0)
    {
        Load("Splash");
        PlayerPrefs.SetInt(CashKey, cash);
        Engine.Run(0.6f);
        return UI_Manager.instance;
    }

    /// <summary>
    /// The controller of the car the garage is showing, found by indexing car with currentCar.
    /// </summary>
    static RCC_CarControllerV3 Shown(UI_Manager ui) { return ui.choose_Car_Panel.car[ui.choose_Car_Panel.currentCar].GetComponent<RCC_CarControllerV3>(); }

    /// <summary>Back to the garage, to the next car that way, and that tab on it.</summary>
    static void Reopen(string turn, string tab)
    {
        Click("Taxi_Customization_Panel.BackButton");
        Click("Choose_Car_Panel." + turn);
        Click("Choose_Car_Panel.UpgradeButton");
        Click("Footer." + tab);
    }

    /// <summary>
    /// The garage opens on car 0 (one left turn from there wraps to car 4), so every tab opened
    /// here works on car 0. The balance is written after the upgrade panel opens and before the tab
    /// is chosen.
    /// </summary>
    static void Customize(string tab, int cash)
    {
        Click("Splash_Panel.GarageButton");
        Click("Choose_Car_Panel.UpgradeButton");
        PlayerPrefs.SetInt(CashKey, cash);
        Click("Footer." + tab);
    }

    [Fact]
    public void HeaderShowsTotalsAndFuelAndOpensItsPanels()
    {
        var ui = Menu();
        // With empty prefs the balance shows as 0 and car 0's tank shows full at 40 of 40. Tapping
        // the fuel warning then leaves the fuel panel closed.
        Assert.Equal(("0", "40/40"), (ui.header.totalMoney.text, ui.header.fuelText.text));
        Click("Header.FuelEmptyClick");
        Assert.False(IsOpen(ui.fuel_Panel));

        PlayerPrefs.SetInt("Total_XP", 1500);
        PlayerPrefs.SetInt(CashKey, 1234567);
        PlayerPrefs.SetFloat("Car_0_Fuel", 5f);
        ui = Menu(1234567);
        // The balance is grouped with commas, while XP is shown ungrouped. At 5 of 40 litres the
        // fuel warning animation plays, and tapping it opens the fuel panel.
        Assert.Equal(("1500", "1,234,567", "5/40"), (ui.header.totalXp.text, ui.header.totalMoney.text, ui.header.fuelText.text));
        Assert.True(ui.header.fuelEmpty.isPlaying);
        Click("Header.FuelEmptyClick");
        Assert.True(IsOpen(ui.fuel_Panel) && ui.fuel_Panel.isOpen);
        foreach (var (button, panel) in new (string, Component)[] { ("StatsButton", ui.stats_Panel), ("ShopButton", ui.shop_Panel), ("ExitButton", ui.exit_Panel) })
        {
            Click("Header." + button);
            Assert.True(IsOpen(panel));
        }
        Engine.Run(1f);
        Click("Header.LeaderboardButton");
        Click("Header.AchievementButton");
        Assert.True(Logged("[social] leaderboards shown") && Logged("[social] achievements shown"));
    }

    [Fact]
    public void SplashPanelLeadsToEveryMenuPart()
    {
        var ui = Menu();
        Engine.Run(1f);
        Click("Splash_Panel.SettingsButton");
        Assert.True(IsOpen(ui.settings_Panel));
        Click("Splash_Panel.ShopButton");
        Assert.True(IsOpen(ui.shop_Panel));
        Click("Splash_Panel.FreeCashButton");
        Assert.True(IsOpen(ui.free_Cash_Panel) && ui.free_Cash_Panel.isOpen);
        Click("Splash_Panel.AchievementsButton");
        Click("Splash_Panel.LeaderboardButton");
        Assert.True(Logged("[social] achievements shown") && Logged("[social] leaderboards shown"));
        Click("Splash_Panel.RateUs");
        Assert.Contains("[url] https://play.google.com/store/apps/details?id=com.belreno.crazytownsim", Engine.Log);
        Click("Splash_Panel.CloseMarketingImage");
        Assert.True(ui.splash_Panel.bg.IsPlaying("MarketingClose"));

        Click("Splash_Panel.GarageButton");
        // The garage turns on the rotating camera, and leaving it turns the camera off again.
        Assert.True(IsOpen(ui.choose_Car_Panel) && RotateCamera.instance.enabled && !IsOpen(ui.splash_Panel));
        Click("Choose_Car_Panel.BackButton");
        Assert.True(IsOpen(ui.splash_Panel) && !RotateCamera.instance.enabled);
        Click("Splash_Panel.PlayButton");
        Assert.True(IsOpen(ui.select_Mode_Panel) && !IsOpen(ui.splash_Panel));
        // Opening the mode screen must leave the bottom banner as the most recent banner entry in
        // the log.
        Assert.Equal("[ads] banner shown at the bottom", Engine.Log.Last(l => l.StartsWith("[ads] banner")));
    }

    [Fact]
    public void GarageWrapsBuysSelectsOnlyOwnedCarsAndOpensUpgrades()
    {
        var ui = Menu();
        var garage = ui.choose_Car_Panel;
        Click("Splash_Panel.GarageButton");
        Click("Choose_Car_Panel.CarLeftClick");
        // A left turn from car 0 wraps around to car 4, priced at 50,000. An unowned car offers
        // Buy instead of Select, and selecting it is refused.
        Assert.Equal((4, "50,000 $"), (garage.currentCar, garage.buyCash.text));
        Assert.True(garage.buyCarButton.activeSelf && !garage.selectButton.activeSelf && garage.car[4].activeSelf && !garage.car[0].activeSelf);
        Assert.StartsWith("refused", Do("click Choose_Car_Panel.CarSelectClick"));
        Click("Choose_Car_Panel.CarRightClick");
        // Car 0 returns at a local height of 0.1, and a second right turn moves on to car 1 at
        // 5,000.
        Assert.Equal(0.1f, garage.car[0].transform.localPosition.y);
        Click("Choose_Car_Panel.CarRightClick");
        Assert.Equal((1, "5,000 $"), (garage.currentCar, garage.buyCash.text));

        Click("Choose_Car_Panel.CarBuyClick");
        // With 0 cash the notice shows the whole 5,000 as needed. With 6000 the purchase succeeds:
        // 6000 - 5000 = 1000, Car_1Lock becomes 1 and the header shows 1,000.
        Assert.Equal(("5,000", "0"), (ui.need_Cash_Panel.needText.text, ui.need_Cash_Panel.haveText.text));
        Assert.True(IsOpen(ui.need_Cash_Panel) && ui.need_Cash_Panel.isOpen);
        PlayerPrefs.SetInt(CashKey, 6000);
        Click("Choose_Car_Panel.CarBuyClick");
        Assert.Equal((1, 1000, "1,000"), (PlayerPrefs.GetInt("Car_1Lock"), Cash, ui.header.totalMoney.text));
        // Once the car is owned, Select and Upgrade appear in place of Buy, and the unlock-all
        // offer is hidden.
        Assert.True(!garage.buyCarButton.activeSelf && garage.selectButton.activeSelf && garage.upgradeButton.activeSelf && !garage.unlockAllCars.activeSelf);

        Click("Choose_Car_Panel.UpgradeButton");
        Assert.True(IsOpen(ui.taxi_Customization_Panel));
        // Upgrades act on the CarCustomization of the car being shown, here car 1.
        Assert.Same(garage.car[1].GetComponent<CarCustomization>(), ui.carCustomizationScript);
        Click("Taxi_Customization_Panel.BackButton");
        Click("Choose_Car_Panel.CarSelectClick");
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedCar"));
        Assert.True(IsOpen(ui.select_Mode_Panel) && !IsOpen(garage));
    }

    [Fact]
    public void CustomizationTabsShowOneSectionAtATime()
    {
        var ui = Menu();
        var custom = ui.taxi_Customization_Panel;
        Customize("EngineButton", 0);
        var tabs = new Component[] { custom.engine_Panel, custom.transmission_Panel, custom.suspension_Panel, custom.brake_Panel, custom.color_Panel };
        foreach (var (tab, open) in new[] { "EngineButton", "TransmissionButton", "SuspensionButton", "BrakeButton", "ColorButton" }.Zip(tabs))
        {
            Click("Footer." + tab);
            // Exactly one section is open after each tab press.
            Assert.Equal(new[] { open }, tabs.Where(IsOpen).ToArray());
        }
        Click("Taxi_Customization_Panel.BackButton");
        Assert.True(IsOpen(ui.choose_Car_Panel) && !IsOpen(custom) && !tabs.Any(IsOpen));
    }

    [Fact]
    public void EngineLevelsAreBoughtInOrderAndPutOnTheCar()
    {
        var ui = Menu();
        Customize("EngineButton", 1200);
        var engine = ui.taxi_Customization_Panel.engine_Panel;
        // Engine level 0 is priced at 500 for a top speed of 120, with its speed bar 0.4 full.
        Assert.Equal(("Speed/120 KMH", "Upgrade 500"), (engine.EngineSpeed[0].text, engine.EngineCost[0].text));
        Assert.Equal(0.4f, engine.EngineSpeedSlider[0].fillAmount);
        Click("Engine_Panel.EngineClick", 1);
        // Level 1 is still locked, so the click neither charges nor unlocks anything.
        Assert.Equal((1200, 0), (Cash, PlayerPrefs.GetInt("Car_0_Engine_1_Locked")));
        Click("Engine_Panel.EngineClick", 0);
        var car = Shown(ui);
        // Buying level 0 takes 1200 - 500 = 700 and puts speed 120 and torque 350 on the shown
        // car. Both values are also stored under the car's keys, and level 1 becomes available.
        Assert.Equal((700, 120f, 350f, 120, 350), (Cash, car.maxspeed, car.engineTorque, PlayerPrefs.GetInt("Car_0_Speed_"), PlayerPrefs.GetInt("Car_0_Power_")));
        Assert.Equal("Upgraded", engine.EngineCost[0].text);
        Assert.True(engine.buttonText[1].gameObject.activeSelf && !engine.lockImage[1].gameObject.activeSelf);
        // Pressing an already upgraded level again costs nothing.
        Click("Engine_Panel.EngineClick", 0);
        Assert.Equal(700, Cash);
        Click("Engine_Panel.EngineClick", 1);
        // Level 1 asks for 300 more than the 700 held, so it costs 1000.
        Assert.Equal(("300", "700"), (ui.need_Cash_Panel.needText.text, ui.need_Cash_Panel.haveText.text));
        Assert.True(ui.need_Cash_Panel.isOpen);

        PlayerPrefs.SetInt("Car_1Lock", 1);
        Reopen("CarRightClick", "EngineButton");
        // Engine levels are kept per car: owned car 1 still offers level 0 and shows level 1
        // locked.
        Assert.Equal("Upgrade", engine.buttonText[0].text);
        Assert.True(engine.lockImage[1].gameObject.activeSelf && !engine.buttonText[1].gameObject.activeSelf);
    }

    [Fact]
    public void TransmissionsAreBoughtInOrderAndOwnedOnesChosenFree()
    {
        var ui = Menu();
        Customize("TransmissionButton", 2000);
        var car = Shown(ui);
        Click("Transmission_Panel.UpgradeButton", 2);
        // Level 2 is locked until level 1 is bought, so this click changes nothing.
        Assert.Equal((2000, 0), (Cash, PlayerPrefs.GetInt("Car_0_Transmission_2_Locked")));
        Click("Transmission_Panel.UpgradeButton", 1);
        // Level 1 costs 1500, leaving 500, and switches the shown car to RWD, stored as 1.
        Assert.Equal((500, RCC_CarControllerV3.WheelType.RWD, 1), (Cash, car._wheelTypeChoise, PlayerPrefs.GetInt("Car_0_WheelType_")));
        Click("Transmission_Panel.UpgradeButton", 0);
        // Level 0 is owned from the start, so choosing it costs nothing and stores FWD as 0.
        Assert.Equal((500, RCC_CarControllerV3.WheelType.FWD, 0), (Cash, car._wheelTypeChoise, PlayerPrefs.GetInt("Car_0_WheelType_")));
        Click("Footer.EngineButton");
        Click("Footer.TransmissionButton");
        Assert.True(ui.taxi_Customization_Panel.transmission_Panel.tickImage[0].activeSelf);
        Click("Transmission_Panel.UpgradeButton", 2);
        // Level 2 asks for 2,500 more than the 500 held, so it costs 3000, and it stays locked.
        Assert.Equal(("2,500", "500", 0), (ui.need_Cash_Panel.needText.text, ui.need_Cash_Panel.haveText.text, PlayerPrefs.GetInt("Car_0_Transmission_2_Locked")));
        Assert.True(ui.need_Cash_Panel.isOpen);

        var transmission = ui.taxi_Customization_Panel.transmission_Panel;
        Click("Need_Cash_Panel.BackButton");
        PlayerPrefs.SetInt(CashKey, 3000);
        // With 3000 in hand, level 2 is bought on car 0.
        Click("Transmission_Panel.UpgradeButton", 2);
        PlayerPrefs.SetInt("Car_1Lock", 1);
        foreach (var (turn, owned) in new[] { ("CarRightClick", false), ("CarLeftClick", true) })
        {
            Reopen(turn, "TransmissionButton");
            // Car 1 still shows level 2 locked. Back on car 0 the lock is gone and the cost text
            // shows.
            Assert.Equal(new[] { !owned, owned }, new[] { transmission.lockImage[2].activeSelf, transmission.costText[2].gameObject.activeSelf });
        }
    }

    [Fact]
    public void SuspensionAndCamberSlidersWorkOnceBoughtWithinTheirSteps()
    {
        var ui = Menu();
        Customize("SuspensionButton", 5000);
        var car = Shown(ui);
        // Sliders refuse input until their part is bought. The first part costs 800 of the 5000,
        // leaving 4200.
        Assert.StartsWith("refused", Do("set Suspension_Panel.SSF_Slider 0.5"));
        Click("Suspension_Panel.BuyButton", 0);
        Assert.Equal(4200, Cash);
        Assert.Equal("", Do("set Suspension_Panel.SSF_Slider 0.5"));
        // A slider value is stored per car and applied directly as the front wheels' suspension
        // distance.
        Assert.Equal((0.5f, 0.5f), (PlayerPrefs.GetFloat("Car_0_SSF_Slider"), car.FrontLeftWheelCollider.wheelCollider.suspensionDistance));
        Click("Suspension_Panel.SSRPlus");
        // One rear plus press lands the rear suspension distance on 0.2, compared to four decimal
        // places.
        Assert.Equal(0.2f, car.RearLeftWheelCollider.wheelCollider.suspensionDistance, 4);
        for (int i = 0; i < 8; i++) Click("Suspension_Panel.SSFMinus");
        // Eight minus presses from 0.5 must end at exactly 0.
        Assert.Equal(0f, PlayerPrefs.GetFloat("Car_0_SSF_Slider"));

        Assert.StartsWith("refused", Do("set Suspension_Panel.FC_Slider 4"));
        Click("Suspension_Panel.BuyButton", 1);
        // Camber costs 1200, taking 4200 down to 3000.
        Assert.Equal(3000, Cash);
        for (int i = 0; i < 7; i++) Click("Suspension_Panel.FCPlus");
        Click("Suspension_Panel.RCMinus");
        // Seven plus presses bring front camber to 10, and one rear minus press gives -2. Both
        // values land on the wheels, and buying camber again is free.
        Assert.Equal((10f, 10f, -2f), (PlayerPrefs.GetFloat("Car_0_FC_Slider"), car.FrontLeftWheelCollider.camber, car.RearLeftWheelCollider.camber));
        Click("Suspension_Panel.BuyButton", 1);
        Assert.Equal(3000, Cash);

        var suspension = ui.taxi_Customization_Panel.suspension_Panel;
        PlayerPrefs.SetInt("Car_1Lock", 1);
        foreach (var (turn, owned) in new[] { ("CarRightClick", false), ("CarLeftClick", true) })
        {
            Reopen(turn, "SuspensionButton");
            Assert.Equal(owned, Do("set Suspension_Panel.RC_Slider 2") == "");
            // On car 1 the camber slider is disabled and its price shows. On car 0 the slider is
            // enabled and marked as owned.
            Assert.Equal(new[] { owned, owned, !owned }, new[] { suspension.FC_Slider.enabled, suspension.ownedObj[1].activeSelf, suspension.costText[1].gameObject.activeSelf });
        }
    }

    [Fact]
    public void BrakesAreBoughtThenTunedWithinZeroToOne()
    {
        var ui = Menu();
        Customize("BrakeButton", 700);
        Assert.StartsWith("refused", Do("set Brake_Panel.rearHandBrake_Slider 0.3"));
        Click("Brake_Panel.BrakeButton", 1);
        // Brake set 1 asks for 200 more than 700, so it costs 900. Set 0 costs 600, leaving 100,
        // and records ownership.
        Assert.Equal(("200", "700"), (ui.need_Cash_Panel.needText.text, ui.need_Cash_Panel.haveText.text));
        Click("Brake_Panel.BrakeButton", 0);
        Assert.Equal((100, 1), (Cash, PlayerPrefs.GetInt("Car_0_Normal_Brakes_Owned")));
        Assert.Equal("", Do("set Brake_Panel.normalRearBrake_Slider 0.3"));
        for (int i = 0; i < 12; i++) Click("Brake_Panel.NormalFrontBrakePlus");
        Click("Brake_Panel.NormalRearBrakeMinus");
        // Twelve plus presses cap the front brake at 1. One minus press from 0.3 gives 0.2,
        // rounded to four places because of float steps.
        Assert.Equal((1f, 0.2f), (PlayerPrefs.GetFloat("Car_0_Normal_FrontBrake_Slider"), (float)Math.Round(PlayerPrefs.GetFloat("Car_0_Normal_RearBrake_Slider"), 4)));

        var brake = ui.taxi_Customization_Panel.brake_Panel;
        PlayerPrefs.SetInt("Car_1Lock", 1);
        foreach (var (turn, owned) in new[] { ("CarRightClick", false), ("CarLeftClick", true) })
        {
            Reopen(turn, "BrakeButton");
            Assert.Equal(owned, Do("set Brake_Panel.normalFrontBrake_Slider 0.5") == "");
            // Brake ownership is kept per car, like the other parts.
            Assert.Equal(new[] { owned, !owned }, new[] { brake.ownedObj[0].activeSelf, brake.costText[0].gameObject.activeSelf });
        }
    }

    [Fact]
    public void PaintCostsOnceAndOwnedColoursReapplyFree()
    {
        var ui = Menu();
        Customize("ColorButton", 500);
        var color = ui.taxi_Customization_Panel.color_Panel;
        var paint = ui.carCustomizationScript.bodyColorMaterial;
        // Colour slot 8 is ticked and selected on a fresh car.
        Assert.True(color.tickObj[8].activeSelf && color.selectObj[8].activeSelf);
        Click("Color_Panel.ChangeColor", 3);
        // Colour 3 costs 220, leaving 280. The chosen slot and its ownership are stored separately
        // for car 0.
        Assert.Equal((280, "280", 3, 1), (Cash, ui.header.totalMoney.text, PlayerPrefs.GetInt("TaxiColor_0"), PlayerPrefs.GetInt("TaxiColor_0_3")));
        Assert.Equal(color.HexToColor("2980B9"), paint.color);
        // The body material's emission is set to the same colour as its base colour.
        Assert.Equal(paint.color, paint.GetColor("_EmissionColor"));
        Click("Color_Panel.ChangeColor", 8);
        Click("Color_Panel.ChangeColor", 3);
        // Switching to slot 8 and back to the owned slot 3 costs nothing.
        Assert.Equal(280, Cash);
        Click("Color_Panel.ChangeColor", 4);
        Click("Color_Panel.ChangeColor", 5);
        // Colour 4 also costs 220, leaving 60, so colour 5 asks for 160 more: 220 - 60.
        Assert.Equal((60, "160", "60"), (Cash, ui.need_Cash_Panel.needText.text, ui.need_Cash_Panel.haveText.text));
        Assert.Equal(new Color(1f, 128 / 255f, 0f, 1f), color.HexToColor("#FF8000"));
        Assert.Equal(128 / 255f, color.HexToColor("0x00000080").a);
        // HexToColor accepts a leading # or 0x and an optional alpha pair. A three-digit short
        // form throws.
        Assert.Throws<ArgumentOutOfRangeException>(() => color.HexToColor("#FFF"));
    }

    [Fact]
    public void SavedUpgradesReachTheShownAndTheSpawnedCar()
    {
        Menu();
        PlayerPrefs.SetInt("Car_1Lock", 1);
        PlayerPrefs.SetInt("Car_1_Speed_", 200);
        PlayerPrefs.SetInt("Car_1_Power_", 650);
        PlayerPrefs.SetInt("Car_1_WheelType_", 2);
        PlayerPrefs.SetInt("Car_1First_Time_Suspensions", 123);
        PlayerPrefs.SetFloat("Car_1_SSF_Slider", 0.7f);
        PlayerPrefs.SetFloat("Car_1_RC_Slider", -4f);
        PlayerPrefs.SetFloat("Car_1_Fuel", 33f);
        Click("Splash_Panel.GarageButton");
        Click("Choose_Car_Panel.CarRightClick");
        Click("Choose_Car_Panel.CarSelectClick");
        foreach (var car in new[] { Shown(UI_Manager.instance), Load2() })
        {
            // Car 1's stored speed, power, wheel type 2 (AWD), fuel and sliders must reach both
            // the garage car and the car spawned in the play area. Car 1's tank holds 50.
            Assert.Equal((200f, 650f, RCC_CarControllerV3.WheelType.AWD, 33f, 50f), (car.maxspeed, car.engineTorque, car._wheelTypeChoise, car.fuelTank, car.fuelTankCapacity));
            Assert.Equal((0.7f, -4f), (car.FrontLeftWheelCollider.wheelCollider.suspensionDistance, car.RearLeftWheelCollider.camber));
        }
    }

    static RCC_CarControllerV3 Load2()
    {
        Load("PlayArea");
        return Game_Manager.instance.RCCV3;
    }

    [Fact]
    public void ModesLeadToMissionsOrUnlockFreeModeThenDrive()
    {
        var ui = Menu();
        Click("Splash_Panel.PlayButton");
        Click("Select_Mode_Panel.CareerModeButton");
        Assert.True(IsOpen(ui.missionSelect_Panel));
        Assert.Equal(0, PlayerPrefs.GetInt("Mode"));
        Click("MissionSelect_Panel.BackButton");
        Click("Select_Mode_Panel.MoreGamesLinkClick", 1);
        Assert.Equal("[url] https://play.google.com/store/apps/details?id=" + ui.select_Mode_Panel.linkNo[1], Engine.Log.Last(l => l.StartsWith("[url]")));

        Click("Select_Mode_Panel.FreeModeButton");
        // Free mode costs 20,000. Holding 25000, the unlock leaves 5000, stores FreeMode as 1 and
        // hides the lock.
        Assert.Equal(("20,000", "0"), (ui.need_Cash_Mode_Panel.needText.text, ui.need_Cash_Mode_Panel.haveText.text));
        Assert.True(IsOpen(ui.need_Cash_Mode_Panel) && ui.need_Cash_Mode_Panel.isOpen);
        Click("Need_Cash_Mode_Panel.BackButton");
        PlayerPrefs.SetInt(CashKey, 25000);
        Click("Select_Mode_Panel.FreeModeButton");
        Assert.Equal((5000, 1), (Cash, PlayerPrefs.GetInt("FreeMode")));
        Assert.False(ui.select_Mode_Panel.freeModeLock.enabled);
        Click("Select_Mode_Panel.FreeModeButton");
        // Once unlocked, the same button stores mode 1, names PlayArea as the target and passes
        // through the Loading scene before the play area becomes active.
        Assert.Equal((1, "PlayArea", "Loading"), (PlayerPrefs.GetInt("Mode"), PlayerPrefs.GetString("SceneName"), Engine.ActiveScene));
        RunUntil(() => Engine.ActiveScene == "PlayArea", 5f);

        ui = Menu();
        Click("Splash_Panel.PlayButton");
        Click("Select_Mode_Panel.BackButton");
        // The unlock stays in place after the menu is loaded again.
        Assert.True(IsOpen(ui.splash_Panel) && !ui.select_Mode_Panel.freeModeLock.enabled);
    }

    [Fact]
    public void MissionShowsItsTextAndDancerThenDrivesIntoThePlayArea()
    {
        var ui = Menu();
        var info = ui.missionInfo_Panel;
        Click("Splash_Panel.PlayButton");
        Click("Select_Mode_Panel.CareerModeButton");
        Click("MissionSelect_Panel.SelectButton", 2);
        // The third button maps to a mission index through missionNo, and that mission's
        // character_No picks which animator dances.
        int mission = Level_Manager.Instance.missionNo[2];
        var dancer = info.animators[Level_Manager.Instance.missions[mission].character_No];
        Assert.Equal((mission, Level_Manager.Instance.missions[mission].mission_Msg), (PlayerPrefs.GetInt("MissionSelected"), info.msgText.text));
        Engine.Run(1f);
        Assert.True(dancer.gameObject.activeSelf);
        Assert.Same(info.originalMaterial, info.meshRenderer.material);
        // After a second the dancer is shown on the original material, playing a clip numbered 1
        // to 7.
        Assert.InRange(dancer.GetInteger("ClipNo"), 1, 7);
        Click("MissionInfo_Panel.BackButton");
        Engine.Run(0.8f);
        Assert.True(IsOpen(ui.missionSelect_Panel) && !dancer.gameObject.activeSelf);
        // Closing swaps in the transparent material and hides the dancer within 0.8 s.
        Assert.Same(info.transparentMaterial, info.meshRenderer.material);

        Click("MissionSelect_Panel.SelectButton", 2);
        Click("MissionInfo_Panel.DriveButton");
        RunUntil(() => Engine.ActiveScene == "PlayArea", 5f);
        Assert.Equal(mission, PlayerPrefs.GetInt("MissionSelected"));
    }

    [Fact]
    public void SettingsCycleControllerSoundAndQuality()
    {
        var ui = Menu();
        var settings = ui.settings_Panel;
        Click("Splash_Panel.SettingsButton");
        foreach (var (pref, mode) in new[] { (1, RCC_Settings.MobileController.SteeringWheel), (2, RCC_Settings.MobileController.Gyro), (0, RCC_Settings.MobileController.TouchScreen) })
        {
            Click("Settings_Panel.ArrowButtonClick");
            // Each arrow press steps the controller from 0 through 1 and 2, then wraps back to 0.
            // The press stores the choice, sets the RCC mobile controller and shows its picture.
            Assert.Equal((pref, mode, settings.controllerTexture[pref]), (PlayerPrefs.GetInt("Controller"), RCC_Settings.Instance.mobileController, settings.controller.texture));
        }
        Assert.True(BGSound.Instance.BackGroundSound.isPlaying);
        Click("Settings_Panel.SoundButtonClick");
        Assert.False(BGSound.Instance.BackGroundSound.isPlaying);
        Click("Settings_Panel.SoundButtonClick");
        // Two presses of the sound button leave the music playing again, with Sound stored as 0.
        Assert.True(BGSound.Instance.BackGroundSound.isPlaying && PlayerPrefs.GetInt("Sound") == 0);
        foreach (int level in new[] { 1, 2, 3 })
        {
            Click("Settings_Panel.QualityClick");
            // Starting from quality 0, each press raises both the stored and the active quality
            // level by one.
            Assert.Equal((level, level), (PlayerPrefs.GetInt("Graphics_Quality"), QualitySettings.GetQualityLevel()));
        }
        Click("Settings_Panel.BackButton");
        Assert.False(IsOpen(settings));
    }

    [Fact]
    public void StatsShowCustomersDistanceAndPlayTime()
    {
        PlayerPrefs.SetInt("Total_Customer", 12);
        PlayerPrefs.SetFloat("Taxi_Total_Distance", 37.6f);
        PlayerPrefs.SetFloat("Total_Play_Time", 3725f);
        var stats = Menu().stats_Panel;
        Click("Header.StatsButton");
        // The distance is rounded, 37.6 to 38 KM. The play time of 3725 s splits into 1 h, 2 min
        // and 5 s.
        Assert.Equal(("12", "38 KM", "01 : 02 : 05"), (stats.totalCustomer.text, stats.totalDrivingDistance.text, stats.totalPlayTime.text));
        Click("Stats_Panel.BackButton");
        Assert.False(IsOpen(stats));
    }

    [Fact]
    public void StoreShowsCatalogPricesAndAppliesOnlyApprovedPurchases()
    {
        var ui = Menu();
        Assert.Equal(new[] { "SMALL $0.99", "SMALL $2.99", "MEDIUM $4.99", "MEDIUM $9.99", "BIG $19.99", "$1.99" }, ui.shop_Panel.inAppTexts.Select(t => t.text));
        Assert.Equal(("$1.99", "$4.99", "$2.99"), (ui.choose_Car_Panel.removeAdPriceText.text, ui.choose_Car_Panel.unlockAllTaxiText.text, ui.need_Cash_Mode_Panel.freeModePrice.text));
        foreach (var id in new[] { GoogleMobileAdsDemoScript.Purchash1000Coin, GoogleMobileAdsDemoScript.Remove_Ad, GoogleMobileAdsDemoScript.UnlockAllTaxi, GoogleMobileAdsDemoScript.UnlockFreeMode })
            Do("buy " + id);
        // Without approval no purchase changes anything, and the declined payment is logged.
        Assert.Equal((0, 0, 0, 0), (Cash, PlayerPrefs.GetInt("Taxi_Simulator_Remove_Ads"), PlayerPrefs.GetInt("Car_3Lock"), PlayerPrefs.GetInt("FreeMode")));
        Assert.Contains("[store] purchase of com.crazytownsim.1000coin failed: PaymentDeclined", Engine.Log);

        var coins = new[] { (GoogleMobileAdsDemoScript.Purchash1000Coin, 1000), (GoogleMobileAdsDemoScript.Purchash5000Coin, 5000), (GoogleMobileAdsDemoScript.Purchash15000Coin, 15000), (GoogleMobileAdsDemoScript.Purchash45000Coin, 45000), (GoogleMobileAdsDemoScript.Purchash125000Coin, 125000) };
        int total = 0;
        foreach (var (id, amount) in coins)
        {
            Buy(id);
            total += amount;
            // Coin packs add up, reaching 1000, 6000, 21000, 66000 and 191000. The header text
            // uses the "#,#" pattern, which the invariant culture set for the tests renders as
            // 1,000.
            Assert.Equal((total, total.ToString("#,#")), (Cash, ui.header.totalMoney.text));
        }

        PlayerPrefs.SetInt(CashKey, 0);
        Click("Splash_Panel.PlayButton");
        Click("Select_Mode_Panel.FreeModeButton");
        Assert.True(ui.need_Cash_Mode_Panel.isOpen);
        Buy(GoogleMobileAdsDemoScript.UnlockFreeMode);
        Assert.Equal(1, PlayerPrefs.GetInt("FreeMode"));
        // Buying free mode while its notice is open unlocks the mode and closes the notice.
        Assert.False(ui.select_Mode_Panel.freeModeLock.enabled || IsOpen(ui.need_Cash_Mode_Panel) || ui.need_Cash_Mode_Panel.isOpen);

        Buy(GoogleMobileAdsDemoScript.UnlockAllTaxi);
        // Unlocking every taxi marks cars 0 to 4 as owned.
        Assert.All(Enumerable.Range(0, 5), k => Assert.Equal(1, PlayerPrefs.GetInt("Car_" + k + "Lock")));
        Buy(GoogleMobileAdsDemoScript.Remove_Ad);
        Assert.Equal("[ads] banner hidden", Engine.Log.Last(l => l.StartsWith("[ads]")));
        ui = Menu();
        Assert.False(ui.choose_Car_Panel.removeAds.activeSelf || ui.choose_Car_Panel.unlockAllCars.activeSelf);
        int ads = Engine.Log.Count(l => l.StartsWith("[ads]"));
        Click("Splash_Panel.PlayButton");
        // After ads are removed, both offers are gone on the next menu load, and opening the mode
        // screen adds no ad entries.
        Assert.Equal(ads, Engine.Log.Count(l => l.StartsWith("[ads]")));
    }

    static void Buy(string product)
    {
        CodelessIAPStoreListener.Instance.ApprovePurchase(product);
        Do("buy " + product);
    }

    [Fact]
    public void FreeCashPaysEachSocialRewardOnceAndVideosEachTime()
    {
        var ui = Menu();
        var free = ui.free_Cash_Panel;
        Click("Splash_Panel.FreeCashButton");
        foreach (var handler in new[] { "RateUs", "FacebookLike", "InstagramFollow", "TwitterFollow", "YoutubeSubscribe" })
        {
            Click("Free_Cash_Panel." + handler);
            // Each social reward pays 1000 once. A second press is refused, so five rewards give
            // 5,000 and leave every social button disabled.
            Assert.StartsWith("refused", Do("click Free_Cash_Panel." + handler));
        }
        Assert.Equal((5000, "5,000"), (Cash, ui.header.totalMoney.text));
        Assert.Contains("[url] https://www.facebook.com/ExampleStudio/", Engine.Log);
        Assert.All(free.socialButton, b => Assert.False(b.interactable));
        Click("Free_Cash_Panel.WatchVideoCoins");
        Click("Free_Cash_Panel.WatchVideoCoins");
        // Videos pay 100 every time, so two of them add 200.
        Assert.Equal(5200, Cash);

        Engine.InstalledPackages.Add("com.facebook.katana");
        PlayerPrefs.DeleteKey("Facebook_Like");
        ui = Menu(0);
        Assert.False(ui.free_Cash_Panel.socialButton[0].interactable);
        Click("Splash_Panel.FreeCashButton");
        Click("Free_Cash_Panel.FacebookLike");
        // With the package installed and the like reward cleared, the app link is logged instead
        // of the web page. The reward pays again from the reset balance of 0.
        Assert.Contains("[url] fb://page/000000000000000", Engine.Log);
        Do("net off");
        Click("Free_Cash_Panel.WatchVideoCoins");
        Assert.True(IsOpen(ui.no_Internet_Panel));
        // With the network off, the video opens the no-internet panel and pays nothing.
        Assert.Equal(1000, Cash);
    }

    [Fact]
    public void DailyCalendarClaimsTodayMissedDaysByVideoAndRestartsAfterAWeek()
    {
        var daily = Menu().daily_Reward_Panel;
        // On a first run the calendar opens with day 0 claimable, and claiming it pays 100 and
        // closes the calendar.
        Assert.True(IsOpen(daily) && daily.claimImage[0].texture == daily.claimTexture[1]);
        Click("Daily_Reward_Panel.ClaimClick", 0);
        Assert.Equal((100, 1), (Cash, PlayerPrefs.GetInt("DailyReward_0")));
        Assert.False(IsOpen(daily));

        PlayerPrefs.SetString("DailyReward", DateTime.UtcNow.AddDays(-2.5).ToString());
        daily = Menu(100).daily_Reward_Panel;
        // A stored date 2.5 days back counts as two whole days, so today is day 2. Day 0 shows as
        // claimed, day 1 as missed and day 3 hidden.
        Assert.Equal(new[] { 0, 2, 1, 0 }, daily.claimImage.Take(4).Select(i => Array.IndexOf(daily.claimTexture, i.texture)));
        Assert.Equal(new[] { true, true, true, false }, daily.claimImage.Take(4).Select(i => i.enabled));
        Click("Daily_Reward_Panel.ClaimClick", 3);
        Click("Daily_Reward_Panel.ClaimClick", 1);
        // Day 3 lies ahead and pays nothing. Missed day 1 is claimed through a rewarded video for
        // 200, giving 300, and day 2 adds 300, giving 600. The calendar stays shut for the rest of
        // that day.
        Assert.Equal((300, 1), (Cash, PlayerPrefs.GetInt("DailyReward_1")));
        Assert.True(Logged("[ads] HZIncentivizedAd shown"));
        Click("Daily_Reward_Panel.ClaimClick", 2);
        Assert.Equal(600, Cash);
        Assert.False(Menu(600).daily_Reward_Panel.isOpen);

        PlayerPrefs.SetString("DailyReward", DateTime.UtcNow.AddDays(-8).ToString());
        daily = Menu(600).daily_Reward_Panel;
        // After more than a week the calendar starts over at day 0, clears earlier claims and
        // stores today as the start date.
        Assert.True(IsOpen(daily) && daily.claimImage[0].texture == daily.claimTexture[1] && !daily.claimImage[1].enabled);
        Assert.False(PlayerPrefs.HasKey("DailyReward_1"));
        Assert.Equal(0, (int)(DateTime.UtcNow - DateTime.Parse(PlayerPrefs.GetString("DailyReward"))).TotalDays);
    }

    [Fact]
    public void NeedCashNoticesPayAVideoOrSendOfflinePlayersAway()
    {
        var ui = Menu(1200);
        var need = ui.need_Cash_Panel;
        Click("Splash_Panel.GarageButton");
        Click("Choose_Car_Panel.CarRightClick");
        Click("Choose_Car_Panel.CarBuyClick");
        // Car 1 costs 5000, so with 1200 the notice asks for 3,800 more.
        Assert.Equal(("3,800", "1,200"), (need.needText.text, need.haveText.text));
        Click("Need_Cash_Panel.WatchVideoNeedCoins");
        // A video adds 100, which updates both figures and closes the notice.
        Assert.Equal((1300, "3,700", "1,300"), (Cash, need.needText.text, need.haveText.text));
        Assert.False(IsOpen(need) || need.isOpen);
        Click("Choose_Car_Panel.CarBuyClick");
        Click("Need_Cash_Panel.BackButton");
        Assert.False(IsOpen(need) || need.isOpen);

        Click("Choose_Car_Panel.BackButton");
        Click("Splash_Panel.PlayButton");
        Click("Select_Mode_Panel.FreeModeButton");
        Click("Need_Cash_Mode_Panel.WatchVideoNeedCoins");
        Assert.Equal(1400, Cash);
        Assert.False(IsOpen(ui.need_Cash_Mode_Panel) || ui.need_Cash_Mode_Panel.isOpen);
        Do("net off");
        Click("Select_Mode_Panel.FreeModeButton");
        Click("Need_Cash_Mode_Panel.WatchVideoNeedCoins");
        // Offline, a video offered by either notice opens the no-internet panel, closes that
        // notice and leaves the cash at 1400.
        Assert.True(IsOpen(ui.no_Internet_Panel) && !IsOpen(ui.need_Cash_Mode_Panel) && !ui.need_Cash_Mode_Panel.isOpen);
        Click("No_Internet_Panel.BackButton");
        Click("Select_Mode_Panel.BackButton");
        Click("Splash_Panel.GarageButton");
        Click("Choose_Car_Panel.CarBuyClick");
        Click("Need_Cash_Panel.WatchVideoNeedCoins");
        Assert.True(IsOpen(ui.no_Internet_Panel) && !IsOpen(need) && !need.isOpen);
        Assert.Equal(1400, Cash);
    }

    [Fact]
    public void ExitOpensByEscapeOrHeaderAndQuitsOnYes()
    {
        var ui = Menu();
        Do("key Escape");
        Assert.True(IsOpen(ui.exit_Panel) && ui.exit_Panel.isOpen);
        Click("Exit_Panel.NoButton");
        // Choosing No closes the dialog and does not request a quit. The dialog opens by Escape or
        // the header.
        Assert.False(IsOpen(ui.exit_Panel) || Engine.QuitRequested);
        Click("Header.ExitButton");
        Click("Exit_Panel.YesButton");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void RatePromptAfterADriveAndTheNoticesClose()
    {
        Do("net off");
        var ui = Menu();
        Do("net on");
        Click("Splash_Panel.FreeCashButton");
        Click("Free_Cash_Panel.WatchVideoCoins");
        // When the menu was loaded offline, the first video after reconnecting shows the try-again
        // panel. The next video pays 100.
        Assert.True(IsOpen(ui.try_Again_Panel));
        Click("Try_Again_Panel.BackButton");
        Click("Free_Cash_Panel.WatchVideoCoins");
        Assert.Equal(100, Cash);
        Do("net off");
        Click("Free_Cash_Panel.WatchVideoCoins");
        Click("No_Internet_Panel.BackButton");
        Assert.False(IsOpen(ui.try_Again_Panel) || IsOpen(ui.no_Internet_Panel));

        Do("net on");
        PlayerPrefs.SetInt("RateClick", 1);
        ui = Menu();
        // RateClick set to 1 makes the next menu load offer the rating prompt.
        Assert.True(IsOpen(ui.rateUs_Panel));
        Click("RateUs_Panel.LaterButton");
        Assert.False(IsOpen(ui.rateUs_Panel));
        PlayerPrefs.SetInt("RateClick", 1);
        ui = Menu();
        Click("RateUs_Panel.RateClick");
        // Rating stores Rate_Us as 1, after which RateClick no longer brings the prompt back.
        Assert.Equal(1, PlayerPrefs.GetInt("Rate_Us"));
        Assert.Equal("[url] https://play.google.com/store/apps/details?id=com.belreno.crazytownsim", Engine.Log.Last(l => l.StartsWith("[url]")));
        PlayerPrefs.SetInt("RateClick", 1);
        Assert.False(IsOpen(Menu().rateUs_Panel));
    }

    [Fact]
    public void MenuFuelIsBoughtOrWatchedForAndKept()
    {
        Menu();
        PlayerPrefs.SetFloat("Car_0_Fuel", 3f);
        var ui = Menu(30);
        Click("Header.FuelEmptyClick");
        Click("Fuel_Panel.Fuel10L");
        // Ten litres cost 50: with 30 the notice asks for 20 more, and with 100 the purchase
        // leaves 50 and fills the tank from 3 to 13.
        Assert.Equal(("20", "30"), (ui.need_Cash_Panel.needText.text, ui.need_Cash_Panel.haveText.text));
        Click("Need_Cash_Panel.BackButton");
        PlayerPrefs.SetInt(CashKey, 100);
        Click("Fuel_Panel.Fuel10L");
        Assert.Equal((50, 13f, "13/40"), (Cash, PlayerPrefs.GetFloat("Car_0_Fuel"), ui.header.fuelText.text));
        Assert.False(ui.header.fuelEmpty.isPlaying);
        Assert.StartsWith("refused", Do("click Fuel_Panel.Fuel20L"));
        Do("net off");
        Click("Fuel_Panel.WatchAd");
        Assert.True(IsOpen(ui.no_Internet_Panel));
        Click("No_Internet_Panel.BackButton");
        Do("net on");
        Click("Fuel_Panel.WatchAd");
        // A video adds 20 litres, 13 + 20 = 33, and closes the fuel panel. The new level is also
        // what the garage car carries on the next menu load.
        Assert.Equal((33f, "33/40"), (PlayerPrefs.GetFloat("Car_0_Fuel"), ui.header.fuelText.text));
        Assert.False(IsOpen(ui.fuel_Panel) || ui.fuel_Panel.isOpen);
        Assert.Equal(33f, Menu().choose_Car_Panel.car[0].GetComponent<RCC_CarControllerV3>().fuelTank);
    }
}
