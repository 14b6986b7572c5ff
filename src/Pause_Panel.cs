/*
 * Controls the pause overlay: Start shows the saved controller and sound choices as textures, and
 * the buttons resume play, reload the level, return to the main menu, or change settings. Each
 * controller choice is kept in step in three places: the RawImage texture, the RCC mobile
 * controller setting and the Controller PlayerPrefs key (0 arrow, 1 steering, 2 tilt). Sound is a
 * PlayerPrefs toggle where 0 means on and 1 means off. PauseGame stops time and is run through
 * Invoke, which ResumeButton cancels.
 */
using UnityEngine;
using UnityEngine.SceneManagement;//for changing the scene
using UnityEngine.UI;

public class Pause_Panel : MonoBehaviour {

    RCC_Settings RCCSettingsInstance;
    /// <summary>
    /// Fetches RCC_Settings.Instance on first use and keeps it in the field for later reads.
    /// </summary>
    RCC_Settings RCCSettings { get { if (RCCSettingsInstance == null) RCCSettingsInstance = RCC_Settings.Instance; return RCCSettingsInstance; } }

    [Header("Controller")] 
    public RawImage controller;
    public Texture[] controllerTexture;

    [Header("Sound")]
    public RawImage sound;
    public Texture[] soundTexture;

    private void Start()
    {
        // Any stored value other than 0, 1 or 2 leaves the controller image unchanged.
        if (PlayerPrefs.GetInt("Controller") == 0)       //arrow
        {
            controller.texture = controllerTexture[0];
        }
        else if (PlayerPrefs.GetInt("Controller") == 1)  //steering
        {
            controller.texture = controllerTexture[1];
        }
        else if (PlayerPrefs.GetInt("Controller") == 2)  //tilt
        {
            controller.texture = controllerTexture[2];
        }

        // Without a background-sound object neither branch runs, so the sound image keeps its
        // default.
        if (PlayerPrefs.GetInt("Sound") == 0 && BGSound.Instance != null)          //sound on
        {
            sound.texture = soundTexture[0];
        }
        else if(BGSound.Instance != null)                                         //sound off
        {
            sound.texture = soundTexture[1];
        }
    }

    public void ResumeButton()  // continue current game
    {
        ClickSound();
        // Restores normal speed after PauseGame set the scale to 0.
        Time.timeScale = 1;  //normal game
        CancelInvoke("PauseGame");  // a resume within the pause button's second cancels its pending pause
		Game_Manager.instance.playerMode = Game_Manager.GameMode.running;
        MyExtension.Close(this);
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Resume", "Pause_Panel");
    }

    public void RestartButton() // retry level
    {
        ClickSound();
        Time.timeScale = 1;
        SceneManager.LoadScene("Loading"); 
        GoogleMobileAdsDemoScript.Instance.ShowBannerTop();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Restart", "Pause_Panel");
    }

    public void MainMenuButton()
    {
        ClickSound();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "MainMenu", "Pause_Panel");

		// Fuel left in the player car is written to PlayerPrefs before the scene is left.
		PlayerPrefs.SetFloat("Car_PlayerCarFuel", Game_Manager.instance.RCCV3.fuelTank);

        Time.timeScale = 1;
		Game_Manager.instance.playerMode = Game_Manager.GameMode.stop;
        // Loading is loaded next, and the stored SceneName marks the main menu as its destination.
        PlayerPrefs.SetString("SceneName", "Splash"); //for main menu 
        SceneManager.LoadScene("Loading"); 

        // Unlike the other exits here, this one also requests an interstitial ad.
        GoogleMobileAdsDemoScript.Instance.Show_I();
        GoogleMobileAdsDemoScript.Instance.ShowBannerTop();

		PlayerPrefs.SetInt("RateClick", 1);


		if (BGSound.Instance != null)
		{
			// The camera's listener is destroyed and one is added to the background-sound object,
			// so the AudioListener moves from the driving camera to the object that plays the
			// music.
			Destroy(RCC_Camera.instance.gameObject.GetComponent<AudioListener>());
			BGSound.Instance.gameObject.AddComponent<AudioListener>();
		}
    }







    public void ArrowButtonClick()
    {
        GoogleMobileAdsDemoScript.Instance.LogEvent("Controller_Clicked", "Arrow", "Pause_Panel");
        ClickSound();
        controller.texture = controllerTexture[0];
        // TouchScreen is the RCC mode behind the arrow buttons, stored as 0.
        RCCSettings.mobileController = RCC_Settings.MobileController.TouchScreen;
        PlayerPrefs.SetInt("Controller", 0);
    }

    public void SteerButtonClick()
    {
        GoogleMobileAdsDemoScript.Instance.LogEvent("Controller_Clicked", "SteerWheel", "Pause_Panel");
        ClickSound();
        controller.texture = controllerTexture[1];
        RCCSettings.mobileController = RCC_Settings.MobileController.SteeringWheel;
        PlayerPrefs.SetInt("Controller", 1);
    }

    public void TiltButtonClick()
    {
        GoogleMobileAdsDemoScript.Instance.LogEvent("Controller_Clicked", "Tilt", "Pause_Panel");
        ClickSound();
        controller.texture = controllerTexture[2];
        RCCSettings.mobileController = RCC_Settings.MobileController.Gyro;
        PlayerPrefs.SetInt("Controller", 2);
    }

    /// <summary>
    /// Toggles between Sound 1 (off) and 0 (on); the play-area music follows when there is a
    /// background sound object.
    /// </summary>
    public void SoundButtonClick()
    {
        // Any value other than 1 counts as on, including an unset key, which reads as 0, so the
        // first click switches sound off.
        if (PlayerPrefs.GetInt("Sound") == 1)
        {           
            sound.texture = soundTexture[0]; 
            PlayerPrefs.SetInt("Sound", 0); 
            if (BGSound.Instance != null)
                BGSound.Instance.playAreaPlay();
            GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "SOUND_ON", "Pause_Panel");
        }
        else
        {
            sound.texture = soundTexture[1];
            PlayerPrefs.SetInt("Sound", 1);
            if (BGSound.Instance != null)
                BGSound.Instance.playAreaStop();
            GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "SOUND_OFF", "Pause_Panel");
        }
    }

    void PauseGame()
    {
        Time.timeScale = 0;
        // Clears any further pending PauseGame invokes so time is not stopped a second time.
        CancelInvoke("PauseGame");
    }






    void ClickSound()
    {
        if (BGSound.Instance != null)
        {
            BGSound.Instance.BTEffect();
        }
    }

}
