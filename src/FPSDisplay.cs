/*
 * Smooths the frame time every frame and draws it, with the frame rate derived from it, as a
 * centred white label near the top of the screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FPSDisplay : MonoBehaviour
{

    float deltaTime = 0.0f;
    float fps;
    float counter = 0;

    void Update()
    {
        // Exponential moving average: each frame moves deltaTime 10% of the way toward the latest
        // unscaled frame time, so 0.02 with a new 0.03 becomes 0.021.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
        fps = 1.0f / deltaTime;

        counter += Time.deltaTime;

        if (counter > 10)
        {
            counter = 0;
        }
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 20, w, h * 3 / 100);
        style.alignment = TextAnchor.MiddleCenter;
        // Font size and label height scale with screen height through integer division: on a
        // 1080-pixel screen they come out as 54 and 32.
        style.fontSize = h * 5 / 100;
        style.normal.textColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        float msec = deltaTime * 1000.0f;
        fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
