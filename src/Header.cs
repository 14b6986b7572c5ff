/*
 * Runs the menu's top bar: it shows saved XP and cash, shows the current car's fuel, and opens the
 * stats, shop, exit, leaderboard and achievement views, logging each click. Fuel is read from the
 * controller of the car chosen in the car selection panel. At 5 or less the low-fuel animation
 * plays, and clicking it opens the fuel panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Header : MonoBehaviour
{
    [UnityEngine.Header("Resources")]
    public Text totalXp;
    [UnityEngine.Header("Resources")]
    public Text totalMoney;

    [UnityEngine.Header("Reference")]
    public Text fuelText;
    public Animation fuelEmpty;

    void Start()
    {
        LoadFuel();
        // XP text is set only when positive; otherwise the label keeps its scene text.
        if (PlayerPrefs.GetInt("Total_XP") > 0)
        {
            totalXp.text = PlayerPrefs.GetInt("Total_XP").ToString();
        }

        // "#,#" turns zero into an empty string, so zero or less uses plain ToString.
        if (PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") > 0)
        {
            totalMoney.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString("#,#");
        }
        else
            totalMoney.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString();
    }

    public void StatsButton()
    {
        ClickSound();

        MyExtension.Open(UI_Manager.instance.stats_Panel);

        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Stats", "Header_Panel");
    }

    public void ShopButton()
    {
        ClickSound();

        MyExtension.Open(UI_Manager.instance.shop_Panel);

        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Shop", "Header_Panel");
    }

    public void ExitButton()
    {
        ClickSound();

        MyExtension.Open(UI_Manager.instance.exit_Panel);
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Exit", "Header_Panel");
    }

    public void LeaderboardButton()
    {
        ClickSound();
        Leaderboard.Instance.showLeaderBoardsUI();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Leaderboard", "Header_Panel");
    }

    public void AchievementButton()
    {
        ClickSound();
        Leaderboard.Instance.ShowAchievements();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Achievement", "Header_Panel");
    }

    public void FuelEmptyClick()
    {
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "FuelEmpty", "Header_Panel");

        // The cast truncates, so a fuel level of 5.9 counts as 5 and opens the fuel panel, the
        // same threshold LoadFuel uses.
        if ((int)UI_Manager.instance.choose_Car_Panel.car[UI_Manager.instance.choose_Car_Panel.currentCar].GetComponent<RCC_CarControllerV3>().fuelTank <= 5)
        {
            UI_Manager.instance.fuel_Panel.isOpen = true;
            MyExtension.Open(UI_Manager.instance.fuel_Panel);
        }
    }

    /// <summary>
    /// Start calls it once; being public, it can be called again to refresh the label and
    /// animation.
    /// </summary>
    public void LoadFuel()
    {
        int tankCapacity = (int)UI_Manager.instance.choose_Car_Panel.car[UI_Manager.instance.choose_Car_Panel.currentCar].GetComponent<RCC_CarControllerV3>().fuelTankCapacity;
        int tank = (int)UI_Manager.instance.choose_Car_Panel.car[UI_Manager.instance.choose_Car_Panel.currentCar].GetComponent<RCC_CarControllerV3>().fuelTank;
        // Both values are truncated; a tank holding 37.8 of 60 reads 37/60.
        fuelText.text = tank.ToString() + "/" + tankCapacity.ToString();

        if (tank <= 5)
        {
            fuelEmpty.Play();
        }
        else
        {
            fuelEmpty.Stop();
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
