/*
 * Fires a projectile from the turret when LeftControl is pressed or the Fire flag is set and no
 * cooldown is active. The shot comes from the barrel spawn point, or from the aim camera when
 * aiming mode is on. Each shot pushes the turret Rigidbody back by RecoilForce, spawns smoke and
 * plays a sound. Two flags then run a recoil animation: Body tilts to 10 degrees on X, and once it
 * gets there it eases back to zero.
 */
using UnityEngine;
[System.Serializable]
public class HingeJointProperties
{
    public Rigidbody rigid;
    public Vector3 Anchor;
    public Vector3 Axis;
    public Vector3 ConnectedAnchor;
    public bool Spring;
    public float SpringDamper;

}
/// <summary>
/// The static Instance holds the last active FireScript to run Awake.
/// </summary>
public class FireScript : MonoBehaviour
{
    public GameObject projectile;
    public GameObject bulletSpawnPosition;

    public float cooldownCounter=1;
    public GameObject Turret;
    public float force;
    public float RecoilForce;
    private float originalCounter;
    [HideInInspector]public bool coolingdown;
    public GameObject Body;
    private bool recoil;
    private bool originalPos ;
    private HingeJoint joint;
    private JointLimits jointRotationLimit;
    public int maximumRotationLimit = 160;
    public bool useLimitsForRotation = true;
    private float inputSteer;
    public float thrust = 100000.00f;
    public GameObject groundSmoke;
    public GameObject fireSmoke;
    [HideInInspector]
    public bool Fire;
    public HingeJointProperties hingeJointProperties;
    [HideInInspector]
    public float TempRecoilForce;
    public static FireScript Instance;
    Rigidbody rigid;
    private void Awake()
    {
        if (this.gameObject.activeInHierarchy)
        {
            Instance = this;
        }
        // Keeps the starting RecoilForce so it can be restored after being changed.
        TempRecoilForce = RecoilForce;
        if (this.Turret.GetComponent<Rigidbody>())
        {
            rigid = this.Turret.GetComponent<Rigidbody>();
        }
        originalCounter = cooldownCounter;
    }
    public void EnableHingeJoint()
    {

    }
    public void DisableHingeJoint()
    {
       
    }

    void Update()
    {
        if (!coolingdown && (Input.GetKeyDown(KeyCode.LeftControl) || Fire))
        {
            // Clearing the request means one set of Fire gives one shot.
            Fire = false;
            GameObject inProjectile;
            if (!TankButtonHandler.Instance.aimButtoninfo.Aim)
            {
                print("No Aim");
                inProjectile = Instantiate(projectile, bulletSpawnPosition.transform.position, bulletSpawnPosition.transform.rotation);

            }
            else
            {
             print("Aim");
                   
                inProjectile = Instantiate(projectile, TankButtonHandler.Instance.aimButtoninfo.CameraObj.transform.position, TankButtonHandler.Instance.aimButtoninfo.CameraObj.transform.rotation);
            }
            inProjectile.GetComponent<Rigidbody>().AddForce(inProjectile.transform.forward * force, ForceMode.Impulse);
            // Blocks further shots while it stays true; nothing in this class clears it.
            coolingdown = true;
            recoil = true;
            originalPos = false;   
            Instantiate(groundSmoke, new Vector3(transform.position.x, transform.position.y,transform.position.z), transform.rotation);
            if (fireSmoke)
            {
                fireSmoke.GetComponent<ParticleSystem>().Emit(5);
            }
            if (rigid)
            {
                // VelocityChange ignores the turret's mass, so RecoilForce acts directly as the
                // change in speed.
                rigid.AddForce(-Turret.transform.forward * RecoilForce, ForceMode.VelocityChange);
            }
            GetComponent<AudioHandlingScript>().ShootSound();
        }
        TurretBackRecoil();
        TurretForwardRecoil();
    }

    void TurretBackRecoil()
    {
        if (recoil)
        {

            Vector3 ur = new Vector3(10, 0, 0);
            // Lerps 5*deltaTime of the gap each frame, then snaps to the target once within 0.01
            // and hands over to the forward phase.
            if (Vector3.Distance(Body.transform.localEulerAngles, ur) > .01f)
            {
                Body.transform.localEulerAngles = Vector3.Lerp(Body.transform.localEulerAngles, ur, Time.deltaTime * 5);
            }
            else
            {
                Body.transform.localEulerAngles = ur;
                recoil = false;
                originalPos = true;
            }
        }
    }

    void TurretForwardRecoil()
    {
        if (originalPos)
        {
            Vector3 t = Vector3.zero;
            // Same easing back toward zero; it snaps and stops once within 0.01.
            if (Vector3.Distance(Body.transform.localEulerAngles, t) > .01f)
            {
                Body.transform.localEulerAngles = Vector3.Lerp(Body.transform.localEulerAngles, t, Time.deltaTime * 5);
            }
            else
            {
                Body.transform.localEulerAngles = t;
                originalPos = false;

            }

        }
    }
}
