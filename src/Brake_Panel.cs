/*
 * Lets the player buy and tune the brakes of the car picked in the car panel. OnEnableBrake must
 * run before any handler here. It reads the current car index and its customization from
 * UI_Manager, fills the cost labels and check marks, loads the four slider values from PlayerPrefs
 * keys built from the car number, and enables sliders only for parts already owned. The slider and
 * plus/minus handlers write each slider's value back under the same key. BrakeButton sends index 0
 * (normal brakes) or 1 (hand brake) to Buy, which spends the cash key shared with the car panel or
 * opens the need-cash panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Brake_Panel : MonoBehaviour
{
    [Header("References")]
    public Text[] costText;
    public GameObject[] rightImages;
    public GameObject[] ownedObj;
    [Header("Sliders")]
    public Slider normalFrontBrake_Slider;
    public Slider normalRearBrake_Slider;
    public Slider frontHandBrake_Slider;
    public Slider rearHandBrake_Slider;
    [Header("Car")]
    public CarCustomization CC_Script;
    /// <summary>
    /// Set to true in OnEnableBrake; nothing in this class sets it back to false.
    /// </summary>
    public bool isOpen;
    /// <summary>
    /// Every PlayerPrefs key this panel reads or writes is built from this index, so it is only
    /// meaningful once OnEnableBrake has copied it from the car panel.
    /// </summary>
    private int carNo;
    RCC_CarControllerV3 rcc_Script;
    public void OnEnableBrake()
    {
        isOpen = true;
        // Read again on each opening, so browsing to another car in the car panel retargets every
        // key built below.
        carNo = UI_Manager.instance.choose_Car_Panel.currentCar;
        CC_Script = UI_Manager.instance.carCustomizationScript;
        rcc_Script = UI_Manager.instance.choose_Car_Panel.car[carNo].GetComponent<RCC_CarControllerV3>();

        for (int i = 0; i < 2; i++)
        {
            costText[i].text = CC_Script.brakeCost[i].ToString();
            // The check mark is shown only when cash covers the cost.
            if(CC_Script.brakeCost[i] <= PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash"))
            {
                rightImages[i].SetActive(true);
            }
            else
            {
                rightImages[i].SetActive(false);
            }
        }

        // A key that was never saved reads as 0, so an untuned part opens with its slider at 0.
        normalFrontBrake_Slider.value = PlayerPrefs.GetFloat("Car_" + carNo + "_Normal_FrontBrake_Slider");
        normalRearBrake_Slider.value = PlayerPrefs.GetFloat("Car_" + carNo + "_Normal_RearBrake_Slider");
        frontHandBrake_Slider.value = PlayerPrefs.GetFloat("Car_" + carNo + "_FrontHandBrake_Slider");
        rearHandBrake_Slider.value = PlayerPrefs.GetFloat("Car_" + carNo + "_RearHandBrake_Slider");

        // Until the part is bought its sliders are disabled so the player cannot tune it; the
        // purchase in Buy turns them back on.
        if (PlayerPrefs.GetInt("Car_" + carNo + "_Normal_Brakes_Owned").Equals(0))
        {
            normalFrontBrake_Slider.enabled = false;
            normalRearBrake_Slider.enabled = false;
            ownedObj[0].SetActive(false);
            costText[0].gameObject.SetActive(true);
        }
        else
        {
            normalFrontBrake_Slider.enabled = true;
            normalRearBrake_Slider.enabled = true;
            ownedObj[0].SetActive(true);
            costText[0].gameObject.SetActive(false);
        }

        // Same rule as the normal brakes, using the hand brake's own owned key and index 1 of the
        // arrays.
        if (PlayerPrefs.GetInt("Car_" + carNo + "_HandBrake_Owned").Equals(0))
        {
            frontHandBrake_Slider.enabled = false;
            rearHandBrake_Slider.enabled = false;
            ownedObj[1].SetActive(false);
            costText[1].gameObject.SetActive(true);
        }
        else
        {
            frontHandBrake_Slider.enabled = true;
            rearHandBrake_Slider.enabled = true;
            ownedObj[1].SetActive(true);
            costText[1].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Stores the slider's value exactly as it is, with no stepping or clamping; the two rear and
    /// hand brake handlers below work the same way for their own keys.
    /// </summary>
    public void NormalFrontBrake()
    {
        PlayerPrefs.SetFloat("Car_" + carNo + "_Normal_FrontBrake_Slider", normalFrontBrake_Slider.value);
    }

    /// <summary>
    /// Steps up by 0.1 while the value is below 1 and saves it. At 1 or above it pins the value to
    /// exactly 1 and saves again. Example: starting from 0.3, one press saves about 0.4.
    /// </summary>
    public void NormalFrontBrakePlus()
    {
        if (normalFrontBrake_Slider.value < 1f)
        {
            normalFrontBrake_Slider.value += 0.1f;
            PlayerPrefs.SetFloat("Car_" + carNo + "_Normal_FrontBrake_Slider", normalFrontBrake_Slider.value);
        }
        else
        {
            normalFrontBrake_Slider.value = 1f;
            PlayerPrefs.SetFloat("Car_" + carNo + "_Normal_FrontBrake_Slider", normalFrontBrake_Slider.value);
        }
    }

    /// <summary>
    /// Mirror of the plus handler: steps down by 0.1 while the value is above 0, otherwise pins it
    /// to 0, and saves in both cases.
    /// </summary>
    public void NormalFrontBrakeMinus()
    {
        if (normalFrontBrake_Slider.value > 0f)
        {
            normalFrontBrake_Slider.value -= 0.1f;
            PlayerPrefs.SetFloat("Car_" + carNo + "_Normal_FrontBrake_Slider", normalFrontBrake_Slider.value);
        }
        else
        {
            normalFrontBrake_Slider.value = 0f;
            PlayerPrefs.SetFloat("Car_" + carNo + "_Normal_FrontBrake_Slider", normalFrontBrake_Slider.value);
        }
    }

    public void NormalRearBrake()
    {
        PlayerPrefs.SetFloat("Car_" + carNo + "_Normal_RearBrake_Slider", normalRearBrake_Slider.value);
    }

    /// <summary>
    /// Same step-and-pin rule as NormalFrontBrakePlus, applied to the rear normal brake.
    /// </summary>
    public void NormalRearBrakePlus()
    {
        if (normalRearBrake_Slider.value < 1f)
        {
            normalRearBrake_Slider.value += 0.1f;
            PlayerPrefs.SetFloat("Car_" + carNo + "_Normal_RearBrake_Slider", normalRearBrake_Slider.value);
        }
        else
        {
            normalRearBrake_Slider.value = 1f;
            PlayerPrefs.SetFloat("Car_" + carNo + "_Normal_RearBrake_Slider", normalRearBrake_Slider.value);
        }
    }

    public void NormalRearBrakeMinus()
    {
        if (normalRearBrake_Slider.value > 0f)
        {
            normalRearBrake_Slider.value -= 0.1f;
            PlayerPrefs.SetFloat("Car_" + carNo + "_Normal_RearBrake_Slider", normalRearBrake_Slider.value);
        }
        else
        {
            normalRearBrake_Slider.value = 0f;
            PlayerPrefs.SetFloat("Car_" + carNo + "_Normal_RearBrake_Slider", normalRearBrake_Slider.value);
        }
    }

    public void FrontHandBrake()
    {
        PlayerPrefs.SetFloat("Car_" + carNo + "_FrontHandBrake_Slider", frontHandBrake_Slider.value);
    }

    /// <summary>
    /// The four hand brake plus/minus handlers below repeat the same 0.1 step with pinning at 1 and
    /// 0, each for its own slider and key.
    /// </summary>
    public void FrontHandBrakePlus()
    {
        if (frontHandBrake_Slider.value < 1f)
        {
            frontHandBrake_Slider.value += 0.1f;
            PlayerPrefs.SetFloat("Car_" + carNo + "_FrontHandBrake_Slider", frontHandBrake_Slider.value);
        }
        else
        {
            frontHandBrake_Slider.value = 1f;
            PlayerPrefs.SetFloat("Car_" + carNo + "_FrontHandBrake_Slider", frontHandBrake_Slider.value);
        }
    }

    public void FrontHandBrakeMinus()
    {
        if (frontHandBrake_Slider.value > 0f)
        {
            frontHandBrake_Slider.value -= 0.1f;
            PlayerPrefs.SetFloat("Car_" + carNo + "_FrontHandBrake_Slider", frontHandBrake_Slider.value);
        }
        else
        {
            frontHandBrake_Slider.value = 0f;
            PlayerPrefs.SetFloat("Car_" + carNo + "_FrontHandBrake_Slider", frontHandBrake_Slider.value);
        }
    }

    public void RearHandBrake()
    {
        PlayerPrefs.SetFloat("Car_" + carNo + "_RearHandBrake_Slider", rearHandBrake_Slider.value);
    }

    public void RearHandBrakePlus()
    {
        if (rearHandBrake_Slider.value < 1f)
        {
            rearHandBrake_Slider.value += 0.1f;
            PlayerPrefs.SetFloat("Car_" + carNo + "_RearHandBrake_Slider", rearHandBrake_Slider.value);
        }
        else
        {
            rearHandBrake_Slider.value = 1f;
            PlayerPrefs.SetFloat("Car_" + carNo + "_RearHandBrake_Slider", rearHandBrake_Slider.value);
        }
    }

    public void RearHandBrakeMinus()
    {
        if (rearHandBrake_Slider.value > 0f)
        {
            rearHandBrake_Slider.value -= 0.1f;
            PlayerPrefs.SetFloat("Car_" + carNo + "_RearHandBrake_Slider", rearHandBrake_Slider.value);
        }
        else
        {
            rearHandBrake_Slider.value = 0f;
            PlayerPrefs.SetFloat("Car_" + carNo + "_RearHandBrake_Slider", rearHandBrake_Slider.value);
        }
    }

    /// <summary>
    /// Buy is called only for a part that is not owned yet, so clicking an owned part does nothing,
    /// not even the click sound. Any n other than 0 is treated as the hand brake.
    /// </summary>
    public void BrakeButton(int n)
    {
        if(n == 0)
        {
            if (PlayerPrefs.GetInt("Car_" + carNo + "_Normal_Brakes_Owned").Equals(0))
            {
                Buy(n);
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("Car_" + carNo + "_HandBrake_Owned").Equals(0))
            {
                Buy(n);
            }
        }
    }

    /// <summary>
    /// On success the labels switch to owned, cash is reduced and the header is refreshed before
    /// the owned flag is saved and the sliders are enabled. On failure nothing is saved and the
    /// need-cash panel opens.
    /// </summary>
    void Buy(int n)
    {
        ClickSound();
        if (CC_Script.brakeCost[n] <= PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash"))
        {
            rightImages[n].gameObject.SetActive(false);
            ownedObj[n].SetActive(true);
            costText[n].gameObject.SetActive(false);
            // Example: with 8,000 cash and a cost of 3,000, 5,000 is saved back to the shared cash
            // key.
            PlayerPrefs.SetInt("Taxi_Simulator_Total_Cash", PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") - CC_Script.brakeCost[n]);
            UI_Manager.instance.choose_Car_Panel.UpdateCash();
            if (n == 0)
            {
                PlayerPrefs.SetInt("Car_" + carNo + "_Normal_Brakes_Owned", 1);
                normalFrontBrake_Slider.enabled = true;
                normalRearBrake_Slider.enabled = true;
            }
            else
            {
                PlayerPrefs.SetInt("Car_" + carNo + "_HandBrake_Owned", 1);
                frontHandBrake_Slider.enabled = true;
                rearHandBrake_Slider.enabled = true;
            }
        }
        else
        {
            // Example: a cost of 5,000 with 3,200 cash gives a need of 1,800, shown as "1,800".
            int need = CC_Script.brakeCost[n] - PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash");
            UI_Manager.instance.need_Cash_Panel.needText.text = need.ToString("#,#");
            // The custom "#,#" format prints nothing for zero, so zero cash falls back to plain
            // ToString.
            if (PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") > 0)
            {
                UI_Manager.instance.need_Cash_Panel.haveText.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString("#,#");
            }
            else
            {
                UI_Manager.instance.need_Cash_Panel.haveText.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString();
            }
            MyExtension.Open(UI_Manager.instance.need_Cash_Panel);
            // The panel's isOpen flag is set after MyExtension.Open has run.
            UI_Manager.instance.need_Cash_Panel.isOpen = true;
        }       
    }

    /// <summary>
    /// The button sound is played only when a BGSound instance exists, so the panel still works
    /// without one.
    /// </summary>
    void ClickSound()
    {
        if (BGSound.Instance != null)
        {
            BGSound.Instance.BTEffect();
        }
    }
}
