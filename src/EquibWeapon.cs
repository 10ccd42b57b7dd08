/*
 * A weapon pickup that, on contact with a layer-11 collider, adds Weapons[WeaponIndex] to the
 * available weapons, equips it, and removes itself and its minimap marker.
 */
using UnityEngine;

public class EquibWeapon : MonoBehaviour {

public int WeaponIndex;

    void OnTriggerEnter(Collider col)
    {
        if(col.GetComponent<Collider>().gameObject.layer==11)
        {
		SoundEffectsHelper.Instance.AmmoPickupSoundEffect();
		            WeaponManager.Instance.AvailableWeapons.Add(WeaponManager.Instance.Weapons[WeaponIndex]);
            // Points counter at the last index, which is the weapon just added, before switching
            // to it.
            WeaponManager.Instance.counter = WeaponManager.Instance.AvailableWeapons.Count - 1;
            WeaponManager.Instance.SwitchWeapon(WeaponManager.Instance.counter);
            GetComponent<bl_MiniMapItem>().DestroyItem(true);
            Destroy(gameObject);
        }
    }
}
