using UnityEngine;
 

public class MouseLock : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Set every frame, so anything that shows the cursor again is overridden by the next
		// frame.
		Cursor.visible = false;
	}
}
