/*
 * Shows a cash-shortfall dialog usable both in menus and in game. The no-internet fallback prefers
 * Game_Manager's panel and falls back to UI_Manager's. The rewarded-ad path also logs a
 * reward-click event. NeedCoinsUpdate reads the car price through UI_Manager, so SuccessMoney
 * calls it only when that manager exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class Need_Cash_Panel : MonoBehaviour
{
	[Header("References")]
    public Text haveText;
    public Text needText;

    public bool isOpen;
	
    public void BackButton()
    {
        ClickSound();
        MyExtension.Close(this);
        isOpen = false;

        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Back", "Need_Cash_Panel");
    }

    public void NeedCoinsUpdate()
    {
        // need = carCoins[currentCar] minus saved cash. With a price of 5000 and cash of 1200,
        // this gives 3,800.
        int need = UI_Manager.instance.choose_Car_Panel.carCoins[UI_Manager.instance.choose_Car_Panel.currentCar] - PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash");

        needText.text = need.ToString("#,#");
        if (PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") > 0)
        {
            haveText.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString("#,#");
        }
        else
        {
            // Zero or negative balances skip "#,#", which would print zero as nothing.
            haveText.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString();
        }
    }

    public void WatchVideoNeedCoins()
    {
        ClickSound();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "WatchVideo", "Need_Cash_Panel");

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            MyExtension.Close(this);
            isOpen = false;
            // Game_Manager is checked first, so in a scene that has both managers its panel is
            // opened.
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
            if (GoogleMobileAdsDemoScript.Instance != null)
            {
                GoogleMobileAdsDemoScript.Instance.Show_R();
                GoogleMobileAdsDemoScript.Instance.LogEvent("Clicked", "Reward_Coins", "Clicked to get Reward Coins");
            }
        }
    }

    public void SuccessMoney()
    {
		PlayerPrefs.SetInt ("Taxi_Simulator_Total_Cash", PlayerPrefs.GetInt ("Taxi_Simulator_Total_Cash") + 100);
		if (UI_Manager.instance != null) {
			UI_Manager.instance.header.totalMoney.text = PlayerPrefs.GetInt ("Taxi_Simulator_Total_Cash").ToString("#,#");
			// The refresh sits inside the null check because NeedCoinsUpdate dereferences
			// UI_Manager.instance. The 100 cash is saved either way.
			NeedCoinsUpdate();
		}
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
