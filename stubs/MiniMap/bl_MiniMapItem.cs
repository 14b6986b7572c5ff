// Replacement for the minimap asset's item (not its code): an object's icon on the map.
using UnityEngine;

public class bl_MiniMapItem : MonoBehaviour
{
    public bool iconShown = true;

    /// <summary>Removes the item's map icon.</summary>
    public void DestroyItem(bool inmediate)
    {
        iconShown = false;
    }
}
