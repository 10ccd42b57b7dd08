/*
 * Sets an animator bool when a state is entered and, only if onExitReverse is set, writes the
 * opposite value when the state exits.
 */
using UnityEngine;

public class ChangeBoolValue : StateMachineBehaviour {
	public string boolName;
	public bool value;
	public bool onExitReverse;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		animator.SetBool (boolName, value);
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if(onExitReverse){
			animator.SetBool (boolName, !value);
		}
	}
}
