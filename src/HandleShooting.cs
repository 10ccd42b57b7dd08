/*
 * Runs the player's firing one Tick at a time, after Init has cached the StateManager that sits on
 * the same object. Each Tick returns early while a reload is pending. When the magazine is empty
 * it either schedules Reload after reloadTime or, if no ammo is carried, shows ButtonController's
 * WatchAddButtonObj. Otherwise, while state.Shoot holds, it fires at most once per fireRate
 * seconds. Shoot spends the bullet, then launches a rocket or sends one ray per gun through
 * FireFrom, which deals damage and passes kills to Killed. After every shot and reload, the counts
 * are copied onto WeaponManager's current weapon and shown on the HUD.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fires the current weapon while StateManager.Shoot is set, at its fire rate: a ray from the
/// bullet spawn point damages the enemy it hits, with muzzle flash, light, sound and casing (and
/// the left gun too when two pistols are held); enemies within earshot hear it. Bullets are written back to the weapon so the HUD
/// stays true; an empty magazine reloads from carried ammo. WeaponManager fills the fields on every
/// switch.
/// </summary>
public class HandleShooting : MonoBehaviour
{
    /// <summary>
    /// Set only in Init, so it stays null until Init has run.
    /// </summary>
    public static HandleShooting Instance;

    public GameObject RPGModel;
    public GameObject Rocket;
    /// <summary>The trigger around the player within which shots are heard.</summary>
    public PointOfInterest GunNoise;
    public float reloadTime = 1.5f;
    /// <summary>
    /// Seconds before a spawned casing is destroyed.
    /// </summary>
    public float casingLifetime = 2;

    /// <summary>
    /// Seconds between shots: with 0.1 a held trigger fires at most ten times a second, and never
    /// more than once per Tick.
    /// </summary>
    [HideInInspector] public float fireRate;
    [HideInInspector] public Animator weaponAnim;
    [HideInInspector] public Transform bulletSpawnPoint;
    [HideInInspector] public Transform bulletSpawnPoint2;
    /// <summary>
    /// Rounds left in the magazine; Reload refills it up to magazineBullets from carryingAmmo.
    /// </summary>
    [HideInInspector] public int curBullets;
    [HideInInspector] public int magazineBullets;
    [HideInInspector] public int carryingAmmo;
    [HideInInspector] public Transform caseSpawn;
    [HideInInspector] public Transform caseSpawn2;
    [HideInInspector] public GameObject casingPrefab2;
    [HideInInspector] public ParticleSystem[] muzzle;
    [HideInInspector] public ParticleSystem[] muzzle2;
    [HideInInspector] public GameObject muzzleLight;
    [HideInInspector] public GameObject muzzleLight2;
    [HideInInspector] public AudioSource GunSound;

    StateManager state;
    /// <summary>
    /// Earliest Time.time at which the next shot may go off.
    /// </summary>
    float nextShot;

    /// <summary>
    /// Must run before the first Tick, which reads state without a null check.
    /// </summary>
    public void Init()
    {
        Instance = this;
        state = GetComponent<StateManager>();
    }

    public void Tick()
    {
        // Returning here stops both firing and a second Reload from being scheduled while one is
        // pending.
        if (state.Reloading)
        {
            return;
        }
        if (curBullets <= 0)
        {
            if (carryingAmmo > 0)
            {
                // The flag is raised before Invoke so that later Ticks stop at the check above
                // until Reload clears it.
                state.Reloading = true;
                Invoke("Reload", reloadTime);
            }
            else
            {
                // With nothing to reload from, this runs again on every Tick while the magazine
                // stays empty.
                ButtonController.Instance.WatchAddButtonObj.SetActive(true);
            }
            return;
        }
        if (state.Shoot && Time.time >= nextShot)
        {
            nextShot = Time.time + fireRate;
            Shoot();
        }
    }

    void Shoot()
    {
        WeaponManager.WeaponReferenceBase weapon = WeaponManager.Instance.ReturnCurrentWeapon();
        // Spent once per call, so in two-pistol mode both guns together cost one bullet.
        curBullets--;
        if (weaponAnim)
        {
            weaponAnim.SetTrigger("Shoot");
        }
        GunSound.Play();
        if (GunNoise)
        {
            GunNoise.createPointOfInterest = true;
        }
        // This weapon ID launches a Rocket object instead of casting a ray, and its model is
        // hidden after the shot.
        if (weapon.weaponID == "Bozoka")
        {
            Instantiate(Rocket, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
            RPGModel.SetActive(false);
        }
        else
        {
            FireFrom(bulletSpawnPoint, muzzle, muzzleLight, caseSpawn, weapon.casingPrefab, weapon.Damage);
            // The left gun fires only when all three conditions hold; it takes its casing from
            // casingPrefab2 on this component, not from the weapon.
            if (IK_Handler_Player.TwoHandedWeapon && weapon.WeaponLeftHand && weapon.twoHandedWeapon.weaponModel != null)
            {
                FireFrom(bulletSpawnPoint2, muzzle2, muzzleLight2, caseSpawn2, casingPrefab2, weapon.Damage);
            }
        }
        // Written back so the weapon keeps its counts when WeaponManager switches away and back.
        weapon.weaponStats.curBullets = curBullets;
        weapon.carryingAmmo = carryingAmmo;
        UpdateHud();
    }

    void FireFrom(Transform spawn, ParticleSystem[] flash, GameObject light, Transform casingSpawn, GameObject casing, float damage)
    {
        for (int i = 0; i < flash.Length; i++)
        {
            flash[i].Play();
        }
        light.SetActive(true);
        // The light is lit for 0.05 s; MuzzleLightOff turns off both lights, whichever gun lit
        // them.
        Invoke("MuzzleLightOff", 0.05f);
        if (casing && casingSpawn)
        {
            // A casing is spawned only when both the prefab and its spawn point are set.
            Destroy(Instantiate(casing, casingSpawn.position, casingSpawn.rotation), casingLifetime);
        }

        RaycastHit hit;
        // Has no distance limit and uses only the first collider hit along the gun's forward axis.
        if (Physics.Raycast(spawn.position, spawn.forward, out hit))
        {
            CharacterStats enemy = hit.transform.GetComponent<CharacterStats>();
            // The health > 0 test lets a kill be counted once: from 50 health, 30 damage leaves
            // 20; the next hit leaves −10 and calls Killed; any later hit is ignored.
            if (enemy && enemy.team != 0 && enemy.health > 0)
            {
                enemy.health -= damage;
                if (enemy.GetComponent<AlliesBehavior>())
                {
                    // Hitting an object that has AlliesBehavior alerts others within range 20
                    // toward the player.
                    enemy.GetComponent<AlliesBehavior>().AlertEveryoneInsideRangeTowardsPlayer(20, PlayerControl.Instance.GetComponent<CharacterStats>());
                }
                if (enemy.health <= 0)
                {
                    Killed(enemy);
                }
            }
        }
    }

    /// <summary>
    /// Counts a kill the way the rocket and the dog count theirs.
    /// </summary>
    void Killed(CharacterStats enemy)
    {
        // Auto-targeting is dropped only when it points at this very enemy.
        if (PlayerAutoTargetSight.Instance && PlayerAutoTargetSight.Instance.gameObject.activeInHierarchy && PlayerAutoTargetSight.Instance.AutoTargetObj == enemy.gameObject)
        {
            PlayerAutoTargetSight.Instance.DisableAutoTarget();
        }
        if (ButtonController.Instance.Dog)
        {
            ButtonController.Instance.RemoveFromDogSigth(enemy.gameObject);
        }
        if (enemy.MainObjective)
        {
            enemy.GetComponentInChildren<PointCollision>().BulletHitObjective();
        }
        if (enemy.GetComponent<bl_MiniMapItem>())
        {
            enemy.GetComponent<bl_MiniMapItem>().DestroyItem(true);
        }
        if (EnemyCount.Instance != null && EnemyCount.Instance.KillAllEnemies)
        {
            EnemyCount.Instance.Counter--;
            // The remaining-enemies label is refreshed only when it is assigned.
            if (EnemyCount.Instance.EnemyLeft)
            {
                EnemyCount.Instance.EnemyLeft.text = EnemyCount.Instance.Counter.ToString();
            }
            if (EnemyCount.Instance.Counter <= 0)
            {
                // Reaching zero or below opens the objective panel.
                EnemyCount.Instance.ActiveObjectivePanel();
            }
        }
    }

    void Reload()
    {
        // Takes what fits, limited by what is carried: magazine 30, current 0 and carrying 12 load
        // 12, which leaves 12 in the magazine and 0 carried.
        int loaded = Mathf.Min(magazineBullets - curBullets, carryingAmmo);
        curBullets += loaded;
        carryingAmmo -= loaded;
        state.Reloading = false;
        WeaponManager.WeaponReferenceBase weapon = WeaponManager.Instance.ReturnCurrentWeapon();
        weapon.weaponStats.curBullets = curBullets;
        weapon.carryingAmmo = carryingAmmo;
        UpdateHud();
    }

    void UpdateHud()
    {
        // Shows the counts as magazine/carried, for example "12/0".
        WeaponManager.Instance.CanvasWeaponText.GetComponent<Text>().text = curBullets + "/" + carryingAmmo;
    }

    void MuzzleLightOff()
    {
        // Turned off without a null check, unlike the second light.
        muzzleLight.SetActive(false);
        if (muzzleLight2)
        {
            muzzleLight2.SetActive(false);
        }
    }

    /// <summary>
    /// Called as the get-up state starts: the weapon leaves the aim and eases back in.
    /// </summary>
    public void EasyPositionAfterJump()
    {
        IK_Handler_Player.Instance.curAimWeight = 0;
    }
}
