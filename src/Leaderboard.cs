/*
 * Signs in to Google Play Games, unlocks distance achievements and reports three leaderboard
 * scores from totals kept in PlayerPrefs. One instance persists across scenes. Start launches
 * GameCenterLogin, which waits one second, activates the Play Games platform and authenticates. On
 * success, OnPlayerConnected compares the stored "Taxi_Total_Distance" with thresholds 1, 5 and 50
 * and unlocks achievements 1, 3 and 6. Each unlock stores 123 under the achievement ID, so it is
 * reported only once per device.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Leaderboard : MonoBehaviour
{
    /// <summary>
    /// Passed to Social.ReportScore and ReportProgress; the achievement IDs also serve as
    /// PlayerPrefs keys marking an unlock.
    /// </summary>
    public const string LeaderboardXP = "YOUR_LEADERBOARD_XP_ID";
    public const string LeaderboardPlayTime = "YOUR_LEADERBOARD_PLAYTIME_ID";
    public const string LeaderboardDistance = "YOUR_LEADERBOARD_DISTANCE_ID";
    public const string TEST_Achivment_1 = "YOUR_ACHIEVEMENT_1_ID";
    public const string TEST_Achivment_2 = "YOUR_ACHIEVEMENT_2_ID";
    public const string TEST_Achivment_3 = "YOUR_ACHIEVEMENT_3_ID";
    public const string TEST_Achivment_4 = "YOUR_ACHIEVEMENT_4_ID";
    public const string TEST_Achivment_5 = "YOUR_ACHIEVEMENT_5_ID";
    public const string TEST_Achivment_6 = "YOUR_ACHIEVEMENT_6_ID";
    public const string TEST_Achivment_7 = "YOUR_ACHIEVEMENT_7_ID";

    public static Leaderboard Instance
    {
        get;
        private set;
    }

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    public void Start()
    {
        StartCoroutine("GameCenterLogin");
        // This check runs in the same frame the login coroutine starts, before its one-second wait
        // ends. It fires only when a session is already authenticated; otherwise OnPlayerConnected
        // repeats the checks after login.
        if (Social.localUser.authenticated)
        {
            // For example, a total of 7.2 unlocks achievements 1 and 3 but not 6; on later runs
            // the stored 123 skips 1 and 3.
            if ((PlayerPrefs.GetFloat("Taxi_Total_Distance") >= 1) && PlayerPrefs.GetInt(TEST_Achivment_1) == 0)
            {
                UnlockAchievement(TEST_Achivment_1);
                PlayerPrefs.SetInt(TEST_Achivment_1, 123);
            }
            if ((PlayerPrefs.GetFloat("Taxi_Total_Distance") >= 5) && PlayerPrefs.GetInt(TEST_Achivment_3) == 0)
            {
                UnlockAchievement(TEST_Achivment_3);
                PlayerPrefs.SetInt(TEST_Achivment_3, 123);
            }
            if ((PlayerPrefs.GetFloat("Taxi_Total_Distance") >= 50) && PlayerPrefs.GetInt(TEST_Achivment_6) == 0)
            {
                UnlockAchievement(TEST_Achivment_6);
                PlayerPrefs.SetInt(TEST_Achivment_6, 123);
            }
        }
    }
    //GAME CENTER
    IEnumerator GameCenterLogin()
    {

        yield return new WaitForSeconds(1);
        // Activate makes Play Games the active Social platform, so it must run before
        // Authenticate.
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                OnPlayerConnected();
            }
            else
            {
                OnPlayerDisconnected();
            }
        });
    }
    /// <summary>
    /// Failure does nothing; the flags stay 0, so the unlocks are retried on the next successful
    /// login.
    /// </summary>
    void OnPlayerDisconnected()
    {

    }
    void OnPlayerConnected()
    {
        if ((PlayerPrefs.GetFloat("Taxi_Total_Distance") >= 1) && PlayerPrefs.GetInt(TEST_Achivment_1) == 0)
        {
            UnlockAchievement(TEST_Achivment_1);
            PlayerPrefs.SetInt(TEST_Achivment_1, 123);
        }
        if ((PlayerPrefs.GetFloat("Taxi_Total_Distance") >= 5) && PlayerPrefs.GetInt(TEST_Achivment_3) == 0)
        {
            UnlockAchievement(TEST_Achivment_3);
            PlayerPrefs.SetInt(TEST_Achivment_3, 123);
        }
        if ((PlayerPrefs.GetFloat("Taxi_Total_Distance") >= 50) && PlayerPrefs.GetInt(TEST_Achivment_6) == 0)
        {
            UnlockAchievement(TEST_Achivment_6);
            PlayerPrefs.SetInt(TEST_Achivment_6, 123);
        }
    }


    public void showLeaderBoardsUI()
    {
        SubmitScore();
        Social.ShowLeaderboardUI();
    }
    public void SubmitScore()
    {
        // The cast truncates distance to whole units, so 12.9 reports 12. Play time is stored in
        // seconds and reported in whole hours, so 5400 s gives 1.5 h, reported as 1. Every
        // callback ignores the result.
        Social.ReportScore((long)PlayerPrefs.GetFloat("Taxi_Total_Distance"), LeaderboardDistance, (success) => { });
        Social.ReportScore(PlayerPrefs.GetInt("Total_XP"), LeaderboardXP, (success) => { });
        Social.ReportScore((long)TimeSpan.FromSeconds(PlayerPrefs.GetFloat("Total_Play_Time")).TotalHours, LeaderboardPlayTime, (success) => { });
    }

    public void ShowAchievements()
    {
        Social.ShowAchievementsUI();
    }
    public void UnlockAchievement(string id)
    {
        // A progress of 100.0 marks the achievement fully complete.
        Social.ReportProgress(id, 100.0, (success) => { });
    }
}
