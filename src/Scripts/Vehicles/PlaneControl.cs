/*
 * Flies the player's plane. Update drains a timed fuel supply, eases throttle toward the
 * TouchSteering motor value, drives propellers, engine sound and particles, and builds a virtual
 * heading point ahead of the nose. FixedUpdate then pushes the rigidbody forward with the
 * throttle, turns it toward that point, and offsets gravity in proportion to throttle. A crash
 * against an obstacle, or while steeply tilted, explodes the plane and asks GameManager for the
 * continue screen; ResumeFromContinue then respawns it behind an earlier checkpoint with full
 * fuel. Trigger callbacks keep the shared ParkingArea singleton told about checkpoints and the
 * parking zone.
 */
using UnityEngine;
using System.Collections;

public class PlaneControl : BaseVehicle
{
	public enum SteeringTypes
	{
		keyboard, mouse, touch
	}

	/// <summary>
	/// Start always overwrites this with touch. Keyboard steers through KeyboardInput and
	/// KeyboardMovement, while mouse and touch both use MouseMovement.
	/// </summary>
	public SteeringTypes steeringType;

	public float acceleration = 1;

	/// <summary>
	/// Recomputed each Update as currentFuelTime divided by fuelTime.
	/// </summary>
	[Range(0, 1)]
	public float fuel = 1;

	private float currentFuelTime = 0;

	public float fuelTime = 60;

	/// <summary>
	/// Throttle is the forward force applied on each physics step. maxThrotle must differ from
	/// minThrotle, because the sound code divides by their difference.
	/// </summary>
	public float startThrotle = 0;
	public float minThrotle = 20;
	public float maxThrotle = 30;

	public GameObject explosionPrefab;
	public ParticleSystem[] engineParticles;

	public float rotationSpeed = 7;

	public float maxRotation = 90;

	public float horizontalRotForce = 3f;
	public float verticalRotForce = 3f;

	/// <summary>
	/// Degrees of roll per unit of horizontal heading offset in MouseMovement; for example, an
	/// offset of 2 with multiplier 7 banks the plane by -14 degrees.
	/// </summary>
	public float zRotMultiplier = 7;

	/// <summary>
	/// Steering offset in a level frame that follows the plane's flattened forward, filled from
	/// TouchSteering and scaled by the rotation forces.
	/// </summary>
	private Vector3 headingPointOffset;

	private Vector3 virtualHeadingPoint = Vector3.zero;

	public float throtle = 0;
	private Quaternion rotation;
	public bool trails = false;
	private bool landed = false;
	private bool dead = false;
	private float rpmPitch;
	public GameObject destroyedPrefab;

	public enum PropellerAxis
	{
		xAxis, yAxis, zAxis
	}

	public PropellerAxis propellerAxis = PropellerAxis.zAxis;
	public Transform[] propellers;
	public bool grounded = false;

	public WheelCollider wheelF;
	public WheelCollider wheelR;

    /// <summary>
    /// True only when both wheel colliders are assigned; all the wheel and grounded logic is
    /// skipped otherwise.
    /// </summary>
    private bool haveWheels = false;

    private MaxRangeBlocker maxRangeBlocker;

	public float respawnOffset = 50; 

	public float falseGravityPower = 10;

	bool fuelRunOut = false;

	private bool win = false;

    void Awake()
	{
		engineSound.mute = SingletonBehaviour<GameManager>.instance.settings.muteFX;
		engineSound.volume = 0;

        if (wheelF != null && wheelR != null)
        {
            haveWheels = true;
        }

        maxRangeBlocker = SingletonBehaviour<GameManager>.instance.GetComponent<MaxRangeBlocker>();
	}

	void Start()
	{
		steeringType = SteeringTypes.touch;
		startThrotle = Mathf.Clamp(startThrotle, minThrotle, maxThrotle);
		throtle = startThrotle;

		engineSound.mute = SingletonBehaviour<GameManager>.instance.settings.muteFX;
		engineSound.loop = true;
		engineSound.Play();
	
		// Repeats the clamp and moves the TouchSteering motor control to match, so the
		// TouchSteering singleton must already exist when Start runs.
		SetStartThrotle(throtle);
		
		currentFuelTime = fuelTime;
	}

	public void SetStartThrotle(float startThrotle){
		startThrotle = Mathf.Clamp(startThrotle, minThrotle, maxThrotle);
		this.startThrotle = startThrotle;
		throtle = startThrotle;
		SingletonBehaviour<TouchSteering>.instance.SetMotorPositionToPlane();
	}

	private Vector3 airDrag = Vector3.zero;




