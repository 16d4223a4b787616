/*
 * Holds the vehicle type in use, the active vehicle and the follow camera, for other code to reach
 * through its singleton.
 */
using UnityEngine;

public class VehicleManager : SingletonBehaviour<VehicleManager>
{
	public enum VehicleTypes
	{
		cars, boats, planes
	}

	public VehicleTypes vehicleType = VehicleTypes.planes;
	public BaseVehicle currentVehicle;
	public CamSmoothFollow playerCamera;
}
