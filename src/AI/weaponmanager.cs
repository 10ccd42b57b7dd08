/*
 * Equips an AI character with one weapon at a time by pushing the chosen weapon's hand, elbow and
 * look targets into the parent IKHandler. If the parent has an AttackBehavior, the weapon's
 * animator, muzzle particles and shot sound go into it too. Init must run first: it caches those
 * components, hides every weapon while collecting its muzzle particles, then equips the weapon at
 * weaponIndex. Later switches go either by index into availableWeapons or by a reference, such as
 * one found through ReturnWeaponWithID.
 */
using UnityEngine;
using System.Collections.Generic;
namespace AI{
public class weaponmanager : MonoBehaviour {
	/// <summary>
	/// Read as an index into Weapons during Init, then into availableWeapons; SwitchWeapon rewrites
	/// it.
	/// </summary>
	public int weaponIndex;
	public int maxWeapons = 2;

	/// <summary>
	/// SwitchWeapon indexes this list. Init appends only Weapons[weaponIndex], so it holds one
	/// entry unless more are filled in beforehand.
	/// </summary>
	public List<WeaponReferences> availableWeapons = new List<WeaponReferences>();
	/// <summary>
	/// Full set of weapons on the character, searched by ReturnWeaponWithID and hidden by
	/// CloseAllWeapons.
	/// </summary>
	public List<WeaponReferences> Weapons = new List<WeaponReferences>();
	
	/// <summary>
	/// Null until the first switch; each switch hides this weapon's model and IK holder before
	/// showing the next.
	/// </summary>
	private WeaponReferences currentWeapon;
	private IKHandler ikHandler;
	private AttackBehavior attBehaviour;
	
	private Transform weaponHolder;
	public bool HoldWeapon = true;
	
	public void Init(){
		ikHandler = GetComponentInParent<IKHandler>();
		if(HoldWeapon){
			// The first child is taken as the weapon holder and shared with the IK handler.
			weaponHolder = transform.GetChild(0);
			ikHandler.weaponHolder = weaponHolder;

			if(GetComponentInParent<AttackBehavior>()){
				attBehaviour = GetComponentInParent<AttackBehavior>();
			}
			
			// Example: with weaponIndex 1 and an empty list, Weapons[1] lands at index 0, so
			// SwitchWeapon(1) falls back to 0, resets weaponIndex to 0 and still equips that
			// weapon.
			availableWeapons.Add(Weapons[weaponIndex]);		
			// Must run before SwitchWeapon, since the muzzle arrays it fills are handed to
			// AttackBehavior during the switch.
			CloseAllWeapons();
			SwitchWeapon(weaponIndex);
		}
	}
	
	public void SwitchWeapon(int desiredIndex){
		// Indexes past the end wrap to 0, so stepping the index upward cycles through the list.
		if(desiredIndex > (availableWeapons.Count - 1)){
			desiredIndex = 0;
			weaponIndex = 0;
		}
		
		if(currentWeapon!=null){
			currentWeapon.weaponModel.SetActive(false);
			currentWeapon.ikHolder.SetActive(false);
		}
			
		WeaponReferences curRef = availableWeapons[desiredIndex];
		
		ikHandler.rightHandIkTarget = curRef.rightHandTarget;
		ikHandler.rightHandIKRotation = curRef.rightHandRotation;
		ikHandler.leftHandIkTarget = curRef.leftHandTarget;

		// Optional targets are set to null when absent, so the previous weapon's targets do not
		// stay on the IK handler.
		if(curRef.lookTarget){
			ikHandler.overrideLookTarget = curRef.lookTarget;
		}
		else{
			ikHandler.overrideLookTarget = null;
		}

		if(attBehaviour){
			if(curRef.modelAnimator){
				attBehaviour.modelAnim = curRef.modelAnimator;
			}
			else{
				attBehaviour.modelAnim = null;
			}
			attBehaviour.muzzleFire = curRef.muzzle;
			attBehaviour.audioSource.clip = curRef.weaponStats.shootSound;
		}

		if(curRef.leftElbowTarget){
			ikHandler.leftElbowTarget = curRef.leftElbowTarget;
		}
		else{
			ikHandler.leftElbowTarget = null;
		}
		
		if(curRef.rightElbowTarget){
			ikHandler.rightElbowTarget = curRef.rightElbowTarget;
		}
		else{
			ikHandler.rightElbowTarget = null;
		}

		ikHandler.LHIK_dis_notAiming = curRef.dis_LHIK_notAiming;
		// Zeroing the weight here drops left-hand IK at once instead of waiting for other code to
		// change it.
		if(curRef.dis_LHIK_notAiming){
			ikHandler.leftHandIKweight = 0;
		}

		weaponIndex = desiredIndex;
		curRef.weaponModel.SetActive(true);
		curRef.ikHolder.SetActive(true);
		currentWeapon = curRef;
	}

