/*
 * Drives a tracked vehicle from axis input. FixedUpdate reads the Vertical and Horizontal axes
 * from CnControls into accel and steer. Update passes them to CarMove, which sets motor and brake
 * torque on the left and right WheelColliders and turns the body toward a camera-relative heading.
 * UpdateWheels then places each visual wheel and track bone at its collider's ground contact,
 * spins it by the collider rpm and scrolls the track textures. A change of direction first goes
 * through a braking phase tracked by the Forword and Reverse flags, and sound and recoil are
 * switched through AudioHandlingScript and FireScript.
 */
using UnityEngine;
 
public class TankController : MonoBehaviour
{
	 
	/// <summary>
	/// Left-track colliders. Start pairs index i with LeftChainWheel[i] and leftTrackBones[i], so
	/// those arrays need at least as many entries; the right-side arrays pair the same way.
	/// </summary>
	public WheelCollider[] LeftChainCollider;
	public WheelCollider[] rightChainCollider;
	
	public Transform[] LeftChainWheel;
	public Transform[] leftTrackBones;
	
    public Transform[] RightChainWheel;
	public Transform[] rightTrackBones;
	
	/// <summary>
	/// Extra wheel meshes that are given each processed wheel's local rotation in turn, so they end
	/// the frame matching the last non-null wheel.
	/// </summary>
	public Transform[] DummyWheels;
	
	/// <summary>
	/// Its local position becomes the rigidbody's centre of mass in Start.
	/// </summary>
	public Transform COM;

	/// <summary>
	/// Body speed in km/h: velocity magnitude times 3.6, e.g. 5 units/s gives 18. It is compared
	/// with MaxSpeed and the thresholds of 1 and 1.5.
	/// </summary>
	private float Speed;
	public float MaxSpeed;
	public float AccelerationSpeed;
	/// <summary>
	/// Motor torque magnitude. Update eases it toward maxAccel while a direction is committed,
	/// ZeroTorque resets it, and CarMove multiplies it by accel.
	/// </summary>
	private float torque = 0f;

	/// <summary>
	/// How far below its start height a wheel hangs when its collider has no ground hit.
	/// </summary>
	public float wheelOffset = 0.1f;
	private float t = 0;
	
	
	/// <summary>
	/// Subtracted from the wheel-to-contact distance so the visual wheel rests on the contact
	/// point.
	/// </summary>
	public float wheelRadius = 0.13f;
	public float maxSteer = 30f;
	public float maxAccel = 25f;
	public float maxBrake = 50f;

	private float accel = 0;
	private float steer = 0;

	/// <summary>
	/// Committed travel direction. Update sets one flag only once Speed is under 1 during a
	/// reversal, and clears the other flag at once.
	/// </summary>
	private bool Reverse;
	private bool Forword;
	private bool Once = true;
	private bool Brake;

	/// <summary>
	/// Rpm of the wheel processed just before, carried across frames; the next wheel's track scroll
	/// uses it.
	/// </summary>
	private float rpm = 0;
	
	private int val;

	public GameObject[] WheelDustParticles;
	public GameObject[] exhaustSmoke;
	
	public GameObject rightTrack, leftTrack;
	protected float leftTrackTextureOffset, rightTrackTextureOffset;
	public float trackTextureSpeed;

	
	/// <summary>
	/// Static, so it is shared by every instance. UpdateWheels sets it per wheel, so it reflects
	/// the last non-null wheel processed.
	/// </summary>
	public static bool OnGround;
	
	/// <summary>
	/// Links a visual wheel and its track bone to the collider that positions them. wheelStartPos
	/// is the local position at setup, and rotation is the accumulated spin in degrees.
	/// </summary>
	public class WheelData
	{
		public Transform wheelTransform;
		public WheelCollider col;
		public Transform bones;
		public Vector3 wheelStartPos;
		public float rotation;
	}
	
	/// <summary>
	/// Sized for both tracks. Left wheels fill index i and right wheels fill i plus a per-type
	/// offset; slots that are never written stay null and are skipped by UpdateWheels.
	/// </summary>
	protected WheelData[] wheels;

	Rigidbody rigid;

