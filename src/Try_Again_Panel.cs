/*
 * Closes this panel with a click sound when its back button is pressed.
 */
using UnityEngine;

public class Try_Again_Panel : MonoBehaviour {

	public void BackButton ()
	{
		ClickSound ();
		this.Close ();
	}

	void ClickSound()
	{
		if (BGSound.Instance != null)
		{
			BGSound.Instance.BTEffect();
		}
	}
}
