/*
 * Validates and sends a feedback form. Submit stays disabled until checkIsSubmitted sees non-empty
 * text, a gender other than option 0 and an age group other than option 4. Submitting opens a mail
 * draft carrying the text, logs it, resets the fields and closes the panel. Later resets the
 * fields without sending.
 */
using UnityEngine;
using UnityEngine.UI;

public class Feedback_Panel : MonoBehaviour
{
    public Dropdown chooseGender;
    public Dropdown chooseAgeGroup;
    public InputField feedbackInput;
    public Button submit;

    void Start()
    {
        submit.interactable = false;
    }

    public void checkIsSubmitted()
    {
        // LaterClick and SubmitClick reset to exactly these "no choice" values, so the button
        // stays off until the user picks again.
        if (feedbackInput.text == string.Empty)
        {
            submit.interactable = false;
        }
        else if (chooseGender.value == 0)
        {
            submit.interactable = false;
        }
        else if (chooseAgeGroup.value == 4)
        {
            submit.interactable = false;
        }
        else
        {
            submit.interactable = true;
        }
    }

    public void LaterClick()
    {
        MyExtension.Close(this);
        ClickSound();

        feedbackInput.text = string.Empty;
        chooseGender.value = 0;
        chooseAgeGroup.value = 4;
        submit.interactable = false;

        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Later", "Feedback_Panel");
    }

    public void SubmitClick()
    {
        ClickSound();
        // EscapeDataString keeps spaces and characters such as & from breaking the mailto body,
        // and the ?? guards against null text.
        Application.OpenURL("mailto:feedback@mail.example?subject=Feedback for Crazy Driver&body=" + System.Uri.EscapeDataString(feedbackInput.text ?? string.Empty));

        chooseGender.value = 0;
        chooseAgeGroup.value = 4;
        submit.interactable = false;

        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Submit", "Feedback_Panel");

        // This must run before the input is cleared two steps later, or the logged text would be
        // empty.
        GoogleMobileAdsDemoScript.Instance.LogEvent("Feedback", feedbackInput.text, "Feedback_Panel");

        feedbackInput.text = string.Empty;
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