    public float rotateOnStandTorque = 3500;

	void Start()
	{
	    rigid = GetComponent<Rigidbody>();
	    GetComponent<Rigidbody>().centerOfMass = COM.localPosition;
		wheels = new WheelData[LeftChainCollider.Length + rightChainCollider.Length];
        
        int offset = 0;
        offset = 0;
        for (int i = 0; i < LeftChainCollider.Length; i++){
        wheels[i + offset] = SetupWheels(LeftChainWheel[i], LeftChainCollider[i], leftTrackBones[i]);
          
        }

        // The start index for the right track depends on the name or tag: 7 for the object named
        // Tank, 5 for both Russian tags and 6 for both American tags. An object matching none of
        // these gets no right-track entries.
        if (gameObject.name == "Tank")
        {
            offset = 7;
            for (int i = 0; i < rightChainCollider.Length; i++)
            {
                wheels[i + offset] = SetupWheels(RightChainWheel[i], rightChainCollider[i], rightTrackBones[i]);
            }
        }
         else if (gameObject.tag == "RussianTank")
        {
            offset = 5;
            for (int i = 0; i < rightChainCollider.Length; i++)
            {
                wheels[i + offset] = SetupWheels(RightChainWheel[i], rightChainCollider[i], rightTrackBones[i]);
            }

         }
         else if (gameObject.tag == "RussianTank2")
        {
            offset = 5;
            for (int i = 0; i < rightChainCollider.Length; i++)
            {
                wheels[i + offset] = SetupWheels(RightChainWheel[i], rightChainCollider[i], rightTrackBones[i]);
            }

         }
         else if (gameObject.tag == "AmericanTank2")
         {
             offset = 6;
             for (int i = 0; i < rightChainCollider.Length; i++)
             {
                 wheels[i + offset] = SetupWheels(RightChainWheel[i], rightChainCollider[i], rightTrackBones[i]);
             }

         }
         else if (gameObject.tag == "AmericanTank")
        {
            offset = 6;
            for (int i = 0; i < rightChainCollider.Length; i++)
            {
                wheels[i + offset] = SetupWheels(RightChainWheel[i], rightChainCollider[i], rightTrackBones[i]);
            }

         }


     }

	/// <summary>
	/// Records the wheel's current local position; UpdateWheels uses its y for the airborne pose.
	/// </summary>
	WheelData SetupWheels(Transform wheel, WheelCollider col, Transform bone)
	{
		var w = new WheelData();
		w.wheelTransform = wheel;
		w.col = col;
		w.wheelStartPos = wheel.transform.localPosition;
		w.bones = bone;
		return w;
	}
   
