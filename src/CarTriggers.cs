/*
 * Reacts to the player car's trigger contacts with drop zones, pickup zones and fuel stations,
 * acting only once the car is nearly stopped (speed under 0.5). Entering a drop zone caches the
 * passenger's PassengerAI; staying there facing the right way starts a two-second sequence that
 * ends the ride, turns the passenger into a walking character and shows mission success. Facing
 * the wrong way shows a U-turn sign, cleared on exit. Fuel stations open the purchase version of
 * the fuel panel, while Update opens the empty-tank version, and zones are retagged "Untagged" so
 * repeated stay callbacks don't act twice.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Triggers of different colliders on the player car
/// </summary>
public class CarTriggers : MonoBehaviour
{

    /// <summary>
    /// Set in OnTriggerEnter; OnTriggerStay and DestroyObjects use it, so the enter callback has to
    /// run for the current drop zone first.
    /// </summary>
    public PassengerAI passengerAiScript;

    /// <summary>
    /// Keeps OnTriggerStay from starting a second DestroyObjects while one is still waiting.
    /// </summary>
    private bool isCoroutineRunning = false;

    //Drop Location trigger caches the passenger script
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "dropZone")
        {
            passengerAiScript = PlayerCarComponents.instance.passenger.gameObject.GetComponent<PassengerAI>();

        }
        
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "dropZone" && Game_Manager.instance.RCCV3.speed < 0.5f)
        {

            // Measured against the car's backward direction, so under 30 degrees means the car
            // faces against the zone's forward axis; a car pointing the same way as the zone gives
            // 180 and shows the U-turn sign.
            float angle = Vector3.Angle(-transform.forward, other.transform.forward);


            if (angle < 30)
            {
                passengerAiScript.insideDropZone = true;
                if (!isCoroutineRunning)
                {
                    StartCoroutine(DestroyObjects(other));
                }
            }
            else if (angle >= 120)
            {
                Game_Manager.instance.control_Panel.uTurnSign.SetActive(true);
            }
        }

        //Show U Turn sign on Pick Up Location 
        if (other.tag == "PickUpZone" && Game_Manager.instance.RCCV3.speed < 0.5f)
        {

            float angle = Vector3.Angle(-transform.forward, other.transform.forward);

            if (angle >= 120)
            {
                Game_Manager.instance.control_Panel.uTurnSign.SetActive(true);
            }
        }

        //Gas Station
        if (other.tag == "FuelStation" && Game_Manager.instance.RCCV3.speed < 0.5f)
        {
            float angle = Vector3.Angle(-transform.forward, other.transform.forward);

            if (angle <= 120)
            {
                // FuelPanel untags the station at once, so the stay callbacks that follow skip
                // this block until the tag is restored.
                StartCoroutine(FuelPanel(other));
                Game_Manager.instance.fuel_Panel.purchaseBt.SetActive(true);
                Game_Manager.instance.fuel_Panel.videoBt.SetActive(false);
                Game_Manager.instance.fuel_Panel.restartBt.SetActive(false);
                Game_Manager.instance.fuel_Panel.homeBt.SetActive(false);
                Game_Manager.instance.fuel_Panel.cancleBt.SetActive(true);
                Game_Manager.instance.fuel_Panel.Open();
                Game_Manager.instance.fuel_Panel.isOpen = true;
               
                Game_Manager.instance.RCCV3.KillEngine();

            }

          

        }


    }

    //Empty tank: the other half of the station's set, video, restart and main menu
    private void Update()
    {
        // The isOpen check stops the panel from being reopened every frame while the tank stays
        // empty.
        if (DriveVehicle.instance.inCar == true && Game_Manager.instance.RCCV3.fuelTank <= 0 && !Game_Manager.instance.fuel_Panel.isOpen)
        {
            Game_Manager.instance.fuel_Panel.purchaseBt.SetActive(false);
            Game_Manager.instance.fuel_Panel.videoBt.SetActive(true);
            Game_Manager.instance.fuel_Panel.restartBt.SetActive(true);
            Game_Manager.instance.fuel_Panel.homeBt.SetActive(true);
            Game_Manager.instance.fuel_Panel.cancleBt.SetActive(false);
            Game_Manager.instance.fuel_Panel.Open();
            Game_Manager.instance.fuel_Panel.isOpen = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {


        if (other.tag == "dropZone" || other.tag == "PickUpZone")
        {
            Game_Manager.instance.control_Panel.uTurnSign.SetActive(false);
        }

    }

    //Start Coroutine to stop receiving the gas station trigger

    IEnumerator FuelPanel(Collider other)
    {
        // While untagged, the station no longer matches in OnTriggerStay, so the panel opens at
        // most once per 20-second window.
        other.tag = "Untagged";
       
        yield return new WaitForSeconds(20);
        StopCoroutine("FuelPanel");
        other.tag = "FuelStation";
    }
   
    IEnumerator DestroyObjects(Collider other)
    {
        isCoroutineRunning = true;
        if (PassengerHandler.instance.dropZone)
        {
            PassengerHandler.instance.dropZone.GetComponent<bl_MiniMapItem>().DestroyItem(true);
        }
        // Untagging the zone keeps later stay callbacks from restarting this sequence.
        other.tag = "Untagged";

        //wait until player done his stop
        yield return new WaitForSeconds(2);
        // Restores the tag on the car's passenger trigger once the drop is finished.
        PlayerCarComponents.instance.passengerTrigger.tag = "PassengerTrigger";
        Destroy(PassengerHandler.instance.dropZone);
        Game_Manager.instance.RCCV3.canControl = false;
        Game_Manager.instance.missionSuccess_Panel.OnMissionSuccess();


        // The passenger becomes a free-walking character: its movement components are turned on,
        // its obstacle and sphere collider removed, it is tagged Human and its PassengerAI is
        // removed.
        passengerAiScript.gameObject.AddComponent<ThirdPersonCharacter>();
        passengerAiScript.characterComponents.navMeshAgent.enabled = true;
        passengerAiScript.characterComponents.aiCharacterControl.enabled = true;
        passengerAiScript.characterComponents.destroyGameObject.enabled = true;

        Destroy(passengerAiScript.characterComponents.myNavMeshObstacle);
        Destroy(passengerAiScript.characterComponents.mySphereCollider);

        passengerAiScript.gameObject.tag = "Human";
        Destroy(passengerAiScript);

        isCoroutineRunning = false;
    }
}
