/*
 * Sells fuel in two scenes. When Game_Manager.instance exists, it fills the driving car's tank and
 * restarts the engine when the panel closes. Otherwise, when UI_Manager.instance exists, it fills
 * the car chosen in choose_Car_Panel and saves that car's "Car_<index>_Fuel". Cash lives in the
 * saved "Taxi_Simulator_Total_Cash"; a shortfall opens the need-cash panel with the missing and
 * held amounts. WatchAd, FuelSuccess, RestartButton and MainMenuButton cover the ad refill and
 * leaving the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Fuel_Panel : MonoBehaviour 
{
    public GameObject purchaseBt;
    public GameObject videoBt;
    public GameObject restartBt;
    public GameObject homeBt;
    public GameObject cancleBt;

    /// <summary>
    /// Cleared by CloseButton and FuelSuccess.
    /// </summary>
    public bool isOpen;

    public void Fuel10L()
    {
        ClickSound();
        if (Game_Manager.instance != null)
        {
            GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Fuel10L", "Fuel_Panel");

            // In the driving scene a purchase needs room for all 10 units. With capacity 50 and 42
            // in the tank, the room is 8, and the press only plays the click and logs.
            if (Game_Manager.instance.RCCV3.fuelTankCapacity - Game_Manager.instance.RCCV3.fuelTank >= 10f)
            {
                if (PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") >= 50)
                {
                    PlayerPrefs.SetInt("Taxi_Simulator_Total_Cash", PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") - 50);

                    Game_Manager.instance.RCCV3.fuelTank = Game_Manager.instance.RCCV3.fuelTank + 10f;
                    // CloseButton also restarts the engine, since the tank is now above zero.
                    CloseButton();
                }
                else
                {
                    // For example, holding 30 cash shows 20 needed.
                    int _needCash = 50 - PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash");

                    Game_Manager.instance.need_Cash_Panel.needText.text = _needCash.ToString();
                    Game_Manager.instance.need_Cash_Panel.haveText.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString();

                    MyExtension.Open(Game_Manager.instance.need_Cash_Panel);
                    Game_Manager.instance.need_Cash_Panel.isOpen = true;
                }
            }
        }
        else if (UI_Manager.instance != null)
        {
            // This path checks no tank room and leaves the panel open. It adds fuel to the chosen
            // car, saves it per car index, stops the empty-fuel animation and redraws the header
            // through LoadFuel.
            if (PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") >= 50)
            {
                PlayerPrefs.SetInt("Taxi_Simulator_Total_Cash", PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") - 50);

                UI_Manager.instance.choose_Car_Panel.car[UI_Manager.instance.choose_Car_Panel.currentCar].GetComponent<RCC_CarControllerV3>().fuelTank += 10f;
                UI_Manager.instance.header.fuelEmpty.Stop();
                PlayerPrefs.SetFloat("Car_" + UI_Manager.instance.choose_Car_Panel.currentCar + "_Fuel", UI_Manager.instance.choose_Car_Panel.car[UI_Manager.instance.choose_Car_Panel.currentCar].GetComponent<RCC_CarControllerV3>().fuelTank);
                UI_Manager.instance.header.LoadFuel();
                // "#,#" turns 0 into an empty string, so totals that are not positive fall back to
                // plain ToString; 1250 shows as "1,250".
                if (PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") > 0)
                {
                    UI_Manager.instance.header.totalMoney.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString("#,#");
                }
                else
                {
                    UI_Manager.instance.header.totalMoney.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString();
                }
            }
            else
            {
                int _needCash = 50 - PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash");

                UI_Manager.instance.need_Cash_Panel.needText.text = _needCash.ToString();
                UI_Manager.instance.need_Cash_Panel.haveText.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString();

                MyExtension.Open(UI_Manager.instance.need_Cash_Panel);
                UI_Manager.instance.need_Cash_Panel.isOpen = true;
            }
        }
    }

    /// <summary>
    /// Costs 100 cash for 20 units, and only goes ahead when the tank has room for all 20. This
    /// method uses Game_Manager without checking for null, so it is meant for the driving scene only.
    /// </summary>
    public void Fuel20L()
    {
        ClickSound();
        // Unlike Fuel10L, the event is logged inside the room check, so a press without room
        // records nothing.
        if (Game_Manager.instance.RCCV3.fuelTankCapacity - Game_Manager.instance.RCCV3.fuelTank >= 20f)
        {
            GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Fuel20L", "Fuel_Panel");
            if (PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") >= 100)
            {
                PlayerPrefs.SetInt("Taxi_Simulator_Total_Cash", PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") - 100);

                Game_Manager.instance.RCCV3.fuelTank = Game_Manager.instance.RCCV3.fuelTank + 20f;
                CloseButton();
            }
            else
            {
                // For example, holding 70 cash shows 30 needed.
                int _needCash = 100 - PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash");

                Game_Manager.instance.need_Cash_Panel.needText.text = _needCash.ToString();
                Game_Manager.instance.need_Cash_Panel.haveText.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString();

                MyExtension.Open(Game_Manager.instance.need_Cash_Panel);

                Game_Manager.instance.need_Cash_Panel.isOpen = true;
            }
        }
    }

    public void WatchAd()
    {
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "WatchAd", "Fuel_Panel");
        // When offline, it opens the no-internet panel of whichever manager exists. Only when
        // online does it play the click and call Show_R.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (Game_Manager.instance != null)
            {
                MyExtension.Open(Game_Manager.instance.no_Internet_Panel);
            }
            else if (UI_Manager.instance != null)
            {
                MyExtension.Open(UI_Manager.instance.no_Internet_Panel);
            }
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

    public void FuelSuccess()
    {
        if (Game_Manager.instance != null)
        {
            // The driving scene fills the tank to capacity, while the menu path below adds a fixed
            // 20 and saves it like Fuel10L.
            Game_Manager.instance.RCCV3.fuelTank = Game_Manager.instance.RCCV3.fuelTankCapacity;
            CloseButton();
        }
        else if (UI_Manager.instance != null)
        {
            UI_Manager.instance.choose_Car_Panel.car[UI_Manager.instance.choose_Car_Panel.currentCar].GetComponent<RCC_CarControllerV3>().fuelTank += 20f;
            UI_Manager.instance.header.fuelEmpty.Stop();
            PlayerPrefs.SetFloat("Car_" + UI_Manager.instance.choose_Car_Panel.currentCar + "_Fuel", UI_Manager.instance.choose_Car_Panel.car[UI_Manager.instance.choose_Car_Panel.currentCar].GetComponent<RCC_CarControllerV3>().fuelTank);
            UI_Manager.instance.header.LoadFuel();
            MyExtension.Close(this);
        }

        isOpen = false;
    }

    public void CloseButton()
    {
        if (Game_Manager.instance != null)
        {
            // Control returns only when fuel is left; with an empty tank the panel closes but the
            // car stays stopped.
            if (Game_Manager.instance.RCCV3.fuelTank > 0)
            {
                Game_Manager.instance.RCCV3.StartEngine();
                Game_Manager.instance.RCCV3.canControl = true;
            }
        }

        MyExtension.Close(this);
        isOpen = false;

        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Back", "Fuel_Panel");
    }

    public void RestartButton()
    {
        ClickSound();

        // timeScale is global and survives scene loads, so it is reset to 1 before leaving.
        Time.timeScale = 1;
        GoogleMobileAdsDemoScript.Instance.ShowBannerTop();
        // Unlike MainMenuButton, this leaves the saved "SceneName" unchanged before loading.
        SceneManager.LoadScene("Loading");

        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Restart", "Fuel_Panel");
    }

    public void MainMenuButton()
    {
        ClickSound();

        // Saves the remaining fuel so it carries out of the driving scene.
        PlayerPrefs.SetFloat("Car_PlayerCarFuel", Game_Manager.instance.RCCV3.fuelTank);

        Time.timeScale = 1;
        Game_Manager.instance.playerMode = Game_Manager.GameMode.stop;
        PlayerPrefs.SetString("SceneName", "Splash");
        GoogleMobileAdsDemoScript.Instance.ShowBannerTop();
        SceneManager.LoadScene("Loading");
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "MainMenu", "Fuel_Panel");

        // The listener moves off the driving camera only when BGSound exists to receive one.
        if (BGSound.Instance != null)
        {
            Destroy(RCC_Camera.instance.gameObject.GetComponent<AudioListener>());
            BGSound.Instance.gameObject.AddComponent<AudioListener>();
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
