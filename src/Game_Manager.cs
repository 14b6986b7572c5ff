/*
 * Runs one play session. On Awake it draws a start index from Level_Manager, spawns the selected
 * taxi and the on-foot player at the matching spawn points, and turns on the matching ad boards.
 * Start hands the car's transform to AIContoller.manager, moves the audio listener onto the
 * vehicle camera and stops the menu music. While the mode is running, each frame adds to the
 * lifetime play time and, while a passenger rides, to the trip distance. Every frame it keeps the
 * sky dome and clouds over the player, and it saves the car's fuel on destroy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game_Manager : MonoBehaviour
{
    public enum GameMode
    {
        start,
        running
        , pause
        , stop
    }

    [Header("Panel References")]
    public Control_Panel control_Panel;
    public Pause_Panel pause_Panel;
    public Fuel_Panel fuel_Panel;
    public Repair_Car_Panel repair_Car_Panel;
    public MissionSuccess_Panel missionSuccess_Panel;
    public HowtoPlay_Panel howtoPlay_Panel;
    public LevelCompletePanel levelCompletePanel;
    public LevelFailedPanel levelFailedPanel;
    public Feedback_Panel feedback_Panel;
    public No_Internet_Panel no_Internet_Panel;
    public Try_Again_Panel try_Again_Panel;
    public Need_Cash_Panel need_Cash_Panel;
    public RateUs_Panel rateUs_Panel;
    
    private RCC_Settings RCCSettingsInstance;
    private RCC_Settings RCCSettings
    {
        // Reads RCC_Settings.Instance only on first access and reuses the cached reference
        // afterward.
        get
        {
            if (RCCSettingsInstance == null)
            {
                RCCSettingsInstance = RCC_Settings.Instance;
            }
            return RCCSettingsInstance;
        }
    }

    public static Game_Manager instance;
    
    public GameMode playerMode;

    [Header("Player")]
    public RCC_CarControllerV3 RCCV3;
    public GameObject car;
    public GameObject player;
    public int carHealth;
    public GameObject player_Camera;
    public GameObject minimap_Camera;
    public bool isSeatBeltOn;
    public float tempDistance;
    public int totalCustomer;

    [Header("Spawning Locations")]
    public GameObject[] carSpawningLocations;
    public GameObject[] playerSpawningLocations;
    public GameObject[] pickUpLocations;
    public GameObject[] passengerLocations;
    public GameObject dropZone;
    public GameObject pickUpZone;
    public float totalGamePlayTime;
    public float timerCounter;

    //Passenger In and Out variable
    public bool passengerIn;

    [Header("Gas Stations")]
    public GameObject[] gasStationIcons;

    [Header("Sound Clips")]
    public AudioClip[] doorClips;
    public AudioClip hornClip;

    //Panaorama related
    public Animation blackImageAnimation;
    public Transform dome;
    public Transform clouds;
    public int domeYPos;
    public int cloudsYPos;

    public GameObject admixBillboards;
    public GameObject[] admixAds;
    public GameObject[] admixAdsBoards;

    Vector3 cloudsPos;
    Vector3 domePos;

    int startIndex;
    private void Awake()
    {       
        instance = this;
        playerMode = GameMode.running;

        // One index picks the car spawn point, the player spawn point and the ad boards, so each
        // of those arrays needs an entry for every index Level_Manager can return (0–9).
        startIndex = Level_Manager.Instance.AddNewPositions();

        // Index 6 turns on its own board and the one at 5, index 5 turns on none, and any other
        // index turns on just its own.
        if (startIndex.Equals(6))
        {
            admixAds[startIndex].SetActive(true);
            admixAds[startIndex - 1].SetActive(true);
        }
        else if(startIndex != 5){
            admixAds[startIndex].SetActive(true);
        }
        
        //taking i.e. instantiating the car on selected mission.
        car = Instantiate(Resources.Load("Taxi/Taxi_" + PlayerPrefs.GetInt("SelectedCar")), carSpawningLocations[startIndex].transform.position, carSpawningLocations[startIndex].transform.rotation) as GameObject;
        RCCV3 = car.GetComponent<RCC_CarControllerV3>();

        player_Camera.SetActive(true);

        //taking i.e. instantiating the player on selected mission.
        player = Instantiate(Resources.Load("Player"), playerSpawningLocations[startIndex].transform.position, playerSpawningLocations[startIndex].transform.rotation) as GameObject;
        // The player is linked to the scene object named RCCCamera, and the on-foot camera is set
        // to follow the spawned player.
        player.GetComponent<Player>().rcc_Camera = GameObject.Find("RCCCamera");
        player_Camera.GetComponent<PlayerCamera>().target = player.transform;
        carHealth = 4;

        if (GoogleMobileAdsDemoScript.Instance != null)
        {
            GoogleMobileAdsDemoScript.Instance.HideBanner();
            GoogleMobileAdsDemoScript.Instance.HideBannerTop();
        }

        // Lifetime play time and customer count are loaded from prefs so that Update can keep
        // adding to the saved totals.
        totalGamePlayTime = PlayerPrefs.GetFloat("Total_Play_Time");
        totalCustomer = PlayerPrefs.GetInt("Total_Customer");

        // Billboards are hidden when the device reports no network reachability at load time.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            admixBillboards.SetActive(false);
        }
    }

    void Start()
    {
        AIContoller.manager.player = car.transform;
        //we need to make sure the game is not freezed
        Time.timeScale = 1;
        // Unity expects a single active AudioListener, so the one on the persistent BGSound object
        // is removed and a new one is added to the vehicle camera.
        if (BGSound.Instance != null)
        {
            Destroy(BGSound.Instance.GetComponent<AudioListener>());
            RCC_Camera.instance.gameObject.AddComponent<AudioListener>();
        }

        if (BGSound.Instance != null)
        {
            BGSound.Instance.bgStop();
        }

        if (GoogleMobileAdsDemoScript.Instance != null)
        {
            GoogleMobileAdsDemoScript.Instance.LogScreen("PlayArea");
        }
    }

    public void HowtoPlayOpen()
    {
        // The tutorial opens only while the flag is still 0. Setting it to a nonzero marker stops
        // it from opening on later sessions.
        if (PlayerPrefs.GetInt("HowToPlay") == 0)
        {
            howtoPlay_Panel.Open();
            PlayerPrefs.SetInt("HowToPlay", 123);
        }
    }

    void OnDestroy()
    {
        // Stores the current tank level under the selected car's key, for example "Car_2_Fuel".
        // UI_Manager.Awake reads this key back into the menu car.
        PlayerPrefs.SetFloat("Car_" + PlayerPrefs.GetInt("SelectedCar") + "_Fuel", RCCV3.fuelTank);
    }

    void Update()
    {

        // Nothing below runs until the player has been spawned.
        if (player == null)
        {
            return;
        }

        if (playerMode == GameMode.running)
        {
            totalGamePlayTime += Time.deltaTime;
            // The total is written to prefs on every running frame, so it persists without a
            // separate save step.
            PlayerPrefs.SetFloat("Total_Play_Time", totalGamePlayTime);

            control_Panel.kmhText.text = RCCV3.speed.ToString("0") + " KMH";
   
            if (passengerIn)
            {
                // Distance grows by speed times frame time divided by 3000. At 60 KMH for one
                // second, that adds 0.02.
                tempDistance += RCCV3.speed * Time.deltaTime / 3000;
            }
        }

        // Dome and clouds follow the player's horizontal position but keep their fixed heights in
        // every mode, not only while running.
        domePos = player.transform.position;
        cloudsPos = player.transform.position;

        domePos.y = domeYPos;
        cloudsPos.y = cloudsYPos;

        dome.position = domePos;
        clouds.position = cloudsPos;
    }

    public void Volume()
    {
        // Only when sound is on does this swap the background track for the play-area track.
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            BGSound.Instance.bgStop();
            BGSound.Instance.playAreaPlay();
        }
    }
}
