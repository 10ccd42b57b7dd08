/*
 * Drives a tracked vehicle through Unity wheel colliders and keeps its visible wheels, track bones
 * and scrolling track textures in step with them. Other scripts set accel and steer. Update turns
 * them into direction latches, a torque ramp and a brake state; CarMove then writes motor and
 * brake torque to the left and right colliders, and UpdateWheels moves the meshes. Speed, computed
 * each physics step, gates both the direction switch and the speed cap. Per-model layout numbers
 * are picked by the object's name or tag, and while the vehicle is idle the fire script's recoil
 * force is restored.
 */
using UnityEngine;

public class EnemyTankController : MonoBehaviour
{
    /// <summary>
    /// Links one collider to the wheel mesh and track bone it moves; built in Start by SetupWheels.
    /// </summary>
    public class WheelData
    {
        public Transform wheelTransform; 
		public WheelCollider col;
        public Transform bones;
		/// <summary>
		/// Accumulated spin in degrees, kept within 0..360 by UpdateWheels.
		/// </summary>
		public float rotation;
        /// <summary>
        /// Rest local position taken in Start; UpdateWheels uses its height when the wheel has no
        /// ground contact.
        /// </summary>
        public Vector3 wheelStartPos;

    };
    /// <summary>
    /// How far below its rest height a wheel hangs while it is off the ground.
    /// </summary>
    public float wheelOffset = 0.1f;
    /// <summary>
    /// Subtracted from the centre-to-contact distance so the wheel's rim, not its centre, meets the
    /// ground.
    /// </summary>
    public float wheelRadius = .13f;
    public float maxSteer = 30;
	public float maxAccel = 25;
	/// <summary>
	/// Nothing in this class reads maxBrake; both brake methods use maxAccel's value as brake
	/// torque.
	/// </summary>
	public float maxBrake = 50;

   public WheelCollider[] LeftChainCollider;
   public WheelCollider[] rightChainCollider;
   public Transform[] LeftChainWheel;
   public Transform[] leftTrackBones;
   public Transform[] RightChainWheel;
   public Transform[] rightTrackBones;
   public Transform[] DummyWheels;
   public Transform COM;

   /// <summary>
   /// Body speed in km/h, written each physics step from the Rigidbody velocity.
   /// </summary>
   private float Speed;
   public float MaxSpeed;
   public float AccelerationSpeed;
   /// <summary>
   /// Ramped motor torque; CarMove multiplies it by accel, and ZeroTorque resets it after the
   /// vehicle has stood still.
   /// </summary>
   private float torque;
   private float t;

   /// <summary>
   /// Drive input: positive drives forward, negative reverses, and zero together with a zero steer
   /// brakes.
   /// </summary>
   [HideInInspector]
   public float accel;

   /// <summary>
   /// Cleared on every physics step, so a value set elsewhere lasts only until the next
   /// FixedUpdate.
   /// </summary>
   [HideInInspector]
   public float steer;

   /// <summary>
   /// Direction latches: a direction is latched only once Speed falls below 1 km/h after the input
   /// changes sign, so the tank brakes to a stop before it drives the other way.
   /// </summary>
   private bool Reverse;
   private bool Forword;
   /// <summary>
   /// While set, CarMove leaves motor torque alone; Update clears it only once a direction is
   /// latched.
   /// </summary>
   private bool Brake;

   public GameObject[] WheelDustParticles;
   public GameObject[] exhaustSmoke;
   private bool Once = true;
   public float rotateOnStandTorque = 3500;

  
    public GameObject rightTrack;
   public GameObject leftTrack;
   /// <summary>
   /// Track texture scroll positions, wrapped into 0..1.
   /// </summary>
   protected float leftTrackTextureOffset;
   protected float rightTrackTextureOffset;
   public float trackTextureSpeed;
   /// <summary>
   /// Rpm of the last wheel UpdateWheels processed, which drives the track scroll on the next wheel
   /// step.
   /// </summary>
   private float rpm;
   private int val;
   /// <summary>
   /// Static, so every instance shares it; it ends up holding the contact state of the last wheel
   /// that any tank processed.
   /// </summary>
   public static bool OnGround;

