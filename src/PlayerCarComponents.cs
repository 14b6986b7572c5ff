/*
 * Tracks the player's taxi: it holds the driver and passenger seats, doors and trigger points, and
 * each frame pins the driver and passenger to one of them. It also turns collisions into
 * penalties. OnCollisionEnter starts the Damage coroutine for any hit that is not tagged "Road".
 * Damage lowers the car health shown in Game_Manager's health bar and takes XP or cash. When
 * health runs out it locks the car and opens the repair panel. The isCoroutineRunning flag acts as
 * a five second cooldown between damage events, and a static instance is published in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only one copy is expected in the scene, because Start overwrites the static instance with
/// whichever component started last.
/// </summary>
public class PlayerCarComponents : MonoBehaviour {
    [Header ("Driver")]
    public Transform handleTrigger;
    public Transform door;
    public Transform sitPoint;
    /// <summary>
    /// Null until assigned; Update does nothing while it is null.
    /// </summary>
    [HideInInspector]
    public Transform driver;
    
    [Header ("Passenger")]
    public Transform passengerTrigger;
    public Transform passengerDoor;
    public Transform passengerSitPoint;
    [HideInInspector]
    public Transform passenger;

    [Header ("Other Car Components")]
    public GameObject lightsGameobject;
    public GameObject wheelCollidersGameobject;
    /// <summary>
    /// When true, Update seats the passenger at passengerSitPoint; otherwise it keeps the passenger
    /// at passengerTrigger.
    /// </summary>
    public bool passengerSit;
    public Rigidbody carRigidbody;
    /// <summary>
    /// Public, but Start overwrites any Inspector value with the rigidbody's mass at startup.
    /// </summary>
    public float originalRigidbodyMass;

    public static PlayerCarComponents instance;

    /// <summary>
    /// Set while Damage runs, including its five second wait, so further collisions in that window
    /// start no new Damage.
    /// </summary>
    private bool isCoroutineRunning;

    public bool driving = true;

    void Start () {

        // Other scripts can reach this car through the static field once Start has run; before
        // that it may be null.
        instance = this;

        originalRigidbodyMass = carRigidbody.mass;

    }

    // Update is called once per frame
    void Update () {

        if (driver == null) {
            return;
        }

        // While driving, the method returns right after seating the driver, so the passenger
        // placement and the driver physics re-enabling below run only when driving is false.
        if (driving) {

            driver.position = sitPoint.position;
            driver.rotation = sitPoint.rotation;
            return;

        } else {

            driver.position = handleTrigger.position;
            driver.rotation = handleTrigger.rotation;

        }

        if (passenger && passengerSit) {

            passenger.position = passengerSitPoint.position;
            passenger.rotation = passengerSitPoint.rotation;

        } else if (passenger) {

            passenger.position = passengerTrigger.position;
            passenger.rotation = passengerTrigger.rotation;

        }

        // Switches the driver's child rigidbodies back to physics and enables their colliders,
        // every frame while not driving.
        foreach (Rigidbody r in driver.GetComponentsInChildren(typeof(Rigidbody))) {

            r.isKinematic = false;

        }

        foreach (Collider co in driver.GetComponentsInChildren(typeof(Collider))) {

            co.enabled = true;

        }

    }

    void OnCollisionEnter (Collision collision) {



        // A hit starts Damage only if no Damage is pending and the repair panel is closed, so a
        // wrecked car takes no further damage until it is repaired.
        if (collision.collider.tag != "Road" && !isCoroutineRunning) {

            if (Game_Manager.instance != null) {

                if (!Game_Manager.instance.repair_Car_Panel.isOpen) {

                    StartCoroutine (Damage (collision));

                }

            }

        }

        // This check runs even during the cooldown, so any obstacle hit becomes a loose 5-mass
        // body the car can push around; one that already has a Rigidbody is left unchanged.
        if (collision.collider.tag == "Obstacle") {

            if (collision.gameObject.GetComponent<Rigidbody> () == null) {

                collision.gameObject.AddComponent<Rigidbody> ();
                collision.gameObject.GetComponent<Rigidbody> ().mass = 5;
                collision.gameObject.GetComponent<Rigidbody> ().interpolation = RigidbodyInterpolation.Interpolate;

            }

        }

    }

    IEnumerator Damage (Collision collision) {

        isCoroutineRunning = true;

        // In mode 1 collisions cost nothing: the flag is cleared at once and none of the penalties
        // or the wait below run.
        if (PlayerPrefs.GetInt ("Mode") == 1) {

            isCoroutineRunning = false;
            StopCoroutine ("Damage");

        } else {

            // Ordinary crash above speed 10: health over 1 drops by one, and the bar slot at the
            // new value is hidden, so health 3 becomes 2 and healthBar[2] is hidden. At health 1
            // or less the car is wrecked: health set to 0, control removed and the repair panel
            // opened.
            if (Game_Manager.instance.RCCV3.speed > 10f && collision.collider.tag != "Human" && collision.collider.tag != "Passenger") {

                if (Game_Manager.instance.carHealth > 1) {

                    Game_Manager.instance.carHealth--;
                    Game_Manager.instance.control_Panel.healthBar[Game_Manager.instance.carHealth].enabled = false;
                    Game_Manager.instance.control_Panel.ShowCrashed ();
                } else {

                    RCC_MobileButtons.instance.ReleasedUIButtons ();

                    Game_Manager.instance.carHealth = 0;
                    Game_Manager.instance.control_Panel.healthBar[Game_Manager.instance.carHealth].enabled = false;
                    Game_Manager.instance.RCCV3.canControl = false;

                    MyExtension.Open (Game_Manager.instance.repair_Car_Panel);

                    Game_Manager.instance.repair_Car_Panel.isOpen = true;
                    
                    GoogleMobileAdsDemoScript.Instance.Show_I_Video();

                }

            }

            // Hitting a passenger above speed 2 fails the mission outright, whatever the health.
            if (collision.collider.tag == "Passenger" && Game_Manager.instance.RCCV3.speed > 2f) {

                RCC_MobileButtons.instance.ReleasedUIButtons ();

                Game_Manager.instance.levelFailedPanel.OnMissionFailed ();

                MyExtension.Open (Game_Manager.instance.levelFailedPanel);

            }

            // A pedestrian hit above speed 2 costs two health. From 3 it goes to 1 and hides
            // healthBar[2] and healthBar[1]. From 2 it reaches 0 and wrecks the car.
            if (collision.collider.tag == "Human" && Game_Manager.instance.RCCV3.speed > 2f) {

                if (Game_Manager.instance.carHealth >= 2) {

                    Game_Manager.instance.carHealth -= 2;
                    Game_Manager.instance.control_Panel.healthBar[Game_Manager.instance.carHealth + 1].enabled = false;
                    Game_Manager.instance.control_Panel.healthBar[Game_Manager.instance.carHealth].enabled = false;
                    Game_Manager.instance.control_Panel.ShowCrashed ();
                    if (Game_Manager.instance.carHealth == 0) {

                        RCC_MobileButtons.instance.ReleasedUIButtons ();

                        Game_Manager.instance.control_Panel.healthBar[Game_Manager.instance.carHealth].enabled = false;
                        Game_Manager.instance.RCCV3.canControl = false;

                        MyExtension.Open (Game_Manager.instance.repair_Car_Panel);

                        Game_Manager.instance.repair_Car_Panel.isOpen = true;
                        
                        GoogleMobileAdsDemoScript.Instance.Show_I_Video();

                    }

                } else if (Game_Manager.instance.carHealth == 1) {

                    Game_Manager.instance.carHealth--;
                    Game_Manager.instance.control_Panel.healthBar[Game_Manager.instance.carHealth].enabled = false;
                    Game_Manager.instance.control_Panel.ShowCrashed ();
                    if (Game_Manager.instance.carHealth == 0) {


                        RCC_MobileButtons.instance.ReleasedUIButtons ();

                        Game_Manager.instance.control_Panel.healthBar[Game_Manager.instance.carHealth].enabled = false;
                        Game_Manager.instance.RCCV3.canControl = false;

                        MyExtension.Open (Game_Manager.instance.repair_Car_Panel);

                        Game_Manager.instance.repair_Car_Panel.isOpen = true;
                        
                        GoogleMobileAdsDemoScript.Instance.Show_I_Video();

                    }

                } else {

                    RCC_MobileButtons.instance.ReleasedUIButtons ();

                    Game_Manager.instance.carHealth = 0;
                    Game_Manager.instance.control_Panel.healthBar[Game_Manager.instance.carHealth].enabled = false;
                    Game_Manager.instance.RCCV3.canControl = false;

                    MyExtension.Open (Game_Manager.instance.repair_Car_Panel);

                    Game_Manager.instance.repair_Car_Panel.isOpen = true;
                    
                        GoogleMobileAdsDemoScript.Instance.Show_I_Video();

                }

                // A pedestrian hit also costs 100 cash, but only when at least 100 is held;
                // otherwise the cash is left unchanged.
                if (PlayerPrefs.GetInt ("Taxi_Simulator_Total_Cash") >= 100) {

                    PlayerPrefs.SetInt ("Taxi_Simulator_Total_Cash", PlayerPrefs.GetInt ("Taxi_Simulator_Total_Cash") - 100);

                    Game_Manager.instance.control_Panel.aiDeadAnimation.Play ();

                }

            } else if (Game_Manager.instance.RCCV3.speed > 10f && PlayerPrefs.GetInt ("Total_XP") >= 20) {

                PlayerPrefs.SetInt ("Total_XP", PlayerPrefs.GetInt ("Total_XP") - 20);

                Game_Manager.instance.control_Panel.trafficText.text = "Crashed -20XP";
                Game_Manager.instance.control_Panel.trafficText.GetComponent<UnityEngine.UI.Text> ().color = Color.red;
                Game_Manager.instance.control_Panel.trafficTextAnimation.Play ();

            }

            // Keeps isCoroutineRunning set for five seconds, which is the damage cooldown.
            yield return new WaitForSeconds (5);

            isCoroutineRunning = false;

            StopCoroutine ("Damage");

        }

    }

}
