/*
 * Aims a two-part turret at Target: a rotator that yaws and an elevator that pitches, each stepped
 * at turnSpeed toward the side of a plane that the target lies on. Within 70 units of the target,
 * Update ray-casts along the barrel and tells EnemyFireScript whether to fire. It can also halt
 * the tank's movement, and it restarts movement once the target leaves range.
 */
using UnityEngine;

public class EnemyTankTurret : MonoBehaviour
{

    public float accuracy;

    public float turnSpeed;

    public Transform Target;

    public LayerMask TargetMask;
    public GameObject RaycastPosition;

    public bool StopWhenEnemySpotted;

    //The motors are what power the rotations - on the X and Y axis - of the
    //turret. Just drag the appropriate transform into the slot.
    public Transform elevator;
    public float minElevation;
    public float maxElevation;

    public Transform rotator;
    public float minRotation;
    public float maxRotation;

    private float AimRotateValue;
    private float ElvRotateValue;

    public virtual void AimRotater(Vector3 target)
    {

        // Plane through the rotator with its right axis as normal. The signed distance shows which
        // side of the barrel's vertical plane the target is on.
        Plane motorPlane = new Plane(rotator.right, rotator.position);


        // Full rate beyond 1 unit, 0.2 closer in, and no turn within 0.1 units, so the turret
        // settles instead of swinging back and forth.
        if (Mathf.Abs(motorPlane.GetDistanceToPoint(target)) > 1)
        {
            AimRotateValue = 1;
        }
        else
        {
            AimRotateValue = 0.2f;
        }
        if (Mathf.Abs(motorPlane.GetDistanceToPoint(target)) > 0.1f)
        {
            if (motorPlane.GetSide(target))
            {
                Rotate(AimRotateValue);

            }
            else
            {
                Rotate(-AimRotateValue);

            }
        }
    }

    public virtual void AimElevator(Vector3 target)
    {
        // The pitch plane has no dead zone, so the elevator always moves a little toward one side.
        Plane motorPlane = new Plane(elevator.up, elevator.position);

        if (Mathf.Abs(motorPlane.GetDistanceToPoint(target)) > 1)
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


    // Move the elevator according to the direction (1 or -1) and how fast it is
    // allowed to turn.
    public virtual void Elevate(float direction)
    {

        // Direction is negated because a positive X euler rotation tips the forward axis down in
        // Unity, while a positive input means raise.
        direction = Mathf.Clamp(-direction, -1, 1);

        float newX = elevator.localEulerAngles.x + direction * turnSpeed * Time.deltaTime;

        //Elevation is a special case because it is negative,
        //so we have to end up with a negative angle converted
        //back from the 360-point system
        if (newX > 180)
        {
            newX = newX - 360;
        }

        // Limits pitch to the range -maxElevation..-minElevation.
        newX = Mathf.Clamp(newX, -maxElevation, -minElevation);

        elevator.localEulerAngles = new Vector3(newX, elevator.localEulerAngles.y, elevator.localEulerAngles.z);

    }
    public virtual void Rotate(float direction)
    {
        direction = Mathf.Clamp(direction, -1, 1);

        float newY = rotator.localEulerAngles.y + direction * turnSpeed * Time.deltaTime;

        if (newY > 180)
        {
            newY = newY - 360;
        }
        // With both limits at zero the turret turns freely; otherwise yaw is clamped to
        // minRotation..maxRotation.
        if (Mathf.Abs(minRotation) + Mathf.Abs(maxRotation) > 0)
        {
            newY = Mathf.Clamp(newY, minRotation, maxRotation);
        }

        rotator.localEulerAngles = new Vector3(rotator.localEulerAngles.x, newY, rotator.localEulerAngles.z);
    }
    // Update is called once per frame
    void Update()
    {
        




        if (Target != null)
        {
            if (Vector3.Distance(transform.position, Target.transform.position) < 70)
            {
            
                // Stops the tank while the target is in range. accel is zeroed every frame, and
                // the disabled movement script no longer sets it back.
                if (StopWhenEnemySpotted)
                {
                    if (GetComponent<EnemyTankMovement>())
                    {
                        GetComponent<EnemyTankMovement>().enabled = false;
                    }
                    GetComponent<EnemyTankController>().accel = 0;

                }


                RaycastHit hit;
                Vector3 forward;
                forward = (elevator.transform.forward) * 1000;
                // The direction's length does not matter here; with an infinite distance the ray
                // reports the first collider along the barrel.
                if (Physics.Raycast(elevator.transform.position, forward, out hit, Mathf.Infinity))
                {

                    Debug.DrawLine(elevator.transform.position,  hit.point, Color.blue, 1);

                    // Fires only when the first thing the barrel points at is on layer 11.
                    if (hit.transform.gameObject.layer == 11)
                    {

                        GetComponent<EnemyFireScript>().Fire = true;
                    }
                    else
                    {
                        GetComponent<EnemyFireScript>().Fire = false;
                    }


                }
                else
                {
                    GetComponent<EnemyFireScript>().Fire = false;
                }

                // Aims after the ray test, so firing is decided by where the barrel pointed before
                // this frame's turn.
                AimRotater(Target.position);
                AimElevator(Target.position);
            }
            else
            {
                // Out of range, firing stops and movement resumes. The controller is re-enabled
                // because other code may have disabled it.
                GetComponent<EnemyFireScript>().Fire = false;
                if (StopWhenEnemySpotted)
                {
                    if (GetComponent<EnemyTankMovement>() )
                    {
                        GetComponent<EnemyTankMovement>().enabled = true;
                    }
                    if(GetComponent<EnemyTankController>())
                        GetComponent<EnemyTankController>().enabled = true;

                }
            }
        }

        
    }

   
}