    /// <summary>
    /// Runs at physics rate and stores accel and steer, which Update reads on the following frames.
    /// </summary>
    void FixedUpdate()
	{
 	 Speed = GetComponent<Rigidbody>().velocity.magnitude*3.6f;
		accel = 0;
		steer = 0;

		

		accel = CnControls.CnInputManager.GetAxis("Vertical");
		steer = CnControls.CnInputManager.GetAxis("Horizontal");

		// Input on either axis drives. A steer magnitude of 0.2 or more snaps accel to ±1, e.g.
		// accel 0.3 with steer 0.5 becomes 1. With both axes exactly zero, both are cleared and
		// the brakes go on.
		if (steer != 0 || accel != 0)
		{
			if (((steer <= -0.2 && steer >= -1) || (steer >= 0.2 && steer <= 1))) {
				if (accel > 0){
					accel = 1;
				}
			}
			if (((steer <= -0.2 && steer >= -1) || (steer >= 0.2 && steer <= 1))) {
				if (accel < 0){
					accel = -1;
				}										
			}
			
		}
		else
		{
			accel = 0;
			steer = 0;
		
			ApplyBrake();
			// A sound plays only once a direction has been committed: the brake sound above 1.5
			// km/h, the idle sound otherwise.
			if (Forword || Reverse)
			{
				if (Speed > 1.5f)
				{
					BrakeSound();
				}
				else
				{
				
					IdleEngineSound();
				}
			}
		}

	}

/// <summary>
/// Copies each collider's local position to its wheel and sets the bone 0.8 lower. On each
/// left-wheel pass it also adds a yaw acceleration of 2, so the total push grows with the number of
/// left wheels.
/// </summary>
void CalculateWheelPosition()
	{
		for (var i = 0; i < LeftChainCollider.Length; i++ )
		{
		 var p = LeftChainCollider[i].transform.localPosition;
		 LeftChainWheel[i].transform.localPosition = p;
		leftTrackBones[i].transform.localPosition = new Vector3(p.x, p.y - 0.8f ,p.z);
		

        rigid.AddRelativeTorque(Vector3.up * 1f * 2, ForceMode.Acceleration);
        }
		for (var i = 0; i < rightChainCollider.Length; i++ )
		{
		 var p = rightChainCollider[i].transform.localPosition;
		 RightChainWheel[i].transform.localPosition = p;
		rightTrackBones[i].transform.localPosition = new Vector3(p.x, p.y - 0.8f ,p.z);

		}	
		
	}
/// <summary>
/// Each frame, drives the tank with the latest accel and steer, updates the wheel visuals and
/// advances the direction state. CarMove reads Brake and torque as the previous frame's state block
/// left them.
/// </summary>
void Update()
	{
	
			
			CarMove(accel, steer);
		
	
		UpdateWheels();
		
		Smoke();
		
		// Forward input while not committed to forward: brake with maxAccel, play the brake sound,
		// cancel any pending ZeroTorque, and commit once Speed is under 1. Once committed, Brake
		// is released and torque is eased toward maxAccel; e.g. AccelerationSpeed 2 at 60 fps
		// closes about 3.3% of the gap each frame.
		if (accel > 0) {
		
			if (Forword == false) {
				BrakeSound();
				if (Speed < 1) {
					Forword = true;
				}
				Reverse = false;
				CancelInvoke("ZeroTorque");
				ApplyBrake_WhenForwordAndBackSwitch();
				
			} else {
				OffBrakeSound();
				Once = true;
				Brake = false;
				torque = Mathf.Lerp(torque, maxAccel, Time.deltaTime * AccelerationSpeed);
			}
		}
		
		// Mirror of the forward block for reverse. torque still eases toward a positive maxAccel,
		// and CarMove applies the sign through accel.
		if (accel < 0) {
			if (Reverse == false) {
				BrakeSound();
				if (Speed < 1) {
					Reverse = true;
				}
				Forword = false;
				CancelInvoke("ZeroTorque");
				ApplyBrake_WhenForwordAndBackSwitch();
				
				
			} else {
				OffBrakeSound();
				Once = true;
				Brake = false;
				torque = Mathf.Lerp(torque, maxAccel, Time.deltaTime * AccelerationSpeed);
			}
		}
	
		// When idle, the hinge is re-enabled if the rotator has no Rigidbody, and recoil is
		// restored from TempRecoilForce. While moving, recoil is zero, and the hinge is disabled
		// if GetComponentInChildren finds a Rigidbody.
		if (accel == 0f && steer == 0f)
		{
		
			if (GetComponent<TankTurret>().rotator.GetComponent<Rigidbody>() == null)
			{
				GetComponent<FireScript>().EnableHingeJoint();
			}
			
			GetComponent<FireScript>().RecoilForce = GetComponent<FireScript>().TempRecoilForce;
		}
		else
		{
			if (GetComponentInChildren<Rigidbody>())
			{
				GetComponent<FireScript>().DisableHingeJoint();
			}
			GetComponent<FireScript>().RecoilForce = 0;

		}
	}

