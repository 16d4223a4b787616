/*
 * Tracks which checkpoint must be passed next, in array order. Once all have been passed, canPark
 * turns true. For the collider type, LateUpdate fills a parking bar while the vehicle stays mostly
 * stopped in the area, and a full bar ends the game as a win. ResetCheckpoints must run at the
 * start of each round, and StartGame calls it.
 */
using UnityEngine;

public class ParkingArea : SingletonBehaviour<ParkingArea>
{
	public enum ParkingAreaTypes
	{
		collider, passThrough
	}

	public ParkingAreaTypes parkingAreaType;
	//the checkpoints, in the order they must be passed
	public Transform[] checkpoints;
	//seconds mostly stopped in the area to park
	public float parkingTime = 3;

	[HideInInspector]
	public bool playerInParkingArea;

	private int nextCheckpoint;
	private float parkingLevel;

	public bool canPark
	{
		// True once nextCheckpoint has moved past the last index; with no checkpoints at all it is
		// true from the start.
		get { return nextCheckpoint >= checkpoints.Length; }
	}

	public void ResetCheckpoints()
	{
		nextCheckpoint = 0;
		parkingLevel = 0;
		playerInParkingArea = false;
		foreach (Transform checkpoint in checkpoints)
		{
			checkpoint.gameObject.SetActive(true);
		}
	}

	public bool TryToCheckPoint(Transform checkpoint)
	{
		// canPark is tested first so the array is never read past its end; a checkpoint reached
		// out of order is refused.
		if (canPark || checkpoints[nextCheckpoint] != checkpoint)
		{
			return false;
		}
		nextCheckpoint++;
		return true;
	}

	public void BackOneCheckpoint()
	{
		// Floored at 0, and the checkpoint gone back to is reactivated.
		nextCheckpoint = Mathf.Max(nextCheckpoint - 1, 0);
		checkpoints[nextCheckpoint].gameObject.SetActive(true);
	}

	public Transform CurrentCheckpoint()
	{
		// When canPark is true the index equals the array length, so this throws; call it only
		// while checkpoints remain.
		return checkpoints[nextCheckpoint];
	}

	//after the vehicle's Update, so that the parking bar stays shown
	void LateUpdate()
	{
		if (parkingAreaType != ParkingAreaTypes.collider || SingletonBehaviour<GameManager>.instance.gameEnded)
		{
			return;
		}
		BaseVehicle vehicle = SingletonBehaviour<VehicleManager>.instance.currentVehicle;
		if (playerInParkingArea && canPark && vehicle.MostlyStopped())
		{
			// The bar rises by deltaTime / parkingTime each frame: with parkingTime 3 at 60 fps it
			// rises 1/180 per frame and fills after 3 s.
			parkingLevel = Mathf.Clamp01(parkingLevel + Time.deltaTime / parkingTime);
			// The last argument is true unless the lever is at full reverse, -1.
			SingletonBehaviour<GUIController>.instance.UpdateProgressBar(parkingLevel, vehicle.speed, SingletonBehaviour<TouchSteering>.instance.motorValue > -1f);
			if (parkingLevel >= 1f)
			{
				SingletonBehaviour<GameManager>.instance.GameOver(true);
			}
		}
		else
		{
			// Any break in the conditions empties the bar, so the parking time has to be unbroken.
			parkingLevel = 0;
		}
	}
}
