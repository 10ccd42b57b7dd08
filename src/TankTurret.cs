/*
 * Each LateUpdate sets the turn speed from the aim button, picks a target point and steps the
 * rotator and elevator toward it. In ClickMovement mode the point comes from a ray through the
 * screen centre, or lies 100 units ahead of tankCamera. Otherwise it is the pointer projected into
 * the world, and the Target transform goes where the barrel's ray hits. AimRotater and AimElevator
 * choose a step from the side of a plane the point lies on, and Rotate and Elevate clamp the
 * resulting angle.
 */
using UnityEngine;
 
/// <summary>
/// Aims the turret: the rotator yaws and the elevator pitches toward a target point chosen from the
/// screen centre or from the pointer.
/// </summary>
public class TankTurret : MonoBehaviour
{

    public bool ClickMovement = false;

    public Transform Target;
    public GameObject CameraObj;
    public Transform elevator;
	
	public float minElevation;
    public float maxElevation;

   public Transform rotator;

    public float minRotation;
    public float maxRotation;
    
	    public float accuracy;
	   public float turnSpeed;

        public LayerMask TargetMask;
	public GameObject tankCamera;
	public LayerMask CameraRay;

 float AimRotateValue = 0f;
 float ElvRotateValue = 0f;


	public GameObject Cursor;


	


    /// <summary>
    /// The inspector turnSpeed captured at Start; LateUpdate restores it whenever aiming stops.
    /// </summary>
    float DefaultTurnSpeed;
    public float AimTurnSpeed;
    void Start()
    {
        DefaultTurnSpeed = turnSpeed;
    }
  
    public virtual void AimRotater(Vector3 target)
    {
	
        // The plane's normal is rotator.right, so the signed distance separates left from right.
        // Beyond 1 unit the step is 1, nearer it is 0.2, and within 0.2 units the rotator stops
        // and the turret sound is muted.
        Plane motorPlane = new Plane(rotator.right, rotator.position);
    if (Mathf.Abs(motorPlane.GetDistanceToPoint(target)) > 1f)
    {
        AimRotateValue = 1f;
    }
    else
    {
        AimRotateValue = 0.2f;
    }

    if (Mathf.Abs(motorPlane.GetDistanceToPoint(target)) > 0.2f)
    {
        if (motorPlane.GetSide(target))
        {
            Rotate(AimRotateValue);
        }
        else
        {
            Rotate(-AimRotateValue);
        }

        // Volume is raised to 0.5 only when not aiming; while aiming it is not changed here.
        if (TankButtonHandler.Instance.aimButtoninfo.Aim == false)
        {
            GetComponent<AudioHandlingScript>().Turret.volume = 0.5f;
        }
    }
    else
    {
        GetComponent<AudioHandlingScript>().Turret.volume = 0f;
    }



    }
	
	   public virtual void AimElevator(Vector3 target)
    {

	
	
	    // The normal is elevator.up. There is no dead zone, so every call elevates by 0.2 or 0.3
	    // in one direction.
	    Plane motorPlane = new Plane(elevator.up, elevator.position);
		if (Mathf.Abs(motorPlane.GetDistanceToPoint(target)) > 1f)
		{
			ElvRotateValue = 0.3f;
		}
		else
		{
			ElvRotateValue = 0.2f;
		}
      
		if (motorPlane.GetSide(target))
		{
			Elevate(ElvRotateValue);
		}
		else
		{
			Elevate(-ElvRotateValue);
		}
   

    }



    public virtual void Elevate(float direction)
    {

	
		 // Negating and clamping to [-maxElevation, -minElevation] makes the limits
		 // upward-positive, since a positive x angle tilts forward downward.
		 direction = Mathf.Clamp(-direction, -1f, 1f);
        float angle = elevator.localEulerAngles.x + (direction * turnSpeed * Time.deltaTime);
        // Euler angles read back in 0 to 360; subtracting 360 above 180 maps e.g. 350 to -10 so
        // the clamp sees signed angles.
        if (angle > 180)
        {
            angle -= 360;
        }

      
            angle = Mathf.Clamp(angle, -maxElevation, -minElevation);
       

      elevator.localEulerAngles = new Vector3(angle, elevator.localEulerAngles.y, elevator.localEulerAngles.z);
      
    }



    public virtual void Rotate(float direction)
    {
        direction = Mathf.Clamp(direction, -1f, 1f);
        float angle = rotator.localEulerAngles.y + (direction * turnSpeed * Time.deltaTime);
        if (angle > 180)
        {
            angle -= 360;
        }

        // Yaw is clamped only when a limit is set; with both at zero the rotator turns freely.
        if (Mathf.Abs(minRotation) + Mathf.Abs(maxRotation) > 0)
        {
            angle = Mathf.Clamp(angle, minRotation, maxRotation);
        }


        rotator.localEulerAngles = new Vector3(rotator.localEulerAngles.x, angle, rotator.localEulerAngles.z);

    }


    void LateUpdate()
    {




        if (TankButtonHandler.Instance.aimButtoninfo.Aim == true)
        {
            turnSpeed = AimTurnSpeed;
        }
        else
        {
            turnSpeed = DefaultTurnSpeed;
        }





        if (ClickMovement == true)
        {
            CameraTarget();

        }
        else
        {


            Vector3 mousePos = Input.mousePosition;
            // The pointer's screen position is projected 45 units in front of the camera.
            mousePos.z = 45;


            mousePos = CameraObj.GetComponent<Camera>().ScreenToWorldPoint(mousePos);



            RaycastHit hit;
            // The barrel ray ignores TargetMask layers and moves Target to the hit, or to the
            // pointer point on a miss. Aiming in this branch uses the pointer point either way.
            if (Physics.Raycast(elevator.transform.position, elevator.transform.forward, out hit, Mathf.Infinity, ~TargetMask))
            {
                Target.transform.position = hit.point;

            }
            else
            {
                Target.transform.position = mousePos;
            }



            AimRotater(mousePos);
            AimElevator(mousePos);
        }
    }



    void CameraTarget()
    {
        // Centre-screen ray limited to CameraRay layers.
        Ray ray = CameraObj.GetComponent<Camera>().ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, CameraRay))
        {
            Debug.DrawLine(CameraObj.transform.position, hit.point, Color.blue, 1);
            Target.position = hit.point;
            AimRotater(Target.position);
            AimElevator(Target.position);
        }
        else
        {
            Target.position = tankCamera.transform.position + tankCamera.transform.forward * 100;
            AimRotater(Target.position);
            AimElevator(Target.position);
        }
    }

    void AimTarget()
    {
    }

}