	void Update()
	{
		if (dead)
		{
			return;
		}

		if (SingletonBehaviour<GameManager>.instance.gameEnded)
		{
			
			SingletonBehaviour<GUIController>.instance.progressBar.SetActive(false);
			
		}
		else
		{
			
			// Lerp clamps its factor, so fuel is the remaining fraction: fuelTime 60 with 15
			// seconds left gives 0.25. It is read before this frame's decrement.
			fuel = Mathf.Lerp(0, 1, currentFuelTime/fuelTime);
			
			currentFuelTime -= Time.deltaTime;
			
			currentFuelTime = Mathf.Clamp(currentFuelTime, 0, float.PositiveInfinity);
			
			// fuelRunOut makes this block fire only once. A plane already inside a collider-type
			// parking area gets no continue prompt from it.
			if (fuel <= 0 && !fuelRunOut)
			{
				fuelRunOut = true;

				if (SingletonBehaviour<ParkingArea>.instance.parkingAreaType != ParkingArea.ParkingAreaTypes.collider || !SingletonBehaviour<ParkingArea>.instance.playerInParkingArea)
				{
					SingletonBehaviour<GameManager>.instance.ShowContinue(true);
				}
			}

            // Beyond maxRange from the map center, fuel burns an extra 0.07 × fuelTime seconds per
            // second. With fuelTime 60 that adds 4.2, about 5.2 times the normal rate.
            if (maxRangeBlocker != null && Vector3.Distance(transform.position, maxRangeBlocker.mapCenterOffset) > maxRangeBlocker.maxRange)
            {
                currentFuelTime = Mathf.Clamp(currentFuelTime - Time.deltaTime * 0.07f * fuelTime, 0, float.PositiveInfinity);
            }


            if (fuel < 0.2f)
            {
				SingletonBehaviour<GUIController>.instance.progressBar.SetActive(true);
            }
            else
            {
				SingletonBehaviour<GUIController>.instance.progressBar.SetActive(false);
			}
		}

		// Maps motorValue around the throttle midpoint. With min 20 and max 30, the midpoint is 25
		// and the half-range 5, so motorValue -1, 0 and 1 give 20, 25 and 30.
		desiredThrotle = ((minThrotle+maxThrotle)*0.5f - minThrotle) * SingletonBehaviour<TouchSteering>.instance.motorValue + (minThrotle+maxThrotle)*0.5f;

        // The bracketed sum simplifies to maxThrotle. With max 30, a wheeled plane in the air
        // below 10.5 throttle gets a target of at least 12.
        if (haveWheels && !grounded && throtle < (((minThrotle+maxThrotle)*0.5f - minThrotle + (minThrotle+maxThrotle)*0.5f))*0.35f)
        {
           desiredThrotle  = Mathf.Clamp(desiredThrotle, ((minThrotle+maxThrotle)*0.5f - minThrotle + (minThrotle+maxThrotle)*0.5f)*0.4f, float.PositiveInfinity);
        }


		// Closes a deltaTime × 0.5 × acceleration share of the gap each frame, about 0.8% at 60
		// fps with acceleration 1.
		throtle = Mathf.Lerp(throtle, desiredThrotle, Time.deltaTime*0.5f*acceleration);
		
		// This runs after the easing, so an empty tank holds throttle at 0. That also removes the
		// forward force and the gravity compensation.
		if (fuelRunOut)
		{
			throtle = 0f;
		}

		// Unlike the one-shot check above, this repeats every frame while the plane is out of
		// fuel, outside the parking area and the game has not ended.
		if (fuelRunOut && !SingletonBehaviour<ParkingArea>.instance.playerInParkingArea && !SingletonBehaviour<GameManager>.instance.gameEnded)
		{
			SingletonBehaviour<GameManager>.instance.ShowContinue(true);
		}

		if (propellers.Length > 0)
		{
			foreach (Transform propeller in propellers)
			{
				switch (propellerAxis)
				{
				case PropellerAxis.xAxis:
					// Each frame adds a fixed 30 degrees plus a throttle term; throttle 25 at 60
					// fps adds about 0.83 degree more.
					propeller.localRotation*=Quaternion.Euler(30+throtle*Time.deltaTime*2f, 0,0);
					break;
				case PropellerAxis.yAxis:
					propeller.localRotation*=Quaternion.Euler(0, 30+throtle*Time.deltaTime*2f, 0);
					break;
				case PropellerAxis.zAxis:
					propeller.localRotation*=Quaternion.Euler(0, 0, 30+throtle*Time.deltaTime*2f);
					break;
				}
			}
		}

		if (landed)
		{
			engineSound.volume = Mathf.Lerp(engineSound.volume, 0.3f, Time.deltaTime);
			engineSound.pitch = Mathf.Lerp(engineSound.pitch, 0.3f, Time.deltaTime);
		}
		else
		{
			// Volume follows normalized throttle directly, so 25 on a 20–30 range gives 0.6. Pitch
			// follows a slowly eased copy, running from 0.3 at min to 1.0 at max.
			engineSound.volume = 0.1f + ((throtle - minThrotle)/(maxThrotle-minThrotle));
			
			rpmPitch = Mathf.Lerp(rpmPitch, (throtle - minThrotle)/(maxThrotle-minThrotle), Time.deltaTime*0.4f);
			engineSound.pitch = 0.3f + 0.7f*rpmPitch;
		}
	
		foreach (ParticleSystem engineParticle in engineParticles)
		{
			engineParticle.emissionRate = throtle * 0.8f;
		}

		if (steeringType == SteeringTypes.keyboard)
		{
			KeyboardInput();
		}
		
		if (!landed)
		{
			// Dropping y keeps the heading offset level even while the plane climbs or dives.
			Vector3 flatFwd = transform.forward;
			flatFwd.y = 0f;
			headingPointOffset.x = Mathf.Lerp(headingPointOffset.x, SingletonBehaviour<TouchSteering>.instance.headingPointOffset.x*horizontalRotForce, Time.deltaTime*2f);
			headingPointOffset.y = SingletonBehaviour<TouchSteering>.instance.headingPointOffset.y*verticalRotForce;

            if (haveWheels)
            {
                // The wheels steer 10 degrees per unit of offset. With both wheels down the offset
                // is cleared, and with one down it fades out.
                wheelF.steerAngle = wheelR.steerAngle = SingletonBehaviour<TouchSteering>.instance.headingPointOffset.x * 10f;
                if (wheelR.isGrounded && wheelF.isGrounded)
                {
                    headingPointOffset = Vector3.zero;
                }
                else if (wheelR.isGrounded || wheelF.isGrounded)
                {
                    headingPointOffset = Vector3.Slerp(headingPointOffset, Vector3.zero, Time.deltaTime * 2f);
                }
            }

            virtualHeadingPoint = transform.position + Quaternion.LookRotation(flatFwd.normalized, Vector3.up)*headingPointOffset;
			// While steering or grounded, the point sits 30 units along the true forward.
			// Otherwise it eases toward the level forward, so a released plane levels its nose.
			if (grounded && !SingletonBehaviour<TouchSteering>.instance.steering)
			{
				forwardOffset = transform.forward*30;
			}
			else if (SingletonBehaviour<TouchSteering>.instance.steering)
			{
				forwardOffset = transform.forward*30;
			}
			else
			{
				forwardOffset = Vector3.Slerp(forwardOffset, new Vector3(transform.forward.x, 0, transform.forward.z)*30, Time.deltaTime*1.4f);
			}
			virtualHeadingPoint+= forwardOffset;
		}
	}