    /// <summary>
    /// Left wheels fill the slots from index 0; right wheels start at an index chosen by model in
    /// Start.
    /// </summary>
    protected  WheelData[] wheels;
   private Rigidbody rigid;   // Rigidbody of game object.

   void Start ()
   {
  
       rigid = GetComponent<Rigidbody>();
       // The centre of mass is moved to the COM marker's local position, which changes how the
       // body tips under torque.
       GetComponent<Rigidbody>().centerOfMass = COM.localPosition;
	   // Sized to hold every left and right collider; a slot that is never filled stays null, and
	   // UpdateWheels skips nulls.
	   wheels = new WheelData[LeftChainCollider.Length + rightChainCollider.Length];
       int offset = 0;

       offset = 0;
       for (int i = 0; i < LeftChainCollider.Length; i++)
       {
           wheels[i + offset] = SetupWheels(LeftChainWheel[i], LeftChainCollider[i], leftTrackBones[i]);
       }

       //for Check  Player Tank
       if (gameObject.name == "Tank" )
       {
           // Right wheels start at a fixed index per model: 7 for the object named Tank, 5 for
           // both Russian tags and 6 for both American tags. With none of these, no right wheel is
           // set up.
           offset = 7;
           for (int i = 0; i < rightChainCollider.Length; i++)
           {
               wheels[i + offset] = SetupWheels(RightChainWheel[i], rightChainCollider[i], rightTrackBones[i]);
           }
       }

      else if (gameObject.tag == "EnemyRussianTank")
      {
           offset = 5;
           for (int i = 0; i < rightChainCollider.Length; i++)
           {
               wheels[i + offset] = SetupWheels(RightChainWheel[i], rightChainCollider[i], rightTrackBones[i]);
           }
       }

      else if (gameObject.tag == "EnemyRussianTank2")
      {
          offset = 5;
          for (int i = 0; i < rightChainCollider.Length; i++)
          {
             wheels[i + offset] = SetupWheels(RightChainWheel[i], rightChainCollider[i], rightTrackBones[i]);
          }
      }

      else if (gameObject.tag == "EnemyAmericanTank")
      {
          offset = 6;
          for (int i = 0; i < rightChainCollider.Length; i++)
          {
              wheels[i + offset] = SetupWheels(RightChainWheel[i], rightChainCollider[i], rightTrackBones[i]);
          }
      }

      else if (gameObject.tag == "EnemyAmericanTank2")
      {
          offset = 6;
          for (int i = 0; i < rightChainCollider.Length; i++)
          {
              wheels[i + offset] = SetupWheels(RightChainWheel[i], rightChainCollider[i], rightTrackBones[i]);
          }
      }

	}

	WheelData SetupWheels (Transform wheel, WheelCollider col, Transform bone)
	{
		// Stores the mesh's current local position as its rest position, so Start must run before
		// any wheel has been moved.
		return new WheelData () {
			wheelTransform = wheel, 
			col = col, 
			wheelStartPos = wheel.transform.localPosition,
		 	bones = bone,
		};
	}


	void FixedUpdate ()
	{
        // Converts m/s to km/h: 10 m/s gives 36.
        Speed = GetComponent<Rigidbody>().velocity.magnitude*3.6f;
        steer = 0f;
	}

