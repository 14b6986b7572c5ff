/*
 * Drives the mission-failed screen: Start fills the two in-app purchase price labels from the
 * codeless IAP store listener. OnMissionFailed, which sets up the data the buttons later read,
 * picks a random cross-promotion image and shows the saved cash and XP totals. Each button plays a
 * click sound and logs an analytics event. Most buttons then hand control to the Loading scene
 * after writing PlayerPrefs flags that say where to go next.
 */
using UnityEngine;
using UnityEngine.SceneManagement; //for change scene
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class LevelFailedPanel : MonoBehaviour
{
    public Text moneyTotalText;
    public Text xpTotalText;
    public Text taxiPriceText;
    public Text removeAdsPriceText;
    public RawImage moreGamesImage;

    public Texture[] moreGameTextures;
    public string[] moreGamesBundleID;
    /// <summary>
    /// Index chosen in OnMissionFailed; MoreGamesClick reads the same slot of moreGamesBundleID, so
    /// both arrays must be in the same order and of equal length. It stays 0 if OnMissionFailed has
    /// not run.
    /// </summary>
    int moreGamesNo;

   

    public void Start()
    {

        taxiPriceText.text = CodelessIAPStoreListener.Instance.GetProduct("com.crazytownsim.unlockalltaxi").metadata.localizedPriceString;
        removeAdsPriceText.text = CodelessIAPStoreListener.Instance.GetProduct("com.crazytownsim.removeads").metadata.localizedPriceString;
    }

    public void OnMissionFailed()
    {
        // Random.Range with ints excludes the upper bound, so with three textures this yields 0, 1
        // or 2.
        moreGamesNo = Random.Range(0, moreGameTextures.Length);
        moreGamesImage.texture = moreGameTextures[moreGamesNo];

        #region ADD CASH
        moneyTotalText.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString();
        #endregion

        #region ADD XP
        // A zero XP total leaves whatever text the label already had.
        if (PlayerPrefs.GetInt("Total_XP") > 0)
        {
            xpTotalText.text = PlayerPrefs.GetInt("Total_XP").ToString();
        }
        #endregion

        GoogleMobileAdsDemoScript.Instance.LogEvent("MissionFailed", "DropPassenger", "LevelFailedPanel");
    }



    public void HomeClick() //MAIN MENU
    {
        ClickSound();

		// The fuel left in the player car is written to PlayerPrefs before the scene changes.
		PlayerPrefs.SetFloat("Car_PlayerCarFuel", Game_Manager.instance.RCCV3.fuelTank);

        // Loading a scene does not reset Time.timeScale, so it is set back to 1 here.
        Time.timeScale = 1;
		Game_Manager.instance.playerMode = Game_Manager.GameMode.stop;

		PlayerPrefs.SetString("SceneName", "Splash");
        SceneManager.LoadScene("Loading");

        GoogleMobileAdsDemoScript.Instance.ShowBannerTop();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Home", "LevelFailedPanel");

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

		PlayerPrefs.SetFloat("Car_PlayerCarFuel", Game_Manager.instance.RCCV3.fuelTank);

        Time.timeScale = 1;
		Game_Manager.instance.playerMode = Game_Manager.GameMode.stop;

		PlayerPrefs.SetString("SceneName", "Splash");
        // Extra flag alongside the Splash destination that marks the taxi route; HomeClick writes
        // RateClick instead.
        PlayerPrefs.SetInt("TaxiClick", 1);
        SceneManager.LoadScene("Loading");

        GoogleMobileAdsDemoScript.Instance.ShowBannerTop(); 
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Taxi", "LevelFailedPanel");

		if (BGSound.Instance != null)
		{
			Destroy(RCC_Camera.instance.gameObject.GetComponent<AudioListener>());
			BGSound.Instance.gameObject.AddComponent<AudioListener>();
		}
    }

	public void RetryButton()
	{
	    ClickSound();
	    Time.timeScale = 1;
        // Unlike HomeClick and TaxiClick, SceneName is left as it was, so Loading sees whatever
        // destination was last stored.
        SceneManager.LoadScene("Loading");
        GoogleMobileAdsDemoScript.Instance.ShowBannerTop();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Retry", "LevelFailedPanel");
	}

    public void NextButton()
    {
        ClickSound();

        Time.timeScale = 1; 
        PlayerPrefs.SetString("SceneName", "Splash"); 
        // Same Splash destination as HomeClick, marked with the NextMission flag.
        PlayerPrefs.SetInt("NextMission", 1);
        SceneManager.LoadScene("Loading");

        GoogleMobileAdsDemoScript.Instance.ShowBannerTop();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Next", "LevelFailedPanel");
    }


    public void FeedbackClick()
    {
        ClickSound();
        MyExtension.Open(Game_Manager.instance.feedback_Panel);
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Feedback", "LevelFailedPanel");
    }

    public void MoreGamesClick()
    {
        // Appends the bundle ID chosen together with the image to the store's app-details address.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + moreGamesBundleID[moreGamesNo]);
		GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "MoreGames : " + moreGamesBundleID[moreGamesNo], "LevelFailedPanel");
    }

    void ClickSound()
    {
        if (BGSound.Instance != null)
        {
            BGSound.Instance.BTEffect();
        }
    }
}
