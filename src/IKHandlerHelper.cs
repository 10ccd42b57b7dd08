/*
 * Copies the IK_ShoulderHandler's current hand or elbow target pose into one of its stored
 * ikPositions slots when storePosition is ticked, also in edit mode. Hand selects hand or elbow,
 * rot1 selects the hand rotation slot, and otherwise pos1 selects slot 1 or slot 2; the flag is
 * then cleared so each tick of it copies once.
 */
using UnityEngine;

[ExecuteInEditMode]
public class IKHandlerHelper : MonoBehaviour 
{
	public bool storePosition = false;
	public bool rot1 = false;
	public bool pos1 = false;
	public bool Hand = false;

	void Update ()
	{
		if(storePosition)
		{
			// Needs an IK_ShoulderHandler on the same GameObject; without one, the target reads
			// below fail.
			IK_ShoulderHandler shoulderHandler = GetComponent<IK_ShoulderHandler>();

			if(Hand)									//Is the positon for the hand?
			{
				Vector3 handTargetPos = shoulderHandler.HandTarget.localPosition;
				Vector3 handTargetRot = shoulderHandler.HandTarget.localEulerAngles;

				// rot1 takes priority over pos1, so with rot1 set only handTargetRot1 is written
				// and pos1 is ignored.
				if(!rot1)
				{
					if(pos1)							//Is the first position?
					{
						shoulderHandler.ikPositions.handTargetPos1 = handTargetPos;
					}
					else
					{
						shoulderHandler.ikPositions.handTargetPos2 = handTargetPos;
					}
				}
				else
				{
					shoulderHandler.ikPositions.handTargetRot1 = handTargetRot;
				}
			}
			else
			{
				// The elbow stores only a position, so rot1 has no effect on this branch.
				Vector3 elbowTargetPos = shoulderHandler.ElbowTarget.localPosition;
				if(pos1)
				{
					shoulderHandler.ikPositions.elbowTargetPos1 = elbowTargetPos;
				}
				else
				{
					shoulderHandler.ikPositions.elbowTargetPos2 = elbowTargetPos;
				}
			}

			// Resetting here makes the toggle act as a one-shot button rather than copying every
			// frame.
			storePosition = false;
		}
	}
}
