/*
 * Offers free cash when the player cannot afford the selected car. NeedCoinsUpdate shows the
 * shortfall and the current balance. WatchVideoNeedCoins requests a rewarded ad or routes to the
 * no-internet panel, and SuccessMoney grants 100 cash. isOpen is cleared on each path that closes
 * the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Need_Cash_Mode_Panel : MonoBehaviour
{
	public Text freeModePrice;

	[Header("References")]
    public Text haveText;
    public Text needText;

    public bool isOpen;
	
    public void BackButton()
    {
        ClickSound();
        MyExtension.Close(this);
        isOpen = false;

        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Back", "Need_Cash_Mode_Panel");
    }

    public void NeedCoinsUpdate()
    {
        // The shortfall is the current car's price from choose_Car_Panel.carCoins minus the saved
        // total. For example, a price of 5000 and cash of 1200 shows 3,800.
        int need = UI_Manager.instance.choose_Car_Panel.carCoins[UI_Manager.instance.choose_Car_Panel.currentCar] - PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash");

        needText.text = need.ToString("#,#");
        if (PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") > 0)
        {
            haveText.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString("#,#");
        }
        else
        {
            // Balances of zero or less use plain ToString, because the "#,#" pattern renders zero
            // as empty text.
            haveText.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString();
        }
    }

    public void WatchVideoNeedCoins()
    {
        ClickSound();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "WatchVideo", "Need_Cash_Mode_Panel");

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            MyExtension.Close(this);
            isOpen = false;
            MyExtension.Open(UI_Manager.instance.no_Internet_Panel);
        }
        else
        {
            if (GoogleMobileAdsDemoScript.Instance != null)
            {
                GoogleMobileAdsDemoScript.Instance.Show_R();
            }
        }
    }

    public void SuccessMoney()
    {
		// Adds 100 to the saved total, then refreshes the header and this panel's figures before
		// closing.
		PlayerPrefs.SetInt ("Taxi_Simulator_Total_Cash", PlayerPrefs.GetInt ("Taxi_Simulator_Total_Cash") + 100);
		if (UI_Manager.instance != null) {
			UI_Manager.instance.header.totalMoney.text = PlayerPrefs.GetInt ("Taxi_Simulator_Total_Cash").ToString("#,#");
		}
		NeedCoinsUpdate();
		MyExtension.Close(this);
        isOpen = false;
    }

    void ClickSound()
    {
    	if(BGSound.Instance != null)
    	{
			BGSound.Instance.BTEffect();
    	}
	}
}
