/*
 * Runs a seven-day login reward cycle whose start time and per-day claim flags live in
 * PlayerPrefs. Start shows every day's amount and sets each claim button from the whole days
 * passed since the cycle began, opening the panel when today's reward is unclaimed. ClaimClick
 * pays today's reward directly, or for a missed day starts a rewarded ad and stores the day for
 * Success_Reward to pay. claimTexture works as a state marker: 0 means nothing to claim, 1 today's
 * claim, 2 a missed day claimed through an ad.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Daily_Reward_Panel : MonoBehaviour
{
    public Text[] rewardText;

    public RawImage[] claimImage;

    public Texture[] claimTexture;

    public int[] dailyRewards;

    public bool isOpen;

    /// <summary>
    /// The day waiting on a rewarded ad. Success_Reward pays this index, so ClaimClick must set it
    /// first.
    /// </summary>
    private int currentDayReward;

    // Start is called before the first frame update
    void Start()
    {
        // Every button starts hidden with texture 0, which ClaimClick treats as not claimable.
        foreach (RawImage claimBtn in claimImage)
        {
            claimBtn.texture = claimTexture[0];
            claimBtn.enabled = false;
        }

        for(int i = 0; i < dailyRewards.Length; i++)
        {
            rewardText[i].text = dailyRewards[i].ToString();
        }

        // GetString returns an empty string for a missing key, so this is the first run: the cycle
        // starts now and day 0 is offered.
        if(PlayerPrefs.GetString("DailyReward")== "")
        {
            PlayerPrefs.SetString("DailyReward", DateTime.UtcNow.ToString());
            MyExtension.Open(this);
            isOpen = true;
            claimImage[0].texture = claimTexture[1];
            claimImage[0].enabled = true;
        }
        else if (PlayerPrefs.GetString("DailyReward") != "")
        {
            DateTime cycleStart = DateTime.Parse(PlayerPrefs.GetString("DailyReward"));
            TimeSpan elapsed = DateTime.UtcNow - cycleStart;

            // After seven or more whole days the cycle restarts: all seven claim flags are deleted
            // and a new start time is stored.
            if (elapsed.Days >= 7)
            {
                for (int i = 0; i < 7; i++)
                {
                    PlayerPrefs.DeleteKey("DailyReward_" + i);
                }
                PlayerPrefs.SetString("DailyReward", DateTime.UtcNow.ToString());
                // Re-read so that elapsed counts from the new start, making day 0 the current day.
                cycleStart = DateTime.Parse(PlayerPrefs.GetString("DailyReward"));
                elapsed = DateTime.UtcNow - cycleStart;
            }

            for (int i = 0; i < 7; i++)
            {
                // elapsed.Days counts whole days. For example, a start 2 days 1 hour ago gives 2,
                // so day 2 is claimable and unclaimed days 0 and 1 get the ad texture.
                if (PlayerPrefs.GetInt("DailyReward_" + i) != 1 && elapsed.Days == i)
                {
                    MyExtension.Open(this);
                    isOpen = true;
                    claimImage[i].texture = claimTexture[1];
                    claimImage[i].enabled = true;
                }
                else if (elapsed.Days > i && PlayerPrefs.GetInt("DailyReward_" + i) != 1)
                {
                    claimImage[i].texture = claimTexture[2];
                    claimImage[i].enabled = true;
                }
                else if (elapsed.Days > i)
                {
                    // A past day already claimed is shown but keeps texture 0, so clicks on it are
                    // ignored.
                    claimImage[i].enabled = true;
                }
            }
        }
    }

    public void BackButton()
    {
        ClickSound();
        MyExtension.Close(this);
        isOpen = false;
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Back", "Daily_Reward_Panel");
    }

    public void ClaimClick(int day)
    {
        // Texture 0 covers hidden future days and claimed days, so those clicks return before any
        // logging or payment.
        if (claimImage[day].texture == claimTexture[0])
        {
            return;
        }

        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "ClaimDay_"+day, "Daily_Reward_Panel");

        // Today's reward pays at once and closes the panel. Resetting the texture to 0 blocks a
        // second claim.
        if (claimImage[day].texture == claimTexture[1])
        {
            PlayerPrefs.SetInt("Taxi_Simulator_Total_Cash", PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") + dailyRewards[day]);
            PlayerPrefs.SetInt("DailyReward_" + day, 1);
            UI_Manager.instance.header.totalMoney.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString();
            MyExtension.Close(this);
            isOpen = false;
            claimImage[day].texture = claimTexture[0];
        }
        else
        {
            // Missed days pay only after the ad: the day is stored here and credited later in
            // Success_Reward.
            currentDayReward = day;
            GoogleMobileAdsDemoScript.Instance.Show_R();
        }
    }

    public void Success_Reward()
    {
        // Unlike ClaimClick's direct path, this leaves the panel open, so other missed days can
        // still be claimed.
        PlayerPrefs.SetInt("Taxi_Simulator_Total_Cash", PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") +dailyRewards[currentDayReward]);
        PlayerPrefs.SetInt("DailyReward_" + currentDayReward, 1);
        UI_Manager.instance.header.totalMoney.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString();
        claimImage[currentDayReward].texture = claimTexture[0];
    }

    private void ClickSound()
    {
        if(BGSound.Instance != null)
        {
            BGSound.Instance.BTEffect();
        }
    }
}
