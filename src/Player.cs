/*
 * Drives the cut scene in which the player character walks to the car and gets in, switching
 * cameras as DriveVehicle's playerCarStatus changes. Start hides the controls and disables
 * driving, and FixedUpdate hands control back on the first in-car physics step.
 */
using UnityEngine;

/// <summary>
/// Player character animation in cut scene
/// </summary>
public class Player : MonoBehaviour
{
    public GameObject rcc_Camera;
    private GameObject handleTrigger;
    private DriveVehicle driveVehicle;
    private Animator anim;
    private bool inCarSetUp;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
        driveVehicle = GetComponent<DriveVehicle>();
        // Needs an object tagged HandleTrigger in the scene; the character turns toward it.
        handleTrigger = GameObject.FindGameObjectWithTag("HandleTrigger");
        Game_Manager.instance.control_Panel.gameObject.SetActive(false);
        Game_Manager.instance.RCCV3.canControl = false;

        transform.LookAt(handleTrigger.transform);
        // Keeps only the yaw, so the character stays upright when the handle sits higher or lower
        // than it.
        transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
        // A Forward value of 0.5 sets the character's walk animation going toward the handle.
        anim.SetFloat("Forward", 0.5f);

    }


    void FixedUpdate()
    {
        if (driveVehicle.playerCarStatus == PlayerCarStatus.InTrigger)
        {
            // The activeSelf checks make each camera switch happen once rather than on every
            // physics step.
            if (rcc_Camera.activeSelf == true)
            {
                rcc_Camera.SetActive(false);

            }
        }
        else if (driveVehicle.playerCarStatus == PlayerCarStatus.OpenDoor)
        {
            if (rcc_Camera.activeSelf == false)
            {
                rcc_Camera.SetActive(true);
                Game_Manager.instance.player_Camera.SetActive(false);


            }

        }
        else if (driveVehicle.playerCarStatus == PlayerCarStatus.inCar)
        {
            // canControl was cleared in Start. Only on the first in-car frame: enables driving, the
            // minimap gas icons, the control panel and the how-to-play screen.
            if (!inCarSetUp)
            {
                inCarSetUp = true;
                Game_Manager.instance.RCCV3.canControl = true;
                for (int i = 0; i < Game_Manager.instance.gasStationIcons.Length; i++)
                {
                    Game_Manager.instance.gasStationIcons[i].GetComponent<bl_MiniMapItem>().enabled = true;
                }
                Game_Manager.instance.control_Panel.gameObject.SetActive(true);
                Game_Manager.instance.HowtoPlayOpen();

                // The volume is applied only when a background sound instance exists.
                if (BGSound.Instance != null)
                {
                    Game_Manager.instance.Volume();
                }


            }

        }
    }

}
