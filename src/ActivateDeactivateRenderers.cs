/*
 * Editor and play-mode switches: ticking activate or deActivate turns every listed MeshRenderer on
 * or off once, then clears the switch.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ActivateDeactivateRenderers : MonoBehaviour {
	public bool activate;
	public bool deActivate;
	public MeshRenderer[] meshRens;

	void Update () {
		if(activate){
			foreach(MeshRenderer ren in meshRens){
				ren.enabled = true;
			}
			activate = false;
		}
		if(deActivate){
			foreach(MeshRenderer ren in meshRens){
				ren.enabled = false;
			}
			deActivate = false;
		}
	}
}
