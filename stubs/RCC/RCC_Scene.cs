// Replacement for Realistic Car Controller's settings, camera, scene manager and mobile buttons (not
// its code): the members the scripts use.
using UnityEngine;
using UnityEngine.EventSystems;

public class RCC_Settings
{
    public enum MobileController { TouchScreen, Gyro, SteeringWheel }

    static RCC_Settings instance;

    public static RCC_Settings Instance { get { return instance ?? (instance = new RCC_Settings()); } }

    public MobileController mobileController;

    internal static void Reset() { instance = null; }
}

public class RCC_Camera : MonoBehaviour
{
    public enum CameraMode { TPS, FPS, WHEEL, FIXED, CINEMATIC, TOP }

    public static RCC_Camera instance;
    public CameraMode cameraMode;

    void Awake()
    {
        instance = this;
    }

    /// <summary>Cycles the camera mode.</summary>
    public void ChangeCamera()
    {
        cameraMode = (CameraMode)(((int)cameraMode + 1) % 6);
    }
}

/// <summary>Created on first use; an enabled car becomes the active player vehicle.</summary>
public class RCC_SceneManager : MonoBehaviour
{
    static RCC_SceneManager instance;

    public RCC_CarControllerV3 activePlayerVehicle;

    public static RCC_SceneManager Instance
    {
        get
        {
            if (instance == null)
                instance = new GameObject("_RCCSceneManager").AddComponent<RCC_SceneManager>();
            return instance;
        }
    }
}

public class RCC_MobileButtons : MonoBehaviour
{
    public static RCC_MobileButtons instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>Releases every pressed UI button.</summary>
    public void ReleasedUIButtons()
    {
        foreach (var go in Engine.Objects)
            foreach (var button in go.GetComponents<RCC_UIController>())
                button.pressing = false;
    }
}

/// <summary>A driving button, pressed between pointer down and up.</summary>
public class RCC_UIController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool pressing;

    public void OnPointerDown(PointerEventData eventData)
    {
        pressing = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        pressing = false;
    }
}
