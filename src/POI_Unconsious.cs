/*
 * On Start, registers itself with the parent CharacterStats as enableOnUnconsious, then disables
 * itself until enabled again.
 */
using UnityEngine;

public class POI_Unconsious : POI_Base {
	public CharacterStats owner;

	// Use this for initialization
	void Start () {
		owner = GetComponentInParent<CharacterStats>();
		owner.enableOnUnconsious = this;
		this.enabled = false;
	}
}
