/*
 * Loads the saved upgrades for the selected car from PlayerPrefs and pushes them into the RCC car
 * controller when the component is enabled. Every key is built from carNo, so carNo is settled
 * first, then speed, power, drive type, suspension, camber and fuel are applied in one pass. It
 * also publishes the last-enabled instance through the static field and copies its inspector fuel
 * values into the controller.
 */
using UnityEngine;

/// <summary>
/// Applies parts and stuffs on 3d models.
/// </summary>
public class CarCustomization : MonoBehaviour
{
	/// <summary>
	/// Selected car number. This can be chosen from other manager script.
	/// </summary>
	[HideInInspector]
	public int carNo;

	/// <summary>
	/// Fetched from the same GameObject in OnEnable; every saved setting below is written into it.
	/// </summary>
	private RCC_CarControllerV3 rcc_Script;

	[Header("Fuel")]
	public float fuel;
	public float fuelConsumptionRate;

	[Header("Material Reference")]
	public Material bodyColorMaterial;

	[Header("Engine")]
	public int[] engineSpeed;
	public int[] enginePower;
	public int[] engineCost;

	[Header("Max Values")]
	public int engineMaxSpeed;
	public int engineMaxPower;

	[Header("Transmission")]
	public int[] transmissionCost;

	[Header("Suspensions")]
	public int[] suspensionsCost;

	[Header("Brake")]
	public int[] brakeCost;

	public static CarCustomization instance;

	[Header("Car Sound")]
	public AudioSource soundSource;

	void OnEnable()
	{
		instance = this;

		if (UI_Manager.instance != null)
		{
			// The car picked in the menu panel wins; the saved "SelectedCar" value is used only
			// when no UI manager exists.
			carNo = UI_Manager.instance.choose_Car_Panel.currentCar;
		}
		else
		{
			carNo = PlayerPrefs.GetInt("SelectedCar");
		}

		rcc_Script = GetComponent<RCC_CarControllerV3>();

		//Max Speed
		if (PlayerPrefs.GetInt("Car_" + carNo + "_Speed_") > 0)
		{
			// A missing key reads as 0, so a car that was never upgraded keeps the controller's
			// own top speed and torque.
			RCC_Customization.SetMaximumSpeed(rcc_Script, PlayerPrefs.GetInt("Car_" + carNo + "_Speed_"));

		}

		//Max Power
		if (PlayerPrefs.GetInt("Car_" + carNo + "_Power_") > 0)
		{
			RCC_Customization.SetMaximumTorque(rcc_Script, PlayerPrefs.GetInt("Car_" + carNo + "_Power_"));
		}


		//Wheeltype 
		if (PlayerPrefs.GetInt("Car_" + carNo + "_WheelType_") == 0)
		{
			// A stored 0, or no key at all, gives front-wheel drive; 1 gives rear-wheel drive and
			// any other value, say 2, all-wheel drive.
			rcc_Script._wheelTypeChoise = RCC_CarControllerV3.WheelType.FWD;
		}
		else if (PlayerPrefs.GetInt("Car_" + carNo + "_WheelType_") == 1)
		{
			rcc_Script._wheelTypeChoise = RCC_CarControllerV3.WheelType.RWD;
		}
		else
		{
			rcc_Script._wheelTypeChoise = RCC_CarControllerV3.WheelType.AWD;
		}

		// first time Suspensions 
		if(PlayerPrefs.GetInt("Car_"+carNo+"First_Time_Suspensions") == 0)
		{
			// On the first run the sliders are seeded with the current front-left and rear-left
			// distances, so the calls below don't set the suspensions to 0 from missing keys.
			PlayerPrefs.SetFloat("Car_" + carNo + "_SSF_Slider", rcc_Script.FrontLeftWheelCollider.wheelCollider.suspensionDistance);
			PlayerPrefs.SetFloat("Car_" + carNo + "_SSR_Slider", rcc_Script.RearLeftWheelCollider.wheelCollider.suspensionDistance);

			// Any nonzero value marks the seeding as done, so later runs keep the saved slider
			// values.
			PlayerPrefs.SetInt("Car_" + carNo + "First_Time_Suspensions",123);
		}
		

		//Suspensions 
		RCC_Customization.SetFrontSuspensionsDistances(rcc_Script,PlayerPrefs.GetFloat("Car_"+carNo+"_SSF_Slider"));
		RCC_Customization.SetRearSuspensionsDistances(rcc_Script, PlayerPrefs.GetFloat("Car_" + carNo + "_SSR_Slider"));


       //Cambers  

		RCC_Customization.SetFrontCambers(rcc_Script, PlayerPrefs.GetFloat("Car_" + carNo + "_FC_Slider"));
		RCC_Customization.SetRearCambers(rcc_Script, PlayerPrefs.GetFloat("Car_" + carNo + "_RC_Slider"));


		//Apply Fuel
       rcc_Script.fuelTank = PlayerPrefs.GetFloat("Car_" + carNo.ToString() + "_Fuel");
		// The tank level comes from saves, while the consumption rate and capacity come from this
		// component's inspector fields.
		rcc_Script.fuelConsumptionRate = fuelConsumptionRate;
		rcc_Script.fuelTankCapacity = fuel;

	}

}
