/*
 * Persistent singleton that holds the mission definitions and the bookkeeping for drawing spawn
 * points and missions at random without repeats. The used ones are recorded in PlayerPrefs, so the
 * rotation continues across restarts. Game_Manager draws start indices from it, and UI_Manager
 * fills missionNo and missionUnCleared.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level_Manager : MonoBehaviour
{
    [System.Serializable]
    public class Missions
    {
        public string mission_Msg;

        /// <summary>
        /// Used by UI_Manager as an index into the mission-select character textures.
        /// </summary>
        public int character_No;

        public string name = "Level_";
    }

    public static Level_Manager Instance { get; private set; }

    public int[] missionNo;
    public List<int> missionUnCleared = new List<int>();
    public List<int> playerLocations = new List<int>();
    public List<int> missionFreeModeLeft = new List<int>();
    public int randomFreeModeMission;

    public Missions[] missions;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Returns a start index in 0–9 taken from the locations whose saved flag is 0, and sets its flag
    /// to 1. When no flag is 0, all ten are reset and become available.
    /// </summary>
    public int AddNewPositions()
    {
        int r;
        playerLocations.Clear();

        for (int i = 0; i < 10; i++)
        {
            if (PlayerPrefs.GetInt("PlayerLocations_" + i) == 0)
            {
                playerLocations.Add(i);
            }
        }

        if (playerLocations.Count == 0)
        {
            // Once every location has been used, all ten flags are reset and the draw continues
            // from the full set.
            for (int j = 0; j < 10; j++)
            {
                PlayerPrefs.SetInt("PlayerLocations_" + j, 0);
                playerLocations.Add(j);
            }
        }

        // The integer overload of Random.Range excludes its maximum, so r is always a valid list
        // index.
        r = Random.Range(0, playerLocations.Count);
        PlayerPrefs.SetInt("PlayerLocations_" + playerLocations[r], 1);
        return playerLocations[r];
    }

    /// <summary>
    /// Sets randomFreeModeMission to a random mission whose free-mode cleared flag is 0. It does
    /// not mark the chosen mission itself.
    /// </summary>
    public void GetFreeModeMission()
    {
        int r;
        missionFreeModeLeft.Clear();
        for (int i = 0; i < missions.Length; i++)
        {
            if (PlayerPrefs.GetInt("FreeModeMissionCleared" + i) == 0)
            {
                missionFreeModeLeft.Add(i);
            }
        }

        // When fewer than five entries are left, every flag is reset. For example, 12 missions
        // with 8 cleared leave 4, which triggers a reset back to all 12.
        if (missionFreeModeLeft.Count < 5)
        {
            missionFreeModeLeft.Clear();

            for (int j = 0; j < missions.Length; j++)
            {
                PlayerPrefs.SetInt("FreeModeMissionCleared" + j, 0);
                missionFreeModeLeft.Add(j);
            }
        }

        r = Random.Range(0, missionFreeModeLeft.Count);

        if (r == missionFreeModeLeft.Count)
        {
            r = Random.Range(0, missionFreeModeLeft.Count - 1);
        }

        randomFreeModeMission = missionFreeModeLeft[r];
    }
}
