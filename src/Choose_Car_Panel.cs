/*
 * Shows one car at a time from the car array and lets the player browse, buy a car with cash,
 * unlock all cars, select a car to play, or go to upgrades. currentCar is the index other panels
 * read, and ChangeVehicle keeps it in range, sets the buttons from the car's lock key, loads its
 * fuel and activates only that car. Start restores the saved selection. Cash is stored under one
 * PlayerPrefs key that the brake panel also spends, and UpdateCash redraws the header from it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Choose_Car_Panel : MonoBehaviour
{
    public bool need;

    [Header("Car Details")]
    public GameObject[] car;
    /// <summary>
    /// Indexed like car, so it needs at least as many entries as there are cars.
    /// </summary>
    public int[] carCoins;
    /// <summary>
    /// Changing this without calling ChangeVehicle leaves the shown car and the buttons out of
    /// step.
    /// </summary>
    public int currentCar;

    [Header("Cash")]
    public Text buyCash;
    public Text removeAdPriceText;
    public Text unlockAllTaxiText;

    public GameObject buyCarButton;
    public GameObject removeAds;
    public GameObject selectButton;
    public GameObject unlockAllCars;
    public GameObject upgradeButton;

    void Start()
    {
        // An unsaved key reads as 0, so the first launch shows car 0.
        currentCar = PlayerPrefs.GetInt("SelectedCar");
        ChangeVehicle();

        if (PlayerPrefs.GetInt("Taxi_Simulator_Remove_Ads").Equals(0))
        {
            removeAds.SetActive(true);
        }
        else
        {
            removeAds.SetActive(false);
        }

        if (PlayerPrefs.GetInt("Taxi_Simulator_Unlock_All_Cars").Equals(0))
        {
            unlockAllCars.SetActive(true);
        }
        else
        {
            unlockAllCars.SetActive(false);
        }

    }

    public void UpgradeButton()
    {
        // The brake panel takes its costs from the component stored here, so this assignment must
        // happen before the customization panel opens.
        UI_Manager.instance.carCustomizationScript = car[currentCar].GetComponent<CarCustomization>();
        ClickSound();
        MyExtension.Close(this);
        MyExtension.Open(UI_Manager.instance.taxi_Customization_Panel);
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Upgrade", "Choose_Car_Panel");
    }

    public void SelectButton()
    {
        ClickSound();
        MyExtension.Close(this);
        MyExtension.Open(UI_Manager.instance.select_Mode_Panel);
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "SelectTaxi", "Choose_Car_Panel");
    }

    public void BackButton()
    {
        ClickSound();
        MyExtension.Close(this);
        RotateCamera.instance.enabled = false;
        MyExtension.Open(UI_Manager.instance.splash_Panel);
        GoogleMobileAdsDemoScript.Instance.Show_I();
        GoogleMobileAdsDemoScript.Instance.HideBanner();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Back", "Choose_Car_Panel");
    }

    public void UpdateCash()
    {
        if (PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") > 0)
        {
            UI_Manager.instance.header.totalMoney.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString("#,#");
        }
        else
        {
            UI_Manager.instance.header.totalMoney.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString();
        }
    }

    public void CarSelectClick()
    {
        ClickSound();
        // Only a car whose lock key is 1 can be selected; for a locked car the click only plays
        // the sound.
        if (PlayerPrefs.GetInt("Car_" + currentCar + "Lock") == 1)
        {
            MyExtension.Open(UI_Manager.instance.select_Mode_Panel);
            GoogleMobileAdsDemoScript.Instance.LogEvent("Taxi_Selected", "Taxi_" + currentCar, "Choose_Car_Panel");
            // SelectedCar is written only here, and Start reads it on the next launch.
            PlayerPrefs.SetInt("SelectedCar", currentCar);
            RotateCamera.instance.enabled = false;
            MyExtension.Close(this);
            GoogleMobileAdsDemoScript.Instance.ShowBanner();
        }
    }

    public void CarLeftClick()
    {
        ClickSound();
        // May reach -1 or car.Length; ChangeVehicle wraps it back into range.
        currentCar--;
        ChangeVehicle();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "CarLeft", "Choose_Car_Panel");
    }

    public void CarRightClick()
    {
        ClickSound();
        currentCar++;
        ChangeVehicle();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "CarRight", "Choose_Car_Panel");
    }

    public void CarBuyClick()
    {
        ClickSound();
        int currentCarCost = carCoins[currentCar];
        if (PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") >= currentCarCost)
        {
            // Example: with 10,000 cash and a car costing 4,000, 6,000 is saved and the car's lock
            // key becomes 1.
            PlayerPrefs.SetInt("Taxi_Simulator_Total_Cash", PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") - currentCarCost);
            PlayerPrefs.SetInt("Car_" + currentCar + "Lock", 1);
            buyCarButton.SetActive(false);
            // Buying any single car hides the unlock-all offer, the same rule ChangeVehicle
            // applies.
            unlockAllCars.SetActive(false);
            upgradeButton.SetActive(true);
            selectButton.SetActive(true);
            // update cash
            UpdateCash();
            GoogleMobileAdsDemoScript.Instance.LogEvent("UnLocked", "Buyed_Taxi_" + currentCar + " with " + currentCarCost, "Choose_Car_Panel");
        }
        else
        {
            UI_Manager.instance.need_Cash_Panel.needText.text = (currentCarCost - PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash")).ToString("#,#");
            if (PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") > 0)
            {
                UI_Manager.instance.need_Cash_Panel.haveText.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString("#,#");
            }
            else
            {
                UI_Manager.instance.need_Cash_Panel.haveText.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString();
            }
            MyExtension.Open(UI_Manager.instance.need_Cash_Panel);
            UI_Manager.instance.need_Cash_Panel.isOpen = true;
        }
    }

    /// <summary>
    /// Takes no cash. It writes the lock key for indices 1 and up, leaving index 0's key as it was.
    /// </summary>
    public void UnlockALLCarsPurchase()
    {
        PlayerPrefs.SetInt("Taxi_Simulator_Unlock_All_Cars", 1);
        buyCarButton.SetActive(false);
        unlockAllCars.SetActive(false);
        upgradeButton.SetActive(true);
        selectButton.SetActive(true);
        for (int i = 1; i < car.Length; i++)
        {
            PlayerPrefs.SetInt("Car_" + i + "Lock", 1);
        }
    }

    void ClickSound()
    {
        if (BGSound.Instance != null)
        {
            BGSound.Instance.BTEffect();
        }
    }

    void ChangeVehicle()
    {
        // Wraps around. Example: with 5 cars, 5 becomes 0 and -1 becomes 4.
        if (currentCar >= car.Length)
            currentCar = 0;
        else if (currentCar < 0)
            currentCar = car.Length - 1;
        if (PlayerPrefs.GetInt("Car_" + currentCar + "Lock") == 1)
        {
            buyCarButton.SetActive(false);
            upgradeButton.SetActive(true);
            selectButton.SetActive(true);
        }
        else
        {
            buyCarButton.SetActive(true);
            upgradeButton.SetActive(false);
            selectButton.SetActive(false);
        }

        // Hides the unlock-all button if any car from index 1 up is unlocked. This loop never
        // shows it again; only Start does.
        for (int i = 1; i < car.Length; i++)
        {
            if (PlayerPrefs.GetInt("Car_" + i + "Lock").Equals(1))
            {
                unlockAllCars.SetActive(false);
            }
        }

        buyCash.text = carCoins[currentCar].ToString("#,#") + " $";

        // off all car
        foreach (var item in car)
        {
            item.SetActive(false);
        }
        // update fuel
        car[currentCar].GetComponent<RCC_CarControllerV3>().fuelTank = PlayerPrefs.GetFloat("Car_" + currentCar + "_Fuel");
        UI_Manager.instance.header.LoadFuel();

        // PlayerCar changes on every browse step, while SelectedCar changes only when a car is
        // selected.
        PlayerPrefs.SetInt("PlayerCar", currentCar);
        var pos = car[currentCar].transform.localPosition;
        // Each car is shown 0.1 above its place, however often it is shown.
        pos.y = 0.1f;
        car[currentCar].transform.localPosition = pos;
        car[currentCar].SetActive(true);
    }
}
