/*
 * Central, persistent service that runs interstitial, video and rewarded ads, applies store
 * purchase results, logs analytics events and downloads a promotional poster. Awake keeps one
 * instance alive across scenes. Start initializes the ad SDK and prefetches all three ad types
 * only while the "Taxi_Simulator_Remove_Ads" preference is 0. It then starts getAllData, which
 * downloads a text record, splits it into a texture link, app link and name, and chains into
 * getTexture to put the poster on the splash panel. The same preference gates every banner and
 * interstitial call, and the remove-ads purchase sets it to 123. Display listeners pause global
 * audio while an ad is on screen and refetch when it hides.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames;
using Heyzap;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System;
using UnityEngine.Networking;
using Firebase.Analytics;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
	/// <summary>
	/// Set in Awake by the first instance; later duplicates destroy themselves, so other scripts
	/// always reach the survivor through this property.
	/// </summary>
	public static GoogleMobileAdsDemoScript Instance
	{
		get;
		private set;
	}

	/// <summary>
	/// Store product IDs compared against product.definition.id in OnPurchaseSuccessfull; an ID
	/// that matches none of them falls through the switch with no effect.
	/// </summary>
	public const string Remove_Ad = "com.crazytownsim.removeads";
	public const string Purchash1000Coin = "com.crazytownsim.1000coin";
	public const string Purchash5000Coin = "com.crazytownsim.5000coin";
	public const string Purchash15000Coin = "com.crazytownsim.15000coin";
	public const string Purchash45000Coin = "com.crazytownsim.45000coin";
	public const string Purchash125000Coin = "com.crazytownsim.125000coin";
	public const string UnlockAllTaxi = "com.crazytownsim.unlockalltaxi";
    public const string UnlockFreeMode = "com.crazytownsim.unlockfreemode";

	void Awake()
	{
		// If an instance already exists, for example when a scene holding another copy is loaded,
		// the newcomer destroys its GameObject and returns before claiming Instance.
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

    /// <summary>
    /// Compared with applinkURL in getTexture; when the downloaded link equals this one, the poster
    /// is not shown.
    /// </summary>
    string applink = "https://play.google.com/store/apps/details?id=com.belreno.crazytownsim";
	/// <summary>
	/// Downloaded by getAllData; the body is read as comma-separated fields.
	/// </summary>
	public string base_urlget              =    "https://data.example/marketing/pub?output=tsv";
	string MainString                      =         "";
	/// <summary>
	/// Holds the split download body; fields 0, 1 and 2 feed texturelinkURL, applinkURL and
	/// marketingAppName.
	/// </summary>
	string[] splitedString;
	public string applinkURL;                                        //..............from google sheet
	string texturelinkURL;                                         //..............from google sheet
	public Texture2D marketingTexture;                          
	public string marketingAppName;

	public void Start()
	{
        // PlayerPrefs.GetInt returns 0 for a key never set, so a fresh install gets ads; any
        // non-zero value, such as the 123 written after the remove-ads purchase, skips SDK start
        // and listener registration for this session.
        if (PlayerPrefs.GetInt("Taxi_Simulator_Remove_Ads") == 0)
        {
            HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
            HZInterstitialAd.Fetch();
            HZVideoAd.Fetch();
            HZIncentivizedAd.Fetch();
            // Listeners are registered only here, so their audio pausing and refetching happen
            // only when ads were started.
            HZInterstitialAd.SetDisplayListener(listener_Interestial);
            HZVideoAd.SetDisplayListener(listener_Video);
            HZIncentivizedAd.SetDisplayListener(listener_Reward);
        }
		// Runs whatever the ad preference, so every player gets the poster check.
		StartCoroutine("getAllData");
    }

    IEnumerator getAllData()                                                              // Store Apps and Marketting apps
	{
		UnityWebRequest www = UnityWebRequest.Get(base_urlget);
		yield return www.SendWebRequest();
		// On a network or HTTP error the coroutine only logs; the three link fields keep their
		// previous values, initially null, and getTexture never runs.
		if (www.isNetworkError || www.isHttpError)
		{
			Debug.Log("Error : " + www.error);
			Debug.Log("Not Connected");
		}
		else
		{
			MainString = www.downloadHandler.text;
			if (!string.IsNullOrEmpty(MainString))
			{
				Debug.Log(MainString);
				// Indexes 0 to 2 need at least three fields; for example, "tex , app , Name"
				// yields texture link "tex", app link "app" and name "Name" after trimming.
				splitedString = MainString.Split(',');
				texturelinkURL = splitedString[0].Trim();
				applinkURL = splitedString[1].Trim();
				marketingAppName = splitedString[2].Trim();
				// Started only after the fields are parsed, because getTexture reads
				// texturelinkURL.
				StartCoroutine("getTexture");
			}
		}

	}

	IEnumerator getTexture()
	{
		// The using block disposes the request once the texture has been copied into
		// marketingTexture.
		using (WWW www = new WWW(texturelinkURL))
		{
			yield return www;
			if (string.IsNullOrEmpty(www.error))
			{
				marketingTexture = www.texture;
				// The poster is skipped when the advertised link equals this app's own link, or
				// when the current scene has no UI_Manager instance.
				if(UI_Manager.instance != null && !applink.Equals(applinkURL))
				{
					UI_Manager.instance.splash_Panel.posterImage.texture = marketingTexture;
					UI_Manager.instance.splash_Panel.bg.Play("MarketingOpen");
				}
			}
			else
			{
				Debug.LogWarning("error:" + www.error);
			}
		}
		yield return null;
	} 

	/// <summary>
	/// Each known ID applies its effect, then logs a Firebase event named "PurchaseSuccessfull"
	/// with the constant's name as action and "IN_APP" as label. Remove_Ad writes 123 to the
	/// preference every ad method checks and hides any banner at once.
	/// </summary>
	public void OnPurchaseSuccessfull(Product product)
	{
        string purchashID = product.definition.id;
        switch (purchashID)
        {
            case Remove_Ad:
                PlayerPrefs.SetInt("Taxi_Simulator_Remove_Ads", 123);
                HZBannerAd.Hide();
                LogEvent("PurchaseSuccessfull", "Remove_Ad", "IN_APP");
                break;

            // The coin packs grant nothing here; the shop panel methods do, and they need a
            // UI_Manager instance to exist.
            case Purchash1000Coin:
                UI_Manager.instance.shop_Panel.Small1000Success();
                LogEvent("PurchaseSuccessfull", "Purchash1000Coin", "IN_APP");
                break;

            case Purchash5000Coin:
                UI_Manager.instance.shop_Panel.Small5000Success();
                LogEvent("PurchaseSuccessfull", "Purchash5000Coin", "IN_APP");
                break;

            case Purchash15000Coin:
                UI_Manager.instance.shop_Panel.SmallButtonSuccess();
                LogEvent("PurchaseSuccessfull", "Purchash15000Coin", "IN_APP");
                break;

            case Purchash45000Coin:
                UI_Manager.instance.shop_Panel.MediumButtonSuccess();
                LogEvent("PurchaseSuccessfull", "Purchash45000Coin", "IN_APP");
                break;

            case Purchash125000Coin:
                UI_Manager.instance.shop_Panel.BigButtonSuccess();
                LogEvent("PurchaseSuccessfull", "Purchash125000Coin", "IN_APP");
                break;

            case UnlockAllTaxi:
                UI_Manager.instance.choose_Car_Panel.UnlockALLCarsPurchase();
                LogEvent("PurchaseSuccessfull", "UnlockAllTaxi", "IN_APP");
                break;

            // Writes "FreeMode" as 1, disables the lock on the mode panel and closes the cash
            // panel, also clearing its isOpen flag so the rewarded listener stops routing rewards
            // to it.
            case UnlockFreeMode:
                LogEvent("PurchaseSuccessfull", "UnlockFreeMode", "IN_APP");
                PlayerPrefs.SetInt("FreeMode", 1);
                UI_Manager.instance.select_Mode_Panel.freeModeLock.enabled = false;
                UI_Manager.instance.need_Cash_Mode_Panel.Close();
                UI_Manager.instance.need_Cash_Mode_Panel.isOpen = false;
                break;
        }
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason purchaseFailureReason)
	{
	}
	void OnApplicationQuit()
	{
	}
	/// <summary>
	/// Uses the Firebase overload that logs one string parameter: eventname is the event,
	/// eventAction the parameter name, eventLabel its value.
	/// </summary>
	public void LogEvent(string eventname, string eventAction, string eventLabel)
	{
		FirebaseAnalytics.LogEvent(eventname, eventAction, eventLabel);
	}

	/// <summary>
	/// Reports screenName as the current screen with "Scene" as the screen class.
	/// </summary>
	public void LogScreen(string screenName)
	{
		FirebaseAnalytics.SetCurrentScreen(screenName, "Scene");
	}
    public void RateUs()
    {
        Application.OpenURL(applink);
    }

    public void MoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=BelreNo.com");
    }
    /// <summary>
    /// Each banner helper acts only while ads are enabled; HideBannerTop makes the same
    /// HZBannerAd.Hide call as HideBanner.
    /// </summary>
    public void ShowBanner()
    {
        if (PlayerPrefs.GetInt("Taxi_Simulator_Remove_Ads") == 0)
        {
            HZBannerAd.ShowWithOptions(new HZBannerShowOptions
            {
                Position = HZBannerShowOptions.POSITION_BOTTOM
            });
        }
    }
    public void HideBanner()
    {
        if (PlayerPrefs.GetInt("Taxi_Simulator_Remove_Ads") == 0)
        {
            HZBannerAd.Hide();
        }
    }

    public void ShowBannerTop()
    {
        if (PlayerPrefs.GetInt("Taxi_Simulator_Remove_Ads") == 0)
        {
            HZBannerAd.ShowWithOptions(new HZBannerShowOptions
            {
                Position = HZBannerShowOptions.POSITION_TOP
            });
        }
    }
    public void HideBannerTop()
    {
        if (PlayerPrefs.GetInt("Taxi_Simulator_Remove_Ads") == 0)
        {
            HZBannerAd.Hide();
        }
    }

    /// <summary>
    /// Prefers a ready interstitial and falls back to a ready video; the type not shown is fetched
    /// so it is ready next time. When neither is ready, both are fetched and nothing appears on
    /// this call. The shown type is refetched by its own listener on hide.
    /// </summary>
    public void Show_I()
    {
        if (PlayerPrefs.GetInt("Taxi_Simulator_Remove_Ads") == 0)
        {
            if (HZInterstitialAd.IsAvailable())
            {
                HZInterstitialAd.Show();
                HZVideoAd.Fetch();
            }
            else if (HZVideoAd.IsAvailable())
            {
                HZVideoAd.Show();
                HZInterstitialAd.Fetch();
            }
            else
            {
                HZInterstitialAd.Fetch();
                HZVideoAd.Fetch();
            }
        }
    }

    /// <summary>
    /// Same as Show_I with the order reversed: video first, then interstitial.
    /// </summary>
    public void Show_I_Video()
    {
        if (PlayerPrefs.GetInt("Taxi_Simulator_Remove_Ads") == 0)
        {
            if (HZVideoAd.IsAvailable())
            {
                HZVideoAd.Show();
                HZInterstitialAd.Fetch();
            }
            else if (HZInterstitialAd.IsAvailable())
            {
                HZInterstitialAd.Show();
                HZVideoAd.Fetch();
            }
            else
            {
                HZInterstitialAd.Fetch();
                HZVideoAd.Fetch();
            }
        }
    }

    /// <summary>
    /// Not gated by the remove-ads preference. When no rewarded ad is ready, it requests one and
    /// opens the try-again panel from UI_Manager, or from Game_Manager when no UI_Manager exists.
    /// </summary>
    public void Show_R()
    {
        if (HZIncentivizedAd.IsAvailable())
        {
            HZIncentivizedAd.Show();
        }
        else
        {
            HZIncentivizedAd.Fetch();
            if(UI_Manager.instance != null)
            {
                UI_Manager.instance.try_Again_Panel.Open();
            }
            else if(Game_Manager.instance != null)
            {
                Game_Manager.instance.try_Again_Panel.Open();
            }               
        }
    }

    /// <summary>
    /// A field-initializer delegate cannot touch instance members, so it works only through static
    /// calls. "show" pauses all audio through AudioListener.pause; "hide" resumes it and fetches
    /// the next interstitial. Other states are ignored.
    /// </summary>
    private HZInterstitialAd.AdDisplayListener listener_Interestial = delegate(string adState, string adTag)
    {
        if (adState.Equals("show"))
        {
            AudioListener.pause = true;
        }
        if (adState.Equals("hide"))
        {
            AudioListener.pause = false;
            HZInterstitialAd.Fetch();
        }
    };

    /// <summary>
    /// Same audio handling as the interstitial listener, refetching a video on hide.
    /// </summary>
    private HZVideoAd.AdDisplayListener listener_Video = delegate(string adState, string adTag)
    {
        if (adState.Equals("show"))
        {
            AudioListener.pause = true;
        }
        if (adState.Equals("hide"))
        {
            AudioListener.pause = false;
            HZVideoAd.Fetch();
        }
    };

    /// <summary>
    /// Besides pausing and refetching, "incentivized_result_complete" rewards only the first open
    /// panel in a fixed order. For example, if free_Cash_Panel and fuel_Panel are both open, only
    /// free_Cash_Panel.SuccessMoney runs. If no listed panel is open, the reward is dropped.
    /// </summary>
    private HZIncentivizedAd.AdDisplayListener listener_Reward = delegate(string adState, string adTag)
    {
        if (adState.Equals("show"))
        {
            AudioListener.pause = true;
        }
        if (adState.Equals("hide"))
        {
            AudioListener.pause = false;
            HZIncentivizedAd.Fetch();
        }
        if (adState.Equals("incentivized_result_complete"))
        {
            if (UI_Manager.instance != null)
            {
                if (UI_Manager.instance.free_Cash_Panel.isOpen)
                {
                    UI_Manager.instance.free_Cash_Panel.SuccessMoney();
                }
                else if (UI_Manager.instance.need_Cash_Panel.isOpen)
                {
                    UI_Manager.instance.need_Cash_Panel.SuccessMoney();
                }
                else if (UI_Manager.instance.need_Cash_Mode_Panel.isOpen)
                {
                    UI_Manager.instance.need_Cash_Mode_Panel.SuccessMoney();
                }
                else if (UI_Manager.instance.fuel_Panel.isOpen)
                {
                    UI_Manager.instance.fuel_Panel.FuelSuccess();
                }
                else if (UI_Manager.instance.daily_Reward_Panel.isOpen)
                {
                    UI_Manager.instance.daily_Reward_Panel.Success_Reward();
                }
            }
            else if (Game_Manager.instance != null)
            {
                if (Game_Manager.instance.need_Cash_Panel.isOpen)
                {
                    Game_Manager.instance.need_Cash_Panel.SuccessMoney();
                }
                else if (Game_Manager.instance.fuel_Panel.isOpen)
                {
                    Game_Manager.instance.fuel_Panel.FuelSuccess();
                }
                else if (Game_Manager.instance.repair_Car_Panel.isOpen)
                {
                    Game_Manager.instance.repair_Car_Panel.RepairCarSuccess();
                }
                else if (Game_Manager.instance.levelCompletePanel.isOpen)
                {
                    Game_Manager.instance.levelCompletePanel.DoubleMoneyReward();
                }
            }
        }
    };
}
