/*
 * Member-less MonoBehaviour that the Add Component menu lists under its camera entries.
 */
using UnityEngine;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/Camera/RCC Steering Camera")]
public class RCC_SteeringCamera : MonoBehaviour
{

}
