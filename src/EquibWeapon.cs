using UnityEngine;

public class EquibWeapon : MonoBehaviour {

public int WeaponIndex;

    void OnTriggerEnter(Collider col)
    {
        // Only a collider on layer 11 picks it up; the weapon is added, equipped at once, and this
        // pickup removed from the minimap and scene.
        if(col.GetComponent<Collider>().gameObject.layer==11)
        {
		SoundEffectsHelper.Instance.AmmoPickupSoundEffect();
		            WeaponManager.Instance.AvailableWeapons.Add(WeaponManager.Instance.Weapons[WeaponIndex]);
            WeaponManager.Instance.SwitchWeapon(WeaponIndex);
            ButtonController.NextWeapon = true;
            GetComponent<bl_MiniMapItem>().DestroyItem(true);
            Destroy(gameObject);
        }
    }
}
