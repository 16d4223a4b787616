/*
 * Turns the left and right button flags into a steering offset that moves toward -1, 0 or 1 at a
 * speed set by the sensitivity setting. It also holds the throttle lever value, which
 * SetMotorPositionToPlane can align with the plane's actual throttle.
 */
using UnityEngine;

public class TouchSteering : SingletonBehaviour<TouchSteering>
{
	[HideInInspector]
	public bool turnLeft;
	[HideInInspector]
	public bool turnRight;
	//the throttle lever, -1..1
	[HideInInspector]
	public float motorValue;
	[HideInInspector]
	public Vector3 headingPointOffset;

	public bool steering
	{
		get { return turnLeft || turnRight; }
	}

	void Update()
	{
		float target = turnLeft ? -1f : turnRight ? 1f : 0f;
		// Sensitivity 5 gives 0.5 + 1.25 = 1.75 units per second, so the offset goes from 0 to
		// full right in about 0.57 s.
		float rate = 0.5f + SingletonBehaviour<GameManager>.instance.settings.sensitivity * 0.25f;
		headingPointOffset.x = Mathf.MoveTowards(headingPointOffset.x, target, rate * Time.deltaTime);
	}

	//puts the lever where the plane's throttle is
	public void SetMotorPositionToPlane()
	{
		PlaneControl plane = (PlaneControl)SingletonBehaviour<VehicleManager>.instance.currentVehicle;
		float middle = (plane.minThrotle + plane.maxThrotle) * 0.5f;
		// Maps the throttle range onto -1 to 1 around its middle: with min 20 and max 80 the
		// middle is 50, so throttle 65 gives 15 / 30 = 0.5.
		motorValue = Mathf.Clamp((plane.throtle - middle) / (middle - plane.minThrotle), -1f, 1f);
	}
}
