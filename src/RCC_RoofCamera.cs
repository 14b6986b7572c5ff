/*
 * Empty MonoBehaviour with no fields or methods, added to a camera submenu of Add Component.
 */
using UnityEngine;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/Camera/RCC Roof Camera")]
public class RCC_RoofCamera : MonoBehaviour
{

}