	void UpdateWheels()
	{
		var delta = Time.deltaTime;
		
		foreach (var w in wheels)
		{
			
			if (w != null) {

				//update graphical wheel from collider
				WheelHit hit;
				var localPos = w.wheelTransform.localPosition;
				if (w.col.GetGroundHit(out hit)) {
					// Lowers the wheel by its distance to the contact point along the body's up
					// axis, less wheelRadius; e.g. 0.5 above the hit with radius 0.13 lowers y by
					// 0.37.
					localPos.y -= Vector3.Dot(w.wheelTransform.position - hit.point, transform.up) - wheelRadius;
			
					// Per-type offsets place the bone and the wheel relative to the contact
					// height. An object matching no listed name or tag leaves both transforms
					// where they are.
					if (gameObject.name == "Tank") {
						w.bones.localPosition = new Vector3(localPos.x, localPos.y - 0.3f, localPos.z);
						w.wheelTransform.localPosition = new Vector3(localPos.x, localPos.y + 0.6f, localPos.z);
					} else if (gameObject.tag == "RussianTank") {
						w.bones.localPosition = new Vector3(localPos.x, localPos.y - 0.7f, localPos.z);
						w.wheelTransform.localPosition = new Vector3(localPos.x, localPos.y - 0.3f, localPos.z);
					} else if (gameObject.tag == "RussianTank2") {
						w.bones.localPosition = new Vector3(localPos.x, localPos.y - 0.8f, localPos.z);
						w.wheelTransform.localPosition = new Vector3(localPos.x, localPos.y - 0.4f, localPos.z);
				
				
					} else if (gameObject.tag == "AmericanTank2") {
						w.bones.localPosition = new Vector3(localPos.x, localPos.y - 0.18f, localPos.z);
						w.wheelTransform.localPosition = new Vector3(localPos.x, localPos.y + 0.05f, localPos.z);
				
				
					} else if (gameObject.tag == "AmericanTank") {
						w.bones.localPosition = new Vector3(localPos.x, localPos.y - 2.32f, localPos.z);
						w.wheelTransform.localPosition = new Vector3(localPos.x, localPos.y - 2.1f, localPos.z);
					}
					OnGround=true;
				} else {

					// No contact: the wheel hangs at its start height minus wheelOffset, then the
					// per-type offsets are added.
					localPos.y = w.wheelStartPos.y - wheelOffset;
					if (gameObject.name == "Tank") {
						w.bones.localPosition = new Vector3(localPos.x, localPos.y - 0.8f, localPos.z);
						w.wheelTransform.localPosition = new Vector3(localPos.x, localPos.y + 0.03f, localPos.z);
					} else if (gameObject.tag == "RussianTank") {
						w.bones.localPosition = new Vector3(localPos.x, localPos.y - 0.25f, localPos.z);
						w.wheelTransform.localPosition = new Vector3(localPos.x, localPos.y + 0.04f, localPos.z);
					} else if (gameObject.tag == "RussianTank2") {
						w.bones.localPosition = new Vector3(localPos.x, localPos.y - 0.35f, localPos.z);
						w.wheelTransform.localPosition = new Vector3(localPos.x, localPos.y + 0.03f, localPos.z);
					} else if (gameObject.tag == "AmericanTank2") {
						w.bones.localPosition = new Vector3(localPos.x, localPos.y - 0.25f, localPos.z);
						w.wheelTransform.localPosition = new Vector3(localPos.x, localPos.y - 0.02f, localPos.z);
					} else if (gameObject.tag == "AmericanTank") {
						w.bones.localPosition = new Vector3(localPos.x, localPos.y - 0.21f, localPos.z);
						w.wheelTransform.localPosition = new Vector3(localPos.x, localPos.y - -0.01f, localPos.z);
					}
				
					OnGround=false;
				}
				// rpm times 360/60 gives degrees per second; e.g. 60 rpm over 1/60 s adds 6
				// degrees. Repeat keeps the angle in [0, 360).
				w.rotation = Mathf.Repeat(w.rotation + delta * w.col.rpm * 360.0f / 60.0f, 360.0f);
				// The spin goes on x, the collider's steerAngle on y, and z is held at 90 degrees.
				w.wheelTransform.localRotation = Quaternion.Euler(w.rotation, w.col.steerAngle, 90.0f);
				
	
				for (int i = 0; i<DummyWheels.Length; i++){
					DummyWheels[i].transform.localRotation = w.wheelTransform.localRotation;
				}
				// The two listed tags scroll along U, the others along V, and offsets wrap in [0,
				// 1). The scroll advances once per non-null wheel, so track speed per frame grows
				// with the wheel count.
				if (gameObject.tag == "RussianTank" || gameObject.tag == "AmericanTank") {
					leftTrackTextureOffset = Mathf.Repeat(leftTrackTextureOffset + delta * rpm * trackTextureSpeed / 60.0f, 1.0f);
					leftTrack.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(-leftTrackTextureOffset, 0.0f));

					rightTrackTextureOffset = Mathf.Repeat(rightTrackTextureOffset + delta * rpm * trackTextureSpeed / 60.0f, 1.0f);
					rightTrack.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(-rightTrackTextureOffset, 0.0f));
				} else {
					leftTrackTextureOffset = Mathf.Repeat(leftTrackTextureOffset + delta * rpm * trackTextureSpeed / 60.0f, 1.0f);
					leftTrack.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0, -leftTrackTextureOffset));

