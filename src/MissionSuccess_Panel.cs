/*
 * Runs the mission-complete celebration. OnMissionSuccess records the result, picks the passenger
 * whose dancer will appear and a random message, then starts ShowAlert. ShowAlert waits for the
 * fireworks before opening the panel and starting the star and dance coroutines. passengerNo is
 * shared between these steps, and in free mode it still holds the previous mission's value when
 * OnMissionSuccess starts. CollectButton swaps to the level-complete panel and counts visits
 * toward the rate prompt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;  // Scene change
using UnityEngine.UI;

public class MissionSuccess_Panel : MonoBehaviour {

	/// <summary>
	/// Delay in seconds before the panel opens: 3 in mission mode, where fireworks play, and 1 in
	/// free mode.
	/// </summary>
	float fireWorksTimer = 3;
	public string[] msg;
	public Text msgText;

	int passengerNo;
    public Animator[] animators;
    public SkinnedMeshRenderer meshRenderer;
    public Material originalMaterial;
    public Material transparentMaterial;

    public Animation[] stars;
	public GameObject fireWorks;

	//SUCCESS PANEL
	public void OnMissionSuccess()
	{
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "MissionSuccess", "MissionSuccess_Panel");
		if (PlayerPrefs.GetInt("Mode") == 0)
		{
			// The fireworks are parented to the active player vehicle, so the local offset below
			// places them relative to the car.
			GameObject firework=Instantiate(fireWorks, RCC_SceneManager.Instance.activePlayerVehicle.transform);
			firework.transform.localPosition=new Vector3(0,-0.33f,-4.57f);
			firework.transform.localEulerAngles = Vector3.zero ;
			passengerNo = Level_Manager.Instance.missions[PlayerPrefs.GetInt("MissionSelected")].character_No;
			// The key joins the text and the mission index, e.g. mission 4 writes MissionCleared4
			// = 1.
			PlayerPrefs.SetInt("MissionCleared" + PlayerPrefs.GetInt("MissionSelected").ToString() , 1); 
			fireWorksTimer = 3;
		}
		else
		{
			// Free mode stays in this scene, so the last mission's dancer is hidden first.
			animators[passengerNo].gameObject.SetActive(false);
			passengerNo = Level_Manager.Instance.missions[Level_Manager.Instance.randomFreeModeMission].character_No;
			fireWorksTimer = 1;
		}
		msgText.text = msg[Random.Range(0 , msg.Length)];
        Game_Manager.instance.levelCompletePanel.OnMissionComplete(); 
		StartCoroutine("ShowAlert");
    }

	IEnumerator ShowAlert()
	{   
		yield return new WaitForSeconds(fireWorksTimer);
        MyExtension.Open(this);

        // Star count from car health: below 2 gives one star, exactly 2 gives two, 3 or more gives
        // three.
        if (Game_Manager.instance.carHealth < 2)
        {
            StartCoroutine("StarAnimation" ,1);
        }
        else if (Game_Manager.instance.carHealth < 3)
        {
            StartCoroutine("StarAnimation" ,2);
        }
        else
        {
            StartCoroutine("StarAnimation" , 3);
        }

		StartCoroutine("DanceAnimation", passengerNo);

		StopCoroutine("ShowAlert");
	}

    IEnumerator StarAnimation(int star)
	{
		yield return new WaitForSeconds(1);

		// The loop has no condition. Stars play 0.6 s apart, and once i reaches star the
		// string-named StopCoroutine ends the routine, so star must not exceed stars.Length.
		for (int i = 0; ; i++)
		{
			if(i < star)
			{
				stars[i].Play();
			}
			else
			{
				StopCoroutine("StarAnimation");
			}
			yield return new WaitForSeconds(0.6f);
		}
	}

	IEnumerator DanceAnimation(int missionNo)
	{
        // Reads the passengerNo field, not the missionNo argument; ShowAlert passes the same
        // value.
        meshRenderer = animators[passengerNo].GetComponentInChildren<SkinnedMeshRenderer>();
		yield return new WaitForSeconds(0.2f);
		animators[passengerNo].gameObject.SetActive(true);
        StartCoroutine("SkinnedEnable");
		yield return new WaitForSeconds(0.2f);
		animators[passengerNo].transform.localPosition = new Vector3(-619, 50, -380);
		// Integer Random.Range excludes the maximum, so the clip number is 1 to 7.
		int randomAnim = Random.Range(1, 8);

		yield return new WaitForSeconds(0.5f);
        animators[passengerNo].SetInteger("ClipNo", randomAnim);
        GoogleMobileAdsDemoScript.Instance.Show_I_Video();
	}

	IEnumerator SkinnedEnable()
	{
		float matColor = 0;

		while(true)
		{
			yield return new WaitForSeconds(0.01f);
			// Alpha rises by 8 every 0.01 s. After 27 steps it reaches 216 and passes 210, and the
			// original material then replaces the fading one.
			matColor += 8;
			meshRenderer.material.color = new Color32(255, 255, 255, (byte) matColor);
			if (matColor > 210)
			{
                meshRenderer.material = originalMaterial;
				StopCoroutine("SkinnedEnable");
			}
		}
	}





    public void RetryButton()
    {
        ClickSound();

        Time.timeScale = 1;
        SceneManager.LoadScene("Loading"); 
    }

    public void CollectButton()
    {
        ClickSound();
        MyExtension.Close(this);  
        MyExtension.Open(Game_Manager.instance.levelCompletePanel);
        Game_Manager.instance.levelCompletePanel.Invoke("AnimationAlert", 1);
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Collect", "MissionSuccess_Panel");

        // While Rate_Us is 0, the first two collects raise Rate_UsOpen from 0 to 2, and every
        // collect after that opens the rate panel.
        if (PlayerPrefs.GetInt("Rate_Us") == 0)
        {
            if (PlayerPrefs.GetInt("Rate_UsOpen") == 2)
            {
                MyExtension.Open(Game_Manager.instance.rateUs_Panel);
                PlayerPrefs.SetInt("Rate_UsOpen", 2);
            }
            else
            { 
                PlayerPrefs.SetInt("Rate_UsOpen", PlayerPrefs.GetInt("Rate_UsOpen") + 1);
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
