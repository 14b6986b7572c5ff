using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Spawns one passenger at a time with its pickup zone and then picks the drop zone.
/// </summary>
public class PassengerHandler : MonoBehaviour {

	public GameObject[] passangersPrefabs;
	public int totalPassenger;
	public GameObject dropZone;
	public GameObject pickUpZone;
	public bool createPassenger = true;
	public List <GameObject> dropLocations= new List<GameObject>();
	public List <GameObject> newPickUpLocations = new List <GameObject>();
	public float dropFinderTimer = 1f;
	public static PassengerHandler instance;

	private int passengerNo = 0; // the no. that define which character will come for pick ( according to mission )

	private void Awake()
	{
		instance = this;

		if (PlayerPrefs.GetInt("Mode") == 0) // if the mode is career mode
		{
			// Which passenger prefab is used comes from the selected mission, or a random
			// free-mode mission.
			passengerNo = Level_Manager.Instance.missions[PlayerPrefs.GetInt("MissionSelected")].character_No;
		}
		else // else the mode is free mode
		{
			Level_Manager.Instance.GetFreeModeMission ();
		}
	}

	void Update ()
	{		
		// Only one passenger exists at a time; totalPassenger 0 gates spawning.
		if (createPassenger == true && DriveVehicle.instance.inCar == true && passangersPrefabs.Length != 0 && totalPassenger == 0)
		{
			// Free mode's character is read here, at each creation, as Next draws a new mission in this scene.
			if (PlayerPrefs.GetInt("Mode") != 0)
				passengerNo = Level_Manager.Instance.missions [Level_Manager.Instance.randomFreeModeMission].character_No;
			CreateAIPassenger (passangersPrefabs[passengerNo]);
			createPassenger = false;
		}
	}	

	void CreateAIPassenger (GameObject AIPassenger)
	{
		if (createPassenger == true && totalPassenger == 0)
		{			
			totalPassenger = totalPassenger + 1;
			newPickUpLocations.Clear ();
			StartCoroutine(GetNewPickUpZone (AIPassenger));
		}
	}

	public void DropLocation ()
	{
		dropLocations.Clear ();
		dropLocations.AddRange (Game_Manager.instance.pickUpLocations);
		StartCoroutine ("GetDropZone");
	}

	IEnumerator GetDropZone ()
	{		
		// LocationFinder's sphere is enabled for the timer before a location is chosen.
		LocationFinder.instance.currentAction = LocationFinder.Action.drop;
		LocationFinder.instance.sphereCol.enabled = true;
		yield return new WaitForSeconds (dropFinderTimer);

		int random = 0; // temporary random no variable

		if (PlayerPrefs.GetInt ("Mode") == 0) // if the mode is career mode
		{
			// Early career runs, under 15 customers, get the nearest drop point; later ones a
			// random one.
			if (PlayerPrefs.GetInt ("Total_Customer") < 15)
			{
				random = FindNearestDropPoint ();
			}
			else
			{
				random = UnityEngine.Random.Range (0, dropLocations.Count); // get random values that define where will our target spawn
			}
		}
		else
		{
			random = UnityEngine.Random.Range (0, dropLocations.Count); // get random values that define where will our target spawn
		}
		dropZone = Instantiate ( Game_Manager.instance.dropZone, dropLocations[random].transform.position, dropLocations[random].transform.rotation); // spawn the drop zone at the chosen location

		LocationFinder.instance.lastDropLocation = dropLocations [random].name;
		LocationFinder.instance.sphereCol.enabled = false;
	}

	IEnumerator GetNewPickUpZone (GameObject AIPassenger) // this function will create Pick Up Zone
	{
		LocationFinder.instance.currentAction = LocationFinder.Action.pickup;
		LocationFinder.instance.sphereCol.enabled = true;
		// The wait lets LocationFinder's sphere run before a spot is chosen.
		yield return new WaitForSeconds (1f); // we are adding a small yield return new WaitForSeconds because we need the passenger stand exactly on the pick up zone

		// Refilled only when empty, so an earlier list is reused.
		if (newPickUpLocations.Count == 0) // if the spawn location list is empty
		{
			newPickUpLocations.AddRange (Game_Manager.instance.pickUpLocations); // add all pick up locations
		}

		int random = 0;
		if (PlayerPrefs.GetInt ("Mode") == 0) // if the mode is career mode
		{
			if (PlayerPrefs.GetInt("LevelNo_" + PlayerPrefs.GetInt ("LevelsSelected")) == 1) // if is level 1
			{
				// Each career level draws from its own fixed index band: level 1 uses 0-1, level 2
				// uses 2-4, level 3 uses 5-7.
				random = Random.Range (0, 2); // get random values that define where will our pick up zone spawn
			}
			else if(PlayerPrefs.GetInt ("LevelNo_" + PlayerPrefs.GetInt ("LevelsSelected")) == 2) // else if is level 2
			{
				random = Random.Range (2, 5); // get random values that define where will our pick up zone spawn
			}
			else if(PlayerPrefs.GetInt ("LevelNo_" + PlayerPrefs.GetInt ("LevelsSelected")) == 3) // else if is level 3
			{
				random = Random.Range (5, 8); // get random values that define where will our pick up zone spawn
			}
			else
			{
				random = 0;
			}
		}
		else
		{
			random = FindNearestPickUpPoint();
		}


		// Pickup names must be "word number"; number N selects passengerLocations[N - 1], e.g.
		// "Site 3" uses index 2.
		string[] mySiteNo = newPickUpLocations[random].gameObject.name.Split (' ');
		GameObject passenger = Instantiate (AIPassenger, Game_Manager.instance.passengerLocations [int.Parse (mySiteNo [1]) - 1].transform.position, Game_Manager.instance.passengerLocations [int.Parse (mySiteNo [1])-1].transform.rotation); // spawn the passenger at the matching passenger location
		PlayerCarComponents.instance.passenger = passenger.transform;

		pickUpZone = Instantiate (Game_Manager.instance.pickUpZone, newPickUpLocations[random].transform.position, Quaternion.identity); // spawn the pick up zone at the chosen location

		LocationFinder.instance.sphereCol.enabled = false;
	}

	#region function to get closest Pick Up Zone
	/// <summary>
	/// A distance of 0 is treated as unset, so a point exactly at the player is replaced by the
	/// next one.
	/// </summary>
	int FindNearestPickUpPoint()
	{
		float closestDistance = 0;
		int closestSite = 0;
		for (int i = 0; i < newPickUpLocations.Count; i++)
        {
			float distance = Vector3.Distance (Game_Manager.instance.player.transform.position, newPickUpLocations[i].transform.position);
			if (closestDistance == 0)
			{
				closestDistance = distance;
				closestSite = i;
			}
			else
			{
				if (distance < closestDistance)
				{
					closestDistance = distance;
					closestSite = i;
				}
			}
        }
		return closestSite;
	}
	#endregion

	#region function to get closest Drop Zone
	/// <summary>
	/// Same nearest search as pickup, with the same zero-distance handling.
	/// </summary>
	int FindNearestDropPoint ()
	{
		float closestDistance = 0;
		int closestSite = 0;
		for (int i = 0; i < dropLocations.Count; i++)
        {
			float distance = Vector3.Distance (Game_Manager.instance.player.transform.position, dropLocations[i].transform.position);
			if (closestDistance == 0)
			{
				closestDistance = distance;
				closestSite = i;
			}
			else
			{
				if (distance < closestDistance)
				{
					closestDistance = distance;
					closestSite = i;
				}
			}
        }
		return closestSite;
	}
	#endregion
}
