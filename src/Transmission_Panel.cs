/*
 * Shows and sells a car's transmission tiers, stored under per-car PlayerPrefs keys.
 * OnEnableTransmission loads which tiers are owned and which wheel type is chosen; UpgradeButton
 * buys the next tier in order or selects an owned one. Tier 0 maps to FWD, tier 1 to RWD and any
 * higher index to AWD, applied to the car controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class Transmission_Panel : MonoBehaviour {

	[Header("References")]
	public GameObject[] lockImage;
	public GameObject[] tickImage;
	public Text[] costText;

	[Header("Car")]
	public CarCustomization CC_Script;
	public bool isOpen;
	private int carNo;
	private RCC_CarControllerV3 rcc_Script;
	private int unlockValue;

	/// <summary>
	/// Sets isOpen, which Taxi_Customization_Panel.ClosePanel checks.
	/// </summary>
	public void OnEnableTransmission ()
	{
		isOpen = true;
		carNo = UI_Manager.instance.choose_Car_Panel.currentCar;
		CC_Script = UI_Manager.instance.carCustomizationScript;
		rcc_Script = UI_Manager.instance.choose_Car_Panel.car[carNo].GetComponent<RCC_CarControllerV3>();

		int tier;

		// Walks owned tiers in order and stops at the first unowned one, so tier ends on the next
		// tier to buy, or on Length when all are owned.
		for (tier = 0; tier < lockImage.Length; tier++)
		{
			if (PlayerPrefs.GetInt ("Car_" + carNo + "_Transmission_" + tier + "_Locked") == 1)
			{
				lockImage[tier].SetActive(false);
				tickImage[tier].SetActive(true);
				costText[tier].gameObject.SetActive(true);
				costText[tier].text = "Upgraded";
			}
			else
			{
				lockImage [tier].SetActive (false);
				tickImage[tier].SetActive (false);
				costText [tier].gameObject.SetActive (true);
				break;
			}
		}

		// Tiers past the next one to buy are locked again, since the panel may last have shown a
		// car owning more.
		for (int q = tier + 1; q < lockImage.Length; q++)
		{
			lockImage[q].SetActive(true);
			costText[q].gameObject.SetActive(false);
		}

		if (tier < lockImage.Length)
			costText [tier].text = "Upgrade " + CC_Script.transmissionCost[tier].ToString () ;

		// Clears the ticks set above, so only the saved wheel type's tick shows; with no key saved
		// GetInt returns 0, the FWD tier.
		for(int j = 0;j < tickImage.Length;j++)
		{
			tickImage[j].SetActive(false);
		}

		tickImage[PlayerPrefs.GetInt("Car_" + carNo + "_WheelType_")].SetActive(true);
	}

	public void UpgradeButton (int n)
	{
		// A tier is buyable only if the one before it is owned; tier 0 has no predecessor and
		// counts as unlocked.
		if (n != 0)
			unlockValue = PlayerPrefs.GetInt ("Car_" + carNo + "_Transmission_" + (n - 1) + "_Locked");
		else
			unlockValue = 1;
				
		if (PlayerPrefs.GetInt ("Car_" + carNo + "_Transmission_" + n + "_Locked") == 0 && unlockValue == 1)
		{
			ClickSound ();
			if (PlayerPrefs.GetInt ("Taxi_Simulator_Total_Cash") >= CC_Script.transmissionCost [n])
			{
				PlayerPrefs.SetInt ("Car_" + carNo + "_Transmission_" + n + "_Locked", 1);
				lockImage [n].SetActive (false);
				// The bought tier becomes the chosen one, so only its tick stays.
				for(int j = 0;j < tickImage.Length;j++)
				{
					tickImage[j].SetActive(false);
				}
				tickImage [n].SetActive (true);
				costText [n].text = "Upgraded";
				// With 5000 cash and a cost of 3000, 2000 is saved.
				PlayerPrefs.SetInt ("Taxi_Simulator_Total_Cash", PlayerPrefs.GetInt ("Taxi_Simulator_Total_Cash") - CC_Script.transmissionCost [n]);
				UI_Manager.instance.choose_Car_Panel.UpdateCash ();

				if (n == 0)
				{
					rcc_Script._wheelTypeChoise = RCC_CarControllerV3.WheelType.FWD;
					costText [n + 1].text = "Upgrade " + CC_Script.transmissionCost [n + 1].ToString ();
				}
				else if (n == 1)
				{
					rcc_Script._wheelTypeChoise = RCC_CarControllerV3.WheelType.RWD;
					costText [n + 1].text = "Upgrade " + CC_Script.transmissionCost [n + 1].ToString ();
				}
				else
				{
					rcc_Script._wheelTypeChoise = RCC_CarControllerV3.WheelType.AWD;
				}

				PlayerPrefs.SetInt ("Car_" + carNo + "_WheelType_", n);

				// Unhides the next tier's cost so it can be bought.
				if (n < lockImage.Length - 1)
				{
					lockImage [n + 1].gameObject.SetActive (false);
					costText [n + 1].gameObject.SetActive (true);
				}
			}
			else
			{
				// With a cost of 8000 and 5000 cash, need is 3000, shown as "3,000".
				int need = CC_Script.transmissionCost [n] - PlayerPrefs.GetInt ("Taxi_Simulator_Total_Cash");
				UI_Manager.instance.need_Cash_Panel.needText.text = need.ToString ("#,#");

				// The "#,#" format turns 0 into an empty string, so zero or less uses plain
				// ToString.
				if (PlayerPrefs.GetInt ("Taxi_Simulator_Total_Cash") > 0)
					UI_Manager.instance.need_Cash_Panel.haveText.text = PlayerPrefs.GetInt ("Taxi_Simulator_Total_Cash").ToString ("#,#");
				else
					UI_Manager.instance.need_Cash_Panel.haveText.text = PlayerPrefs.GetInt ("Taxi_Simulator_Total_Cash").ToString ();

				UI_Manager.instance.need_Cash_Panel.Open ();
				UI_Manager.instance.need_Cash_Panel.isOpen = true;
			}
		}
		else
		{			
			// Owned or not yet buyable tiers fall through here and just select that wheel type; only
			// an owned one is saved.
			if (PlayerPrefs.GetInt ("Car_" + carNo + "_Transmission_" + n + "_Locked") == 1)
				PlayerPrefs.SetInt ("Car_" + carNo + "_WheelType_", n);

			for(int j = 0;j < tickImage.Length;j++)
			{
				tickImage[j].SetActive(false);
			}

			if (n == 0)
			{
				rcc_Script._wheelTypeChoise = RCC_CarControllerV3.WheelType.FWD;
				tickImage [n].SetActive (true);
			}
			else if (n == 1)
			{
				rcc_Script._wheelTypeChoise = RCC_CarControllerV3.WheelType.RWD;
				tickImage [n].SetActive (true);
			}
			else
			{
				rcc_Script._wheelTypeChoise = RCC_CarControllerV3.WheelType.AWD;
				tickImage [n].SetActive (true);
			}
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
