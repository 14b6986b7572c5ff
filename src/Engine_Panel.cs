/*
 * Shows and sells engine upgrade levels for the car currently chosen in the car selection panel.
 * OnEnableEngine must run before any click. It caches the car index, the customization data and
 * the car's controller, fills the speed, power and cost labels, and sets lock images and button
 * texts from saved ownership flags. EngineClick relies on those cached fields to buy a level,
 * deduct saved cash, apply and save the new top speed and torque, and open the next level. When
 * cash is short it fills and opens the need-cash panel instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class Engine_Panel : MonoBehaviour
{
    [UnityEngine.Header("RawImages")]
    public RawImage[] lockImage;
    public Text[] buttonText;

    [UnityEngine.Header("Engine")]
    public Text[] EngineSpeed;
    public Text[] EnginePower;
    public Image[] EngineSpeedSlider;
    public Image[] EnginePowerSlider;
    public Text[] EngineCost;

    [UnityEngine.Header("Car")]
    public CarCustomization CC_Script;
    public bool isOpen = false;

    /// <summary>
    /// Index of the shown car, set by OnEnableEngine; it is part of every saved key, so a stale
    /// value reads and writes another car's flags.
    /// </summary>
    int carNo;
    RCC_CarControllerV3 rcc_Script;

    /// <summary>
    /// Ownership flag of the level before the clicked one; level 0 uses 1, so the first level needs
    /// no predecessor.
    /// </summary>
    int unlockValue;

    public void OnEnableEngine()
    {
        isOpen = true;
        carNo = UI_Manager.instance.choose_Car_Panel.currentCar;
        CC_Script = UI_Manager.instance.carCustomizationScript;
        rcc_Script = UI_Manager.instance.choose_Car_Panel.car[carNo].GetComponent<RCC_CarControllerV3>();

        for (int i = 0; i < EngineSpeed.Length; i++)
        {
            EngineSpeed[i].text = "Speed/" + CC_Script.engineSpeed[i].ToString() + " KMH";
            EnginePower[i].text = "Power/" + CC_Script.enginePower[i].ToString() + " T";
            // The float cast avoids integer division. For example, a speed of 180 against a max of
            // 240 fills 0.75.
            EngineSpeedSlider[i].fillAmount = (float)CC_Script.engineSpeed[i] / CC_Script.engineMaxSpeed;
            EnginePowerSlider[i].fillAmount = (float)CC_Script.enginePower[i] / CC_Script.engineMaxPower;
            EngineCost[i].text = "Upgrade " + CC_Script.engineCost[i].ToString();
        }
        // Counts the leading run of owned levels: the loop stops at the first flag not equal to 1,
        // so a level owned after a gap is not shown as owned. With flags 1,1,0,1, owned ends at 2.
        int owned;
        for (owned = 0; owned < lockImage.Length; owned++)
        {
            if (PlayerPrefs.GetInt("Car_" + carNo + "_Engine_" + owned + "_Locked") != 1)
                break;
            lockImage[owned].gameObject.SetActive(false);
            buttonText[owned].gameObject.SetActive(true);
            buttonText[owned].text = "Upgraded";
        }
        // Unowned levels are locked again, since the panel may last have shown a car owning more.
        for (int i = owned; i < lockImage.Length; i++)
        {
            lockImage[i].gameObject.SetActive(true);
            buttonText[i].gameObject.SetActive(false);
            buttonText[i].text = "Upgrade";
        }
        // The first unowned level is shown as buyable and later ones stay locked. When every level
        // is owned, owned equals the length and nothing more opens.
        if (owned < lockImage.Length)
        {
            lockImage[owned].gameObject.SetActive(false);
            buttonText[owned].gameObject.SetActive(true);
        }
    }

    public void EngineClick(int n)
    {
        // A level is sold only if it is unowned and the level below it is owned, so levels are
        // bought strictly in order; any other click does nothing, not even the sound.
        unlockValue = n != 0 ? PlayerPrefs.GetInt("Car_" + carNo + "_Engine_" + (n - 1) + "_Locked") : 1;
        if (PlayerPrefs.GetInt("Car_" + carNo + "_Engine_" + n + "_Locked") == 0 && unlockValue == 1)
        {
            ClickSound();
            if (PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") >= CC_Script.engineCost[n])
            {
                PlayerPrefs.SetInt("Car_" + carNo + "_Engine_" + n + "_Locked", 1);
                EngineCost[n].text = "Upgraded";
                PlayerPrefs.SetInt("Taxi_Simulator_Total_Cash", PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") - CC_Script.engineCost[n]);

                UI_Manager.instance.choose_Car_Panel.UpdateCash();

                // The controller changes at once, and the values are saved under per-car keys;
                // each purchase overwrites them, so they hold the last level bought.
                RCC_Customization.SetMaximumSpeed(rcc_Script, CC_Script.engineSpeed[n]);
                PlayerPrefs.SetInt("Car_" + carNo + "_Speed_", CC_Script.engineSpeed[n]);

                RCC_Customization.SetMaximumTorque(rcc_Script, CC_Script.enginePower[n]);
                PlayerPrefs.SetInt("Car_" + carNo + "_Power_", CC_Script.enginePower[n]);
                // Opens the next level's button; after the last level there is none.
                if (n < lockImage.Length - 1)
                {
                    lockImage[n + 1].gameObject.SetActive(false);
                    buttonText[n + 1].gameObject.SetActive(true);
                }
            }
            else
            {
                // Shortfall shown to the player; for example, cost 5000 with 1200 cash shows
                // 3,800.
                int need = CC_Script.engineCost[n] - PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash");

                UI_Manager.instance.need_Cash_Panel.needText.text = need.ToString("#,#");

                // The "#,#" format prints an empty string for zero, so zero or less uses plain
                // ToString.
                if (PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") > 0)
                {
                    UI_Manager.instance.need_Cash_Panel.haveText.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString("#,#");
                }
                else
                    UI_Manager.instance.need_Cash_Panel.haveText.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString();

                MyExtension.Open(UI_Manager.instance.need_Cash_Panel);
                UI_Manager.instance.need_Cash_Panel.isOpen = true;
            }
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
