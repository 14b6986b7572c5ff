/*
 * Shows the repair offer after the car breaks down. While isOpen is true, Update counts down ten
 * seconds and then falls through to the mission-failed panel, the same route as SkipClick.
 * RepairButton spends 40 cash for a partial repair or opens the need-cash panel with the
 * shortfall; WatchAdRepairButton requests a rewarded ad, and RepairCarSuccess gives a full repair.
 * The timeout, skip and both repair paths close the panel, clear isOpen and reset timer to 10 so
 * the next opening starts fresh.
 */
using UnityEngine;
using UnityEngine.SceneManagement; //for change scene
using UnityEngine.UI;

public class Repair_Car_Panel : MonoBehaviour {

	/// <summary>
	/// The countdown in Update only runs while this is true; the panel's own methods only ever set
	/// it to false.
	/// </summary>
	public bool isOpen = false;
	public Text timerTxt;


	float timer=10;

	System.TimeSpan timeSpan;

	void Update()
	{
		if (isOpen)
		{
			timer -= Time.deltaTime;
			timeSpan = System.TimeSpan.FromSeconds(timer);
			// Shown as minutes:seconds, e.g. 9.4 s left reads 00:09.
			timerTxt.text = timeSpan.Minutes.ToString("00")+":"+timeSpan.Seconds.ToString("00");
			if (timer <= 0)
			{
				isOpen = false;
				MyExtension.Close (this);
				timer = 10;
				// OnMissionFailed runs before the panel opens, so its image and totals are filled
				// first.
				Game_Manager.instance.levelFailedPanel.OnMissionFailed();
				MyExtension.Open(Game_Manager.instance.levelFailedPanel);
			}
		}
	}

	public void SkipClick()
	{
		isOpen = false;
		MyExtension.Close (this);
		timer = 10;
		Game_Manager.instance.levelFailedPanel.OnMissionFailed();
		MyExtension.Open(Game_Manager.instance.levelFailedPanel);
		GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Skip", "Repair_Car_Panel");
	}

	public void RepairButton()
	{
		GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Repair", "Repair_Car_Panel");
		// Does nothing once the vehicle reports it has already been repaired.
		if (!Game_Manager.instance.RCCV3.repaired)
		{
			if (PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") >= 40) 
			{ 
				ClickSound();
				PlayerPrefs.SetInt("Taxi_Simulator_Total_Cash", PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") - 40); 
				Car();
				// A paid repair restores health 2 and the first two health-bar images;
				// RepairCarSuccess restores 4 and all four.
				Game_Manager.instance.carHealth = 2;

				Game_Manager.instance.control_Panel.healthBar[0].enabled = true;
				Game_Manager.instance.control_Panel.healthBar[1].enabled = true;
				MyExtension.Close (this);
				isOpen = false;
				timer = 10;
            }
            else
            {
				// Shortfall, e.g. 25 cash held gives a need of 15.
				int need = 40 - PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash");
				 
				Game_Manager.instance.need_Cash_Panel.needText.text = need.ToString();
				Game_Manager.instance.need_Cash_Panel.haveText.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString();
				MyExtension.Open(Game_Manager.instance.need_Cash_Panel);
                
				Game_Manager.instance.need_Cash_Panel.isOpen = true; 
            }
        }
    }

    public void WatchAdRepairButton()
    {
         GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "WatchAd", "Repair_Car_Panel");
        // With no network the no-internet panel opens and no ad is requested.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            MyExtension.Open(Game_Manager.instance.no_Internet_Panel);
        }
        else
        {
            ClickSound();

            if (GoogleMobileAdsDemoScript.Instance != null)
            {
                GoogleMobileAdsDemoScript.Instance.Show_R();
                GoogleMobileAdsDemoScript.Instance.LogEvent("Clicked", "Reward_Coins", "Clicked to get Reward Coins");
            }
        }
    }

    public void RepairCarSuccess()
    {
        Car();
        Game_Manager.instance.carHealth = 4;

        Game_Manager.instance.control_Panel.healthBar[0].enabled = true;
        Game_Manager.instance.control_Panel.healthBar[1].enabled = true;
        Game_Manager.instance.control_Panel.healthBar[2].enabled = true;
        Game_Manager.instance.control_Panel.healthBar[3].enabled = true;

        MyExtension.Close(this);
        isOpen = false;
        timer = 10;
    }

    public void Car()
    {
        	// The repair flag is set before Damage runs, and driving control is handed back
        	// afterwards.
        	Game_Manager.instance.RCCV3.repairNow = true;
		Game_Manager.instance.RCCV3.Damage();
		Game_Manager.instance.RCCV3.canControl = true;
    }




    public void RestartButton()
    {
        ClickSound();
        // Loading a scene keeps Time.timeScale, so it is reset to 1 first.
        Time.timeScale = 1;

        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Restart", "Repair_Car_Panel");
        SceneManager.LoadScene("Loading"); 
        GoogleMobileAdsDemoScript.Instance.ShowBannerTop();
    }

    public void MainMenuButton()
    {
        ClickSound();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "MainMenu", "Repair_Car_Panel");

		PlayerPrefs.SetFloat("Car_PlayerCarFuel", Game_Manager.instance.RCCV3.fuelTank);

        Time.timeScale = 1;
		Game_Manager.instance.playerMode = Game_Manager.GameMode.stop;

        PlayerPrefs.SetString("SceneName", "Splash"); //for main menu
        SceneManager.LoadScene("Loading"); 
        GoogleMobileAdsDemoScript.Instance.ShowBannerTop(); 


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
