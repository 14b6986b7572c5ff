/*
 * Lets the player buy and tune suspension upgrades for the car currently selected in the car
 * panel. OnEnableSuspension must run first: it captures the car index, the customization data and
 * that car's vehicle controller. It also shows prices and affordability markers, restores the four
 * saved slider values and unlocks sliders by ownership. Index 0 covers front and rear suspension
 * distance (SSF, SSR) and index 1 covers front and rear camber (FC, RC) in costText, rightImages,
 * ownedObj and suspensionsCost. The slider handlers write the value to a per-car PlayerPrefs key
 * and apply it to the car at once; Buy spends cash and sets the ownership flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class Suspension_Panel : MonoBehaviour
{

    [Header("References")]
    public Text[] costText;
    public GameObject[] rightImages;
    public GameObject[] ownedObj;
    [Header("Sliders")]
    public Slider SSF_Slider;
    public Slider SSR_Slider;
    public Slider FC_Slider;
    public Slider RC_Slider;

    [Header("Car")]
    public CarCustomization CC_Script;

    /// <summary>
    /// Set true when the panel is prepared; nothing in this class clears it.
    /// </summary>
    public bool isOpen;
    RCC_CarControllerV3 rcc_Script;

    /// <summary>
    /// Index of the car being tuned, used in every PlayerPrefs key; for example, car 2 stores its
    /// front distance under "Car_2_SSF_Slider".
    /// </summary>
    int carNo;

    public void OnEnableSuspension()
    {
        isOpen = true;

        carNo = UI_Manager.instance.choose_Car_Panel.currentCar;
        CC_Script = UI_Manager.instance.carCustomizationScript;
        rcc_Script = UI_Manager.instance.choose_Car_Panel.car[carNo].GetComponent<RCC_CarControllerV3>();

        // A right image is shown only when the cost is at or below current cash; for example, a
        // cost of 5,000 with 4,999 cash hides it.
        for (int i = 0; i < costText.Length; i++)
        {
            costText[i].text = CC_Script.suspensionsCost[i].ToString();
            if (CC_Script.suspensionsCost[i] <= PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash"))
            {
                rightImages[i].SetActive(true);
            }
            else
            {
                rightImages[i].SetActive(false);
            }
        }

        // An unsaved key reads as 0, so a car that has never been tuned starts with every slider
        // at 0, which the Slider setter then clamps into its configured range.
        SSF_Slider.value = PlayerPrefs.GetFloat("Car_" + carNo + "_SSF_Slider");
        SSR_Slider.value = PlayerPrefs.GetFloat("Car_" + carNo + "_SSR_Slider");
        FC_Slider.value = PlayerPrefs.GetFloat("Car_" + carNo + "_FC_Slider");
        RC_Slider.value = PlayerPrefs.GetFloat("Car_" + carNo + "_RC_Slider");

        // Sliders stay disabled until the upgrade is owned; once it is owned, the price text is
        // swapped for the owned marker.
        if (PlayerPrefs.GetInt("Car_" + carNo + "_Suspension_Owned") == 0)
        {
            SSF_Slider.enabled = false;
            SSR_Slider.enabled = false;
            ownedObj[0].SetActive(false);
            costText[0].gameObject.SetActive(true);
        }
        else
        {
            SSF_Slider.enabled = true;
            SSR_Slider.enabled = true;
            ownedObj[0].SetActive(true);
            costText[0].gameObject.SetActive(false);
        }

        if (PlayerPrefs.GetInt("Car_" + carNo + "_Camber_Owned") == 0)
        {
            FC_Slider.enabled = false;
            RC_Slider.enabled = false;
            ownedObj[1].SetActive(false);
            costText[1].gameObject.SetActive(true);
        }
        else
        {
            FC_Slider.enabled = true;
            RC_Slider.enabled = true;
            ownedObj[1].SetActive(true);
            costText[1].gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Handler for the slider itself: it saves the value and applies it to the car with no
    /// ownership check of its own, so locking rests on the slider being disabled.
    /// </summary>
    public void SSF()
    {
        PlayerPrefs.SetFloat("Car_" + carNo + "_SSF_Slider", SSF_Slider.value);
        RCC_Customization.SetFrontSuspensionsDistances(rcc_Script, SSF_Slider.value);
    }


    public void SSFPlus()
    {
        // Steps by 0.1 while below 1, otherwise pins the value to 1; either way the result is
        // saved and applied, so 0.7 becomes 0.8.
        if (SSF_Slider.value < 1)
        {
            SSF_Slider.value += .1f;
            PlayerPrefs.SetFloat("Car_" + carNo + "_SSF_Slider", SSF_Slider.value);
            RCC_Customization.SetFrontSuspensionsDistances(rcc_Script, SSF_Slider.value);
        }
        else
        {
            SSF_Slider.value = 1;
            PlayerPrefs.SetFloat("Car_" + carNo + "_SSF_Slider", SSF_Slider.value);
            RCC_Customization.SetFrontSuspensionsDistances(rcc_Script, SSF_Slider.value);
        }
    }

    public void SSFMinus()
    {
        // Mirror of SSFPlus: steps down by 0.1 while above 0 and pins the value to 0 at the
        // bottom.
        if (SSF_Slider.value > 0)
        {
            SSF_Slider.value -= .1f;
            PlayerPrefs.SetFloat("Car_" + carNo + "_SSF_Slider", SSF_Slider.value);
            RCC_Customization.SetFrontSuspensionsDistances(rcc_Script, SSF_Slider.value);
        }
        else
        {
            SSF_Slider.value = 0;
            PlayerPrefs.SetFloat("Car_" + carNo + "_SSF_Slider", SSF_Slider.value);
            RCC_Customization.SetFrontSuspensionsDistances(rcc_Script, SSF_Slider.value);
        }
    }
    
    public void SSR()
    {
        PlayerPrefs.SetFloat("Car_" + carNo + "_SSR_Slider", SSR_Slider.value);
        RCC_Customization.SetRearSuspensionsDistances(rcc_Script, SSR_Slider.value);
    }
    /// <summary>
    /// Uses the same 0.1 stepping between 0 and 1 as the front buttons, applied to the rear
    /// suspension distance.
    /// </summary>
    public void SSRPlus()
    {
        if (SSR_Slider.value < 1)
        {
            SSR_Slider.value += .1f;
            PlayerPrefs.SetFloat("Car_" + carNo + "_SSR_Slider", SSR_Slider.value);
            RCC_Customization.SetRearSuspensionsDistances(rcc_Script, SSR_Slider.value);
        }
        else
        {
            SSR_Slider.value = 1;
            PlayerPrefs.SetFloat("Car_" + carNo + "_SSR_Slider", SSR_Slider.value);
            RCC_Customization.SetRearSuspensionsDistances(rcc_Script, SSR_Slider.value);
        }
    }

    public void SSRMinus()
    {
        if (SSR_Slider.value > 0)
        {
            SSR_Slider.value -= .1f;
            PlayerPrefs.SetFloat("Car_" + carNo + "_SSR_Slider", SSR_Slider.value);
            RCC_Customization.SetRearSuspensionsDistances(rcc_Script, SSR_Slider.value);
        }
        else
        {
            SSR_Slider.value = 0;
            PlayerPrefs.SetFloat("Car_" + carNo + "_SSR_Slider", SSR_Slider.value);
            RCC_Customization.SetRearSuspensionsDistances(rcc_Script, SSR_Slider.value);
        }
    }

    public void FC()
    {
        PlayerPrefs.SetFloat("Car_" + carNo + "_FC_Slider", FC_Slider.value);
        RCC_Customization.SetFrontCambers(rcc_Script, FC_Slider.value);
    }
    public void FCPlus()
    {
        // Camber steps by 2 within -10 to 10, so 4 becomes 6; at 10 or above the value is pinned
        // to 10. Setting Slider.value also clamps it to the slider's own range.
        if (FC_Slider.value < 10)
        {
            FC_Slider.value += 2;
            PlayerPrefs.SetFloat("Car_" + carNo + "_FC_Slider", FC_Slider.value);
            RCC_Customization.SetFrontCambers(rcc_Script, FC_Slider.value);
        }
        else
        {
            FC_Slider.value = 10;
            PlayerPrefs.SetFloat("Car_" + carNo + "_FC_Slider", FC_Slider.value);
            RCC_Customization.SetFrontCambers(rcc_Script, FC_Slider.value);
        }
    }

    public void FCMinus()
    {
        // Steps down by 2 while above -10, otherwise pins the value to -10.
        if (FC_Slider.value > -10)
        {
            FC_Slider.value -= 2;
            PlayerPrefs.SetFloat("Car_" + carNo + "_FC_Slider", FC_Slider.value);
            RCC_Customization.SetFrontCambers(rcc_Script, FC_Slider.value);
        }
        else
        {
            FC_Slider.value = -10;
            PlayerPrefs.SetFloat("Car_" + carNo + "_FC_Slider", FC_Slider.value);
            RCC_Customization.SetFrontCambers(rcc_Script, FC_Slider.value);
        }
    }

    public void RC()
    {
        PlayerPrefs.SetFloat("Car_" + carNo + "_RC_Slider", RC_Slider.value);
        RCC_Customization.SetRearCambers(rcc_Script, RC_Slider.value);
    }
    /// <summary>
    /// Rear camber uses the same limits of -10 and 10 and the same step of 2 as front camber.
    /// </summary>
    public void RCPlus()
    {
        if (RC_Slider.value < 10)
        {
            RC_Slider.value += 2;
            PlayerPrefs.SetFloat("Car_" + carNo + "_RC_Slider", RC_Slider.value);
            RCC_Customization.SetRearCambers(rcc_Script, RC_Slider.value);
        }
        else
        {
            RC_Slider.value = 10;
            PlayerPrefs.SetFloat("Car_" + carNo + "_RC_Slider", RC_Slider.value);
            RCC_Customization.SetRearCambers(rcc_Script, RC_Slider.value);
        }
    }

    public void RCMinus()
    {
        if (RC_Slider.value > -10)
        {
            RC_Slider.value -= 2;
            PlayerPrefs.SetFloat("Car_" + carNo + "_RC_Slider", RC_Slider.value);
            RCC_Customization.SetRearCambers(rcc_Script, RC_Slider.value);
        }
        else
        {
            RC_Slider.value = -10;
            PlayerPrefs.SetFloat("Car_" + carNo + "_RC_Slider", RC_Slider.value);
            RCC_Customization.SetRearCambers(rcc_Script, RC_Slider.value);
        }
    }


    /// <summary>
    /// Calls Buy only when the chosen upgrade is not yet owned, so a second press on a bought item
    /// does nothing. Any n other than 0 is treated as the camber upgrade.
    /// </summary>
    public void BuyButton(int n)
    {
        if (n == 0)
        {
            if (PlayerPrefs.GetInt("Car_" + carNo + "_Suspension_Owned") == 0)
                Buy(n);
        }
        else
        {
            if (PlayerPrefs.GetInt("Car_" + carNo + "_Camber_Owned") == 0)
                Buy(n);
        }
    }

    void Buy(int n)
    {
        ClickSound();

        // Affordability follows the same rule as the right images: the cost must be at or below
        // cash.
        if (CC_Script.suspensionsCost[n] <= PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash"))
        {
            rightImages[n].SetActive(false);
            ownedObj[n].SetActive(true);
            costText[n].gameObject.SetActive(false);

            // Cash is deducted before the ownership flag is written, and
            // choose_Car_Panel.UpdateCash refreshes the displayed balance.
            PlayerPrefs.SetInt("Taxi_Simulator_Total_Cash", PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") - CC_Script.suspensionsCost[n]);
            UI_Manager.instance.choose_Car_Panel.UpdateCash();

            if (n == 0)
            {
                PlayerPrefs.SetInt("Car_" + carNo + "_Suspension_Owned", 1);
                SSF_Slider.enabled = true;
                SSR_Slider.enabled = true;
            }
            else
            {
                PlayerPrefs.SetInt("Car_" + carNo + "_Camber_Owned", 1);
                FC_Slider.enabled = true;
                RC_Slider.enabled = true;
            }
        }
        else
        {
            // Example: a cost of 8,000 with 3,000 cash shows need "5,000". Cash of 0 or less uses
            // plain ToString because "#,#" prints zero as an empty string.
            int need = CC_Script.suspensionsCost[n] - PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash");
            UI_Manager.instance.need_Cash_Panel.needText.text = need.ToString("#,#");

            if (PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") > 0)
            {
                UI_Manager.instance.need_Cash_Panel.haveText.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString("#,#");
            }
            else
            {
                UI_Manager.instance.need_Cash_Panel.haveText.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString();
            }
            UI_Manager.instance.need_Cash_Panel.Open();
            UI_Manager.instance.need_Cash_Panel.isOpen = true;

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