    /// <summary>
    /// Snaps each wheel mesh to its collider's local position and sets its bone 0.8 below. Each
    /// left wheel also adds a yaw acceleration of 2, so the total push grows with the number of
    /// left wheels.
    /// </summary>
    void CalculateWheelPosition()
    {
        //////for Left Wheels
        for (int i = 0; i < LeftChainCollider.Length; i++)
        {
            Vector3 temp = LeftChainCollider[i].transform.localPosition;

            LeftChainWheel[i].transform.localPosition = temp;
            leftTrackBones[i].transform.localPosition = new Vector3(temp.x, temp.y - .8f, temp.z);
            rigid.AddRelativeTorque(Vector3.up * 1 * 2, ForceMode.Acceleration);

        }
        //////for Right Wheels
        for (int i = 0; i < rightChainCollider.Length; i++)
        {
            Vector3 temp = rightChainCollider[i].transform.localPosition;

            RightChainWheel[i].transform.localPosition = temp;
            rightTrackBones[i].transform.localPosition = new Vector3(temp.x, temp.y - .8f, temp.z);
        }




    }
   

	void Update ()
	{
        // Switches the minimap marker back on every frame it is found disabled.
        if (!GetComponent<bl_MiniMapItem>().enabled)
        {
            GetComponent<bl_MiniMapItem>().enabled = true;
        }

		// Torque is applied from the latches and torque left by the previous frame; the direction
		// logic below changes them for the next frame.
		CarMove (accel, steer);
		UpdateWheels ();

        Smoke();
        if (accel > 0)
        {
            // First frames after input turns positive: brake, play the brake sound and cancel any
            // pending ZeroTorque. Forword latches only once Speed is under 1 km/h.
            if (!Forword)
            {
                BrakeSound();
                if (Speed < 1)
                {
                    Forword = true;
                }
                Reverse = false;
                CancelInvoke("ZeroTorque");
                ApplyBrake_WhenForwordAndBackSwitch();
            }
            else
            {
                Once = true;
                Brake = false;
                OffBrakeSound();
                // Ramps torque toward maxAccel. With torque 0, maxAccel 25, deltaTime 0.02 and
                // AccelerationSpeed 5, the step is 0.1, so torque becomes 2.5.
                torque = Mathf.Lerp(torque, maxAccel, Time.deltaTime * AccelerationSpeed);
            }
        }

        // Reverse mirrors the forward case. accel is negative here, so the same positive torque
        // ramp gives negative motor torque in CarMove.
        if (accel < 0)
        {
            if (!Reverse)
            {
                BrakeSound();

                if (Speed < 1)
                {
                    Reverse = true;
                }
                Forword = false;
                CancelInvoke("ZeroTorque");
                ApplyBrake_WhenForwordAndBackSwitch();
            }
            else
            {
                OffBrakeSound();

                Once = true;
                Brake = false;
                // Uses maxAccel as the target in reverse too, so both directions ramp toward the
                // same torque size.
                torque = Mathf.Lerp(torque, maxAccel, Time.deltaTime * AccelerationSpeed);

            }
        }

        // Idle: the turret's fire script gets its stored recoil force back, and its hinge joint is
        // re-enabled only when the rotator has no Rigidbody.
        if (accel == 0 && steer==0)
        {
            if (GetComponent<EnemyTankTurret>().rotator.GetComponent<Rigidbody>() == null)
            {
                GetComponent<EnemyFireScript>().EnableHingeJoint();
            }
           
            GetComponent<EnemyFireScript>().RecoilForce = GetComponent<EnemyFireScript>().TempRecoilForce;
            
        }
        else
        {

            if (GetComponentInChildren<Rigidbody>())
            {
                GetComponent<EnemyFireScript>().DisableHingeJoint();

            }
            // Recoil is zeroed while the vehicle moves.
            GetComponent<EnemyFireScript>().RecoilForce = 0;

        }
    }



