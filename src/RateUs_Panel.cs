/*
 * Shows a rating prompt. Rate opens the rating flow, stores "Rate_Us" as 1, logs the click and
 * closes. Later only logs and closes, leaving that flag unwritten.
 */
using UnityEngine;
public class RateUs_Panel : MonoBehaviour
{
    public void LaterButton()
    {
        ClickSound();
        MyExtension.Close(this);
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Later", "RateUs_Panel");
    }

    public void RateClick()
    {
        ClickSound();
        GoogleMobileAdsDemoScript.Instance.RateUs();
        PlayerPrefs.SetInt("Rate_Us", 1);
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Rate", "RateUs_Panel");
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
