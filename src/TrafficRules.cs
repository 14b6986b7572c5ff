/*
 * Rewards or fines the player for crossing a stop line, judged by the state of the linked traffic
 * light. Green gives +50 XP and red gives -20 XP, shown through the control panel's traffic text.
 * Light states other than Go and Stop do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrafficRules : MonoBehaviour {

    public TrafficLight trafficLight;

	void OnTriggerEnter(Collider other) {

			if(other.CompareTag("Player") && trafficLight.nodeComponent.trafficMode == TrafficMode.Go) {

				// The angle is 0 when the player faces opposite the trigger's forward and 180 when
				// facing along it, so only crossings roughly against the trigger's forward, under
				// 120 degrees, count.
				if(Vector3.Angle(-transform.forward , other.transform.forward) < 120f) {

					PlayerPrefs.SetInt("Total_XP" , PlayerPrefs.GetInt("Total_XP") + 50);

					Game_Manager.instance.control_Panel.trafficText.text = "Green Light +50XP";
					Game_Manager.instance.control_Panel.trafficText.GetComponent<UnityEngine.UI.Text> ().color = Color.green;
					Game_Manager.instance.control_Panel.trafficTextAnimation.Play ();

				}

			} else if(other.CompareTag("Player") && trafficLight.nodeComponent.trafficMode == TrafficMode.Stop) {

				if(Vector3.Angle(-transform.forward , other.transform.forward) < 120f) {

					// Unlike the crash fine, this has no floor, so XP can go negative.
					PlayerPrefs.SetInt("Total_XP" , PlayerPrefs.GetInt("Total_XP") - 20);

					Game_Manager.instance.control_Panel.trafficText.text = "Red Light -20XP";
					Game_Manager.instance.control_Panel.trafficText.GetComponent<UnityEngine.UI.Text> ().color = Color.red;
					Game_Manager.instance.control_Panel.trafficTextAnimation.Play ();

				}

			}

	}

}
