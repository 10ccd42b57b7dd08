/*
 * Restarts this object by turning it off and on every TimeDelayToReactivate seconds, starting
 * after StartDelay.
 */
using UnityEngine;

public class FPSDemoReactivator : MonoBehaviour {

	
	public float StartDelay;
	public float TimeDelayToReactivate = 3f;
	
	
	void Start () {
		
		InvokeRepeating("Reactivate", StartDelay, TimeDelayToReactivate);
	}
	
	void Reactivate () {
		gameObject.SetActive (false);
		gameObject.SetActive (true);
		
	}
	

}
