/*
 * Orbits this object's rotation. A single-finger drag outside the UI moves target yaw and pitch;
 * otherwise yaw drifts at rotatespeed degrees per second. Targets are clamped in pitch and
 * followed by orbitX and orbitY through Lerp, and the final rotation is eased again with Slerp,
 * giving two layers of smoothing.
 */
using UnityEngine;

public class RotateCamera : MonoBehaviour
{
    public static RotateCamera instance;
    public static bool press;

    public float orbitXSpeed = 10.0f;
    public float orbitYSpeed = 10.0f;
    public float minOrbitY = -20.0f;
    public float maxOrbitY = 80.0f;

    
    public float rotatespeed = 5f;


    public float orbitX, orbitY;
    public float smoothedOrbitX, smoothedOrbitY;
    Quaternion orbitRotation;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        Orbit();
    }

    private void Orbit()
    {
        // Needs exactly one touch that is moving and is not over a UI element.
        if ((Input.touchCount > 0) && (Input.touchCount < 2) && (Input.GetTouch(0).phase == TouchPhase.Moved) && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
        {
            // Pixel delta times speed times 3 times frame time; for example, a 20 px drag at speed
            // 10 over 0.016 s adds 9.6 degrees of target yaw.
            smoothedOrbitX += Input.touches[0].deltaPosition.x * orbitXSpeed * 3 * Time.deltaTime;
            smoothedOrbitY -= Input.touches[0].deltaPosition.y * orbitYSpeed * 3 * Time.deltaTime;
        }
        else
        {
            smoothedOrbitX += Time.deltaTime * rotatespeed;
        }
        // Target pitch stays within minOrbitY to maxOrbitY (-20 to 80 by default); yaw has no
        // bound.
        smoothedOrbitY = Mathf.Clamp(smoothedOrbitY, minOrbitY, maxOrbitY);

        // At 60 fps t is 0.05, so each frame closes 5% of the gap to the target.
        orbitX = Mathf.Lerp(orbitX, smoothedOrbitX, Time.deltaTime * 3f);
        orbitY = Mathf.Lerp(orbitY, smoothedOrbitY, Time.deltaTime * 3f);


        orbitY = Mathf.Clamp(orbitY, minOrbitY, maxOrbitY);

        orbitRotation = Quaternion.Euler(-orbitY, orbitX, 0);

        // The Slerp at 1.4 times frame time adds a second lag, so the visible rotation trails
        // orbitRotation.
        transform.localRotation = Quaternion.Slerp(transform.localRotation, orbitRotation, Time.deltaTime * 1.4f);

    }
}
