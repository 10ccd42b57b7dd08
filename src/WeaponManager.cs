/*
 * Manages the player's weapons. Init builds AvailableWeapons from the inspector list and a saved
 * choice, hides every model and equips the last entry. Each switch hides the outgoing weapon and,
 * for known weapon IDs, drives the change animation and IK. It then copies the new weapon's spawn
 * points, muzzle effects, sound and ammo counts into HandleShooting and refreshes the ammo text
 * and weapon icon. Init must run first, because it fetches the HandleShooting and IK components
 * and sets Instance.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class WeaponManager : MonoBehaviour
{
    public int MaxWeapons;
    /// <summary>
    /// Position of the equipped weapon in AvailableWeapons, not in Weapons. It is set by Init and
    /// SwitchWeapon and read by UpdateCanvasBullets.
    /// </summary>
    public int WeaponIndex;
    /// <summary>
    /// Null until the first switch, so the first call to SwitchWeaponWithTargetWeapon skips hiding
    /// an outgoing weapon.
    /// </summary>
    WeaponReferenceBase currentWeapon;
    [System.Serializable]
    public class WeaponReferenceBase
    {
        public string weaponID;

        public GameObject weaponModel;

        public Animator modelAnimator;
        public GameObject ikHolder;
        public GameObject IkHolderWithoutAim;

        public ParticleSystem[] muzzle;
        public GameObject muzzleLight;

        public Transform bulletSpawner;
        public Transform casingSpawner;

        public WeaponStats weaponStats;

        public GameObject casingPrefab;

        public int carryingAmmo;
        public int maxAmmo;

        public TwoHandedWeapon twoHandedWeapon;

        public GameObject pickablePrefab;

        public bool LightWeightWeapon;
        public bool WeaponLeftHand;

        public float Damage;
    }
    [System.Serializable]
    public class TwoHandedWeapon
    {
        public GameObject weaponModel;

        public Animator modelAnimator;

        public ParticleSystem[] muzzle;
        public GameObject muzzleLight;

        public Transform bulletSpawner;
        public Transform casingSpawner;

        public GameObject casingPrefab;
    }


    [System.Serializable]
    public class WeaponStats
    {
        public int curBullets;

        public int maxBullets;

        public float fireRate;

        public AudioSource shootSound;
    }
    IK_Handler_Player playerIK;
    [HideInInspector]
    public int counter;

    /// <summary>
    /// Every weapon in inspector order. A saved choice n selects Weapons[n].
    /// </summary>
    public List<WeaponManager.WeaponReferenceBase> Weapons = new List<WeaponManager.WeaponReferenceBase>();
    /// <summary>
    /// Weapons the player can cycle through. SwitchWeapon indexes into this list, and Init fills
    /// it.
    /// </summary>
    public List<WeaponManager.WeaponReferenceBase> AvailableWeapons = new List<WeaponManager.WeaponReferenceBase>();
    HandleShooting handleShooting;
    #region singleton
    public static WeaponManager Instance;
    [HideInInspector]
    #endregion

    public WeaponManager.WeaponReferenceBase newWeapon;

    public GameObject CanvasWeaponText;
    public GameObject CanvasWeaponImage;

    /// <summary>
    /// Keeps the change-weapon animation from playing on the first switch. Either weapon-ID branch
    /// clears it.
    /// </summary>
    bool FirstTime = true;

    /// <summary>
    /// Call before any other method here. Weapons must hold at least one entry, plus the index of
    /// any saved choice from 1 to 6.
    /// </summary>
    public void Init()
    {
        Instance = this;
        
        playerIK = GetComponent<IK_Handler_Player>();
        handleShooting = GetComponent<HandleShooting>();

        WeaponIndex = 0;
        AvailableWeapons.Add(Weapons[WeaponIndex]);

        
        // GetInt returns 0 for a missing key, and 0 or any value outside 1 to 6 appends nothing,
        // leaving only Weapons[0]. For example, a saved 3 gives AvailableWeapons = [Weapons[0],
        // Weapons[3]] and equips index 1.
        if(PlayerPrefs.GetInt("WeaponSelectedIndex") == 1)
        {
            WeaponIndex = 1;
            AvailableWeapons.Add(Weapons[WeaponIndex]);
        }
        if (PlayerPrefs.GetInt("WeaponSelectedIndex") == 2)
        {
            WeaponIndex = 2;
            AvailableWeapons.Add(Weapons[WeaponIndex]);
        }
        if (PlayerPrefs.GetInt("WeaponSelectedIndex") == 3)
        {
            WeaponIndex = 3;
            AvailableWeapons.Add(Weapons[WeaponIndex]);
        }
        if (PlayerPrefs.GetInt("WeaponSelectedIndex") == 4)
        {
            WeaponIndex = 4;
            AvailableWeapons.Add(Weapons[WeaponIndex]);
        }
        if (PlayerPrefs.GetInt("WeaponSelectedIndex") == 5)
        {
            WeaponIndex = 5;
            AvailableWeapons.Add(Weapons[WeaponIndex]);
        }
        if (PlayerPrefs.GetInt("WeaponSelectedIndex") == 6)
        {
            WeaponIndex = 6;
            AvailableWeapons.Add(Weapons[WeaponIndex]);
        }
            // Hides every model, including ones not in AvailableWeapons, so that the switch below
            // leaves only the chosen model visible.
            DisableAllWeapons();
        // Weapons[0] is always in AvailableWeapons at index 0, and a saved choice of 1 to 6 is
        // appended at index 1, so the last available weapon is the chosen one.
        SwitchWeapon(AvailableWeapons.Count - 1);
        ButtonController.NextWeapon = true;
    }


    void DisableAllWeapons()
    {
        for (int i = 0; i < Weapons.Count; i++)
        {
            Weapons[i].weaponModel.SetActive(false);
        }
    }

    /// <summary>
    /// An index past the end wraps to 0. With two available weapons, SwitchWeapon(2) equips index
    /// 0, so stepping the index by one cycles through the list.
    /// </summary>
    public void SwitchWeapon(int desiredIndex)
    {
        if(desiredIndex > AvailableWeapons.Count - 1)
        {
            desiredIndex = 0;
            WeaponIndex = 0;
        }
        print("Desired Index: " + desiredIndex + "\nWeaponIndex: " + WeaponIndex);
        // The weapon is found again by its ID, so if two available weapons share an ID, the first
        // one is used.
        SwitchWeaponWithTargetWeapon(ReturnWeaponWithID(AvailableWeapons[desiredIndex].weaponID));
        WeaponIndex = desiredIndex;
    }

    /// <summary>
    /// Linear search of AvailableWeapons with ordinal string comparison. Returns the first match,
    /// or null when no ID matches.
    /// </summary>
    public WeaponManager.WeaponReferenceBase ReturnWeaponWithID(string weaponID)
    {
        WeaponManager.WeaponReferenceBase weaponToReturn = null;
        for (int i = 0; i < AvailableWeapons.Count; i++)
        {
            if (string.Equals(AvailableWeapons[i].weaponID, weaponID))
            {
                weaponToReturn = AvailableWeapons[i];
                break;
            }
        }
        return weaponToReturn;
    }

    public WeaponManager.WeaponReferenceBase ReturnCurrentWeapon()
    {
        return currentWeapon;
    }

    public void SwitchWeaponWithTargetWeapon(WeaponManager.WeaponReferenceBase targetWeapon)
    {
        // The outgoing weapon needs twoHandedWeapon set, because it is dereferenced without a null
        // check.
        if(currentWeapon != null && currentWeapon.weaponModel != null)
        {
            currentWeapon.weaponModel.SetActive(false);
            if (currentWeapon.ikHolder != null)
            {
                currentWeapon.ikHolder.SetActive(false);
            }
            if (currentWeapon.twoHandedWeapon.weaponModel != null)
            {
                currentWeapon.twoHandedWeapon.weaponModel.SetActive(false);
            }
        }

        newWeapon = targetWeapon;
        // Pistol group. After the first switch it zeroes the aim weights, sets animator layer 1 to
        // full weight and plays Empty then ChangeWeapon unless the player is lying down. The
        // ChangeWeapon bool is set either way.
        if (newWeapon.weaponID == "Colt" || newWeapon.weaponID == "Uzi" || newWeapon.weaponID == "Eagle")
        {
            if (!FirstTime)
            {
                IK_Handler_Player.Instance.targetAimWeight = 0;
                IK_Handler_Player.Instance.curAimWeight = 0;
                AnimationControl.Instance.anim.SetLayerWeight(1, 1);
                if (!StateManager.Instance.layingdown)
                {
                    AnimationControl.Instance.anim.Play("Empty");
                    AnimationControl.Instance.anim.Play("ChangeWeapon");
                }
                AnimationControl.Instance.anim.SetBool("ChangeWeapon", true);

            }
            FirstTime = false;
            PistolLocomotion();
            ButtonController.Instance.TwoGunButtonObj.gameObject.SetActive(true);
            IK_Handler_Player.CurAimWeightSpeed = 2;
            IK_Handler_Player.TwoHandedWeapon = false;
            // The IK two-handed flag is true only when a left-hand model exists and WeaponLeftHand
            // is set, and in that case the left-hand model is shown.
            if (newWeapon.twoHandedWeapon.weaponModel != null && newWeapon.WeaponLeftHand)
            {
                newWeapon.twoHandedWeapon.weaponModel.SetActive(true);
                IK_Handler_Player.TwoHandedWeapon = true;
            }
            IK_Handler_Player.TargetWieghtInverse = false;
        }
        else if (newWeapon.weaponID == "Thompson" || newWeapon.weaponID == "M1 Grand" || newWeapon.weaponID == "M14" || newWeapon.weaponID == "Bar" || newWeapon.weaponID == "M3" || newWeapon.weaponID == "Bozoka")
        {
            if (!FirstTime)
            {
                IK_Handler_Player.Instance.targetAimWeight = 0;
                IK_Handler_Player.Instance.curAimWeight = 0;
                AnimationControl.Instance.anim.SetLayerWeight(1, 1);
                if (!StateManager.Instance.layingdown)
                {
                    AnimationControl.Instance.anim.Play("Empty");
                    AnimationControl.Instance.anim.Play("ChangeWeapon");
                }
                AnimationControl.Instance.anim.SetBool("ChangeWeapon", true);
            }
            FirstTime = false;
           RifleLocomotion();
            ButtonController.Instance.TwoGunButtonObj.gameObject.SetActive(false);
            IK_Handler_Player.CurAimWeightSpeed = 3;
            IK_Handler_Player.TwoHandedWeapon = true;
            // IkHolderWithoutAim needs at least two children: child 0 is the right-shoulder target
            // and child 1 is the left.
            IK_Handler_Player.Instance.RightShoulderIkHandler = newWeapon.IkHolderWithoutAim.transform.GetChild(0).gameObject;
            IK_Handler_Player.Instance.LeftShoulderIkHandler = newWeapon.IkHolderWithoutAim.transform.GetChild(1).gameObject;
            IK_Handler_Player.TargetWieghtInverse = true;
            // The shoulder handlers are assigned before Init() is called, so Init sees the new
            // weapon's targets.
            IK_Handler_Player.Instance.Init();


        }

        if (newWeapon.ikHolder != null)
        {
            newWeapon.ikHolder.SetActive(true);
        }

        // The int counts are value copies, so later changes in HandleShooting do not alter this
        // weapon's stored stats.
        handleShooting.fireRate = newWeapon.weaponStats.fireRate;
        

        if(newWeapon.ikHolder != null)
        {
            handleShooting.weaponAnim = newWeapon.ikHolder.GetComponent<Animator>();
        }

        handleShooting.bulletSpawnPoint = newWeapon.bulletSpawner;
        handleShooting.curBullets = newWeapon.weaponStats.curBullets;
        handleShooting.magazineBullets = newWeapon.weaponStats.maxBullets;
        handleShooting.caseSpawn = newWeapon.casingSpawner;
        handleShooting.muzzle = newWeapon.muzzle;
        // muzzleLight must be assigned, because it is switched off here without a null check
        // before it is handed over.
        newWeapon.muzzleLight.SetActive(false);
        handleShooting.muzzleLight = newWeapon.muzzleLight;
        handleShooting.GunSound = newWeapon.weaponStats.shootSound;


        handleShooting.carryingAmmo = newWeapon.carryingAmmo;



        if (newWeapon.weaponModel)
        {
            newWeapon.weaponModel.SetActive(true);
        }

        // The second-hand fields are written only when a second model exists. Otherwise
        // HandleShooting keeps the values from the last two-handed weapon.
        if (newWeapon.twoHandedWeapon.weaponModel != null)
        {
            handleShooting.bulletSpawnPoint2 = newWeapon.twoHandedWeapon.bulletSpawner;
            handleShooting.caseSpawn2 = newWeapon.twoHandedWeapon.casingSpawner;
            handleShooting.casingPrefab2 = newWeapon.twoHandedWeapon.casingPrefab;
            handleShooting.muzzle2 = newWeapon.twoHandedWeapon.muzzle;
            handleShooting.muzzleLight2 = newWeapon.twoHandedWeapon.muzzleLight;
        }

        currentWeapon = newWeapon;

        // Shows magazine over reserve: curBullets 12 and carryingAmmo 60 give "12/60".
        CanvasWeaponText.GetComponent<Text>().text = newWeapon.weaponStats.curBullets + "/" + newWeapon.carryingAmmo;

        // Activates only the icon child whose name equals weaponID and hides all the others. If no
        // name matches, no icon shows.
        for (int i = 0; i < CanvasWeaponImage.transform.childCount; i++)
        {
            if (CanvasWeaponImage.transform.GetChild(i).gameObject.name == newWeapon.weaponID)
            {
                CanvasWeaponImage.transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                CanvasWeaponImage.transform.GetChild(i).gameObject.SetActive(false);
            }
        }


    }

    /// <summary>
    /// Runs the full switch again for the current WeaponIndex. After Init, FirstTime is false, so
    /// for pistol and rifle IDs this also replays the change-weapon animation.
    /// </summary>
    public void UpdateCanvasBullets()
    {
        SwitchWeaponWithTargetWeapon(ReturnWeaponWithID(AvailableWeapons[WeaponIndex].weaponID));
        CanvasWeaponText.GetComponent<Text>().text = ReturnCurrentWeapon().weaponStats.curBullets + "/" + ReturnCurrentWeapon().carryingAmmo;
    }

    void PistolLocomotion()
    {
        // Sets both locomotion bools so that only the pistol one is true. RifleLocomotion does the
        // reverse.
        AnimationControl.Instance.GetComponent<Animator>().SetBool("RifleLocomotion", false);
        AnimationControl.Instance.GetComponent<Animator>().SetBool("PistolLocomotion", true);
    }

    void RifleLocomotion()
    {
        AnimationControl.Instance.GetComponent<Animator>().SetBool("PistolLocomotion", false);
        AnimationControl.Instance.GetComponent<Animator>().SetBool("RifleLocomotion", true);
    }
}