	/// <summary>
	/// Same steps as SwitchWeapon, but takes the weapon directly, so it need not be in
	/// availableWeapons and weaponIndex is left unchanged.
	/// </summary>
	public void SwitchWeaponWithTargetWeapon(WeaponReferences targetWeapon){
		if(currentWeapon!=null){
			currentWeapon.weaponModel.SetActive(false);
			currentWeapon.ikHolder.SetActive(false);
		}

		WeaponReferences curRef = targetWeapon;
		
		ikHandler.rightHandIkTarget = curRef.rightHandTarget;
		ikHandler.rightHandIKRotation = curRef.rightHandRotation;
		ikHandler.leftHandIkTarget = curRef.leftHandTarget;
		
		if(curRef.lookTarget){
			ikHandler.overrideLookTarget = curRef.lookTarget;
		}
		else{
			ikHandler.overrideLookTarget = null;
		}

		if(attBehaviour){
			if(curRef.modelAnimator){
				attBehaviour.modelAnim = curRef.modelAnimator;
			}
			else{
				attBehaviour.modelAnim = null;
			}
			attBehaviour.muzzleFire = curRef.muzzle;
			attBehaviour.audioSource.clip = curRef.weaponStats.shootSound;
		}

		if(curRef.leftElbowTarget){
			ikHandler.leftElbowTarget = curRef.leftElbowTarget;
		}
		else{
			ikHandler.leftElbowTarget = null;
		}
		
		if(curRef.rightElbowTarget){
			ikHandler.rightElbowTarget = curRef.rightElbowTarget;
		}
		else{
			ikHandler.rightElbowTarget = null;
		}

		ikHandler.LHIK_dis_notAiming = curRef.dis_LHIK_notAiming;
		if(curRef.dis_LHIK_notAiming){
			ikHandler.leftHandIKweight = 0;
		}

		curRef.weaponModel.SetActive(true);
		curRef.ikHolder.SetActive(true);
		currentWeapon = curRef;
	}

	/// <summary>
	/// Scans every entry with an exact string match; if several share an ID the last one wins, and
	/// null comes back if none match.
	/// </summary>
	public WeaponReferences ReturnWeaponWithID(string weaponID){
		WeaponReferences targetWeapon = null;
		for(int i = 0; i < Weapons.Count; i++){
			if(string.Equals(Weapons[i].weaponId, weaponID)){
				targetWeapon = Weapons[i];
			}
		}

		return targetWeapon;
	}

	public WeaponReferences ReturnCurrentWeapon(){
		return currentWeapon;
	}
	
	void CloseAllWeapons(){
		for(int i = 0; i < Weapons.Count; i++){
			// GetComponentsInChildren skips inactive objects, so the particles are gathered while
			// the model is still active, before it is switched off below.
			ParticleSystem[] ps = Weapons[i].weaponModel.GetComponentsInChildren<ParticleSystem>();
			Weapons[i].muzzle = ps;
			Weapons[i].weaponModel.SetActive(false);
			Weapons[i].ikHolder.SetActive(false);
		}
	}
}

[System.Serializable]
public class WeaponReferences{
	public string weaponId;
	public GameObject weaponModel;
	public Animator modelAnimator;
	public GameObject ikHolder;
	public Transform rightHandTarget;
	public Transform rightHandRotation;
	public Transform leftHandTarget;
	public Transform lookTarget;
	public  ParticleSystem[] muzzle;
	public WeaponStats weaponStats;

	public Transform rightElbowTarget;
	public Transform leftElbowTarget;
	public bool dis_LHIK_notAiming;

	public int carryingAmmo = 60;
	public int maxAmmo = 60;
}

[System.Serializable]
public class WeaponStats{
	public AudioClip shootSound;
	public int curBullets = 30;
	public int maxBullets = 30;
	public float fireRate = .4f;
}
}