	/// <summary>
	/// Runs from Update and steps by the frame's deltaTime, so the spin and texture scroll rates
	/// do not depend on the frame rate.
	/// </summary>
	void UpdateWheels ()
	{
		float delta = Time.deltaTime;

		foreach (WheelData w in wheels) {
			if (w != null) {
				WheelHit hit;
                Vector3 lp = w.wheelTransform.localPosition;

					
				// GetGroundHit reports whether this collider touches anything and fills hit with
				// the contact point.
				if (w.col.GetGroundHit (out hit)) {
                    
                    // Drops the wheel by the height of its centre above the contact, measured
                    // along the body's up axis, less the radius. A centre 0.5 above the hit with
                    // radius 0.13 lowers lp.y by 0.37, which sets the wheel on the ground.
                    lp.y -= Vector3.Dot(w.wheelTransform.position - hit.point, transform.up) - wheelRadius;
                    // Per-model vertical offsets for the track bone and wheel mesh on the ground;
                    // each model gets its own pair of values.
                    if (gameObject.name == "Tank")
                    {
                        w.bones.localPosition = new Vector3(lp.x, lp.y-.3f, lp.z);
                        w.wheelTransform.localPosition = new Vector3(lp.x, lp.y + .6f, lp.z);
                    }
                    else if (gameObject.tag == "EnemyRussianTank")
                    {
                        w.bones.localPosition = new Vector3(lp.x, lp.y - .7f, lp.z);
                        w.wheelTransform.localPosition = new Vector3(lp.x, lp.y - .3f, lp.z);
                    }

                    else if (gameObject.tag == "EnemyRussianTank2")
                    {
                        w.bones.localPosition = new Vector3(lp.x, lp.y - .8f, lp.z);
                        w.wheelTransform.localPosition = new Vector3(lp.x, lp.y - .4f, lp.z);
                    }

                    else if (gameObject.tag == "EnemyAmericanTank")
                    {
                        w.bones.localPosition = new Vector3(lp.x, lp.y - 2.32f, lp.z);
                        w.wheelTransform.localPosition = new Vector3(lp.x, lp.y - 2.1f, lp.z);
                    }
                    else if (gameObject.tag == "EnemyAmericanTank2")
                    {
                        w.bones.localPosition = new Vector3(lp.x, lp.y-.18f, lp.z);
                        w.wheelTransform.localPosition = new Vector3(lp.x, lp.y + .05f, lp.z);
                    }


                    OnGround = true;
				} else {
                    // Airborne wheels hang a fixed wheelOffset below their rest height, again with
                    // per-model offsets for bone and mesh.
                    lp.y = w.wheelStartPos.y - wheelOffset;
                    if (gameObject.name == "Tank")
                    {
                        w.bones.localPosition = new Vector3(lp.x, lp.y - .8f, lp.z);
                        w.wheelTransform.localPosition = new Vector3(lp.x, lp.y + .03f, lp.z);
                    }
                    else if (gameObject.tag == "EnemyRussianTank")
                    {
                        w.bones.localPosition = new Vector3(lp.x, lp.y - .25f, lp.z);
                        w.wheelTransform.localPosition = new Vector3(lp.x, lp.y + .04f, lp.z);
                    }
                    else if (gameObject.tag == "EnemyRussianTank2")
                    {
                        w.bones.localPosition = new Vector3(lp.x, lp.y - .35f, lp.z);
                        w.wheelTransform.localPosition = new Vector3(lp.x, lp.y + .03f, lp.z);
                    }

                    else if (gameObject.tag == "EnemyAmericanTank")
                    {
                        w.bones.localPosition = new Vector3(lp.x, lp.y - .21f, lp.z);
                        w.wheelTransform.localPosition = new Vector3(lp.x, lp.y + .01f, lp.z);
                    }
                    else if (gameObject.tag == "EnemyAmericanTank2")
                    {
                        w.bones.localPosition = new Vector3(lp.x, lp.y - .25f, lp.z);
                        w.wheelTransform.localPosition = new Vector3(lp.x, lp.y - .02f, lp.z);
                    }
                    OnGround = false;
                   
                   

                }
                // Turns rpm into degrees per frame. At 60 rpm and a 0.02 s frame, the wheel turns
                // 60*360/60*0.02 = 7.2 degrees, wrapped into 0..360.
                w.rotation = Mathf.Repeat(w.rotation + delta * w.col.rpm * 360.0f / 60.0f, 360f);
				w.wheelTransform.localRotation = Quaternion.Euler (w.rotation, w.col.steerAngle, 90.0f);
                
                // Every dummy wheel copies the current wheel's rotation, so after the loop they
                // all match the last non-null wheel.
                for (int i=0;i< DummyWheels.Length; i++)
                {
                    DummyWheels[i].transform.localRotation = w.wheelTransform.localRotation;
                }

                // The two tagged models scroll their track texture along U; every other model
                // scrolls along V.
                if (gameObject.tag == "EnemyRussianTank" || gameObject.tag == "EnemyAmericanTank")
                {
                    // Runs once per wheel each frame, so the scroll rate grows with the wheel
                    // count. At rpm 60, trackTextureSpeed 2 and delta 0.02, each step adds
                    // 60*2/60*0.02 = 0.04.
                    leftTrackTextureOffset = Mathf.Repeat(leftTrackTextureOffset + delta * rpm * trackTextureSpeed / 60f, 1);
                    leftTrack.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2( -leftTrackTextureOffset, 0f));


                    rightTrackTextureOffset = Mathf.Repeat(rightTrackTextureOffset + delta * rpm * trackTextureSpeed / 60f, 1);
                    rightTrack.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2( -rightTrackTextureOffset, 0f));
                  
                }
                else
                {
                    leftTrackTextureOffset = Mathf.Repeat(leftTrackTextureOffset + delta * rpm * trackTextureSpeed / 60f, 1);
                    leftTrack.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0f, -leftTrackTextureOffset));

