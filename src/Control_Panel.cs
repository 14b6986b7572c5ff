/*
 * Drives the in-game control HUD. OnEnable shows the minimap and sets the character and taxi icons
 * from saved preferences and Level_Manager, and OnDisable hides the minimap again. The indicator,
 * gear, horn and camera buttons act on the car that Game_Manager and RCC_SceneManager expose, and
 * each one logs an analytics event. ShowCrashed picks a random background and a crash message that
 * has not been shown yet. Start and ShowCrashed track those messages in crashNo and in saved
 * "CrashedStrings_" flags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Control_Panel : MonoBehaviour
{
    /// <summary>
    /// OnDisable tests this with Unity's overloaded bool check, which also treats a destroyed
    /// object as false.
    /// </summary>
    public GameObject minimap;

    public Image playerIcon;
    public Text trafficText;
    public Animation trafficTextAnimation;

    public GameObject uTurnSign;

    public Animation aiDeadAnimation;

    public Text kmhText;

    public RawImage[] healthBar;

    public Text crashedTxt;
    public RawImage crashedBG;
    /// <summary>
    /// Backgrounds for ShowCrashed; a new one is drawn at random for every crash.
    /// </summary>
    public Texture[] crashedTex;

    public RawImage characterIcon;
    /// <summary>
    /// Indexed by the current mission's character_No, here and in LevelCompletePanel.NextButton.
    /// </summary>
    public Texture[] characterTex;

    public Image playerTaxiMinimapIcon;
    /// <summary>
    /// Indexed by the saved "SelectedCar" value, so it needs one sprite for each car index that can
    /// be saved.
    /// </summary>
    public Sprite[] taxiTex;

    /// <summary>
    /// Indices into crashedStrings that have not been shown yet. Start fills it from the saved
    /// flags, and ShowCrashed removes one per crash and refills it once it is empty.
    /// </summary>
    public List<int> crashNo = new List<int>();

    /// <summary>
    /// Message i pairs with the saved key "CrashedStrings_" + i, where 1 marks it as shown.
    /// </summary>
    public string[] crashedStrings;

    public Animation crashedAnimation;

    [Header("Raw Image")]
    public RawImage leftIndicatorRawImage;
    public RawImage rightIndicatorRawImage;
    public RawImage driveRawImage;
    public RawImage reverseRawImage;

    /// <summary>
    /// Each of these arrays uses index 0 for the idle look and index 1 for the active look.
    /// </summary>
    [Header("Texture")]
    public Texture[] leftIndicator;
    public Texture[] rightIndicator;
    public Texture[] drive;
    public Texture[] reverse;

    [Header("Animation")]
    public Animation leftIndicatorAnimation;
    public Animation rightIndicatorAnimation;

    private System.TimeSpan timeSpan;

    /// <summary>
    /// Runs on every enable, so the character and taxi icons follow the mission (the selected one in
    /// career, the drawn one in free mode) and car at that moment; an index past the end of either
    /// texture array throws here.
    /// </summary>
    void OnEnable()
    {
        minimap.SetActive(true);
        // Mode 0 takes the mission the player chose. Any other mode takes the free-mode mission
        // that Level_Manager drew.
        int _missionSelected = PlayerPrefs.GetInt("Mode") == 0 ? PlayerPrefs.GetInt("MissionSelected") : Level_Manager.Instance.randomFreeModeMission;

        characterIcon.texture = characterTex[Level_Manager.Instance.missions[_missionSelected].character_No];
        playerTaxiMinimapIcon.sprite = taxiTex[PlayerPrefs.GetInt("SelectedCar")];
    }

    void Start()
    {
        // Restores the unseen messages across sessions. A flag of 0, or a key that was never saved
        // (GetInt returns 0), counts as unseen; with three strings and only flag 1 set, crashNo
        // becomes [0, 2].
        for (int i = 0; i < crashedStrings.Length; i++)
        {
            if (PlayerPrefs.GetInt("CrashedStrings_" + i) == 0)
            {
                crashNo.Add(i);
            }
        }
    }

    public void PauseButton()
    {
        this.ClickSound();
        MyExtension.Open(Game_Manager.instance.pause_Panel);
        Game_Manager.instance.playerMode = Game_Manager.GameMode.pause;
        // PauseGame runs one second later through Invoke by name, so renaming that method on the
        // pause panel breaks this without a compile error.
        Game_Manager.instance.pause_Panel.Invoke("PauseGame", 1f);
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Pause", "Control_Panel");
    }

    public void LeftIndicator()
    {
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "LeftIndicator", "Control_Panel");

        // Works only while the engine runs. Pressing the side that is already on turns it off, and
        // pressing the other side switches to it. The opposite icon is always reset afterwards, so
        // at most one side looks lit.
        if (Game_Manager.instance.RCCV3.engineRunning)
        {
            if (Game_Manager.instance.RCCV3.indicatorsOn != RCC_CarControllerV3.IndicatorsOn.Left)
            {
                Game_Manager.instance.RCCV3.indicatorsOn = RCC_CarControllerV3.IndicatorsOn.Left;
                leftIndicatorRawImage.texture = leftIndicator[1];
                leftIndicatorAnimation.Play();
            }
            else
            {
                Game_Manager.instance.RCCV3.indicatorsOn = RCC_CarControllerV3.IndicatorsOn.Off;
                leftIndicatorRawImage.texture = leftIndicator[0];
                leftIndicatorAnimation.Stop();
                // Stopping the blink goes together with restoring opaque white, so the idle icon
                // shows at full colour.
                leftIndicatorRawImage.color = new Color32(255, 255, 255, 255);
            }

            rightIndicatorRawImage.texture = rightIndicator[0];
            rightIndicatorAnimation.Stop();
            rightIndicatorRawImage.color = new Color32(255, 255, 255, 255);
        }
    }

    /// <summary>
    /// Mirrors LeftIndicator with the sides swapped.
    /// </summary>
    public void RightIndicator()
    {
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "RightIndicator", "Control_Panel");

        if (Game_Manager.instance.RCCV3.engineRunning)
        {
            if (Game_Manager.instance.RCCV3.indicatorsOn != RCC_CarControllerV3.IndicatorsOn.Right)
            {
                Game_Manager.instance.RCCV3.indicatorsOn = RCC_CarControllerV3.IndicatorsOn.Right;
                rightIndicatorRawImage.texture = rightIndicator[1];
                rightIndicatorAnimation.Play();
            }
            else
            {
                Game_Manager.instance.RCCV3.indicatorsOn = RCC_CarControllerV3.IndicatorsOn.Off;
                rightIndicatorRawImage.texture = rightIndicator[0];
                rightIndicatorAnimation.Stop();
                rightIndicatorRawImage.color = new Color32(255, 255, 255, 255);
            }

            leftIndicatorRawImage.texture = leftIndicator[0];
            leftIndicatorAnimation.Stop();
            leftIndicatorRawImage.color = new Color32(255, 255, 255, 255);
        }
    }

    public void Horn()
    {
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Horn", "Control_Panel");

        // The horn plays only when the shared sound source is idle. It never cuts off another
        // clip, and presses during playback are ignored.
        if (Game_Manager.instance.RCCV3.engineRunning && CarCustomization.instance.soundSource.isPlaying == false)
        {
            CarCustomization.instance.soundSource.clip = Game_Manager.instance.hornClip;
            CarCustomization.instance.soundSource.Play();
        }
    }

    public void ChangeCamera()
    {
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "ChangeCamera", "Control_Panel");
        RCC_Camera.instance.ChangeCamera();
    }

    public void OnDisable()
    {
        if (minimap)
        {
            minimap.SetActive(false);
        }
    }

    public void Drive()
    {
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "ForwardGear", "Control_Panel");
        // The icons are set through Game_Manager's control_Panel reference, using this instance's
        // textures.
        Game_Manager.instance.control_Panel.driveRawImage.texture = drive[1];
        Game_Manager.instance.control_Panel.reverseRawImage.texture = reverse[0];
        // ChangeGear is started by name with 0 for forward; Reverse passes -1.
        RCC_SceneManager.Instance.activePlayerVehicle.StartCoroutine("ChangeGear", 0);
    }

    public void Reverse()
    {
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "ReverseGear", "Control_Panel");
        Game_Manager.instance.control_Panel.reverseRawImage.texture = reverse[1];
        Game_Manager.instance.control_Panel.driveRawImage.texture = drive[0];
        RCC_SceneManager.Instance.activePlayerVehicle.StartCoroutine("ChangeGear", -1);
    }

    void ClickSound()
    {
        if (BGSound.Instance != null)
        {
            BGSound.Instance.BTEffect();
        }
    }

    public void ShowCrashed()
    {

        int _bgRand = Random.Range(0, crashedTex.Length);

        if (_bgRand == crashedTex.Length)
        {
            _bgRand = Random.Range(0, crashedTex.Length - 1);
        }

        // An empty crashedTex array makes this indexing throw.
        crashedBG.texture = crashedTex[_bgRand];


        // Once every message has been shown, all flags are cleared and every index comes back, so
        // the messages cycle without repeats until each one has appeared.
        if (crashNo.Count == 0)
        {
            for (int i = 0; i < crashedStrings.Length; i++)
            {
                PlayerPrefs.SetInt("CrashedStrings_" + i, 0);
                crashNo.Add(i);
            }

        }

        // For example, with crashNo = [0, 2] and a draw of 1, message 2 is shown,
        // "CrashedStrings_2" is saved as 1, and crashNo becomes [0].
        int _randomValue = UnityEngine.Random.Range(0, crashNo.Count);
        if (_randomValue == crashNo.Count)
        {
            _randomValue = UnityEngine.Random.Range(0, crashNo.Count - 1);
        }

        crashedTxt.text = crashedStrings[crashNo[_randomValue]];
        PlayerPrefs.SetInt("CrashedStrings_" + crashNo[_randomValue], 1);
        crashNo.RemoveAt(_randomValue);

        // The text and background are set either way; only the animation depends on carHealth
        // being non-zero.
        if (Game_Manager.instance.carHealth != 0)
        {
            crashedAnimation.Play();
        }
    }
}