					rightTrackTextureOffset = Mathf.Repeat(rightTrackTextureOffset + delta * rpm * trackTextureSpeed / 60.0f, 1.0f);
					rightTrack.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0, -rightTrackTextureOffset));

				}

				// Stored after the scroll, so the next wheel, or next frame's first wheel, scrolls
				// with this rpm.
				rpm = w.col.rpm;
			}

		}
	}
	 /// <summary>
	 /// Applies a yaw acceleration of 2 toward the turret Target when the Target lies more than 1
	 /// unit to either side in local space. This happens only while yaw angular velocity is under 1
	 /// rad/s.
	 /// </summary>
	 public virtual void Aim()
	{
		
	    Vector3 targetRelativePos = transform.InverseTransformPoint(GetComponent<TankTurret> ().Target.transform.position);
	
		if (Mathf.Abs (rigid.angularVelocity.y) < 1) {
			if (targetRelativePos.x < -1.0f) {
				rigid.AddRelativeTorque (Vector3.up * -2, ForceMode.Acceleration);
			} else if (targetRelativePos.x > 1.0f) {
				rigid.AddRelativeTorque (Vector3.up * 2, ForceMode.Acceleration);
			} else {
			}
		} 
	}



	/// <summary>
	/// With no input, brakes. Otherwise, unless Brake is set, releases the brakes and applies accel
	/// times torque to both tracks below MaxSpeed, and zero motor torque at or above it. Both
	/// tracks get the same torque, so turning comes only from HandleRotation.
	/// </summary>
	void CarMove(float accel,float steer)
	{
		
		if (accel == 0 && steer == 0) {
			ApplyBrake ();
		} else {
			if (Brake == false) {
				if (Speed < MaxSpeed) {
					foreach (WheelCollider wheel in rightChainCollider) {
						wheel.brakeTorque = 0;
						wheel.motorTorque = accel * torque;
					}
					foreach (WheelCollider wheel in LeftChainCollider) {
						wheel.brakeTorque = 0;
						wheel.motorTorque = accel * torque;
					}
				} else {
					foreach (WheelCollider wheel in rightChainCollider) {
						wheel.brakeTorque = 0;
						wheel.motorTorque = accel * 0;
					}
					foreach (WheelCollider wheel in LeftChainCollider) {
						wheel.brakeTorque = 0;
						wheel.motorTorque = accel * 0;
					}
					
				
				}
			}

				// The heading comes from the camera's forward and right vectors, flattened. In
				// reverse, forward is scaled by -accel, which is positive, so the body still faces
				// camera-forward. With steer alone, v is zero and only h counts.
				if (accel > 0) {
				Vector3 v = GetComponent<TankTurret> ().CameraObj.transform.forward * accel;
				Vector3 h = GetComponent<TankTurret> ().CameraObj.transform.right * steer;
					v.y = 0;
					h.y = 0;
				
				HandleRotation (h, v);
				
			} else {
					Vector3 v = GetComponent<TankTurret> ().CameraObj.transform.forward * -accel;
				Vector3 h = GetComponent<TankTurret> ().CameraObj.transform.right * steer;
					v.y = 0;
					h.y = 0;
				
				HandleRotation (h, v);
			}
				
				
		}
	}
	
	

