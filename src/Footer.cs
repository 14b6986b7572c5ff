/*
 * Switches the taxi customization screen between its engine, transmission, suspension, brake and
 * color panels. Each button closes the current panel through the shared Taxi_Customization_Panel
 * instance, then runs the chosen panel's setup method so its texts and locks match the current
 * car, and only then opens it.
 */
using UnityEngine;

public class Footer : MonoBehaviour
{
    public void EngineButton()
    {
        ClickSound();

        // Setup comes before Open, so the panel's labels are already filled when it appears.
        Taxi_Customization_Panel.instance.ClosePanel();
        Taxi_Customization_Panel.instance.engine_Panel.OnEnableEngine();
        MyExtension.Open(Taxi_Customization_Panel.instance.engine_Panel);
    }

    public void TransmissionButton()
    {
        ClickSound();

        Taxi_Customization_Panel.instance.ClosePanel();
        Taxi_Customization_Panel.instance.transmission_Panel.OnEnableTransmission();
        MyExtension.Open(Taxi_Customization_Panel.instance.transmission_Panel);
    }

    public void SuspensionButton()
    {
        ClickSound();

        Taxi_Customization_Panel.instance.ClosePanel();
        Taxi_Customization_Panel.instance.suspension_Panel.OnEnableSuspension();
        MyExtension.Open(Taxi_Customization_Panel.instance.suspension_Panel);
    }

    public void BrakeButton()
    {
        ClickSound();

        Taxi_Customization_Panel.instance.ClosePanel();
        Taxi_Customization_Panel.instance.brake_Panel.OnEnableBrake();
        MyExtension.Open(Taxi_Customization_Panel.instance.brake_Panel);
    }

    public void ColorButton()
    {
        ClickSound();

        Taxi_Customization_Panel.instance.ClosePanel();
        Taxi_Customization_Panel.instance.color_Panel.OnEnableColor();
        MyExtension.Open(Taxi_Customization_Panel.instance.color_Panel);
    }

    void ClickSound()
    {

    }
}
