/*
 * Menu scene controller. On Awake it seeds defaults on first launch, restores the selected car's
 * fuel and the graphics quality, sets the free-mode lock and the mission-select entries from saved
 * progress, and can skip the splash when a one-shot flag is set. Start picks five distinct
 * missions for the selection screen through Level_Manager. Half a second after Awake, RateUSAlert
 * shows the rate prompt when requested and fills the store price labels. Update opens the exit
 * panel on Escape, and other scripts reach this object through the static instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

public class UI_Manager : MonoBehaviour
{
    [Header("Panel References")]
    public Header header;
    public Splash_Panel splash_Panel;
    public Choose_Car_Panel choose_Car_Panel;
    public Select_Mode_Panel select_Mode_Panel;
    public MissionSelect_Panel missionSelect_Panel;
    public MissionInfo_Panel missionInfo_Panel;
    public Settings_Panel settings_Panel;
    public Stats_Panel stats_Panel;
    public Free_Cash_Panel free_Cash_Panel;
    public Fuel_Panel fuel_Panel;
    public Shop_Panel shop_Panel;
    public Taxi_Customization_Panel taxi_Customization_Panel;
    public Need_Cash_Panel need_Cash_Panel;
    public Need_Cash_Mode_Panel need_Cash_Mode_Panel;
    public No_Internet_Panel no_Internet_Panel;
    public RateUs_Panel rateUs_Panel;
    public Try_Again_Panel try_Again_Panel;
    public Exit_Panel exit_Panel;
    public Daily_Reward_Panel daily_Reward_Panel;

    public static UI_Manager instance;

    [Header("Car Script")]
    public CarCustomization carCustomizationScript;

    void Awake()
    {
        instance = this;

        // This block runs only while FirstTimeStart is 0. The marker written at its end keeps it
        // from running again.
        if (PlayerPrefs.GetInt("FirstTimeStart") == 0)
        {
            PlayerPrefs.SetInt("Car_" + 0 + "Lock", 1);
            PlayerPrefs.SetInt("Taxi_Simulator_Total_Cash", 0);
            PlayerPrefs.SetFloat("Sound", 1);
            PlayerPrefs.SetInt("Graphics_Quality", 3);

            // Both loops mark tyre option 0 and transmission option 0 for every car in
            // choose_Car_Panel, so the key count follows the length of that array.
            for (int i = 0; i < choose_Car_Panel.car.Length; i++)
            {
                PlayerPrefs.SetInt("Car_" + i + "_Tyre_" + 0, 1);
            }

            for (int j = 0; j < choose_Car_Panel.car.Length; j++)
            {
                PlayerPrefs.SetInt("Car_" + j + "_Transmission_" + 0 + "_Locked", 1);
            }

            for (int k = 0; k < choose_Car_Panel.car.Length; k++)
            {
                // Each car's saved tank starts at its prefab fuelTank value. Colour option 8 is
                // recorded as both owned and selected, and the car's body material gets the same
                // tint on both its base and emission colours.
                PlayerPrefs.SetFloat("Car_" + k + "_Fuel", choose_Car_Panel.car[k].GetComponent<RCC_CarControllerV3>().fuelTank);
                PlayerPrefs.SetInt("TaxiColor_" + k + "_" + 8, 1);
                PlayerPrefs.SetInt("TaxiColor_" + k, 8);
                choose_Car_Panel.car[k].GetComponent<CarCustomization>().bodyColorMaterial.color = taxi_Customization_Panel.color_Panel.HexToColor("765E07");
                choose_Car_Panel.car[k].GetComponent<CarCustomization>().bodyColorMaterial.SetColor("_EmissionColor", taxi_Customization_Panel.color_Panel.HexToColor("765E07"));
            }

            PlayerPrefs.SetInt("FirstTimeStart", 123);
        }

        // Copies the saved fuel back into the selected car's controller, reading the key that
        // Game_Manager.OnDestroy writes.
        choose_Car_Panel.car[PlayerPrefs.GetInt("SelectedCar")].GetComponent<RCC_CarControllerV3>().fuelTank = PlayerPrefs.GetFloat("Car_" + PlayerPrefs.GetInt("SelectedCar") + "_Fuel");

        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("Graphics_Quality"));

        // Invoke finds the method by its string name, so this string must match the method's name.
        // It delays RateUSAlert by half a second.
        Invoke("RateUSAlert", 0.5f);

        if (PlayerPrefs.GetInt("FreeMode") == 1)
        {
            select_Mode_Panel.freeModeLock.enabled = false;
        }
        else
        {
            select_Mode_Panel.freeModeLock.enabled = true;
        }

        // A saved value of 0 shows entry 2, 1 shows entries 1 and 3, 2 shows entries 1 to 3, and
        // any other value shows all five. gameObjects therefore needs at least five entries.
        if (PlayerPrefs.GetInt("MissionCompleted") == 0)
        {
            missionSelect_Panel.gameObjects[2].SetActive(true);
        }
        else if (PlayerPrefs.GetInt("MissionCompleted") == 1)
        {
            missionSelect_Panel.gameObjects[1].SetActive(true);
            missionSelect_Panel.gameObjects[3].SetActive(true);
        }
        else if (PlayerPrefs.GetInt("MissionCompleted") == 2)
        {
            missionSelect_Panel.gameObjects[1].SetActive(true);
            missionSelect_Panel.gameObjects[2].SetActive(true);
            missionSelect_Panel.gameObjects[3].SetActive(true);
        }
        else
        {
            missionSelect_Panel.gameObjects[0].SetActive(true);
            missionSelect_Panel.gameObjects[1].SetActive(true);
            missionSelect_Panel.gameObjects[2].SetActive(true);
            missionSelect_Panel.gameObjects[3].SetActive(true);
            missionSelect_Panel.gameObjects[4].SetActive(true);
        }

        // When either one-shot flag is 1, the splash is skipped and the named panel opens. The
        // flag is then cleared, so the next load shows the splash again.
        if (PlayerPrefs.GetInt("NextMission") == 1)
        {
            splash_Panel.Close();
            missionSelect_Panel.Open();
            PlayerPrefs.SetInt("NextMission", 0);
        }
        if (PlayerPrefs.GetInt("TaxiClick") == 1)
        {
            splash_Panel.Close();
            choose_Car_Panel.Open();
            PlayerPrefs.SetInt("TaxiClick", 0);
        }
    }

    /// <summary>
    /// Fills Level_Manager.missionNo[0..4] with distinct uncleared missions and sets each slot's
    /// character texture.
    /// </summary>
    void RandomMissions()
    {
        Level_Manager.Instance.missionUnCleared.Clear();

        for (int i = 0; i < Level_Manager.Instance.missions.Length; i++)
        {
            if (PlayerPrefs.GetInt("MissionCleared" + i) == 0)
            {
                Level_Manager.Instance.missionUnCleared.Add(i);
            }
        }

        // With fewer than five uncleared missions, every flag is reset, so the five draws below
        // cannot run out when missions has at least five entries.
        if (Level_Manager.Instance.missionUnCleared.Count < 5)
        {
            Level_Manager.Instance.missionUnCleared.Clear();

            for (int i = 0; i < Level_Manager.Instance.missions.Length; i++)
            {
                PlayerPrefs.SetInt("MissionCleared" + i, 0);
                Level_Manager.Instance.missionUnCleared.Add(i);
            }
        }

        for (int i = 0; i < 5; i++)
        {
            // Draws from 0 to count*10−1 and divides by 10, which gives an index from 0 to
            // count−1. For example, with a count of 7, draws 0–69 map to 0–6.
            int j = Random.Range(0, Level_Manager.Instance.missionUnCleared.Count * 10);
            j = j / 10;
            Level_Manager.Instance.missionNo[i] = Level_Manager.Instance.missionUnCleared[j];
            // Removing the picked value from the list keeps the five chosen missions distinct.
            Level_Manager.Instance.missionUnCleared.Remove(Level_Manager.Instance.missionUnCleared[j]);

            // The mission's character_No selects which texture slot i shows.
            int n = Level_Manager.Instance.missions[Level_Manager.Instance.missionNo[i]].character_No;
            missionSelect_Panel.missionCharacters[i].texture = missionSelect_Panel.missionCharactersTex[n];
        }
    }

    void Start()
    {
        RandomMissions();

        GoogleMobileAdsDemoScript.Instance.LogScreen("Splash");
    }

    void Update()
    {
        if ((!exit_Panel.isOpen && Input.GetKeyDown(KeyCode.Escape)))
        {
            exit_Panel.Open();
            exit_Panel.isOpen = true;
        }
    }

    void RateUSAlert()
    {
        GoogleMobileAdsDemoScript.Instance.HideBanner();
        GoogleMobileAdsDemoScript.Instance.HideBannerTop();

        // The rate prompt opens only when RateClick is 1 and Rate_Us is 0. RateClick is then
        // cleared, so the prompt appears once per request.
        if (PlayerPrefs.GetInt("RateClick") == 1)
        {
            if (PlayerPrefs.GetInt("Rate_Us") == 0)
            {
                rateUs_Panel.Open();
                PlayerPrefs.SetInt("RateClick", 0);
            }
        }

        // Each label takes the localized price string of a store product from the Codeless IAP
        // listener, and the coin packs get a size word in front. The remove-ads price appears in
        // both the shop and the car panel.
        shop_Panel.inAppTexts[0].text = "SMALL " + CodelessIAPStoreListener.Instance.GetProduct("com.crazytownsim.1000coin").metadata.localizedPriceString;
        shop_Panel.inAppTexts[1].text = "SMALL " + CodelessIAPStoreListener.Instance.GetProduct("com.crazytownsim.5000coin").metadata.localizedPriceString;
        shop_Panel.inAppTexts[2].text = "MEDIUM " + CodelessIAPStoreListener.Instance.GetProduct("com.crazytownsim.15000coin").metadata.localizedPriceString;
        shop_Panel.inAppTexts[3].text = "MEDIUM " + CodelessIAPStoreListener.Instance.GetProduct("com.crazytownsim.45000coin").metadata.localizedPriceString;
        shop_Panel.inAppTexts[4].text = "BIG " + CodelessIAPStoreListener.Instance.GetProduct("com.crazytownsim.125000coin").metadata.localizedPriceString;
        shop_Panel.inAppTexts[5].text = "" + CodelessIAPStoreListener.Instance.GetProduct("com.crazytownsim.removeads").metadata.localizedPriceString;
        choose_Car_Panel.removeAdPriceText.text = "" + CodelessIAPStoreListener.Instance.GetProduct("com.crazytownsim.removeads").metadata.localizedPriceString;
        choose_Car_Panel.unlockAllTaxiText.text = "" + CodelessIAPStoreListener.Instance.GetProduct("com.crazytownsim.unlockalltaxi").metadata.localizedPriceString;
        need_Cash_Mode_Panel.freeModePrice.text = "" + CodelessIAPStoreListener.Instance.GetProduct("com.crazytownsim.unlockfreemode").metadata.localizedPriceString;
    }
}
