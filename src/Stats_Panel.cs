/*
 * Fills the statistics screen once in Start from saved totals: customers served, driving distance
 * in whole kilometres, and play time stored as seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Stats_Panel : MonoBehaviour
{

    [Header("References")]
    public Text totalCustomer;
    public Text totalDrivingDistance;
    public Text totalPlayTime;


    float totalGameplayTime;
    int hours;
    int minutes;
    int seconds;

    TimeSpan timeSpan;

    void Start()
    {
        totalGameplayTime = PlayerPrefs.GetFloat("Total_Play_Time");
        timeSpan = TimeSpan.FromSeconds(totalGameplayTime);

        // TotalHours is truncated instead of reading Hours, so days roll into hours: 90,061
        // seconds shows as "25 : 01 : 01".
        hours = (int)timeSpan.TotalHours;
        minutes = timeSpan.Minutes;
        seconds = timeSpan.Seconds;

        totalCustomer.text = PlayerPrefs.GetInt("Total_Customer").ToString();
        // The "0" format rounds, so 12.6 shows as "13 KM".
        totalDrivingDistance.text = PlayerPrefs.GetFloat("Taxi_Total_Distance").ToString("0")+" KM";
        totalPlayTime.text = hours.ToString("00") + " : " + minutes.ToString("00") + " : " + seconds.ToString("00");
    }

    public void BackButton()
    {

        ClickSound();
        this.Close();
        GoogleMobileAdsDemoScript.Instance.LogEvent("Button_Clicked", "Back", "Stats_Panel");
    }

    void ClickSound()
    {
        if (BGSound.Instance != null)
        {
            BGSound.Instance.BTEffect();
        }
    }
}
