/*
 * Runs the paint shop for the car picked in the car panel, keeping each car's owned colours and
 * applied colour in PlayerPrefs. OnEnableColor rebuilds the buttons from the saved flags.
 * ChangeColor either applies an owned colour or buys it for 220 cash, then paints the shared body
 * material with HexToColor. The priceObj, selectObj, tickObj and hexColor arrays share one colour
 * index, and priceObj's length drives every loop.
 */
using UnityEngine;

public class Color_Panel : MonoBehaviour
{
    public bool isOpen;

    public GameObject[] priceObj;

    public GameObject[] selectObj;

    public GameObject[] tickObj;

    /// <summary>
    /// Colour codes for HexToColor, given as RRGGBB or RRGGBBAA with an optional 0x or # prefix.
    /// </summary>
    public string[] hexColor;

    public void OnEnableColor()
    {
        isOpen = true;
        // First resets every colour to unowned and unticked, so the second pass only has to turn
        // on what the saved flags grant.
        for(int tColor = 0; tColor < priceObj.Length; tColor++)
        {
            priceObj[tColor].SetActive(true);
            selectObj[tColor].SetActive(false);
            tickObj[tColor].SetActive(false);
        }

        for(int tColor = 0; tColor < priceObj.Length; tColor++)
        {
            // The ownership key is TaxiColor_<car>_<colour>. An unsaved key reads 0, so every
            // colour starts unowned.
            if(PlayerPrefs.GetInt("TaxiColor_" + UI_Manager.instance.choose_Car_Panel.currentCar + "_" + tColor) == 1)
            {
                priceObj[tColor].SetActive(false);
                selectObj[tColor].SetActive(true);
            }
        }

        // The applied colour is stored under TaxiColor_<car> with no suffix. When none was saved
        // it reads 0, so colour 0 gets the tick.
        tickObj[PlayerPrefs.GetInt("TaxiColor_" + UI_Manager.instance.choose_Car_Panel.currentCar)].SetActive(true);

     }


    public void ChangeColor(int colorNo)
    {
        ClickSound();

        // Owned colours are applied for free, and any other colour goes down the purchase path
        // below.
        if (PlayerPrefs.GetInt("TaxiColor_" + UI_Manager.instance.choose_Car_Panel.currentCar + "_" + colorNo) == 1)
        {
            for(int tColor = 0; tColor < priceObj.Length; tColor++)
            {
                tickObj[tColor].SetActive(false);
            }

            UI_Manager.instance.carCustomizationScript.bodyColorMaterial.color = HexToColor(hexColor[colorNo]);
            UI_Manager.instance.carCustomizationScript.bodyColorMaterial.SetColor("_EmissionColor", HexToColor(hexColor[colorNo]));

            tickObj[colorNo].SetActive(true);
            PlayerPrefs.SetInt("TaxiColor_" + UI_Manager.instance.choose_Car_Panel.currentCar, colorNo);
        }
        else
        {
            // A colour costs a fixed 220. With exactly 220 the purchase goes through and leaves 0.
            if (PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") >= 220)
            {
                PlayerPrefs.SetInt("Taxi_Simulator_Total_Cash", PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") - 220);
                // Marks the colour as owned and makes it the applied one together, so reopening
                // the panel shows it bought and ticked.
                PlayerPrefs.SetInt("TaxiColor_" + UI_Manager.instance.choose_Car_Panel.currentCar + "_" + colorNo, 1);
                PlayerPrefs.SetInt("TaxiColor_" + UI_Manager.instance.choose_Car_Panel.currentCar, colorNo);

                UI_Manager.instance.carCustomizationScript.bodyColorMaterial.color = HexToColor(hexColor[colorNo]);
                UI_Manager.instance.carCustomizationScript.bodyColorMaterial.SetColor("_EmissionColor", HexToColor(hexColor[colorNo]));

                for (int tColor = 0; tColor < priceObj.Length; tColor++)
                {
                    tickObj[tColor].SetActive(false);
                }

                priceObj[colorNo].SetActive(false);
                selectObj[colorNo].SetActive(true);
                tickObj[colorNo].SetActive(true);

                // The custom format #,# renders zero as an empty string, so zero uses plain
                // ToString. Other amounts get group separators, e.g. 1500 as 1,500.
                if (PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") == 0)
                {
                    UI_Manager.instance.header.totalMoney.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString();
                }
                else
                {
                    UI_Manager.instance.header.totalMoney.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString("#,#");
                }
            }
            else
            {
                // The shortfall shown to the player, e.g. 150 cash gives need = 70.
                int need = 220 - PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash");
                UI_Manager.instance.need_Cash_Panel.needText.text = need.ToString("#,#");

                // Same zero check as above, since #,# would show nothing for 0.
                if (PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") > 0)
                {
                    UI_Manager.instance.need_Cash_Panel.haveText.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString("#,#");
                }
                else
                {
                    UI_Manager.instance.need_Cash_Panel.haveText.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString();
                }
                // Opens the need-cash panel instead of buying, and no PlayerPrefs value changes on
                // this path.
                MyExtension.Open(UI_Manager.instance.need_Cash_Panel);
                UI_Manager.instance.need_Cash_Panel.isOpen = true;
            }
        }
    }

    /// <summary>
    /// Reads hex digit pairs as red, green and blue, plus alpha when present, which otherwise stays
    /// 255. For example "#FF8000" gives (255,128,0,255). Fewer than six digits make Substring
    /// throw, and byte.Parse throws on non-hex characters.
    /// </summary>
    public Color HexToColor(string hexacode)
    {
        // Both prefixes are stripped before slicing so the digit offsets 0, 2, 4 and 6 line up.
        hexacode = hexacode.Replace("0x", "");
        hexacode = hexacode.Replace("#", "");
        byte a = 255;
        byte r = byte.Parse(hexacode.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hexacode.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hexacode.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);

        // Only an exact length of eight reads alpha, so lengths of six, seven or over eight keep
        // 255.
        if (hexacode.Length == 8)
        {
            a = byte.Parse(hexacode.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
        }

        return new Color32(r, g, b, a);
    }

    /// <summary>
    /// Plays the button effect only when a BGSound instance exists.
    /// </summary>
    private void ClickSound()
    {
        if (BGSound.Instance != null)
        {
            BGSound.Instance.BTEffect();
        }
    }
}
