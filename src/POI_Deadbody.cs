/*
 * On Start, registers itself with the parent CharacterStats as enableOnDeath, then disables
 * itself.
 */
using UnityEngine;

public class POI_Deadbody : POI_Base {
	public CharacterStats owner;

	void Start () {
		owner = GetComponentInParent<CharacterStats>();
		owner.enableOnDeath = this;
		this.enabled = false;
	}
}
