// Replacement for Realistic Car Controller's vehicle (not its code): the members the scripts use,
// driving for real. The engine runs from Start; while it can be controlled, runs and has fuel, axis
// "Vertical" takes the speed (km/h) toward maxspeed, "Horizontal" turns it, and fuel falls with the
// throttle; an empty tank kills the engine; otherwise the car slows to 0.
using System.Collections;
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public enum IndicatorsOn { Off, Right, Left }

    public enum WheelType { FWD, RWD, AWD }

    public float fuelTank = 62f;
    public float fuelTankCapacity = 62f;
    public float fuelConsumptionRate = 0.1f;
    public float speed;
    public float maxspeed = 120f;
    public float engineTorque = 400f;
    public bool canControl = true;
    public bool engineRunning;
    public IndicatorsOn indicatorsOn;
    public WheelType _wheelTypeChoise = WheelType.RWD;
    public RCC_WheelCollider FrontLeftWheelCollider;
    public RCC_WheelCollider RearLeftWheelCollider;
    public bool repaired = true;
    public bool repairNow;
    public int direction = 1;

    void OnEnable()
    {
        RCC_SceneManager.Instance.activePlayerVehicle = this;
    }

    void Start()
    {
        StartEngine();
    }

    public void StartEngine()
    {
        engineRunning = true;
    }

    public void KillEngine()
    {
        engineRunning = false;
    }

    /// <summary>Gear 0 drives forward, -1 reverses.</summary>
    public IEnumerator ChangeGear(int gear)
    {
        direction = gear < 0 ? -1 : 1;
        yield break;
    }

    /// <summary>Repairs the car when repairNow is set.</summary>
    public void Damage()
    {
        if (repairNow)
        {
            repaired = true;
            repairNow = false;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        repaired = false;
    }

    void FixedUpdate()
    {
        float throttle = 0f;
        if (canControl && engineRunning && fuelTank > 0f)
        {
            throttle = Mathf.Clamp01(Input.GetAxis("Vertical"));
            fuelTank = System.Math.Max(0f, fuelTank - throttle * fuelConsumptionRate * Time.deltaTime);
            if (fuelTank <= 0f)
                KillEngine();
        }
        // Accelerates by engineTorque / 20 km/h a second and brakes at 40 km/h a second.
        float target = throttle * maxspeed;
        speed = Mathf.MoveTowards(speed, target, (target > speed ? engineTorque / 20f : 40f) * Time.deltaTime);
        if (speed > 0.5f && canControl)
            transform.rotation = transform.rotation * Quaternion.Euler(0f, Input.GetAxis("Horizontal") * 60f * direction * Time.deltaTime, 0f);
        transform.position += transform.forward * (direction * speed / 3.6f * Time.deltaTime);
    }
}

/// <summary>A wheel: its WheelCollider and camber.</summary>
public class RCC_WheelCollider : MonoBehaviour
{
    public float camber;

    public WheelCollider wheelCollider { get { return GetComponent<WheelCollider>(); } }
}

/// <summary>Writes upgrade values onto the car.</summary>
public static class RCC_Customization
{
    public static void SetMaximumSpeed(RCC_CarControllerV3 vehicle, float speed) { vehicle.maxspeed = speed; }

    public static void SetMaximumTorque(RCC_CarControllerV3 vehicle, float torque) { vehicle.engineTorque = torque; }

    public static void SetFrontSuspensionsDistances(RCC_CarControllerV3 vehicle, float distance) { vehicle.FrontLeftWheelCollider.wheelCollider.suspensionDistance = distance; }

    public static void SetRearSuspensionsDistances(RCC_CarControllerV3 vehicle, float distance) { vehicle.RearLeftWheelCollider.wheelCollider.suspensionDistance = distance; }

    public static void SetFrontCambers(RCC_CarControllerV3 vehicle, float camberAngle) { vehicle.FrontLeftWheelCollider.camber = camberAngle; }

    public static void SetRearCambers(RCC_CarControllerV3 vehicle, float camberAngle) { vehicle.RearLeftWheelCollider.camber = camberAngle; }
}
