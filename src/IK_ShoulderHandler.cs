using UnityEngine;

/// <summary>
/// One arm's IK targets for a rifle: pose 1 while aiming or shooting, pose 2 otherwise.
/// IKHandlerHelper records these poses from the targets' current local positions.
/// </summary>
public class IK_ShoulderHandler : MonoBehaviour
{
    [System.Serializable]
    public class IKPositions
    {
        public Vector3 handTargetPos1;
        public Vector3 handTargetPos2;
        public Vector3 handTargetRot1;
        public Vector3 elbowTargetPos1;
        public Vector3 elbowTargetPos2;
    }

    public Transform HandTarget;
    public Transform ElbowTarget;
    public IKPositions ikPositions = new IKPositions();

    void LateUpdate()
    {
        if (StateManager.Instance == null)
        {
            return;
        }
        bool aiming = StateManager.Instance.Aim || StateManager.Instance.Shoot;
        HandTarget.localPosition = aiming ? ikPositions.handTargetPos1 : ikPositions.handTargetPos2;
        if (aiming)
        {
            HandTarget.localEulerAngles = ikPositions.handTargetRot1;
        }
        if (ElbowTarget)
        {
            ElbowTarget.localPosition = aiming ? ikPositions.elbowTargetPos1 : ikPositions.elbowTargetPos2;
        }
    }
}
