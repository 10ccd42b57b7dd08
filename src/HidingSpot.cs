/*
 * Component whose Start and Update are empty, so it has no behaviour of its own.
 */
using UnityEngine;

public class HidingSpot : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
