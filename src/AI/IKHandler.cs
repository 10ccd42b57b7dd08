/*
 * Each IK pass pins the hand, elbow and look goals at full weight to whichever target transforms
 * are set, and leaves any unset goal to the animation; only the left hand and left elbow follow
 * leftHandIKweight.
 */
using UnityEngine;

namespace AI{
/// <summary>
/// Places the soldier's hands, elbows and look direction on the current weapon's targets, which
/// AI.weaponmanager hands over.
/// </summary>
public class IKHandler : MonoBehaviour {
	public Transform weaponHolder;
	public Transform rightHandIkTarget;
	public Transform rightHandIKRotation;
	public Transform leftHandIkTarget;
	public Transform overrideLookTarget;
	public Transform rightElbowTarget;
	public Transform leftElbowTarget;
	/// <summary>
	/// When set, the left hand and left elbow let go while the soldier has no target to aim at.
	/// </summary>
	public bool LHIK_dis_notAiming;
	/// <summary>
	/// Weight of the left hand and left elbow, from 0 to 1; it moves 2 per second, so a full fade
	/// from 1 to 0 takes half a second.
	/// </summary>
	public float leftHandIKweight = 1;

	void OnAnimatorIK(int layerIndex){
		Animator anim = GetComponent<Animator>();
		EnemyAI ai = GetComponent<EnemyAI>();
		// Without an EnemyAI component, the soldier counts as not aiming.
		bool aiming = ai && ai.aiStates == EnemyAI.AIstates.hasTarget;
		// A weapon that frees the left hand when not aiming fades that hand's weight to 0.
		leftHandIKweight = Mathf.MoveTowards(leftHandIKweight, LHIK_dis_notAiming && !aiming ? 0 : 1, Time.deltaTime * 2);

		if(rightHandIkTarget){
			anim.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);
			anim.SetIKPosition(AvatarIKGoal.RightHand, rightHandIkTarget.position);
		}
		if(rightHandIKRotation){
			anim.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);
			anim.SetIKRotation(AvatarIKGoal.RightHand, rightHandIKRotation.rotation);
		}
		if(leftHandIkTarget){
			anim.SetIKPositionWeight(AvatarIKGoal.LeftHand, leftHandIKweight);
			anim.SetIKPosition(AvatarIKGoal.LeftHand, leftHandIkTarget.position);
		}
		if(rightElbowTarget){
			anim.SetIKHintPositionWeight(AvatarIKHint.RightElbow, 1);
			anim.SetIKHintPosition(AvatarIKHint.RightElbow, rightElbowTarget.position);
		}
		if(leftElbowTarget){
			anim.SetIKHintPositionWeight(AvatarIKHint.LeftElbow, leftHandIKweight);
			anim.SetIKHintPosition(AvatarIKHint.LeftElbow, leftElbowTarget.position);
		}
		if(overrideLookTarget){
			anim.SetLookAtWeight(1);
			anim.SetLookAtPosition(overrideLookTarget.position);
		}
	}
}
}
