/*
 * Gives in-game cash for social actions, rewarded videos and rating. Each social handler checks
 * for a network connection, opens the target page, logs the click, stores a flag in PlayerPrefs,
 * disables the buttons whose flags are set, and adds 1000 to the saved cash total while refreshing
 * the header label. WatchVideoCoins only asks the ads script to show a rewarded ad. SuccessMoney
 * adds 100 and is not called within this class. Start runs SocialBut so actions done in earlier
 * sessions come up disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class Free_Cash_Panel : MonoBehaviour
{
    /// <summary>
    /// Indexed as SocialBut reads it: 0 rate, 1 Facebook, 2 Instagram, 3 Twitter, 4 YouTube; it
    /// needs at least five entries.
    /// </summary>
    public Button[] socialButton;
    public bool isOpen = false;

    void Start()
    {
       SocialBut();
    }

    public void BackButton()
    {
        ClickSound();
        MyExtension.Close(this);
        isOpen = false;
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Back", "Free_Cash_Panel");
    }

    public void FacebookLike()
    {
        ClickSound();
        // With no connection the no-internet panel opens and the method returns before any flag or
        // cash change, so no reward is given.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            MyExtension.Open(UI_Manager.instance.no_Internet_Panel);
            return;
        }
        // If the app's package is installed, the page opens through the app's own URL scheme;
        // otherwise it opens in the browser.
        if (CheckPackageAppIsPresent("com.facebook.katana"))
        {
            Application.OpenURL("fb://page/000000000000000");
        }
        else
        {
            Application.OpenURL("https://www.facebook.com/ExampleStudio/");
        }
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "FacebookLike", "Free_Cash_Panel");
        // The flag is saved before SocialBut runs, so this button is disabled at once.
        PlayerPrefs.SetInt("Facebook_Like", 1);
        SocialBut();
        PlayerPrefs.SetInt("Taxi_Simulator_Total_Cash", PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") + 1000);
        UI_Manager.instance.header.totalMoney.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString("#,#");
    }

    /// <summary>
    /// Asks the Android package manager through JNI for the installed packages and compares each
    /// name with the given one, returning false when none matches; it depends on the Android
    /// runtime.
    /// </summary>
    bool CheckPackageAppIsPresent(string package)
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        // The list is then walked by index with size and get.
        AndroidJavaObject installedPackages = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
        int count = installedPackages.Call<int>("size");
        for (int i = 0; i < count; i++)
        {
            string packageName = installedPackages.Call<AndroidJavaObject>("get", i).Get<string>("packageName");
            // CompareTo returning 0 means the two names are equal.
            if (packageName.CompareTo(package) == 0)
            {
                return true;
            }
        }
        return false;
    }


    public void InstagramFollow()
    {
        ClickSound();
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            MyExtension.Open(UI_Manager.instance.no_Internet_Panel);
            return;
        }

        Application.OpenURL("https://www.instagram.com/examplestudio/");
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "InstagramFollow", "Free_Cash_Panel");
        PlayerPrefs.SetInt("Instagram_Follow", 1);
        SocialBut();
        PlayerPrefs.SetInt("Taxi_Simulator_Total_Cash", PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") + 1000);
        UI_Manager.instance.header.totalMoney.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString("#,#");
    }

    public void TwitterFollow()
    {
        ClickSound();
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            MyExtension.Open(UI_Manager.instance.no_Internet_Panel);
            return;
        }

        Application.OpenURL("https://twitter.com/ExampleStudio");
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "TwitterFollow", "Free_Cash_Panel");
        PlayerPrefs.SetInt("Twitter_Follow", 1);
        SocialBut();
        PlayerPrefs.SetInt("Taxi_Simulator_Total_Cash", PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") + 1000);
        UI_Manager.instance.header.totalMoney.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString("#,#");
    }

    public void YoutubeSubscribe()
    {
        ClickSound();
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            MyExtension.Open(UI_Manager.instance.no_Internet_Panel);
            return;
        }

        Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID");
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "YoutubeSubscribe", "Free_Cash_Panel");
        PlayerPrefs.SetInt("Youtube_Subscribe", 1);
        SocialBut();
        PlayerPrefs.SetInt("Taxi_Simulator_Total_Cash", PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") + 1000);
        UI_Manager.instance.header.totalMoney.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString("#,#");
    }

    public void WatchVideoCoins()
    {
        ClickSound();
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            MyExtension.Open(UI_Manager.instance.no_Internet_Panel);
            return;
        }
        // Unlike the other handlers, this one checks the ads instance for null; when it is
        // missing, the click only plays the sound.
        if (GoogleMobileAdsDemoScript.Instance != null)
        {
            GoogleMobileAdsDemoScript.Instance.Show_R();
            GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Reward_Coins", "Free_Cash_Panel");
        }
    }

    /// <summary>
    /// Adds 100 to the saved cash and refreshes the header label; it sets no flag and disables no
    /// button.
    /// </summary>
    public void SuccessMoney()
    {
        PlayerPrefs.SetInt("Taxi_Simulator_Total_Cash", PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") + 100);
        UI_Manager.instance.header.totalMoney.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString("#,#");
    }

    public void RateUs()
    {
        ClickSound();
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            MyExtension.Open(UI_Manager.instance.no_Internet_Panel);
            return;
        }
        // The rating flag is saved after the request is handed to the ads script, giving the same
        // 1000 reward as the social actions.
        GoogleMobileAdsDemoScript.Instance.RateUs();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "RateUs", "Free_Cash_Panel");
        PlayerPrefs.SetInt("Rate_Us", 1);
        SocialBut();
        PlayerPrefs.SetInt("Taxi_Simulator_Total_Cash", PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") + 1000);
        UI_Manager.instance.header.totalMoney.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString("#,#");
    }

    /// <summary>
    /// Only sets interactable to false, never true, so clearing a flag does not re-enable a button
    /// already disabled in this session.
    /// </summary>
    void SocialBut()
    {
        if (PlayerPrefs.GetInt("Rate_Us") == 1)
        {
            socialButton[0].interactable = false;
        }

        if (PlayerPrefs.GetInt("Facebook_Like") == 1)
        {
            socialButton[1].interactable = false;
        }

        if (PlayerPrefs.GetInt("Instagram_Follow") == 1)
        {
            socialButton[2].interactable = false;
        }

        if (PlayerPrefs.GetInt("Twitter_Follow") == 1)
        {
            socialButton[3].interactable = false;
        }

        if (PlayerPrefs.GetInt("Youtube_Subscribe") == 1)
        {
            socialButton[4].interactable = false;
        }
    }

    void ClickSound()
    {
        if (BGSound.Instance != null)
        {
            BGSound.Instance.BTEffect();
        }
    }
}
