using UnityEngine;

namespace AI{
/// <summary>
/// Shoots the target its EnemyAI gives it, at the current weapon's fire rate. A hit on the player
/// takes health off the player's bar, more on a higher "DifficultyLevel".
/// </summary>
public class AttackBehavior : MonoBehaviour {
	public Animator modelAnim;
	public ParticleSystem[] muzzleFire;
	public AudioSource audioSource;
	public float damagePerHit = 0.02f;
	float nextShot;

	public void Attack(CharacterStats target){
		if(Time.time < nextShot){
			return;
		}
		WeaponReferences weapon = GetComponentInChildren<weaponmanager>().ReturnCurrentWeapon();
		nextShot = Time.time + weapon.weaponStats.fireRate;

		if(modelAnim){
			modelAnim.SetTrigger("Shoot");
		}
		for(int i = 0; i < muzzleFire.Length; i++){
			muzzleFire[i].Emit(1);
		}
		audioSource.Play();

		Vector3 origin = transform.position + Vector3.up * 1.5f;
		RaycastHit hit;
		if(Physics.Raycast(origin, target.transform.position + Vector3.up - origin, out hit)){
			PlayerHealth player = hit.transform.GetComponentInParent<PlayerHealth>();
			if(player){
				// Easy, medium and hard (0, 1, 2) multiply the damage by 1, 2 and 3.
				player.HealthBar.fillAmount -= damagePerHit * (1 + PlayerPrefs.GetInt("DifficultyLevel"));
				if(player.HealthBar.fillAmount <= 0){
					player.Died();
				}
			}
		}
	}
}
}
