/*
 * Runs the reward screen after a drop. OnMissionComplete derives money and XP from
 * Game_Manager.tempDistance, credits both to saved totals and shows them. AnimationAlert plays the
 * money animation, and one second later PlayAnim records distance, customers and mission counters,
 * submits the leaderboard score and unlocks achievements. The buttons then return to the menu,
 * reload, or in free mode draw the next mission in place. DoubleMoneyReward relies on the money
 * set by OnMissionComplete, so it must run after it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

public class LevelCompletePanel : MonoBehaviour
{
    public Text moneyText;
    public Text moneyTotalText;

    public Text xpText;
    public Text xpTotalText;

    public Text taxiPriceText;
    public Text removeAdsPriceText;

    public Text missionCompleteTitle;

    public RawImage moreGamesImage;
    public Texture[] moreGameTextures;

    public string[] moreGamesBundleID;

    public Animation moneyAnimation;

    public bool isOpen;

    /// <summary>
    /// This drop's rewards: PlayAnim logs money, and DoubleMoneyReward doubles it.
    /// </summary>
    private int money;
    private int xp;

    /// <summary>
    /// Drawn in OnMissionComplete so that MoreGamesClick opens the entry whose image is shown.
    /// </summary>
    int moreGamesNo;

    public void Start()
    {
        // Shows the localized store prices from the codeless IAP listener's product metadata.
        taxiPriceText.text = CodelessIAPStoreListener.Instance.GetProduct("com.crazytownsim.unlockalltaxi").metadata.localizedPriceString;
        removeAdsPriceText.text = CodelessIAPStoreListener.Instance.GetProduct("com.crazytownsim.removeads").metadata.localizedPriceString;

        // Mode 0 is mission play, and any other mode gets the drop title.
        if(PlayerPrefs.GetInt("Mode") == 0)
        {
            missionCompleteTitle.text = "MISSION COMPLETE";
        }
        else
        {
            missionCompleteTitle.text = "DROP SUCCESSFULLY";
        }
    }

    public void OnMissionComplete()
    {
        isOpen = true;

        // The rates are 200 money and 50 XP per unit of distance; a tempDistance of 1.5 gives 300
        // and 75 before RoundToTen.
        money = (int)MyExtension.RoundToTen(Game_Manager.instance.tempDistance * 200f);
        moneyText.text = money.ToString("0");

        xp = (int)MyExtension.RoundToTen(Game_Manager.instance.tempDistance * 50f);
        xpText.text = xp.ToString("0");

        moreGamesNo = Random.Range(0, moreGameTextures.Length);

        moreGamesImage.texture = moreGameTextures[moreGamesNo];

        // The label shows the old balance here, and PlayAnim writes the credited total after the
        // one-second delay.
        moneyTotalText.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString();
        PlayerPrefs.SetInt("Taxi_Simulator_Total_Cash", (PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") + money));

        PlayerPrefs.SetInt("Total_XP", (PlayerPrefs.GetInt("Total_XP") + xp));
        PlayerPrefs.SetInt("Total_Achievement_XP", (PlayerPrefs.GetInt("Total_Achievement_XP") + xp));

        // The XP total is written only when it is positive; otherwise the label keeps its previous
        // text.
        if (PlayerPrefs.GetInt("Total_XP") > 0)
        {
            xpTotalText.text = PlayerPrefs.GetInt("Total_XP").ToString();
        }
    }

    public void AnimationAlert()
    {
        moneyAnimation.Play();
        // Invoke by name, so renaming PlayAnim breaks this without a compile error.
        Invoke("PlayAnim", 1f);
    }

    void PlayAnim()
    {
        // The drop's distance adds to the total, then distance and passengers reset so the next
        // drop starts from zero.
        PlayerPrefs.SetFloat("Taxi_Total_Distance", PlayerPrefs.GetFloat("Taxi_Total_Distance") + Game_Manager.instance.tempDistance);
        Game_Manager.instance.tempDistance = 0;
        PassengerHandler.instance.totalPassenger = 0;

        // The saved count follows Game_Manager's field, not the previously saved value.
        Game_Manager.instance.totalCustomer++;

        PlayerPrefs.SetInt("Total_Customer", Game_Manager.instance.totalCustomer);


        GoogleMobileAdsDemoScript.Instance.LogEvent("LevelComplete", "DropPassenger", money.ToString());

        Leaderboard.Instance.SubmitScore();

        moneyTotalText.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString();

        // Equality means each achievement is requested only on the drop that reaches exactly 7 or
        // 25.
        if (PlayerPrefs.GetInt("Total_Customer") == 7)
        {
            Leaderboard.Instance.UnlockAchievement("ACHIEVEMENT_ID_CUSTOMER_PRO");
        }
        else if (PlayerPrefs.GetInt("Total_Customer") == 25)
        {
            Leaderboard.Instance.UnlockAchievement("ACHIEVEMENT_ID_STREET_HUSTLER");
        }

        if (PlayerPrefs.GetInt("Mode") == 0)
        {
            // Only mode 0 advances MissionCleared, so the achievements below move only in mission
            // play. Free mode instead marks the drawn mission's index as cleared.
            PlayerPrefs.SetInt("MissionCleared", PlayerPrefs.GetInt("MissionCleared") + 1);
            PlayerPrefs.SetInt("MissionCompleted", (PlayerPrefs.GetInt("MissionCompleted") + 1));
        }
        else
        {
            PlayerPrefs.SetInt("FreeModeMissionCleared" + Level_Manager.Instance.randomFreeModeMission, 1);
        }

        if (PlayerPrefs.GetInt("MissionCleared") == 1)
        {
            Leaderboard.Instance.UnlockAchievement("ACHIEVEMENT_ID_BEGINNER");
        }
        else if (PlayerPrefs.GetInt("MissionCleared") == 10)
        {
            Leaderboard.Instance.UnlockAchievement("ACHIEVEMENT_ID_GET_THE_HANG_OF_IT");
        }
    }

    public void HomeClick()
    {
        ClickSound();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Home", "LevelCompletePanel");
        PlayerPrefs.SetFloat("Car_PlayerCarFuel", Game_Manager.instance.RCCV3.fuelTank);
        Time.timeScale = 1;
        Game_Manager.instance.playerMode = Game_Manager.GameMode.stop;
        // Sets the saved "SceneName" to "Splash" before going through the "Loading" scene.
        // RateClick is saved as 1 afterwards.
        PlayerPrefs.SetString("SceneName", "Splash");
        SceneManager.LoadScene("Loading");

        GoogleMobileAdsDemoScript.Instance.ShowBannerTop();

        PlayerPrefs.SetInt("RateClick", 1);

        if (BGSound.Instance != null)
        {
            Destroy(RCC_Camera.instance.gameObject.GetComponent<AudioListener>());
            BGSound.Instance.gameObject.AddComponent<AudioListener>();
        }
    }

    public void TaxiClick()
    {
        ClickSound();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Taxi", "LevelCompletePanel");
        PlayerPrefs.SetFloat("Car_PlayerCarFuel", Game_Manager.instance.RCCV3.fuelTank);
        Time.timeScale = 1;
        Game_Manager.instance.playerMode = Game_Manager.GameMode.stop;
        PlayerPrefs.SetString("SceneName", "Splash");        
        // Same route as HomeClick, but it saves "TaxiClick" instead of "RateClick".
        PlayerPrefs.SetInt("TaxiClick", 1);
        SceneManager.LoadScene("Loading");

        GoogleMobileAdsDemoScript.Instance.ShowBannerTop();
        if (BGSound.Instance != null)
        {
            Destroy(RCC_Camera.instance.gameObject.GetComponent<AudioListener>());
            BGSound.Instance.gameObject.AddComponent<AudioListener>();
        }
    }

    public void RetryButton()
    {
        ClickSound();

        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Retry", "LevelCompletePanel");
        Time.timeScale = 1;
        // Reloads through "Loading" without touching "SceneName".
        SceneManager.LoadScene("Loading");
        GoogleMobileAdsDemoScript.Instance.ShowBannerTop();
    }

    public void NextButton()
    {
        ClickSound();
        Time.timeScale = 1;

        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Next", "LevelCompletePanel");

        // Mission play saves "NextMission" and leaves for the menu. Free mode stays in the scene:
        // it draws a new mission, refreshes the character icon with the same lookup as
        // Control_Panel.OnEnable, resets passengers, returns control and closes the panel.
        if (PlayerPrefs.GetInt("Mode") == 0)
        {
            PlayerPrefs.SetString("SceneName", "Splash");
            PlayerPrefs.SetInt("NextMission", 1);
            SceneManager.LoadScene("Loading");
            GoogleMobileAdsDemoScript.Instance.ShowBannerTop();
            PlayerPrefs.SetInt("RateClick", 1);
        }
        else
        {
            Level_Manager.Instance.GetFreeModeMission();
            Game_Manager.instance.control_Panel.characterIcon.texture = Game_Manager.instance.control_Panel.characterTex[Level_Manager.Instance.missions[Level_Manager.Instance.randomFreeModeMission].character_No];

            PassengerHandler.instance.createPassenger = true;

            PassengerHandler.instance.totalPassenger = 0;

            Game_Manager.instance.RCCV3.canControl = true;

            MyExtension.Close(this);
        }
    }

    public void FeedbackClick()
    {
        ClickSound();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Feedback", "LevelCompletePanel");
        MyExtension.Open(Game_Manager.instance.feedback_Panel);
    }

    public void MoreGamesClick()
    {
        // Opens the store page for the bundle id at the same index as the shown image.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + moreGamesBundleID[moreGamesNo]);
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "MoreGames : " + moreGamesBundleID[moreGamesNo], "LevelCompletePanel");
    }

    public void DoubleMoneyClick()
    {
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "DoubleMoney", "LevelCompletePanel");
        // Uses the same offline check as Fuel_Panel.WatchAd.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            MyExtension.Open(Game_Manager.instance.no_Internet_Panel);
        }
        else
        {
            ClickSound();
            if (GoogleMobileAdsDemoScript.Instance != null)
            {
                GoogleMobileAdsDemoScript.Instance.Show_R();
            }
        }
    }

    /// <summary>
    /// The reward, already credited once by OnMissionComplete, is credited once more and the
    /// doubled figure is shown, so a 200 reward ends with 400 in total.
    /// </summary>
    public void DoubleMoneyReward()
    {
        PlayerPrefs.SetInt("Taxi_Simulator_Total_Cash", (PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") + money));
        money += money;
        moneyText.text = money.ToString("0");

        moneyTotalText.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString();
    }

    void ClickSound()
    {
        if (BGSound.Instance != null)
        {
            BGSound.Instance.BTEffect();
        }
    }
}
