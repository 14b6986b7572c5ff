/*
 * Handles the exit confirmation panel: Yes logs the click and quits the application, No logs it,
 * clears isOpen and closes the panel.
 */
using UnityEngine;

public class Exit_Panel : MonoBehaviour
{
    public bool isOpen = false;

    public void YesButton()
    {
        ClickSound();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Yes", "Exit_Panel");
        Application.Quit();
    }

    public void NoButton()
    {
        ClickSound();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "No", "Exit_Panel");
        isOpen = false;
        MyExtension.Close(this);
    }

    void ClickSound()
    {
        if (BGSound.Instance != null)
        {
            BGSound.Instance.BTEffect();
        }
    }
}
