/*
 * Handles the main menu buttons, each playing the click sound and logging a Button_Clicked event
 * tagged Splash_Panel. Play and Garage close this panel before opening the next screen, while
 * Settings, Shop and Free Cash open their panels on top of it. Achievements, leaderboard and
 * rating are handed to their own singletons.
 */
using UnityEngine;
using UnityEngine.UI;

public class Splash_Panel : MonoBehaviour
{
    public Animation bg;
    public RawImage posterImage;

    /// <summary>
    /// Shows the banner on the way into mode selection; Select_Mode_Panel.BackButton hides it again
    /// on return.
    /// </summary>
    public void PlayButton()
    {
        ClickSound();
        this.Close();
        UI_Manager.instance.select_Mode_Panel.Open();
        GoogleMobileAdsDemoScript.Instance.ShowBanner();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Play", "Splash_Panel");
    }

    public void SettingsButton()
    {
        ClickSound();
        UI_Manager.instance.settings_Panel.Open();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked",

        "Settings", "Splash_Panel");


    }

    public void GarageButton()
    {
        ClickSound();
        this.Close();
        // Enables the RotateCamera component before the car selection panel opens.
        RotateCamera.instance.enabled = true;
        UI_Manager.instance.choose_Car_Panel.Open();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Garage", "Splash_Panel");
    }

    public void AchievementsButton()
    {
        ClickSound();
        Leaderboard.Instance.ShowAchievements();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Achievements", "Splash_Panel");
    }

    public void LeaderboardButton()
    {
        ClickSound();
        Leaderboard.Instance.showLeaderBoardsUI();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Leaderboard", "Splash_Panel");
    }

    public void ShopButton()
    {

        ClickSound();
        UI_Manager.instance.shop_Panel.Open();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Shop", "Splash_Panel");

    }
    public void FreeCashButton()
    {
        ClickSound();
        UI_Manager.instance.free_Cash_Panel.Open();
        // isOpen is set after Open, matching how the need-cash panels are opened elsewhere.
        UI_Manager.instance.free_Cash_Panel.isOpen = true;
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "FreeCash", "Splash_Panel");
    }

    /// <summary>
    /// Opens the marketed app's link held by the ads singleton, then plays the MarketingClose
    /// animation on bg, as CloseMarketingImage does.
    /// </summary>
    public void MoreGamesLink()
    {

        ClickSound();
        Application.OpenURL(GoogleMobileAdsDemoScript.Instance.applinkURL);
        GoogleMobileAdsDemoScript.Instance.LogEvent("MoreGames", "Clicked", GoogleMobileAdsDemoScript.Instance.marketingAppName);
        bg.Play("MarketingClose");
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", GoogleMobileAdsDemoScript.Instance.marketingAppName, "Splash_Panel");
    }

    public void RateUs()
    {
        ClickSound();
        GoogleMobileAdsDemoScript.Instance.RateUs();
        GoogleMobileAdsDemoScript.Instance.LogEvent("RateUs", "Clicked", "Clicked");
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "RateUs", "Splash_Panel");

    }

    public void CloseMarketingImage()
    {
        ClickSound();
        bg.Play("MarketingClose");
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "CloseMarketingImage", "Splash_Panel");
    }

    void ClickSound()
    {
        if (BGSound.Instance != null)
        {
            BGSound.Instance.BTEffect();
        }
    }

}
