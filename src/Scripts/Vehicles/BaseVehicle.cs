/*
 * Base class for vehicles. Subclasses decide how to resume after a continue and when the vehicle
 * counts as stopped. This class mutes or restores the engine sound, zeroes the rigidbody's motion,
 * and reactivates the object.
 */
using UnityEngine;

public abstract class BaseVehicle : MonoBehaviour
{
	public AudioSource engineSound;
	[HideInInspector]
	public float speed;
	public float minParkingSpeed = 1;

	public abstract void ResumeFromContinue();

	public abstract bool MostlyStopped();

	public void SoundOff()
	{
		engineSound.mute = true;
	}

	public void SoundOn()
	{
		// Restores the mute state from the player's muteFX setting instead of simply unmuting.
		engineSound.mute = SingletonBehaviour<GameManager>.instance.settings.muteFX;
	}

	public void Stop()
	{
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
	}

	public void RespawnAfterContinue()
	{
		gameObject.SetActive(true);
	}
}
