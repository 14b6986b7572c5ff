// Replacement for the city traffic and vehicle-entry kit (not its code): the members the scripts use.
using System.Collections;
using UnityEngine;

public enum ControlMode { simple, touch }

public enum PlayerCarStatus { Idle, InTrigger, OpenDoor, inCar }

public enum TrafficMode { Go, Wait, Stop }

public class AIContoller : MonoBehaviour
{
    public static AIContoller manager;
    public Transform player;

    void Awake()
    {
        manager = this;
    }
}

public class GameControl : MonoBehaviour
{
    public static GameControl manager;
    public static bool driving;
    public ControlMode controlMode;

    void Awake()
    {
        manager = this;
    }
}

/// <summary>On the player: staying in a "HandleTrigger" stops the walk, opens the door and seats
/// the player at the car's sit point.</summary>
public class DriveVehicle : MonoBehaviour
{
    public static DriveVehicle instance;
    public bool inCar;
    public PlayerCarStatus playerCarStatus;
    PlayerCarComponents car;

    void Awake()
    {
        instance = this;
    }

    void OnTriggerStay(Collider other)
    {
        if (playerCarStatus != PlayerCarStatus.Idle || !other.CompareTag("HandleTrigger"))
            return;
        car = other.transform.root.GetComponent<PlayerCarComponents>();
        GetComponent<Animator>().SetFloat("Forward", 0f);
        playerCarStatus = PlayerCarStatus.InTrigger;
        StartCoroutine(GetIn());
    }

    IEnumerator GetIn()
    {
        yield return new WaitForSeconds(0.5f);
        playerCarStatus = PlayerCarStatus.OpenDoor;
        yield return new WaitForSeconds(1f);
        transform.parent = car.sitPoint;
        transform.position = car.sitPoint.position;
        transform.rotation = car.sitPoint.rotation;
        GetComponent<Collider>().enabled = false;
        car.driver = transform;
        playerCarStatus = PlayerCarStatus.inCar;
        inCar = true;
        GameControl.driving = true;
    }
}

/// <summary>Follows its target from behind.</summary>
public class PlayerCamera : MonoBehaviour
{
    public Transform target;

    void LateUpdate()
    {
        if (target == null)
            return;
        transform.position = target.position - target.forward * 4f + Vector3.up * 2f;
        transform.LookAt(target);
    }
}

public class TrafficLight : MonoBehaviour
{
    public Node nodeComponent;
}

/// <summary>Cycles Go, Wait, Stop on its timers.</summary>
public class Node : MonoBehaviour
{
    public TrafficMode trafficMode;
    public float goTime = 10f;
    public float waitTime = 3f;
    public float stopTime = 10f;
    float timer;

    void Update()
    {
        timer += Time.deltaTime;
        float limit = trafficMode == TrafficMode.Go ? goTime : trafficMode == TrafficMode.Wait ? waitTime : stopTime;
        if (timer >= limit)
        {
            timer = 0f;
            trafficMode = (TrafficMode)(((int)trafficMode + 1) % 3);
        }
    }
}

public class DestroyGameObject : MonoBehaviour { }
