/*
 * Runs the mission-selection menu. A button passes its slot index, which is mapped through
 * Level_Manager.Instance.missionNo to a mission number, and the info panel is opened and filled
 * with that mission.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class MissionSelect_Panel : MonoBehaviour
{
    public GameObject[] gameObjects;
    public RawImage[] missionCharacters;
    public Texture[] missionCharactersTex;

    public void SelectButton(int click)
    {
        ClickSound();
        MyExtension.Close(this);
        MyExtension.Open(UI_Manager.instance.missionInfo_Panel);
        // The mapped mission number, not the slot index, is passed on and saved as
        // "MissionSelected".
        UI_Manager.instance.missionInfo_Panel.OnMissionSelect(Level_Manager.Instance.missionNo[click]);
        PlayerPrefs.SetInt("MissionSelected", Level_Manager.Instance.missionNo[click]);

        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "SelectMission_"+ click, "Mission_Select_Panel");
    }
    public void BackButton()
    {
        ClickSound();
        MyExtension.Close(this);
        MyExtension.Open(UI_Manager.instance.select_Mode_Panel);
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Back", "Mission_Select_Panel");
    }
    void ClickSound()
    {
        if (BGSound.Instance != null)
        {
    		BGSound.Instance.BTEffect();
        }
    }
}
