/*
 * Stops the attached particle system and its children effectDuration seconds after each enable,
 * and disables any CFX_Demo_Translate on the same object.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour {

	public float effectDuration = 2.5f; //How long until effect is stopped.
	private float currTime;

	void OnEnable(){
		currTime = effectDuration;
	}

	void Update () {
		if(currTime > 0){
			currTime -= Time.deltaTime;
			// The timer stays at or below zero after firing, so the stop happens once per enable.
			if(currTime <= 0){
				GetComponent<ParticleSystem>().Stop(true);			
				CFX_Demo_Translate cfx_DemoTrans = gameObject.GetComponent<CFX_Demo_Translate>();
				if(cfx_DemoTrans != null) cfx_DemoTrans.enabled = false;
			}
		}
	}
}
