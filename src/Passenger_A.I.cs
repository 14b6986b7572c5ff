/*
 * Moves a spawned passenger through a boarding, riding and exit sequence, one step per frame.
 * OnTriggerStay waits until the stopped taxi's trigger is reached, caches the car's door, trigger
 * and seat transforms, sets gettingOnCar and starts DestroyObjects. Update then runs GetinCar, a
 * state machine that advances when the animator's current clip finishes and moves the body and
 * door toward targets in between. DestroyObjects removes the pick-up zone and, after three
 * seconds, asks PassengerHandler for a drop zone. The driver's control is locked while boarding
 * and given back at set points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class PassengerAI : MonoBehaviour {

	/// <summary>
	/// Inspector references; ComponentsStatus toggles three of them, and the Sit state swaps
	/// myRigidbody for a new one.
	/// </summary>
	[System.Serializable]
	public class CharacterComponents
	{
		public Rigidbody myRigidbody;
		public Collider myCollider;
		public NavMeshObstacle myNavMeshObstacle;
		public NavMeshAgent navMeshAgent;
		public SphereCollider mySphereCollider;
		public AICharacterControl aiCharacterControl;
		public DestroyGameObject destroyGameObject;
	}

	/// <summary>
	/// States are advanced with "+ 1", so the declaration order is the boarding order.
	/// </summary>
	public enum PassengerCarStatus
	{
		Idle,
		OpenDoor,
		inCar,
		RollDoor,
		Sit,
		OutCar,
		CloseDoor
	}

	public CharacterComponents characterComponents;
	public PassengerCarStatus passengerCarStatus;
	public Animator m_Animator;
	/// <summary>
	/// Read only in the Sit state, where in simple control mode it lets the passenger get out.
	/// </summary>
	public bool insideDropZone;
	/// <summary>
	/// Set by OnTriggerStay and cleared when CloseDoor finishes; while true, Update runs GetinCar
	/// each frame.
	/// </summary>
	public bool gettingOnCar;
	
	/// <summary>
	/// Cached from the car's root in OnTriggerStay; GetinCar dereferences them, so they must be set
	/// before gettingOnCar turns true.
	/// </summary>
	private PlayerCarComponents carComponents;
	private Transform passengerTrigger;
	private Transform passengerDoor;
	private Transform passengerSitPoint;
	/// <summary>
	/// Keeps OnTriggerStay, which fires on every physics step, from starting DestroyObjects more
	/// than once.
	/// </summary>
	public bool isCoroutineRunning;
	private bool seated;

	void Start ()
	{
		m_Animator = GetComponent <Animator> ();
	}

	void Update ()
	{
		if (gettingOnCar == true)
			GetinCar ();		
	}

	/// <summary>
	/// With false the passenger stops blocking the nav mesh, stops simulating physics and stops
	/// colliding, so it can ride parented to the seat; true restores all three.
	/// </summary>
	public void ComponentsStatus(bool active)
	{
		characterComponents.myNavMeshObstacle.enabled = active;
		characterComponents.myRigidbody.isKinematic = !active;
		characterComponents.myCollider.enabled = active;
	}

	/// <summary>
	/// Each case checks normalizedTime of layer 0; a value of 1 or more means the clip has played
	/// through once, and the case then sets the next CarStatus and restarts the clip at 0.
	/// </summary>
	public void GetinCar()
	{	
		switch(passengerCarStatus)
		{
		case PassengerCarStatus.Idle:
			{
				transform.parent = carComponents.passengerSitPoint.transform;
				ComponentsStatus (false);

				// MoveTowards moves at most 3 units per second and lands exactly on the target, so
				// the equality test below does become true.
				transform.position = Vector3.MoveTowards (transform.position, passengerTrigger.position, Time.deltaTime * 3f);
				transform.rotation = Quaternion.RotateTowards (transform.rotation, passengerTrigger.rotation, Time.deltaTime * 250f);

				if (transform.position == passengerTrigger.position && transform.rotation == passengerTrigger.rotation)
				{
					m_Animator.ForceStateNormalizedTime (0f);
					m_Animator.SetFloat ("Forward", 0f);
					m_Animator.SetFloat ("CarStatus", 1f);
					m_Animator.SetBool ("DriveCar", true);
					m_Animator.Play ("Drive Car", 0);

					// Plays only if nothing is already playing on the shared source, so a sound
					// can be skipped.
					if (!CarCustomization.instance.soundSource.isPlaying)
					{
						CarCustomization.instance.soundSource.clip = Game_Manager.instance.doorClips[0];
						CarCustomization.instance.soundSource.Play ();
					}

					passengerCarStatus = passengerCarStatus + 1;
				}
			}
			break;

		case PassengerCarStatus.OpenDoor:
			{
				transform.LookAt (null);
				m_Animator.SetFloat ("Forward", 0f);

				// The door starts opening to -45 degrees only after 60% of the clip, to follow the
				// animation.
				if (m_Animator.GetCurrentAnimatorStateInfo (0).normalizedTime >= 1f)
				{
					m_Animator.SetFloat ("CarStatus", 2f);
					m_Animator.ForceStateNormalizedTime (0f);

					passengerCarStatus = passengerCarStatus + 1;
				}
				else
				{
					if (m_Animator.GetCurrentAnimatorStateInfo (0).normalizedTime > 0.6f)
					{
						passengerDoor.localRotation = Quaternion.RotateTowards (passengerDoor.localRotation, Quaternion.Euler (0f, -45f, 0f), Time.deltaTime * 300f);
					}
				}
			}
			break;

		case PassengerCarStatus.inCar:
			{
				carComponents.passengerSit = true;

				if (m_Animator.GetCurrentAnimatorStateInfo (0).normalizedTime >= 1f)
				{
					m_Animator.SetFloat ("CarStatus", 3f);
					m_Animator.ForceStateNormalizedTime (0f);
					passengerCarStatus = passengerCarStatus + 1;
				}
				else
				{
					// Turns to face forward first, then after 30% of the clip slides to the seat
					// point.
					if (m_Animator.GetCurrentAnimatorStateInfo (0).normalizedTime > 0.3f)
					{
						transform.position = Vector3.MoveTowards (transform.position, passengerSitPoint.position, Time.deltaTime * 3f);
						transform.rotation = Quaternion.RotateTowards (transform.rotation, passengerSitPoint.rotation, Time.deltaTime * 250f);
					}
					else
					{
						transform.localRotation = Quaternion.RotateTowards (transform.localRotation, Quaternion.Euler (0f, 0f, 0f), Time.deltaTime * 500f);
					}
				}
			}
			break;

		case PassengerCarStatus.RollDoor:
			if (m_Animator.GetCurrentAnimatorStateInfo (0).normalizedTime >= 1f)
			{
				m_Animator.SetFloat ("CarStatus", 4f);
				m_Animator.ForceStateNormalizedTime (0f);

				if (!CarCustomization.instance.soundSource.isPlaying)
				{
					CarCustomization.instance.soundSource.clip = Game_Manager.instance.doorClips[1];
					CarCustomization.instance.soundSource.Play ();
				}
				passengerCarStatus = passengerCarStatus + 1;
			}
			else
			{
				// The door swings shut during the second half of the clip.
				if (m_Animator.GetCurrentAnimatorStateInfo (0).normalizedTime > 0.5f)
				{
					passengerDoor.localRotation = Quaternion.RotateTowards (passengerDoor.localRotation, Quaternion.Euler (0f, 0f, 0f), Time.deltaTime * 250f);
				}
			}

			// Set on every frame of this state, not just on the step that advances it.
			Game_Manager.instance.passengerIn = true;
			break;
		
		case PassengerCarStatus.Sit:
			if (m_Animator.GetCurrentAnimatorStateInfo (0).normalizedTime >= 1f)
			{
				// Control returns to the driver once, when the passenger sits, so a lock set during
				// the ride holds until its own panel lifts it.
				if (!seated)
				{
					seated = true;
					Game_Manager.instance.RCCV3.canControl = true;
				}
				// && binds tighter than ||: exit starts with simple control inside the drop zone,
				// or with touch control while not driving.
				if (GameControl.manager.controlMode == ControlMode.simple && insideDropZone
					|| GameControl.manager.controlMode == ControlMode.touch && !GameControl.driving)
				{
					m_Animator.SetFloat ("CarStatus", 5f);
					m_Animator.ForceStateNormalizedTime (0f);

					if (!CarCustomization.instance.soundSource.isPlaying)
					{
						CarCustomization.instance.soundSource.clip = Game_Manager.instance.doorClips[0];
						CarCustomization.instance.soundSource.Play ();
					}

					passengerCarStatus = passengerCarStatus + 1;

					// Snaps to the parent seat point so the exit starts from a fixed pose.
					transform.localPosition = new Vector3 (0f, 0f, 0f);
					transform.localRotation = passengerSitPoint.localRotation;
				}

				// The rigidbody is removed during the ride and rebuilt with fixed values once the
				// passenger starts to get out.
				if (passengerCarStatus == PassengerCarStatus.Sit)
				{
					if (characterComponents.myRigidbody != null)
					{
						Destroy (characterComponents.myRigidbody);
					}

				}
				else
				{
					if(characterComponents.myRigidbody == null)
					{
						gameObject.AddComponent<Rigidbody>();
						characterComponents.myRigidbody = gameObject.GetComponent<Rigidbody> ();
						characterComponents.myRigidbody.mass = 70f;
						characterComponents.myRigidbody.drag = 1f;
						characterComponents.myRigidbody.angularDrag = 1f;
						characterComponents.myRigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
					}
				}
			}

			break;

		case PassengerCarStatus.OutCar:
			{
				if (m_Animator.GetCurrentAnimatorStateInfo (0).normalizedTime >= 1f)
				{
					m_Animator.SetFloat ("CarStatus", 6f);
					m_Animator.ForceStateNormalizedTime (0f);
					passengerCarStatus = passengerCarStatus + 1;
				}
				else
				{
					// The door opens between 10% and 30% of the clip; after that the passenger
					// walks back to the trigger point.
					if (m_Animator.GetCurrentAnimatorStateInfo (0).normalizedTime > 0.3f)
					{
						transform.position = Vector3.MoveTowards (transform.position, passengerTrigger.position, Time.deltaTime * 3f);
						transform.rotation = Quaternion.RotateTowards (transform.rotation, passengerTrigger.rotation, Time.deltaTime * 250f);
					}
					else
					{
						if (m_Animator.GetCurrentAnimatorStateInfo (0).normalizedTime > 0.1f)
						{
							passengerDoor.localRotation = Quaternion.RotateTowards (passengerDoor.localRotation, Quaternion.Euler (0f, -45f, 0f), Time.deltaTime * 250f);
						}
					}
				}
			}
			break;

		case PassengerCarStatus.CloseDoor:
			{
				// Finishes at half the clip, without waiting for it to end.
				if (m_Animator.GetCurrentAnimatorStateInfo (0).normalizedTime > 0.5f)
				{
					gettingOnCar = false;

					transform.parent = null;

					ComponentsStatus (true);

					if (!CarCustomization.instance.soundSource.isPlaying)
					{
						CarCustomization.instance.soundSource.clip = Game_Manager.instance.doorClips[1];
						CarCustomization.instance.soundSource.Play ();
					}

					// Keeps only yaw, so the passenger stands upright after leaving the car.
					transform.eulerAngles = new Vector3 (0f, transform.eulerAngles.y, 0f);

					passengerCarStatus = PassengerCarStatus.Idle;
				}
				else
				{
					if (m_Animator.GetCurrentAnimatorStateInfo (0).normalizedTime > 0.2f)
					{
						passengerTrigger.root.GetComponent <PlayerCarComponents> ().passengerDoor.localRotation = Quaternion.RotateTowards (passengerTrigger.root.GetComponent <PlayerCarComponents> ().passengerDoor.localRotation, Quaternion.Euler (0f, 0f, 0f), Time.deltaTime * 250f);
						m_Animator.SetBool ("DriveCar", false);
					}
				}
			}

			// These run on every CloseDoor frame; untagging stops OnTriggerStay from starting a
			// second boarding.
			tag = "Untagged";

			Game_Manager.instance.passengerIn = false;
			Game_Manager.instance.RCCV3.canControl = true;
			break;
		}
	}

	void OnTriggerStay (Collider other)
	{
		// Only a passenger still tagged "Passenger", touching the trigger of a car slower than
		// 0.5, reacts.
		if (gameObject.tag == "Passenger" && other.tag == "PassengerTrigger" && Game_Manager.instance.RCCV3.speed < 0.5f)
		{
			Game_Manager.instance.RCCV3.canControl = false;

			// Farther than 0.5 the passenger turns and walks to the trigger point; closer,
			// boarding may start.
			if (Vector3.Distance (transform.position, Game_Manager.instance.car.GetComponent <PlayerCarComponents> ().passengerTrigger.position) > 0.5f)
			{
				transform.LookAt (Game_Manager.instance.car.GetComponent <PlayerCarComponents> ().passengerTrigger);
				m_Animator.SetFloat ("Forward", 0.5f);
			}
			else
			{
				// Read as simple mode, or touch mode while driving.
				if (GameControl.manager.controlMode == ControlMode.simple 
					|| GameControl.manager.controlMode == ControlMode.touch && GameControl.driving)
				{
					if (other.transform.root.GetComponent <PlayerCarComponents> ())
					{
						carComponents = other.transform.root.GetComponent <PlayerCarComponents> ();
						passengerDoor = carComponents.passengerDoor;
						passengerTrigger = carComponents.passengerTrigger;
						passengerSitPoint = carComponents.passengerSitPoint;
						gettingOnCar = true;

						if (!isCoroutineRunning)
							StartCoroutine (DestroyObjects (other));
					}
				}
			}
		}
	}

	/// <summary>
	/// Untagging the trigger ends further matches in OnTriggerStay; the three-second wait lets
	/// boarding play before the drop zone is found and control comes back.
	/// </summary>
	IEnumerator DestroyObjects (Collider other)
	{
		isCoroutineRunning = true;

		if (PassengerHandler.instance.pickUpZone)
		{
			PassengerHandler.instance.pickUpZone.GetComponent<bl_MiniMapItem>().DestroyItem(true);
		}

		other.tag = "Untagged";
		yield return new WaitForSeconds (3f);
		PassengerHandler.instance.DropLocation ();
		Destroy (PassengerHandler.instance.pickUpZone);
		Game_Manager.instance.RCCV3.canControl = true;
		isCoroutineRunning = false;
	}
}
