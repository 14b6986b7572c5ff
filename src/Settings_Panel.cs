/*
 * Keeps the settings screen in step with three PlayerPrefs values: Controller (0, 1 or 2,
 * selecting touch screen, steering wheel or gyro input in the vehicle-controller settings), Sound
 * (0 plays background music, 1 stops it) and Graphics_Quality (1 to 3). Start reads each value,
 * picks the matching button texture and applies the controller and music state. Each click handler
 * advances its value in a cycle, saves it, swaps the texture, applies the change and logs an
 * analytics event. Each texture array is ordered so that entry 0 matches the lowest value in its
 * cycle.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings_Panel : MonoBehaviour
{

    #region Single

    /// <summary>
    /// Cached reference filled on the first read of RCCSettings, so RCC_Settings.Instance is looked
    /// up only once per panel.
    /// </summary>
    private RCC_Settings RCCSettingsInstance;

    private RCC_Settings RCCSettings
    {
        get
        {
            if (RCCSettingsInstance == null)
                RCCSettingsInstance = RCC_Settings.Instance;
            return RCCSettingsInstance;
        }
    }

    #endregion

    [Header("Controller")]
    public RawImage controller;

    public Texture[] controllerTexture;

    [Header("Sound")]
    public RawImage sound;
    public Texture[] soundTexture;

    [Header("Graphic Buttons")]
    public RawImage graphic;

    public Texture[] graphicTexture;
    private void Start()
    {

        // Quality values 1, 2 and 3 map to graphicTexture 0, 1 and 2. Any other stored value, such
        // as the 0 returned for an unset key, leaves the texture as set in the scene. Start only
        // updates the button here; QualitySettings is changed only by QualityClick.
        if (PlayerPrefs.GetInt("Graphics_Quality") == 1)
        {
            graphic.texture = graphicTexture[0];
        }
        else if (PlayerPrefs.GetInt("Graphics_Quality") == 2)
        {
            graphic.texture = graphicTexture[1];

        }
        else if (PlayerPrefs.GetInt("Graphics_Quality") == 3)
        {
            graphic.texture = graphicTexture[2];

        }

        if (PlayerPrefs.GetInt("Controller") == 0)
        {
            controller.texture = controllerTexture[0];
            RCCSettings.mobileController = RCC_Settings.MobileController.TouchScreen;
        }
        else if (PlayerPrefs.GetInt("Controller") == 1)
        {
            controller.texture = controllerTexture[1];
            RCCSettings.mobileController = RCC_Settings.MobileController.SteeringWheel;
        }
        else if (PlayerPrefs.GetInt("Controller") == 2)
        {
            controller.texture = controllerTexture[2];
            RCCSettings.mobileController = RCC_Settings.MobileController.Gyro;
        }

        // Unlike ClickSound, these calls do not check BGSound.Instance for null, so the music
        // object must exist before this panel starts. playAreaStop runs in both branches.
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            sound.texture = soundTexture[0];
            BGSound.Instance.bgPlay();
            BGSound.Instance.playAreaStop();
        }
        else
        {
            sound.texture = soundTexture[1];
            BGSound.Instance.bgStop();
            BGSound.Instance.playAreaStop();

        }



    }

    public void BackButton()
    {
        ClickSound();
        this.Close();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Back", "Settings_Panel");

    }

    /// <summary>
    /// Cycles Controller from 0 to 1 to 2 and back to 0. For example, a press while on gyro (2)
    /// returns to touch screen and texture 0.
    /// </summary>
    public void ArrowButtonClick()
    {
        if (PlayerPrefs.GetInt("Controller") == 0)
        {
            controller.texture = controllerTexture[1];
            RCCSettings.mobileController = RCC_Settings.MobileController.SteeringWheel;
            PlayerPrefs.SetInt("Controller", 1);
            GoogleMobileAdsDemoScript.Instance.LogEvent("Controller_Clicked", "SteerWheel", "Settings_Panel");
        }
        else if (PlayerPrefs.GetInt("Controller") == 1)
        {
            controller.texture = controllerTexture[2];
            RCCSettings.mobileController = RCC_Settings.MobileController.Gyro;
            PlayerPrefs.SetInt("Controller", 2);
            GoogleMobileAdsDemoScript.Instance.LogEvent("Controller_Clicked", "Tilt", "Settings_Panel");

        }
        else if (PlayerPrefs.GetInt("Controller") == 2)
        {
            controller.texture = controllerTexture[0];
            RCCSettings.mobileController = RCC_Settings.MobileController.TouchScreen;
            GoogleMobileAdsDemoScript.Instance.LogEvent("Controller_Clicked", "Arrow", "Settings_Panel");

            PlayerPrefs.SetInt("Controller", 0);
        }
        ClickSound();
    }

    public void SoundButtonClick()
    {
        // Sound 1 means muted, so a press while muted sets 0 and restarts the music; otherwise it
        // sets 1 and stops the music.
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            sound.texture = soundTexture[0];
            PlayerPrefs.SetInt("Sound", 0);
            BGSound.Instance.bgPlay();
            GoogleMobileAdsDemoScript.Instance.LogEvent("Controller_Clicked", "SoundOFF", "Settings_Panel");
        }
        else
        {
            sound.texture = soundTexture[1];
            PlayerPrefs.SetInt("Sound", 1);
            BGSound.Instance.bgStop();
            GoogleMobileAdsDemoScript.Instance.LogEvent("Controller_Clicked", "SoundON", "Settings_Panel");
        }
    }



    public void QualityClick()
    {

        ClickSound();



        // Cycles Graphics_Quality from 1 to 2 to 3 and back to 1, passing the same number to
        // QualitySettings.SetQualityLevel. The stored value is therefore used directly as a
        // quality level index, and those levels must exist in the project's quality settings.
        if (PlayerPrefs.GetInt("Graphics_Quality") == 1)
        {

            graphic.texture = graphicTexture[1];

            PlayerPrefs.SetInt("Graphics_Quality", 2);

            QualitySettings.SetQualityLevel(2);
            GoogleMobileAdsDemoScript.Instance.LogEvent("Quality_Clicked", "LOW", "Settings_Panel");
        }
        else if (PlayerPrefs.GetInt("Graphics_Quality") == 2)
        {
            graphic.texture = graphicTexture[2];
            PlayerPrefs.SetInt("Graphics_Quality", 3);

            QualitySettings.SetQualityLevel(3);
            GoogleMobileAdsDemoScript.Instance.LogEvent("Quality_Clicked", "MEDIUM", "Settings_Panel");
        }
        else if (PlayerPrefs.GetInt("Graphics_Quality") == 3)
        {
            graphic.texture = graphicTexture[0];
            PlayerPrefs.SetInt("Graphics_Quality", 1);

            QualitySettings.SetQualityLevel(1);
            GoogleMobileAdsDemoScript.Instance.LogEvent("Quality_Clicked", "HIGH", "Settings_Panel");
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