	private Vector3 forwardOffset;
	private float desiredThrotle;
	private Vector3 refDamp;
	private float landingStartSpeed;

	void FixedUpdate()
	{
		if (dead)
		{
			return;
		}

		if (SingletonBehaviour<ParkingArea>.instance.playerInParkingArea)
		{
			rigidbody.drag = 1f;
		}
		else
		{
			rigidbody.drag = 0.6f;
		}

        // A plane without wheels never sets grounded here, so it keeps its inspector value.
        if (haveWheels)
        {
            if (wheelF.isGrounded || wheelR.isGrounded)
            {
                grounded = true;
            }
            else
            {
                grounded = false;
            }
        }

		// MostlyStopped compares this speed with minParkingSpeed.
		speed = rigidbody.velocity.magnitude;

		rigidbody.AddRelativeForce(0, 0, throtle);
		
		switch(steeringType)
		{
		case SteeringTypes.keyboard:
			KeyboardMovement();
			break;
		case SteeringTypes.mouse:
		case SteeringTypes.touch:
			MouseMovement();	
			break;
		}
		// Counters gravity in proportion to throttle. The factor reaches 1 at two thirds of
		// maxThrotle, which is 20 when max is 30.
		rigidbody.AddForce(-Physics.gravity*Mathf.Clamp01(throtle*1.5f/maxThrotle));
		// In the air below maxThrotle / 1.7 (about 17.6 for max 30), a downward push 10 units
		// ahead of the center tips the nose down. It grows with the throttle shortfall and drops
		// to 20% while steering.
		if (!grounded && Mathf.Clamp01(throtle*1.7f/maxThrotle) < 1 )
		{
			rigidbody.AddForceAtPosition(-Vector3.up*(1f - Mathf.Clamp01(throtle*1.7f/maxThrotle))*(SingletonBehaviour<TouchSteering>.instance.steering ? falseGravityPower*0.2f : falseGravityPower), rigidbody.position + transform.forward*10);
		}
	}

