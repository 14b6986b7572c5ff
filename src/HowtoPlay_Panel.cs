/*
 * Closes the how-to-play panel on Continue, playing the click sound first and logging the press.
 */
using UnityEngine;

public class HowtoPlay_Panel : MonoBehaviour
{
    public void ContinueButton()
    {
        ClickSound();

        MyExtension.Close(this);

        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Back", "HowtoPlay_Panel");
    }

    void ClickSound()
    {
        if (BGSound.Instance != null)
        {
            BGSound.Instance.BTEffect();
        }
    }
}
