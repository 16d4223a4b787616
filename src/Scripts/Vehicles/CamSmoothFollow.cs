/*
 * Each LateUpdate the camera eases toward a point behind and above the current vehicle while
 * following. It adds a random jolt while a shake is running, then turns to face the vehicle.
 * Switching to the game-over camera stops the following but keeps the aiming. ResetCameraPosition
 * snaps the camera back behind the vehicle and resumes following.
 */
using UnityEngine;

public class CamSmoothFollow : MonoBehaviour
{
	public enum GameOverCameraTypes
	{
		passThrough
	}

	public float distance = 20;
	public float height = 6;
	public float damping = 3;
	public float shakeAmount = 1.5f;

	private bool following = true;
	private float shakeTime;

	void LateUpdate()
	{
		Transform target = SingletonBehaviour<VehicleManager>.instance.currentVehicle.transform;
		if (following)
		{
			// Each frame closes a fraction of the gap equal to deltaTime times damping; at 0.02 s
			// and damping 3 that is 6%, and Lerp clamps the fraction at 1.
			transform.position = Vector3.Lerp(transform.position, BehindTarget(target), Time.deltaTime * damping);
		}
		if (shakeTime > 0)
		{
			shakeTime -= RealTime.deltaTime;
			// Each frame adds a random offset of exactly shakeAmount in length, while shakeTime
			// lasts.
			transform.position += Random.onUnitSphere * shakeAmount;
		}
		// Runs even when not following, so the camera keeps looking at the vehicle after game
		// over.
		transform.rotation = Quaternion.LookRotation(target.position - transform.position, Vector3.up);
	}

	private Vector3 BehindTarget(Transform target)
	{
		// With the defaults this is 20 units back along the vehicle's forward direction and 6
		// units up.
		return target.position - target.forward * distance + Vector3.up * height;
	}

	//stops following and watches the vehicle from where the camera is
	public void SwitchToGameOverCamera(GameOverCameraTypes type)
	{
		following = false;
	}

	public void ResetCameraPosition()
	{
		following = true;
		Transform target = SingletonBehaviour<VehicleManager>.instance.currentVehicle.transform;
		transform.position = BehindTarget(target);
		transform.rotation = Quaternion.LookRotation(target.position - transform.position, Vector3.up);
	}

	public void Shake()
	{
		shakeTime = 0.5f;
	}
}
