/*
 * Squashes this object's height while its RCC_UIController is pressed and springs it back on
 * release, using input clamped to 0.2 to 0.5 for a Y scale of 0.9 to 1.2.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScaleRawimage : MonoBehaviour
{
    public float input;

    public float sensitivity = 5;
    public float gravity = 2;

    float scaleY;
    RCC_UIController UI;

    // Use this for initialization
    void Start()
    {
        input = 0.5f;
        scaleY = 0.7f;

        UI = GetComponent<RCC_UIController>();
    }

    // Update is called once per frame
    void Update()
    {
        if (UI.pressing)
        {
            if (input > 0.2f)
            {
                // At sensitivity 5 a full press from 0.5 to 0.2 takes about 0.06 s, and release at
                // gravity 2 takes about 0.15 s.
                input = input - (Time.deltaTime * sensitivity);
                transform.localScale = new Vector3(1.2f, scaleY + input, 1.2f);
            }
        }
        else
        {
            if (input < 0.49f)
            {
                input = input + (Time.deltaTime * gravity);
                transform.localScale = new Vector3(1.2f, scaleY + input, 1.2f);
            }
        }

        if (input < 0.2f)
        {
            input = 0.2f;
        }

        if (input > 0.5f)
        {
            input = 0.5f;
        }
    }
}