	float horizontal;
	float vertical;

	void KeyboardInput()
	{
		horizontal = -Input.GetAxis("Horizontal") * horizontalRotForce;
		vertical = Input.GetAxis("Vertical") * verticalRotForce;
	}

	void KeyboardMovement()
	{
		if (horizontal != 0)
		{
			rigidbody.AddRelativeTorque(0, 0,  horizontal * Time.fixedDeltaTime * rotationSpeed);
		}
		else
		{
			// With no roll input, only the z component is taken from a RotateTowards step of up to
			// 33 degrees per second, then applied with MoveRotation. Pitch does the same with x.
			rotation = rigidbody.rotation;
			
			rotation.z = Quaternion.RotateTowards(rigidbody.rotation, Quaternion.Euler(
				GnatMisc.ProjectOntoPlane(transform.up, Vector3.up)), 
			                                      Time.fixedDeltaTime * 33f).z;
			
			rigidbody.MoveRotation(rotation);
		}

		if (vertical != 0)
		{
			rigidbody.AddRelativeTorque(vertical* Time.fixedDeltaTime * rotationSpeed, 0, 0);
		}
		else
		{
			rotation = rigidbody.rotation;
			
			rotation.x = Quaternion.RotateTowards(rigidbody.rotation, Quaternion.Euler(
				GnatMisc.ProjectOntoPlane(transform.forward, Vector3.forward)), 
			                                      Time.fixedDeltaTime * 33f).x;
			
			rigidbody.MoveRotation(rotation);
		}
	}

	/// <summary>
	/// Slerps toward facing virtualHeadingPoint, rolled by -headingPointOffset.x × zRotMultiplier.
	/// Because FixedUpdate calls it, Time.deltaTime returns the fixed step here.
	/// </summary>
	void MouseMovement()
	{
		rigidbody.MoveRotation(Quaternion.Slerp(rigidbody.rotation,
		                                   Quaternion.LookRotation (virtualHeadingPoint - rigidbody.position, Vector3.up)
		                                   * Quaternion.Euler(0,0,-headingPointOffset.x*zRotMultiplier),
		                                   Time.deltaTime*rotationSpeed));
	}

	void OnCollisionEnter(Collision collision)
	{
		// Any contact with an obstacle-layer object counts as a crash, and so does any contact
		// while tilted more than 27 degrees from upright.
		if (collision.gameObject.layer == TagManager.obstacleLayer || Vector3.Angle(Vector3.up, transform.up) > 27 )
		{
			enabled = false;
			rigidbody.AddExplosionForce(100f, transform.position-Vector3.down, 15f);
			
			if (explosionPrefab != null)
			{
				GameObject explosion = Instantiate(explosionPrefab, transform.position, Quaternion.identity) as GameObject;
				explosion.AddComponent<ParticleDestroyer>();
				
				if (explosion.GetComponent<AudioSource>() != null)
				{
					explosion.GetComponent<AudioSource>().mute = SingletonBehaviour<GameManager>.instance.musicSound;
					explosion.GetComponent<AudioSource>().Play();
				}
			}
			
			// Explode deactivates the object and schedules another ShowContinue(false) after 1.5
			// seconds.
			Explode();
			SingletonBehaviour<GameManager>.instance.ShowContinue(false);
		}	
	}
	
	void OnTriggerStay(Collider other)
	{
		// Set on every physics step inside a collider-type area; OnTriggerExit clears it for any
		// area type.
		if (other.tag == TagManager.parkingArea && SingletonBehaviour<ParkingArea>.instance.parkingAreaType == ParkingArea.ParkingAreaTypes.collider)
		{
			SingletonBehaviour<ParkingArea>.instance.playerInParkingArea = true;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag == TagManager.parkingArea)
		{
			SingletonBehaviour<ParkingArea>.instance.playerInParkingArea = false;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == TagManager.checkpoint)
		{
			// The checkpoint is hidden only when ParkingArea accepts it.
			if (SingletonBehaviour<ParkingArea>.instance.TryToCheckPoint(other.transform))
			{
				other.gameObject.SetActive(false);
			}
		}
		else if (other.tag == TagManager.parkingArea && SingletonBehaviour<ParkingArea>.instance.parkingAreaType == ParkingArea.ParkingAreaTypes.passThrough)
		{
			// A pass-through area ends the level as a win on entry, but only while ParkingArea
			// reports canPark.
			if (SingletonBehaviour<ParkingArea>.instance.canPark)
			{
				SingletonBehaviour<GameManager>.instance.GameOver(true);
				SingletonBehaviour<VehicleManager>.instance.playerCamera.SwitchToGameOverCamera(CamSmoothFollow.GameOverCameraTypes.passThrough);
			}
		}
	}
	
