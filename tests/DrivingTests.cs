/*
 * Drives the taxi scene through the GameTest helpers and checks what each step leaves behind. A
 * test sets up with InCar or Drive, feeds input as text commands through Do and Click, lets time
 * pass with Engine.Run, RunUntil or Engine.Step, and then reads components, PlayerPrefs and
 * Engine.Log. DriveTo does the driving without steering: each frame it holds or drops the Vertical
 * axis so the taxi stops at a given z. Crash, Fare and the traffic test build on DriveTo together
 * with Place. Some tests write PlayerPrefs before InCar and others after it, such as the cash, so
 * the order of those writes is part of each setup.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 29 to 40: the driving scene, with the taxi driven by the axes.</summary>
public class DrivingTests : GameTest
{
    /// <summary>
    /// Runs Drive with the car, mission and mode indices and then GetIn; tests that need the taxi
    /// to answer the Vertical axis start here, while those that only open panels call Drive alone.
    /// </summary>
    static Game_Manager InCar(int car = 0, int mission = 0, int mode = 0)
    {
        var gm = Drive(car, mission, mode);
        GetIn();
        return gm;
    }

    /// <summary>Drives in the current gear and brakes to a stop at z, or until the taxi is
    /// stopped out of the player's control.</summary>
    static void DriveTo(float z)
    {
        var rcc = Game_Manager.instance.RCCV3;
        RunUntil(() =>
        {
            // Gap to z along the way the taxi moves: direction is -1 in reverse and forward.z is
            // -1 when facing back along z, so the product is positive while z lies ahead and
            // negative once passed. Braking starts when the gap is no more than speed squared over
            // 288: at speed 24 that is 576/288 = 2 units, at 48 it is 8.
            bool brake = (z - rcc.transform.position.z) * rcc.direction * rcc.transform.forward.z <= rcc.speed * rcc.speed / 288f;
            // Drops the throttle whenever the game holds the taxi, so the loop can also end when
            // the taxi stops out of the player's control, not only at z.
            brake |= !rcc.canControl;
            Do("axis Vertical " + (brake ? "0" : "1"));
            // Ends only on an exact zero speed while braking; an overshoot turns the gap negative
            // and keeps the brake on, so the taxi stops just past z instead of driving on.
            return brake && rcc.speed == 0f;
        }, 60f);
    }

    /// <summary>
    /// Sets x to 0 at the given z; yaw 0 faces +z and 180 faces -z, which flips the forward.z sign
    /// that DriveTo uses.
    /// </summary>
    static void Place(float z, float yaw = 0f)
    {
        Game_Manager.instance.car.transform.position = new Vector3(0, 0, z);
        Game_Manager.instance.car.transform.rotation = Quaternion.Euler(0, yaw, 0);
    }

    /// <summary>Reverses into what stands at z from 10 m away, then stops.</summary>
    static void Crash(float z, float from = 10f)
    {
        // Facing +z in reverse, the taxi travels toward -z: Crash(-70) starts at -60 and aims for
        // -73, 3 units past the obstacle, so the braking check never stops it short and the hit
        // happens at speed. A smaller from, as 3.1 in the slow-hit test, leaves less run-up.
        Place(z + from);
        Click("Control_Panel.Reverse");
        DriveTo(z - 3f);
    }

    /// <summary>A whole fare: the pick-up at Site 1, then the drop zone it gets.</summary>
    static void Fare()
    {
        // The pick-up stands at z 50, as the fare test asserts.
        DriveTo(50f);
        // Waits for control to return after boarding, since DriveTo would brake at once while
        // canControl is false.
        RunUntil(() => PassengerHandler.instance.dropZone != null && Game_Manager.instance.RCCV3.canControl, 15f);
        DriveTo(PassengerHandler.instance.dropZone.transform.position.z);
        RunUntil(() => Game_Manager.instance.levelCompletePanel.isOpen, 10f);
    }

    [Fact]
    public void HudIndicatesHonksSwitchesCamerasAndGearsAndShowsTheTaxi()
    {
        Load("Splash");
        // PlayerCar is 3 here while InCar picks car 1, and the minimap icon is still expected to
        // be taxiTex[1].
        PlayerPrefs.SetInt("PlayerCar", 3);
        var gm = InCar(1, 4);
        var hud = gm.control_Panel;
        Assert.Same(hud.characterTex[Level_Manager.Instance.missions[4].character_No], hud.characterIcon.texture);
        Assert.Same(hud.taxiTex[1], hud.playerTaxiMinimapIcon.sprite);
        Assert.True(hud.minimap.activeSelf);

        // Left turns the indicators on, right replaces left and stops its animation, and a second
        // right press turns them off.
        Click("Control_Panel.LeftIndicator");
        Assert.True(gm.RCCV3.indicatorsOn == RCC_CarControllerV3.IndicatorsOn.Left && hud.leftIndicatorAnimation.isPlaying);
        Click("Control_Panel.RightIndicator");
        Assert.True(gm.RCCV3.indicatorsOn == RCC_CarControllerV3.IndicatorsOn.Right && !hud.leftIndicatorAnimation.isPlaying);
        Assert.Same(hud.rightIndicator[1], hud.rightIndicatorRawImage.texture);
        Click("Control_Panel.RightIndicator");
        Assert.Equal(RCC_CarControllerV3.IndicatorsOn.Off, gm.RCCV3.indicatorsOn);

        Click("Control_Panel.Horn");
        Assert.Same(gm.hornClip, CarCustomization.instance.soundSource.clip);
        // A door clip is left playing so the next press can show that the horn does not replace a
        // sound that is still playing.
        CarCustomization.instance.soundSource.clip = gm.doorClips[0];
        CarCustomization.instance.soundSource.Play();
        Click("Control_Panel.Horn");
        Assert.Same(gm.doorClips[0], CarCustomization.instance.soundSource.clip);

        Click("Control_Panel.ChangeCamera");
        Assert.Equal(RCC_Camera.CameraMode.FPS, RCC_Camera.instance.cameraMode);
        Click("Control_Panel.Reverse");
        Assert.Equal((-1, hud.reverse[1], hud.drive[0]), (gm.RCCV3.direction, hud.reverseRawImage.texture, hud.driveRawImage.texture));
        Click("Control_Panel.Drive");
        Assert.Equal(1, gm.RCCV3.direction);

        // With the engine killed the indicators stay off, and hiding the HUD also hides the
        // minimap.
        gm.RCCV3.KillEngine();
        Click("Control_Panel.LeftIndicator");
        Assert.Equal(RCC_CarControllerV3.IndicatorsOn.Off, gm.RCCV3.indicatorsOn);
        hud.gameObject.SetActive(false);
        Assert.False(hud.minimap.activeSelf);
    }

    [Fact]
    public void AFareIsPickedUpRiddenAndDroppedAtTheNearestSiteAway()
    {
        var gm = InCar(0, 1);
        RunUntil(() => PassengerHandler.instance.pickUpZone != null, 2f);
        var passenger = PlayerCarComponents.instance.passenger;
        Assert.Equal("Businessman(Clone)", passenger.name);
        // The passenger waits 3.5 units to the side of the pick-up zone centre at z 50.
        Assert.Equal((new Vector3(3.5f, 0, 50), new Vector3(0, 0, 50)), (passenger.position, PassengerHandler.instance.pickUpZone.transform.position));
        DriveTo(50f);
        RunUntil(() => gm.passengerIn, 10f);
        // While the passenger boards, the taxi is held: half a second of full throttle leaves its
        // speed at 0.
        Assert.Equal(0f, Throttle(0.5f));
        Assert.Same(gm.car.GetComponent<PlayerCarComponents>().passengerSitPoint, passenger.parent);
        RunUntil(() => PassengerHandler.instance.dropZone != null, 6f);
        // The drop goes to the site at 150, the nearest one away from the pick-up at 50, and by
        // then the pick-up zone is gone.
        Assert.Equal(150f, PassengerHandler.instance.dropZone.transform.position.z);
        Assert.False(PassengerHandler.instance.pickUpZone);
        DriveTo(150f);
        // The Human tag marks the end of the drop: the passenger is unparented, loses PassengerAI
        // and has AICharacterControl enabled.
        RunUntil(() => passenger.CompareTag("Human"), 6f);
        Assert.True(passenger.parent == null && !gm.passengerIn && passenger.GetComponent<PassengerAI>() == null);
        Assert.True(passenger.GetComponent<AICharacterControl>().enabled && gm.levelCompletePanel.isOpen);
        Assert.Equal(0f, Throttle(1f));
    }

    /// <summary>Holds the throttle that long and tells the speed reached.</summary>
    static float Throttle(float seconds)
    {
        Do("axis Vertical 1");
        Engine.Run(seconds);
        Do("axis Vertical 0");
        // The speed is read at release, before any frame of coasting runs.
        return Game_Manager.instance.RCCV3.speed;
    }

    [Fact]
    public void DropZonesLieAwayFromThePickUpNearestInEarlyCareer()
    {
        var gm = InCar();
        // The taxi stands at the pick-up z 50 so each drop zone can be measured from it.
        Place(50f);
        // Cases are career mode with no customers, career with 15, and mode 1; only the first must
        // give exactly 150, the others any multiple of 50 from 150 on.
        foreach (var (mode, customers) in new[] { (0, 0), (0, 15), (1, 0) })
        {
            PlayerPrefs.SetInt("Mode", mode);
            PlayerPrefs.SetInt("Total_Customer", customers);
            PassengerHandler.instance.DropLocation();
            Engine.Run(1.1f);
            float z = PassengerHandler.instance.dropZone.transform.position.z;
            Assert.True(mode == 0 && customers == 0 ? z == 150f : z >= 150f && z % 50f == 0f);
            // The zone is destroyed so that the next case reads a newly made one.
            Object.Destroy(PassengerHandler.instance.dropZone);
        }
    }

    [Fact]
    public void UTurnSignShowsWhileStoppedFacingTheWrongWayInAZone()
    {
        var gm = InCar();
        RunUntil(() => PassengerHandler.instance.pickUpZone != null, 2f);
        // Facing -z while stopped on the pick-up zone at 50 shows the sign; at 80, off the zone,
        // it hides, and facing +z on the zone it hides too.
        Place(50f, 180f);
        Engine.Run(0.1f);
        Assert.True(gm.control_Panel.uTurnSign.activeSelf);
        Place(80f, 180f);
        Engine.Run(0.1f);
        Assert.False(gm.control_Panel.uTurnSign.activeSelf);
        Place(50f);
        Engine.Run(0.1f);
        Assert.False(gm.control_Panel.uTurnSign.activeSelf);
    }

    [Fact]
    public void MissionSuccessPaysByDistanceCountsTheDropAndLeadsToTheNextMission()
    {
        // Rate_UsOpen is 2 here, and after Collect the rate panel is expected open beside the
        // level-complete panel.
        PlayerPrefs.SetInt("Rate_UsOpen", 2);
        var gm = InCar();
        Fare();
        var success = gm.missionSuccess_Panel;
        var complete = gm.levelCompletePanel;
        float distance = gm.tempDistance;
        // Pay is the fare distance times 200 rounded to tens, so a distance of 1.23 gives 246 and
        // then 250.
        int money = (int)MyExtension.RoundToTen(distance * 200f);
        Assert.True(money > 0);
        Assert.Equal((money, money.ToString(), 1), (Cash, complete.moneyText.text, PlayerPrefs.GetInt("MissionCleared0")));
        Assert.Equal("Fireworks(Clone)", gm.car.transform.GetChild(gm.car.transform.childCount - 1).name);
        // The success panel, its stars and the passenger's dancer are checked only after some five
        // seconds.
        Engine.Run(5.5f);
        Assert.True(IsOpen(success) && success.stars.All(s => s.isPlaying));
        Assert.True(success.animators[Level_Manager.Instance.missions[0].character_No].gameObject.activeSelf);

        Click("MissionSuccess_Panel.CollectButton");
        Assert.True(IsOpen(complete) && IsOpen(gm.rateUs_Panel));
        Engine.Run(2.1f);
        // About two seconds after Collect the career counters have risen by one, the fare distance
        // has moved into Taxi_Total_Distance and tempDistance is back to 0.
        Assert.Equal((1, 1, 1, 0f), (PlayerPrefs.GetInt("Total_Customer"), PlayerPrefs.GetInt("MissionCleared"), PlayerPrefs.GetInt("MissionCompleted"), gm.tempDistance));
        Assert.Equal(distance, PlayerPrefs.GetFloat("Taxi_Total_Distance"));
        Assert.True(Logged("[social] achievement ACHIEVEMENT_ID_BEGINNER 100%") && Logged("to YOUR_LEADERBOARD_DISTANCE_ID"));
        Click("LevelCompletePanel.DoubleMoneyClick");
        Assert.Equal((2 * money, (2 * money).ToString()), (Cash, complete.moneyText.text));
        Click("LevelCompletePanel.MoreGamesClick");
        Assert.StartsWith("[url] https://play.google.com/store/apps/details?id=com.example.", Engine.Log.Last(l => l.StartsWith("[url]")));

        // Next goes back to Splash, which opens on mission select rather than the splash panel.
        Click("LevelCompletePanel.NextButton");
        RunUntil(() => Engine.ActiveScene == "Splash", 6f);
        Assert.True(IsOpen(UI_Manager.instance.missionSelect_Panel) && !IsOpen(UI_Manager.instance.splash_Panel));
    }

    [Fact]
    public void RewardsRoundToTensAndStarsFollowHealth()
    {
        // Each case gives fare distance and car health, then the expected money, XP and stars.
        // Money: 1.23 × 200 = 246 gives 250, 0.125 × 200 = 25 gives 20, and 0.5 × 200 = 100 stays
        // 100. Stars follow health: 1 gives one, 2 gives two, 4 gives three.
        foreach (var (distance, health, money, xp, stars) in new[] { (1.23f, 1, 250, 60, 1), (0.125f, 2, 20, 10, 2), (0.5f, 4, 100, 20, 3) })
        {
            var gm = Drive();
            gm.tempDistance = distance;
            gm.carHealth = health;
            gm.missionSuccess_Panel.OnMissionSuccess();
            Engine.Run(5.5f);
            Assert.Equal((money.ToString(), xp.ToString(), money, xp), (gm.levelCompletePanel.moneyText.text, gm.levelCompletePanel.xpText.text, Cash, PlayerPrefs.GetInt("Total_XP")));
            Assert.Equal(stars, gm.missionSuccess_Panel.stars.Count(s => s.isPlaying));
            // Cash and XP add up across cases, so both go back to 0 before the next one.
            PlayerPrefs.SetInt(CashKey, 0);
            PlayerPrefs.SetInt("Total_XP", 0);
        }
    }

    [Fact]
    public void AchievementsUnlockAtTheirCountsAndFreeModeCountsNoMission()
    {
        // Prefs hold the totals before this success, which adds one customer and, in career mode
        // only, one cleared mission: 6 becomes 7 customers, 24 becomes 25, 9 becomes 10 cleared,
        // and 0 becomes the first. Mode 1 unlocks nothing and marks its free-mode mission cleared
        // instead.
        foreach (var (mode, customers, cleared, achievement) in new[] { (0, 6, 2, "CUSTOMER_PRO"), (0, 24, 2, "STREET_HUSTLER"), (0, 0, 9, "GET_THE_HANG_OF_IT"), (0, 0, 0, "BEGINNER"), (1, 0, 0, null) })
        {
            PlayerPrefs.SetInt("Total_Customer", customers);
            PlayerPrefs.SetInt("MissionCleared", cleared);
            var gm = InCar(0, 0, mode);
            // Clearing the log after loading leaves only this success's achievement lines to
            // count.
            Engine.Log.Clear();
            gm.missionSuccess_Panel.OnMissionSuccess();
            Engine.Run(3.1f);
            Click("MissionSuccess_Panel.CollectButton");
            Engine.Run(2.1f);
            Assert.Equal(customers + 1, PlayerPrefs.GetInt("Total_Customer"));
            Assert.Equal(mode == 0 ? cleared + 1 : cleared, PlayerPrefs.GetInt("MissionCleared"));
            var unlocked = Engine.Log.Where(l => l.StartsWith("[social] achievement")).ToArray();
            Assert.Equal(achievement == null ? 0 : 1, unlocked.Length);
            if (achievement != null) Assert.Contains(achievement, unlocked[0]);
            else Assert.Equal(1, PlayerPrefs.GetInt("FreeModeMissionCleared" + Level_Manager.Instance.randomFreeModeMission));
        }
    }

    [Fact]
    public void CompleteAndFailedPanelsLeaveForTheMenuTheGarageOrARetry()
    {
        foreach (var panel in new[] { "LevelCompletePanel", "LevelFailedPanel" })
        {
            // Each entry holds the handler, the target scene and a flag expected to be 1
            // afterwards; every click first loads Loading and keeps the target in SceneName.
            foreach (var (handler, scene, flag) in new[] { ("HomeClick", "Splash", "RateClick"), ("TaxiClick", "Splash", "TaxiClick"), ("RetryButton", "PlayArea", null), ("NextButton", "Splash", "NextMission") })
            {
                // Next on the complete panel is covered by the mission-success and free-mode
                // tests.
                if (panel == "LevelCompletePanel" && handler == "NextButton") continue;
                var gm = Drive();
                // SceneName is reset to PlayArea before each click so the check shows that the
                // click wrote the target.
                PlayerPrefs.SetString("SceneName", "PlayArea");
                MyExtension.Open(panel == "LevelCompletePanel" ? (MonoBehaviour)gm.levelCompletePanel : gm.levelFailedPanel);
                Click(panel + "." + handler);
                Assert.Equal(("Loading", scene), (Engine.ActiveScene, PlayerPrefs.GetString("SceneName")));
                if (flag != null) Assert.Equal(1, PlayerPrefs.GetInt(flag));
            }
        }
        // The last click leaves for Splash, which opens on mission select.
        RunUntil(() => Engine.ActiveScene == "Splash", 6f);
        Assert.True(IsOpen(UI_Manager.instance.missionSelect_Panel));
    }

    [Fact]
    public void FreeModeNextCallsTheNextPassengerInPlaceFromTheUnclearedMissions()
    {
        // Missions 0 and 1 are marked cleared, which leaves six of the eight free-mode missions to
        // draw from.
        PlayerPrefs.SetInt("FreeModeMissionCleared0", 1);
        PlayerPrefs.SetInt("FreeModeMissionCleared1", 1);
        var gm = InCar(0, 0, 1);
        RunUntil(() => PlayerCarComponents.instance.passenger != null, 2f);
        var dancers = gm.missionSuccess_Panel.animators;
        foreach (int left in new[] { 5, 8 })
        {
            int character = Level_Manager.Instance.missions[Level_Manager.Instance.randomFreeModeMission].character_No;
            var first = PlayerCarComponents.instance.passenger;
            Assert.Equal(PassengerHandler.instance.passangersPrefabs[character].name + "(Clone)", first.name);
            Assert.Same(gm.control_Panel.characterTex[character], gm.control_Panel.characterIcon.texture);
            // Control is taken away first so the check after Next shows that Next gives it back.
            gm.RCCV3.canControl = false;
            gm.missionSuccess_Panel.OnMissionSuccess();
            Engine.Run(1.1f);
            Click("MissionSuccess_Panel.CollectButton");
            Engine.Run(2.1f);
            // Only the dancer for the current passenger's character is shown.
            Assert.Equal(new[] { dancers[character] }, dancers.Where(d => d.gameObject.activeSelf));
            Click("LevelCompletePanel.NextButton");
            // Next stays in PlayArea and closes the panel instead of loading a scene.
            Assert.True(gm.RCCV3.canControl && !IsOpen(gm.levelCompletePanel) && Engine.ActiveScene == "PlayArea");
            Assert.Equal(left, Level_Manager.Instance.missionFreeModeLeft.Count);
            // The list must match, in order, the indices 0 to 7 whose FreeModeMissionCleared flag
            // is still 0.
            Assert.Equal(Enumerable.Range(0, 8).Where(i => PlayerPrefs.GetInt("FreeModeMissionCleared" + i) == 0), Level_Manager.Instance.missionFreeModeLeft);
            RunUntil(() => PlayerCarComponents.instance.passenger != first, 2f);
        }
        Assert.Equal(PassengerHandler.instance.passangersPrefabs[Level_Manager.Instance.missions[Level_Manager.Instance.randomFreeModeMission].character_No].name + "(Clone)", PlayerCarComponents.instance.passenger.name);
    }

    [Fact]
    public void CrashesCostHealthXpAndCashUntilTheRepairPanel()
    {
        // XP is set before loading and cash after it.
        PlayerPrefs.SetInt("Total_XP", 100);
        var gm = InCar();
        PlayerPrefs.SetInt(CashKey, 300);
        var hud = gm.control_Panel;
        // First hit on the barrier at -70: health goes from 4 to 3, XP from 100 to 80 with the
        // message, the fourth health bar goes dark, and the barrier's mass is 5 afterwards.
        Crash(-70f);
        Assert.Equal((3, 80, "Crashed -20XP"), (gm.carHealth, PlayerPrefs.GetInt("Total_XP"), hud.trafficText.text));
        Assert.False(hud.healthBar[3].enabled);
        Assert.Contains(hud.crashedTxt.text, hud.crashedStrings);
        Assert.Equal(5f, GameObject.Find("Barrier").GetComponent<Rigidbody>().mass);
        // Five seconds pass before each further hit.
        Engine.Run(5f);
        // The hit at -100 takes health from 3 to 1 and cash from 300 to 200, leaving only the
        // first bar lit.
        Crash(-100f);
        Assert.Equal((1, 200), (gm.carHealth, Cash));
        Assert.True(!hud.healthBar[2].enabled && !hud.healthBar[1].enabled && hud.healthBar[0].enabled && hud.aiDeadAnimation.isPlaying);
        Engine.Run(5f);
        // A third hit takes health to 0 and opens the repair panel.
        Crash(-70f);
        Assert.Equal(0, gm.carHealth);
        Assert.True(IsOpen(gm.repair_Car_Panel) && gm.repair_Car_Panel.isOpen);
    }

    [Fact]
    public void SlowHitsFreeModeAndThePassengerTakeNoHealthButThePassengerFailsTheMission()
    {
        var gm = InCar();
        // Starting only 3.1 units off, the taxi reaches the barrier too slowly to cost health.
        Crash(-70f, 3.1f);
        Assert.Equal(4, gm.carHealth);

        gm = InCar(0, 0, 1);
        Crash(-70f);
        Assert.Equal(4, gm.carHealth);

        gm = InCar();
        RunUntil(() => PlayerCarComponents.instance.passenger != null, 2f);
        // Lined up with the waiting passenger at x 3.5, backing from 60 to 45 runs over them at z
        // 50: the mission fails, and health is unchanged.
        gm.car.transform.position = new Vector3(3.5f, 0, 60f);
        Click("Control_Panel.Reverse");
        DriveTo(45f);
        Assert.True(IsOpen(gm.levelFailedPanel));
        Assert.Equal(4, gm.carHealth);
    }

    [Fact]
    public void CrashMessagesDoNotRepeatUntilAllWereShown()
    {
        var hud = Drive().control_Panel;
        Engine.Step();
        // Five calls show the five strings once each.
        var shown = Enumerable.Range(0, 5).Select(i => { hud.ShowCrashed(); return hud.crashedTxt.text; }).ToArray();
        Assert.Equal(hud.crashedStrings.OrderBy(s => s), shown.OrderBy(s => s));
        // A sixth call starts a new round, so exactly one CrashedStrings_ flag is set again.
        hud.ShowCrashed();
        Assert.Equal(1, Enumerable.Range(0, 5).Sum(i => PlayerPrefs.GetInt("CrashedStrings_" + i)));
    }

    [Fact]
    public void RepairCountsDownAndIsPaidForInCashOrByVideo()
    {
        var gm = InCar();
        var repair = gm.repair_Car_Panel;
        PlayerPrefs.SetInt(CashKey, 30);
        // The fare is started first so the crash happens during a mission.
        DriveTo(50f);
        RunUntil(() => PassengerHandler.instance.dropZone != null && gm.RCCV3.canControl, 15f);
        gm.carHealth = 1;
        Crash(-70f);
        // At health 0 the taxi cannot move, and four seconds on the timer reads about five seconds
        // left.
        Assert.Equal(0f, Throttle(4f));
        Assert.Matches("^00:0[4-6]$", repair.timerTxt.text);
        // With 30 cash the repair is refused: needText shows 10, the shortfall on a price of 40,
        // as the paid repair below takes 50 down to 10.
        Click("Repair_Car_Panel.RepairButton");
        Assert.Equal(("10", "30"), (gm.need_Cash_Panel.needText.text, gm.need_Cash_Panel.haveText.text));
        Click("Need_Cash_Panel.BackButton");
        PlayerPrefs.SetInt(CashKey, 50);
        Click("Repair_Car_Panel.RepairButton");
        // A paid repair sets health to 2 and gives control back.
        Assert.Equal((10, 2, true, true), (Cash, gm.carHealth, gm.RCCV3.repaired, gm.RCCV3.canControl));
        Assert.True(gm.control_Panel.healthBar[0].enabled && gm.control_Panel.healthBar[1].enabled);
        Assert.False(IsOpen(repair) || repair.isOpen);

        // Each round waits five seconds and crashes at health 1. Four seconds into the ten-second
        // timer it either watches the video, which restores health to 4, or lets the timer run
        // out, which fails the mission.
        foreach (var way in new[] { "video", "countdown" })
        {
            Engine.Run(5f);
            gm.carHealth = 1;
            Crash(-70f);
            Assert.True(IsOpen(repair));
            Assert.Matches("^00:(09|10)$", repair.timerTxt.text);
            Engine.Run(4f);
            if (way == "video") Click("Repair_Car_Panel.WatchAdRepairButton");
            else Engine.Run(6f);
            Assert.Equal(way == "video" ? 4 : 0, gm.carHealth);
            Assert.True(!IsOpen(repair) && IsOpen(gm.levelFailedPanel) == (way != "video"));
        }
        gm = InCar();
        gm.carHealth = 1;
        Crash(-70f);
        // Offline, the video opens the no-internet panel over the repair panel.
        Do("net off");
        Click("Repair_Car_Panel.WatchAdRepairButton");
        Assert.True(IsOpen(gm.no_Internet_Panel) && IsOpen(gm.repair_Car_Panel));
        Click("Repair_Car_Panel.MainMenuButton");
        Assert.Equal(("Loading", "Splash"), (Engine.ActiveScene, PlayerPrefs.GetString("SceneName")));
    }

    [Fact]
    public void NeedCashNoticeInTheDrivingScenePaysAVideoOrSendsOfflinePlayersAway()
    {
        // Cash 10 cannot pay the repair, so the need-cash panel opens. Online, the video adds 100
        // cash; offline it adds nothing and shows the no-internet panel. Either way health stays 0
        // and the repair panel stays open.
        foreach (bool online in new[] { true, false })
        {
            var gm = InCar();
            PlayerPrefs.SetInt(CashKey, 10);
            gm.carHealth = 1;
            Crash(-70f);
            Click("Repair_Car_Panel.RepairButton");
            Do(online ? "net on" : "net off");
            Click("Need_Cash_Panel.WatchVideoNeedCoins");
            Assert.Equal((online ? 110 : 10, 0), (Cash, gm.carHealth));
            Assert.False(IsOpen(gm.need_Cash_Panel) || gm.need_Cash_Panel.isOpen);
            Assert.True(IsOpen(gm.repair_Car_Panel));
            Assert.Equal(!online, IsOpen(gm.no_Internet_Panel));
        }
    }

    [Fact]
    public void GasStationSellsFuelWithRoomOrFillsByVideoAndRestartsTheEngineWithFuel()
    {
        var gm = InCar();
        var fuel = gm.fuel_Panel;
        // Placed at -20 facing -z, driving forward to -30 stops the taxi at the gas station, which
        // opens the fuel panel with the engine off.
        Place(-20f, 180f);
        DriveTo(-30f);
        Assert.True(IsOpen(fuel) && fuel.isOpen && !gm.RCCV3.engineRunning);
        // With 35 in the tank and the video later filling to 40, neither 20 L nor 10 L fits, so
        // both clicks leave tank and cash unchanged.
        gm.RCCV3.fuelTank = 35f;
        Assert.True(fuel.purchaseBt.activeSelf && fuel.cancleBt.activeSelf && !fuel.restartBt.activeSelf && !fuel.homeBt.activeSelf);
        PlayerPrefs.SetInt(CashKey, 30);
        Click("Fuel_Panel.Fuel20L");
        Click("Fuel_Panel.Fuel10L");
        Assert.Equal((35f, 30), (gm.RCCV3.fuelTank, Cash));
        Click("Fuel_Panel.CloseButton");
        Assert.True(gm.RCCV3.engineRunning && !fuel.isOpen && !IsOpen(fuel));

        // With ten litres left the panel is open again after twenty seconds. 10 L with 30 cash
        // asks for 20 more, a price of 50, and 20 L with 200 cash costs 100 and takes the tank to
        // 30.
        gm.RCCV3.fuelTank = 10f;
        Engine.Run(20f);
        Assert.True(IsOpen(fuel));
        Click("Fuel_Panel.Fuel10L");
        Assert.Equal(("20", "30"), (gm.need_Cash_Panel.needText.text, gm.need_Cash_Panel.haveText.text));
        Click("Need_Cash_Panel.BackButton");
        PlayerPrefs.SetInt(CashKey, 200);
        Click("Fuel_Panel.Fuel20L");
        Assert.Equal((30f, 100), (gm.RCCV3.fuelTank, Cash));
        Assert.True(gm.RCCV3.engineRunning && !fuel.isOpen && !IsOpen(fuel));
        // A mission success and its double money leave the fuel at 30.
        gm.missionSuccess_Panel.OnMissionSuccess();
        Engine.Run(3.1f);
        Click("MissionSuccess_Panel.CollectButton");
        Click("LevelCompletePanel.DoubleMoneyClick");
        Assert.Equal(30f, gm.RCCV3.fuelTank);

        Engine.Run(20f);
        Click("Fuel_Panel.WatchAd");
        Assert.Equal(40f, gm.RCCV3.fuelTank);
        Assert.False(IsOpen(fuel));
        // With an empty tank, closing the panel leaves the engine off.
        gm.RCCV3.fuelTank = 0f;
        Engine.Run(20f);
        Click("Fuel_Panel.CloseButton");
        Assert.False(gm.RCCV3.engineRunning);

        gm = InCar();
        fuel = gm.fuel_Panel;
        // Running dry while driving shows only the video, restart and home buttons; the video
        // fills to 40 and restarts the engine.
        gm.RCCV3.fuelTank = 0.01f;
        Do("axis Vertical 1");
        RunUntil(() => IsOpen(fuel) && fuel.isOpen, 2f);
        Do("axis Vertical 0");
        Assert.Equal(new[] { false, true, true, true, false }, new[] { fuel.purchaseBt, fuel.videoBt, fuel.restartBt, fuel.homeBt, fuel.cancleBt }.Select(b => b.activeSelf));
        Click("Fuel_Panel.WatchAd");
        Assert.True(gm.RCCV3.fuelTank == 40f && gm.RCCV3.engineRunning && !IsOpen(fuel));
        gm.RCCV3.fuelTank = 0f;
        // Empty again, Restart reloads through the Loading scene.
        RunUntil(() => IsOpen(fuel), 2f);
        Click("Fuel_Panel.RestartButton");
        Assert.Equal("Loading", Engine.ActiveScene);
    }

    [Fact]
    public void PauseFreezesTheGameAfterASecondAndSetsControlsAndSound()
    {
        var gm = InCar();
        // The throttle stays held through the pause so that movement after Resume can be seen.
        Do("axis Vertical 1");
        Click("Control_Panel.PauseButton");
        Assert.True(IsOpen(gm.pause_Panel) && gm.playerMode == Game_Manager.GameMode.pause);
        // Time stops only after about a second of pause.
        Engine.Run(1.1f);
        Assert.Equal(0f, Time.timeScale);
        Vector3 frozen = gm.car.transform.position;
        Engine.Run(1f);
        Assert.Equal(frozen, gm.car.transform.position);
        // Each button sets a Controller pref and a mobile controller: steering wheel 1, tilt 2,
        // arrows 0.
        foreach (var (handler, pref, mode) in new[] { ("SteerButtonClick", 1, RCC_Settings.MobileController.SteeringWheel), ("TiltButtonClick", 2, RCC_Settings.MobileController.Gyro), ("ArrowButtonClick", 0, RCC_Settings.MobileController.TouchScreen) })
        {
            Click("Pause_Panel." + handler);
            Assert.Equal((pref, mode), (PlayerPrefs.GetInt("Controller"), RCC_Settings.Instance.mobileController));
        }
        Click("Pause_Panel.SoundButtonClick");
        Assert.False(BGSound.Instance.Playarea.isPlaying);
        Click("Pause_Panel.SoundButtonClick");
        Assert.True(BGSound.Instance.Playarea.isPlaying);
        Click("Pause_Panel.ResumeButton");
        Engine.Run(0.5f);
        Assert.True(Time.timeScale == 1f && gm.playerMode == Game_Manager.GameMode.running && gm.car.transform.position != frozen);
        // Resuming within a second keeps the delayed freeze from happening.
        Click("Control_Panel.PauseButton");
        Click("Pause_Panel.ResumeButton");
        Engine.Run(1.5f);
        Assert.Equal(1f, Time.timeScale);
        Click("Control_Panel.PauseButton");
        Click("Pause_Panel.MainMenuButton");
        // Main menu puts the time scale back to 1 and sets RateClick.
        Assert.Equal(("Loading", "Splash", 1, 1f), (Engine.ActiveScene, PlayerPrefs.GetString("SceneName"), PlayerPrefs.GetInt("RateClick"), Time.timeScale));
        Load("PlayArea");
        GetIn();
        Click("Control_Panel.PauseButton");
        Click("Pause_Panel.RestartButton");
        Assert.Equal("Loading", Engine.ActiveScene);
    }

    [Fact]
    public void FailedMissionShowsTotalsFeedbackAndMoreGamesThenTheGarage()
    {
        // XP 70 minus the crash's 20 gives the 50 total shown, and cash 450 is shown as it is.
        PlayerPrefs.SetInt("Total_XP", 70);
        var gm = InCar();
        PlayerPrefs.SetInt(CashKey, 450);
        gm.carHealth = 1;
        Crash(-70f);
        Click("Repair_Car_Panel.SkipClick");
        var failed = gm.levelFailedPanel;
        Assert.Equal(("450", "50"), (failed.moneyTotalText.text, failed.xpTotalText.text));
        Assert.Equal(("$4.99", "$1.99"), (failed.taxiPriceText.text, failed.removeAdsPriceText.text));
        Click("LevelFailedPanel.MoreGamesClick");
        // The link uses the bundle id paired with whichever more-games image is on show.
        Assert.Equal("[url] https://play.google.com/store/apps/details?id=" + failed.moreGamesBundleID[System.Array.IndexOf(failed.moreGameTextures, failed.moreGamesImage.texture)], Engine.Log.Last(l => l.StartsWith("[url]")));
        Click("LevelFailedPanel.FeedbackClick");
        Assert.True(IsOpen(gm.feedback_Panel));
        Click("LevelFailedPanel.TaxiClick");
        RunUntil(() => Engine.ActiveScene == "Splash", 6f);
        // Taxi leads to the garage in Splash, and the TaxiClick flag is back to 0 once used.
        Assert.True(IsOpen(UI_Manager.instance.choose_Car_Panel) && PlayerPrefs.GetInt("TaxiClick") == 0);
    }

    [Fact]
    public void FeedbackIsSentOnlyWithTextGenderAndAgeAndLaterClearsIt()
    {
        var gm = Drive();
        MyExtension.Open(gm.levelFailedPanel);
        Click("LevelFailedPanel.FeedbackClick");
        // Submit is refused until text, gender and age group are all set; Do returns the refusal.
        Assert.StartsWith("refused", Do("click Feedback_Panel.SubmitClick"));
        Do("set Feedback_Panel.feedbackInput Great game & fun");
        Do("set Feedback_Panel.chooseGender 1");
        Assert.StartsWith("refused", Do("click Feedback_Panel.SubmitClick"));
        Do("set Feedback_Panel.chooseAgeGroup 2");
        Click("Feedback_Panel.SubmitClick");
        // The mail body is URL-encoded, with spaces as %20 and & as %26.
        Assert.Contains("[url] mailto:feedback@mail.example?subject=Feedback for Crazy Driver&body=Great%20game%20%26%20fun", Engine.Log);
        Assert.Contains("[analytics] Feedback Great game & fun=Feedback_Panel", Engine.Log);
        // After sending, the text clears, gender goes back to 0 and age group to 4, and the panel
        // closes.
        Assert.Equal(("", 0, 4), (gm.feedback_Panel.feedbackInput.text, gm.feedback_Panel.chooseGender.value, gm.feedback_Panel.chooseAgeGroup.value));
        Assert.False(IsOpen(gm.feedback_Panel));
        Click("LevelFailedPanel.FeedbackClick");
        Do("set Feedback_Panel.feedbackInput Later");
        // Later clears the text too, so a new Submit is refused again.
        Click("Feedback_Panel.LaterClick");
        Assert.Equal("", gm.feedback_Panel.feedbackInput.text);
        Assert.StartsWith("refused", Do("click Feedback_Panel.SubmitClick"));
    }

    [Fact]
    public void TrafficLightsRewardGreenAndPunishRed()
    {
        PlayerPrefs.SetInt("Total_XP", 100);
        var gm = InCar();
        var node = Get<Node>();
        // For each light state the test waits for it, then crosses the light between 68 and 90. Go
        // gives +50 XP (100 to 150), Wait leaves 150 and the message, and Stop takes 20 (150 to
        // 130).
        foreach (var (mode, xp, message) in new[] { (TrafficMode.Go, 150, "Green Light +50XP"), (TrafficMode.Wait, 150, "Green Light +50XP"), (TrafficMode.Stop, 130, "Red Light -20XP") })
        {
            RunUntil(() => node.trafficMode == mode, 30f);
            Place(68f);
            DriveTo(90f);
            Assert.Equal((xp, message), (PlayerPrefs.GetInt("Total_XP"), gm.control_Panel.trafficText.text));
        }
        Assert.Equal(Color.red, gm.control_Panel.trafficText.color);
    }

    [Fact]
    public void HeldDrivingButtonsSquashAndTheGarageCameraOrbits()
    {
        InCar();
        var gas = GameObject.Find("Gas").transform;
        // Holding Gas squashes it below scale 1, and releasing it makes it grow past 1.15.
        Do("press Gas");
        Engine.Run(0.5f);
        Assert.True(gas.localScale.y < 1f);
        Do("release Gas");
        Engine.Run(0.5f);
        Assert.True(gas.localScale.y > 1.15f);

        Load("Splash");
        Click("Splash_Panel.GarageButton");
        var orbit = RotateCamera.instance;
        // The garage camera turns by itself, and a 100-pixel drag adds more than 50 to the
        // smoothed orbit.
        Engine.Run(1f);
        float turned = orbit.orbitX;
        Assert.True(turned > 0f);
        Do("drag 100 0");
        Engine.Run(0.1f);
        Assert.True(orbit.smoothedOrbitX > turned + 50f);
    }
}
