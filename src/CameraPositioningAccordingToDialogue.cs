/*
 * Moves a camera through preset poses: Start steps through each child of the first
 * DialoguePositions entry on timers, and each NextPosition call jumps to the next entry's first
 * child and cancels pending timed moves.
 */
using UnityEngine;
using UnityEngine.UI;


public class CameraPositioningAccordingToDialogue : MonoBehaviour
{
	public GameObject[] DialoguePositions;
	int counter;
	int firstPositionChild;
	public GameObject CameraObj;

	void Start()
	{
		CameraObj.SetActive (true);
		// With three children, the moves fire at 0, 2.3 and 3.3 seconds.
		for (int i = 0; i < DialoguePositions [0].transform.childCount; i++) {
			if(i>0)
				Invoke ("FirstPosition",i+1.3f);
			else
				Invoke ("FirstPosition",i);
			}
		// Makes NextPosition begin at entry 1, as entry 0 belongs to the timed sequence.
		counter++;

	}

	public void FirstPosition()
	{
		if (CameraObj) {
			CameraObj.transform.position = DialoguePositions [0].transform.GetChild (firstPositionChild).transform.position;
			CameraObj.transform.eulerAngles = DialoguePositions [0].transform.GetChild (firstPositionChild).transform.eulerAngles;
			firstPositionChild++;
		}
	}

	public void NextPosition()
	{
		if (CameraObj) {
			CameraObj.transform.position = DialoguePositions [counter].transform.GetChild (0).transform.position;
			CameraObj.transform.eulerAngles = DialoguePositions [counter].transform.GetChild (0).transform.eulerAngles;
			counter++;

			CancelInvoke ("FirstPosition");
		}
	}
}
