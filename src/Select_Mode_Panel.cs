/*
 * Drives the mode-selection screen. On start it fills each more-games image with a randomly drawn
 * texture and records the matching store id. Its button handlers move between panels, log
 * analytics events and handle the free-mode unlock. Career mode stores Mode 0 and opens mission
 * selection. Free mode stores Mode 1 and loads the Loading scene once the FreeMode flag is 1;
 * otherwise it spends 20,000 cash to set that flag, or opens the need-cash panel showing the
 * shortfall.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Select_Mode_Panel : MonoBehaviour
{
    public RawImage freeModeLock;
    public List<Texture> moreGamesTex = new List<Texture>();
    public List<string> moreGamesLink = new List<string>();
    public RawImage[] moreGamesImage;
    public List<string> linkNo = new List<string>();
    /// <summary>
    /// Draws without replacement: removing the chosen entry from both lists keeps textures and
    /// links aligned by index and stops one game appearing twice. It needs at least as many
    /// textures and links as there are images, and linkNo ends up holding the store ids in image
    /// order.
    /// </summary>
    private void Start()
    {

        for (int i = 0; i < moreGamesImage.Length; i++)
        {
            int index = Random.Range(0, moreGamesTex.Count);
            moreGamesImage[i].texture = moreGamesTex[index];
            moreGamesTex.RemoveAt(index);
            linkNo.Add(moreGamesLink[index]);
            moreGamesLink.RemoveAt(index);

        }

    }

    public void BackButton()
    {


        ClickSound();
        this.Close();
        UI_Manager.instance.splash_Panel.Open();
        GoogleMobileAdsDemoScript.Instance.Show_I();
        GoogleMobileAdsDemoScript.Instance.HideBanner();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Back", "Select_Mode_Panel");

    }

    public void CareerModeButton()
    {
        GoogleMobileAdsDemoScript.Instance.LogEvent("Mode", "Career", "Clicked");
        PlayerPrefs.SetInt("Mode", 0);

        ClickSound();
        this.Close();
        UI_Manager.instance.missionSelect_Panel.Open();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "CareerMode", "Select_Mode_Panel");

    }

    public void FreeModeButton()
    {

        ClickSound();

        // While locked, a first press only buys the unlock; a later press is what enters the mode.
        if (PlayerPrefs.GetInt("FreeMode") == 1)
        {
            GoogleMobileAdsDemoScript.Instance.LogEvent("Mode", "Free", "Clicked");
            PlayerPrefs.SetInt("Mode", 1);

            PlayerPrefs.SetString("SceneName", "PlayArea");

            GoogleMobileAdsDemoScript.Instance.HideBanner();
            GoogleMobileAdsDemoScript.Instance.ShowBannerTop();

            SceneManager.LoadScene("Loading");
            GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "FreeMode", "Select_Mode_Panel");
        }
        else
        {

            if (PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") >= 20000)
            {
                PlayerPrefs.SetInt("Taxi_Simulator_Total_Cash", PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") - 20000);
                UI_Manager.instance.header.totalMoney.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString();
                PlayerPrefs.SetInt("FreeMode", 1);
                freeModeLock.enabled = false;
                GoogleMobileAdsDemoScript.Instance.LogEvent("Unlocked", "FreeMode_With_20000", "Select_Mode_Panel");
            }
            else
            {
                // Example: with 12,500 cash, need is 7,500 and shows as "7,500".
                int need = 20000 - PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash");
                UI_Manager.instance.need_Cash_Mode_Panel.needText.text = need.ToString("#,#");
                
                // The "#,#" format prints zero as an empty string, so cash of zero or below falls
                // back to plain ToString, showing for example "0".
                if (PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash") > 0)
                {
                    UI_Manager.instance.need_Cash_Mode_Panel.haveText.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString("#,#");
                }
                else
                {
                    UI_Manager.instance.need_Cash_Mode_Panel.haveText.text = PlayerPrefs.GetInt("Taxi_Simulator_Total_Cash").ToString();
                }
                UI_Manager.instance.need_Cash_Mode_Panel.Open();
                UI_Manager.instance.need_Cash_Mode_Panel.isOpen = true;

            }

        }

    }

    /// <summary>
    /// The index no reads linkNo, so it must be below the number of more-games images filled in
    /// Start; the stored id is appended to the store's details address.
    /// </summary>
    public void MoreGamesLinkClick(int no)
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + linkNo[no]);
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "MoreGames : " + linkNo[no], "Select_Mode_Panel");

    }


    void ClickSound()
    {
        if (BGSound.Instance != null)
        {
            BGSound.Instance.BTEffect();
        }
    }



}