                    rightTrackTextureOffset = Mathf.Repeat(rightTrackTextureOffset + delta * rpm * trackTextureSpeed / 60f, 1);
                    rightTrack.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0f, -rightTrackTextureOffset));
                }


                // Set after the scroll, so the first wheel of a frame scrolls with the last
                // wheel's rpm from the previous frame.
                rpm = w.col.rpm;
			}
		}
	}

	/// <summary>
	/// Turns the hull toward the turret's target. It pushes only while the yaw rate is below 1
	/// rad/s and the target is more than 1 unit to either side, which leaves a dead band straight
	/// ahead.
	/// </summary>
	public virtual void Aim ()
	{
		Vector3 localTarget = transform.InverseTransformPoint (GetComponent<EnemyTankTurret> ().Target.transform.position);
		if (Mathf.Abs (rigid.angularVelocity.y) < 1) {
			if (localTarget.x < -1) {
                rigid.AddRelativeTorque(Vector3.up * -2, ForceMode.Acceleration);
			}
			else if (localTarget.x > 1) {
                rigid.AddRelativeTorque(Vector3.up * 2, ForceMode.Acceleration);
			}
		}
	}



	/// <summary>
	/// With no input it brakes and drops the motor torque. Otherwise it drives with accel*torque
	/// until Speed reaches MaxSpeed, then coasts with zero motor torque. While Brake is set, the
	/// motor torque is left as it was.
	/// </summary>
	void CarMove (float accel, float steer)
	{
		if (accel == 0 && steer == 0) {
			ApplyBrake ();
		}
		else {
            if (!Brake)
            {
                // MaxSpeed is compared against Speed, so it is in km/h.
                if (Speed < MaxSpeed)
                {

                    foreach (WheelCollider wheel in rightChainCollider)
                    {
                        // Zeroing brake torque releases any brake that ApplyBrake or the direction
                        // switch set earlier.
                        wheel.brakeTorque = 0;
                        wheel.motorTorque = accel * torque;
                    }
                    foreach (WheelCollider wheel in LeftChainCollider)
                    {
                        wheel.brakeTorque = 0;
                        wheel.motorTorque = accel * torque;
                    }

                }
                else
                {

                    // At or above MaxSpeed both tracks coast with zero motor and zero brake
                    // torque.
                    foreach (WheelCollider wheel in rightChainCollider)
                    {
                        wheel.brakeTorque = 0;
                        wheel.motorTorque = accel * 0;
                    }
                    foreach (WheelCollider wheel in LeftChainCollider)
                    {
                        wheel.brakeTorque = 0;
                        wheel.motorTorque = accel * 0;
                    }

                }

            }
        }

    }
    
    /// <summary>
    /// Turns the body toward the horizontal direction of h plus v, moving a 0.5*deltaTime fraction
    /// of the way each call while there is input, and copies the result to the first Rigidbody that
    /// GetComponentInChildren finds.
    /// </summary>
    void HandleRotation(Vector3 h, Vector3 v)
    {

        Vector3 position = transform.position + h + v;
        Vector3 temp = position - transform.position;
        temp.y = 0;
        
     
        if (accel != 0 || steer != 0)
        {
            float angle = Vector3.Angle(transform.forward, temp);
            if (angle != 0.0f)
            {
                float diff = Quaternion.Angle(transform.rotation, Quaternion.LookRotation(temp));
                if (diff != 0.0f)
                {
                    rigid.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(temp), 0.5f * Time.deltaTime);
                    transform.GetComponentInChildren<Rigidbody>().rotation = rigid.rotation;

                }
            }
        }
    }
   

    void ApplyBrake ()
	{
        // Runs every idle frame, so each frame below 1 km/h schedules another ZeroTorque a second
        // later; Update cancels them all once input returns.
        if (Speed < 1)
        {
            Invoke("ZeroTorque", 1);
        }
        Brake = true;
        foreach (WheelCollider wheel in LeftChainCollider)
        {
            wheel.brakeTorque = maxAccel;
            wheel.motorTorque = 0;
        }
        foreach (WheelCollider wheel in rightChainCollider)
        {
            wheel.brakeTorque = maxAccel;
            wheel.motorTorque = 0;
        }
		
	}
    /// <summary>
    /// Brakes for a direction change but leaves motor torque as it was. Brake stays set until
    /// Update latches the new direction and clears it.
    /// </summary>
    void ApplyBrake_WhenForwordAndBackSwitch()
    {
        Brake = true;
        foreach (WheelCollider wheel in LeftChainCollider)
        {
            wheel.brakeTorque = maxAccel;
        }
        foreach (WheelCollider wheel in rightChainCollider)
        {
            wheel.brakeTorque = maxAccel;
        }

    }


    void ZeroTorque()
    {
        torque = 0;
    }


    void Smoke ()
	{
        
    }

    /// <summary>
    /// Swaps the engine sounds for the brake sound; Update plays it on every frame of a direction
    /// change.
    /// </summary>
    public void BrakeSound()
    {
        GetComponent<AudioHandlingScript>().StopIdleEngineSound();
        //Brake Sound Play
        GetComponent<AudioHandlingScript>().BrakeSound();
        GetComponent<AudioHandlingScript>().StopRunningEngineSound();
    }

    /// <summary>
    /// Plays the running engine sound in place of the idle and brake sounds.
    /// </summary>
    public void OffBrakeSound()
    {
        GetComponent<AudioHandlingScript>().StopIdleEngineSound();
        GetComponent<AudioHandlingScript>().StopBrakeSound();
        GetComponent<AudioHandlingScript>().RunningEngineSound();

    }
    public void IdleEngineSound()
    {
        GetComponent<AudioHandlingScript>().IdleEngineSound();
        GetComponent<AudioHandlingScript>().StopRunningEngineSound();
        GetComponent<AudioHandlingScript>().StopBrakeSound();

    }
    public void StopIdleEngineSound()
    {
        GetComponent<AudioHandlingScript>().StopIdleEngineSound();
        GetComponent<AudioHandlingScript>().StopRunningEngineSound();
        GetComponent<AudioHandlingScript>().StopBrakeSound();

    }

}
