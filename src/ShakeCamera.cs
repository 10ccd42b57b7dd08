/*
 * Stores the starting local position in Start and puts the object back there every physics step.
 */
using UnityEngine;

public class ShakeCamera : MonoBehaviour {

	private Vector3 position;
	public float positionShakeSpeed=0.1f;
	public Vector3 positionShakeRange = new Vector3(0.1f,0.1f,0.1f);


	// Use this for initialization
	void Start () {
		position = transform.localPosition;
	}
	
	void FixedUpdate () {
		transform.localPosition = position;
	}
}
