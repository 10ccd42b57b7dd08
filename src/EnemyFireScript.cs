using UnityEngine;

/// <summary>
/// An enemy tank's gun: while Fire is set (EnemyTankTurret sets it when the barrel ray meets the
/// player) it fires a shell once per cooldown, with recoil, as FireScript does for the player.
/// </summary>
public class EnemyFireScript : MonoBehaviour
{
    public GameObject projectile;
    public GameObject bulletSpawnPosition;
    public GameObject Turret;
    public float cooldownCounter = 3;
    public float force;
    public float RecoilForce;
    [HideInInspector]
    public bool Fire;
    [HideInInspector]
    public float TempRecoilForce;
    float cooldown;

    void Awake()
    {
        // Kept so that standing still can restore the recoil that driving sets to zero.
        TempRecoilForce = RecoilForce;
    }

    public void EnableHingeJoint()
    {
    }

    public void DisableHingeJoint()
    {
    }

    void Update()
    {
        cooldown -= Time.deltaTime;
        if (Fire && cooldown <= 0)
        {
            cooldown = cooldownCounter;
            GameObject shell = Instantiate(projectile, bulletSpawnPosition.transform.position, bulletSpawnPosition.transform.rotation);
            shell.GetComponent<Rigidbody>().AddForce(shell.transform.forward * force, ForceMode.Impulse);
            if (Turret.GetComponent<Rigidbody>())
            {
                Turret.GetComponent<Rigidbody>().AddForce(-Turret.transform.forward * RecoilForce, ForceMode.VelocityChange);
            }
            GetComponent<AudioHandlingScript>().ShootSound();
        }
    }
}
