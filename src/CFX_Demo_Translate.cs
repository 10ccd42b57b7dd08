/*
 * Picks a random starting orientation, then moves the object along its local axis at speed units
 * per second.
 */
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour {
	public float speed = 30;
	public Vector3 rotation = Vector3.forward;
	public Vector3 axis = Vector3.forward;
	public bool gravity;
	
	private Vector3 dir;
	
	void Start () {
		dir = new Vector3(Random.Range(0f,360f), Random.Range(0f,360f), Random.Range(0f,360f));
		// Scale multiplies each component, so the default forward mask keeps only Z, e.g.
		// (120,45,300) becomes (0,0,300).
		dir.Scale(rotation);
		transform.localEulerAngles = dir;
	}
	
	void Update () {		
		transform.Translate(axis * speed * Time.deltaTime, Space.Self);
	}
}
