/*
 * Holds the upgrade sub-panels of the car customization screen. BackButton closes each sub-panel
 * whose isOpen flag is set, closes this panel and opens the car selection panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Taxi_Customization_Panel : MonoBehaviour {

	[Header ("Active Panel")]
	public List<int> panelNo = new List<int>();

	public Engine_Panel engine_Panel;
	public Transmission_Panel transmission_Panel;
	public Suspension_Panel suspension_Panel;
	public Brake_Panel brake_Panel;
	public Color_Panel color_Panel;
	public static Taxi_Customization_Panel instance;

	private void Start ()
	{
		// Assigned in Start, so instance is null until this object's Start has run.
		instance = this;
	}

	public void BackButton ()
	{
		ClickSound ();
		ClosePanel ();
		this.Close ();
		UI_Manager.instance.choose_Car_Panel.Open ();
	}

	/// <summary>
	/// Clearing each isOpen flag keeps later calls from closing a panel twice; Transmission_Panel
	/// sets its flag again when reopened.
	/// </summary>
	public void ClosePanel ()
	{
		if (engine_Panel.isOpen)
		{
			engine_Panel.Close ();
			engine_Panel.isOpen = false;
		}

		if (transmission_Panel.isOpen)
		{
			transmission_Panel.Close ();
			transmission_Panel.isOpen = false;
		}
			
		if (suspension_Panel.isOpen)
		{
			suspension_Panel.Close ();
			suspension_Panel.isOpen = false;
		}

		if (color_Panel.isOpen)
		{
			color_Panel.Close ();
			color_Panel.isOpen = false;
		}

		if (brake_Panel.isOpen)
		{
			brake_Panel.Close ();
			brake_Panel.isOpen = false;
		}
	}

	void ClickSound()
	{
		if (BGSound.Instance != null)
		{
			BGSound.Instance.BTEffect();
		}
	}
}
