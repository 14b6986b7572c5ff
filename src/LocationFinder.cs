/*
 * Grows a sphere trigger one unit per frame while FindNewLocation is set and sorts the "Locations"
 * objects it reaches according to currentAction. In drop mode a reached location is removed by
 * name from PassengerHandler's drop list; in pickup mode it is added to the new pickup list unless
 * its name matches lastDropLocation.
 */
using UnityEngine;

/// <summary>
/// Trigger of location finder to find a random locations for passenger when he start his mission
/// </summary>
public class LocationFinder : MonoBehaviour
{

    public enum Action
    {
        pickup,
        drop

    }
    public SphereCollider sphereCol;

    public static LocationFinder instance;
    public Action currentAction;

    public string lastDropLocation;
    public bool FindNewLocation;

    void Start()
    {
        instance = this;
    }
    void Update()
    {
        if (FindNewLocation)
        {
            // The radius grows by one unit each frame, so how far it reaches depends on frame
            // count rather than elapsed time.
            sphereCol.radius = sphereCol.radius + 1;
        }
    }

    private void OnTriggerEnter(Collider other)
    {

        if (other.tag == "Locations" && currentAction == Action.drop)
        {
            for (int i = 0; i < PassengerHandler.instance.dropLocations.Count; i++)
            {
                if (PassengerHandler.instance.dropLocations[i].name == other.name)
                {
                    PassengerHandler.instance.dropLocations.RemoveAt(i);
                }
            }
        }
        else if (other.tag == "Locations" && currentAction == Action.pickup)
        {

            if (other.gameObject.name != lastDropLocation)
            {
                PassengerHandler.instance.newPickUpLocations.Add(other.gameObject);
            }

        }
    }
}
