/*
 * Shows a selected mission's message and brings its character on stage. OnMissionSelect sets the
 * text and starts DanceAnimation. DanceAnimation caches that character's SkinnedMeshRenderer in
 * meshRenderer, activates and places the character, starts the SkinnedEnable fade-in, then sets a
 * random "ClipNo". Both fades write to the shared meshRenderer, so a mission must be selected
 * before BackButton starts SkinnedDisable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class MissionInfo_Panel : MonoBehaviour
{
    public Text msgText;
    public Animator[] animators;

    public SkinnedMeshRenderer meshRenderer;
    public Material originalMaterial;
    public Material transparentMaterial;
    
    public void OnMissionSelect(int missionNo)
    {
        msgText.text = Level_Manager.Instance.missions[missionNo].mission_Msg;
        StartCoroutine("DanceAnimation", missionNo);
    }

    IEnumerator DanceAnimation(int missionNo)
    {
        // Cached before any wait so that both fades act on this mission's character.
        meshRenderer = animators[Level_Manager.Instance.missions[missionNo].character_No].GetComponentInChildren<SkinnedMeshRenderer>();

        yield return new WaitForSeconds(0.2f);
        animators[Level_Manager.Instance.missions[missionNo].character_No].gameObject.SetActive(true);
        StartCoroutine("SkinnedEnable");

        yield return new WaitForSeconds(0.1f);
        animators[Level_Manager.Instance.missions[missionNo].character_No].transform.localPosition = new Vector3(-619, 100, -380);

        // Integer Random.Range excludes its upper bound, so ClipNo is 1 to 7.
        int randomAnim = Random.Range(1, 8);
        yield return new WaitForSeconds(0.5f);
        animators[Level_Manager.Instance.missions[missionNo].character_No].SetInteger("ClipNo", randomAnim);
    }
  
    IEnumerator SkinnedEnable()
    {
        // Alpha rises by 8 per 0.01 s tick: 8, 16 … 216. The 27th tick passes 210 and restores
        // originalMaterial.
        float matColor = 0;
        while (true)
        {
            yield return new WaitForSeconds(0.01f);
            matColor = matColor + 8;
            meshRenderer.material.color = new Color32(255, 255, 255, (byte)matColor);

            if (matColor > 210)
            {
                meshRenderer.material = originalMaterial;
                StopCoroutine("SkinnedEnable");
            }
        }
    }

    IEnumerator SkinnedDisable()
    {
        // Alpha falls from 255 by 8 per tick. After 31 ticks it is 7, below 10, so the transparent
        // material is set and every animator's object is deactivated.
        float matColor = 255;
        while (true)
        {
            yield return new WaitForSeconds(0.01f);
            matColor = matColor - 8;
            meshRenderer.material.color = new Color32(255, 255, 255, (byte)matColor);

            if (matColor < 10)
            {
                meshRenderer.material = transparentMaterial;
                StopCoroutine("SkinnedDisable");
                foreach (var animator in animators)
                {
                    animator.gameObject.SetActive(false);
                }
                
            }
        }
    }

    public void DriveButton()
    {
        ClickSound();
        // The destination is stored under "SceneName", and the intermediate "Loading" scene is
        // loaded.
        PlayerPrefs.SetString("SceneName", "PlayArea");
        GoogleMobileAdsDemoScript.Instance.HideBanner();
        GoogleMobileAdsDemoScript.Instance.ShowBannerTop();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Drive", "MissionInfo_Panel");

        SceneManager.LoadScene("Loading");
    }

    public void BackButton()
    {
        ClickSound();
        MyExtension.Close(this);
        MyExtension.Open(UI_Manager.instance.missionSelect_Panel);

        GoogleMobileAdsDemoScript.Instance.Show_I();

        StartCoroutine("SkinnedDisable");
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Back", "MissionInfo_Panel");
    }

    void ClickSound()
    {
        if (BGSound.Instance != null)
        {
    		BGSound.Instance.BTEffect();
        }
    }
}
