/*
 * Shows a dismissible notice whose back button plays the click sound, if BGSound exists, and
 * closes the panel.
 */
using UnityEngine;

public class No_Internet_Panel : MonoBehaviour
{
    public void BackButton()
    {
        ClickSound();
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