/// <summary>
/// Slerps the rigidbody by 0.5 times deltaTime toward facing along h + v, about 0.83% per frame at
/// 60 fps, and copies the result to the first Rigidbody GetComponentInChildren finds. A zero
/// direction gives an angle of 0 and skips the turn.
/// </summary>
void HandleRotation(Vector3 h,Vector3 v)
	{
		Vector3 finalPosition = transform.position + h + v;
		Vector3 direction = finalPosition - transform.position;
		direction.y = 0;
		 if (accel != 0 || steer!= 0  ) {
		float angleToRotate = Vector3.Angle (transform.forward, direction);
			if (angleToRotate != 0) {
		float turnAngle = Quaternion.Angle (transform.rotation, Quaternion.LookRotation (direction));
				if (turnAngle != 0) {
					rigid.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (direction), 0.5f * Time.deltaTime);
					transform.GetComponentInChildren<Rigidbody> ().rotation = rigid.rotation;
				}
			}
		} 
		
	
	
	}

	/// <summary>
	/// Sets Brake and puts twice maxAccel of brake torque on every wheel. Below 1 km/h it also
	/// schedules ZeroTorque one second later. Idle frames call this repeatedly, so several Invokes
	/// can be pending until CancelInvoke clears them all.
	/// </summary>
	void ApplyBrake()
	{
		if (Speed < 1) {
			Invoke("ZeroTorque", 1);
		}
		Brake = true;
		foreach(WheelCollider wheel in LeftChainCollider)
		{
			
			wheel.brakeTorque = maxAccel * 2.0f;
		}
		foreach(WheelCollider wheel in rightChainCollider)
		{
				wheel.brakeTorque = maxAccel * 2.0f;
		}
		
	}
	
	/// <summary>
	/// Lighter braking (maxAccel) used during a reversal; torque is left as it is.
	/// </summary>
	void ApplyBrake_WhenForwordAndBackSwitch()
	{
		
		Brake = true;
		foreach(WheelCollider wheel in LeftChainCollider)
		{
			wheel.brakeTorque =  maxAccel;
		}
		foreach(WheelCollider wheel in rightChainCollider)
		{
			
			wheel.brakeTorque =  maxAccel;
		}
		
	}
	
	void ZeroTorque()
	{
		torque = 0;
	}

	void Smoke()
	{
	}
	
	
	/// <summary>
	/// Each audio helper starts one of the idle, running and brake sounds and stops the other two;
	/// StopIdleEngineSound stops all three.
	/// </summary>
	public void BrakeSound(){
		GetComponent<AudioHandlingScript>().StopIdleEngineSound();
		GetComponent<AudioHandlingScript>().BrakeSound();
		GetComponent<AudioHandlingScript>().StopRunningEngineSound();
	}
	public void OffBrakeSound(){
		GetComponent<AudioHandlingScript>().StopIdleEngineSound();
		GetComponent<AudioHandlingScript>().StopBrakeSound();
		GetComponent<AudioHandlingScript>().RunningEngineSound();
	}
	
	public void IdleEngineSound(){
		GetComponent<AudioHandlingScript>().IdleEngineSound();
		GetComponent<AudioHandlingScript>().StopRunningEngineSound();
		GetComponent<AudioHandlingScript>().StopBrakeSound();
	}
	public void StopIdleEngineSound(){
		GetComponent<AudioHandlingScript>().StopIdleEngineSound();
		GetComponent<AudioHandlingScript>().StopRunningEngineSound();
		GetComponent<AudioHandlingScript>().StopBrakeSound();
	}

    /// <summary>
    /// A layer-17 object entering the trigger becomes non-kinematic and is destroyed after 5
    /// seconds; it needs a Rigidbody.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
			
			if (col.transform.gameObject.layer == 17)
			{
				col.GetComponent<Rigidbody>().isKinematic = false;
					Destroy(col.gameObject,5f);
			}

	
    }

    /// <summary>
    /// Same handling for solid collisions.
    /// </summary>
    private void OnCollisionEnter(Collision col)
    {
        
         if (col.transform.gameObject.layer == 17)
         {
            
				col.transform.GetComponent<Rigidbody>().isKinematic = false;
               Destroy(col.gameObject, 5f);
         }
    }
}