	void DelayedWin()
	{
		SingletonBehaviour<GameManager>.instance.GameOver(true);
	}

	/// <summary>
	/// A negative trail time erases the trails for one frame. Afterwards every trail gets the time
	/// read from the last one.
	/// </summary>
	IEnumerator ResetTrails()
	{
		float defaultTime = 0;

		foreach (TrailRenderer trail in GetComponentsInChildren<TrailRenderer>())
		{
			defaultTime = trail.time;
			trail.time = -1f;
		}
		yield return new WaitForEndOfFrame();
		foreach (TrailRenderer trail in GetComponentsInChildren<TrailRenderer>())
		{
			trail.time = defaultTime;
		}
	}

	public override void ResumeFromContinue ()
	{
		// The object must be active again before StartCoroutine, which cannot start a coroutine on
		// an inactive GameObject.
		gameObject.SetActive(true);
		
		enabled = true;
		fuelRunOut = false;
		fuel = 1f;
		currentFuelTime = fuelTime;
		
		if (trails)
		{
			StartCoroutine(ResetTrails());
		}

		SingletonBehaviour<TouchSteering>.instance.headingPointOffset = Vector3.zero;
		
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		
		// Steps ParkingArea back one checkpoint, then respawns respawnOffset units behind it,
		// facing along its forward.
		SingletonBehaviour<ParkingArea>.instance.BackOneCheckpoint();
		
		rigidbody.MovePosition(SingletonBehaviour<ParkingArea>.instance.CurrentCheckpoint().position - SingletonBehaviour<ParkingArea>.instance.CurrentCheckpoint().forward*respawnOffset);
		transform.position = rigidbody.position;
		transform.forward = SingletonBehaviour<ParkingArea>.instance.CurrentCheckpoint().forward;
		
		// Only TouchSteering's offset was zeroed above; the plane's own headingPointOffset still
		// feeds this rebuilt point.
		virtualHeadingPoint = transform.position + Quaternion.LookRotation(transform.forward, Vector3.up)*headingPointOffset + transform.forward*30;
		SingletonBehaviour<VehicleManager>.instance.playerCamera.ResetCameraPosition();
		
		// Resumes at full throttle, and SetMotorPositionToPlane moves the motor control to match.
		throtle = maxThrotle;
		SingletonBehaviour<TouchSteering>.instance.SetMotorPositionToPlane();
		engineSound.mute = SingletonBehaviour<GameManager>.instance.settings.muteFX;

		if (destroyed != null)
		{
			Destroy(destroyed);
		}
	}

	private GameObject destroyed;
	private void Explode()
	{
		enabled = false;
		gameObject.SetActive(false);
		engineSound.mute = true;
		
		SingletonBehaviour<VehicleManager>.instance.playerCamera.Shake();

		if (destroyedPrefab != null)
		{
			// The wreck is kept in destroyed so ResumeFromContinue can remove it.
			destroyed = Instantiate(destroyedPrefab, transform.position, transform.rotation) as GameObject;

			foreach (Rigidbody rb in destroyed.GetComponentsInChildren<Rigidbody>())
			{
				Vector3 randomVelocity = Random.onUnitSphere;
				// Making y negative sends every wreck piece downward. Integer Random.Range gives
				// forces of 500 to 799 and torques of 180 to 359.
				randomVelocity.y = -Mathf.Abs(randomVelocity.y);

				rb.AddRelativeForce(randomVelocity*Random.Range(500, 800) );
				rb.AddRelativeTorque(0, 0, Random.Range(180, 360) );
			}
		}

		Invoke("DelayedContinue", 1.5f);
	}

	private void DelayedContinue()
	{
		SingletonBehaviour<GameManager>.instance.ShowContinue(false);
	}
	
	public override bool MostlyStopped()
	{
		// Uses the speed stored by the latest FixedUpdate.
		return speed <= minParkingSpeed;
	}
}
