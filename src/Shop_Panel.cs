/*
 * Credits fixed cash amounts to the saved Taxi_Simulator_Total_Cash balance and refreshes the
 * header money text. The five success handlers differ only in amount: 1,000, 5,000, 15,000, 45,000
 * and 125,000. The panel also closes itself on Back and forwards named button events to the
 * analytics logger.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop_Panel : MonoBehaviour
{
    public Text[] inAppTexts;
    

    public void Small1000Success()
    {
        ClickSound();
        // Reads the balance, adds the amount and writes it back: starting from 3,000, this stores
        // 4,000 and the header shows "4,000".
        PlayerPrefs.SetInt("Taxi_Simulator_Total_Cash", PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") + 1000);
        UI_Manager.instance.header.totalMoney.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString("#,#");
    }


    public void Small5000Success()
    {
        ClickSound();
        PlayerPrefs.SetInt("Taxi_Simulator_Total_Cash", PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") + 5000);
        UI_Manager.instance.header.totalMoney.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString("#,#");
    }

    public void SmallButtonSuccess()
    {
        ClickSound();
        PlayerPrefs.SetInt("Taxi_Simulator_Total_Cash", PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") + 15000);
        UI_Manager.instance.header.totalMoney.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString("#,#");
    }

    public void MediumButtonSuccess()
    {
        ClickSound();
        PlayerPrefs.SetInt("Taxi_Simulator_Total_Cash", PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") + 45000);
        UI_Manager.instance.header.totalMoney.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString("#,#");
    }

    public void BigButtonSuccess()
    {
        ClickSound();
        PlayerPrefs.SetInt("Taxi_Simulator_Total_Cash", PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") + 125000);
        UI_Manager.instance.header.totalMoney.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString("#,#");
    }

    public void BackButton()
    {

        ClickSound();
        this.Close();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Back", "Shop_Panel");
    }


    /// <summary>
    /// Takes the event name as a parameter so one method can serve several buttons, each logged
    /// under Button_Clicked with this panel's name.
    /// </summary>
    public void LogEvent(string eventName)
    {
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", eventName, "Shop_Panel");
    }

    void ClickSound()
    {
        if (BGSound.Instance != null)
        {
            BGSound.Instance.BTEffect();
        }
    }


}
