/*
 * When an animator state exits, tells the EnemyAI on the animator's object to switch to the
 * behaviour named AIName.
 */
using UnityEngine;

public class ChangeAIStateOnExit : StateMachineBehaviour {
	public string AIName;
	
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		EnemyAI ai = animator.transform.GetComponent<EnemyAI>();
		if(ai != null){
			ai.ChangeAIBehaviour(AIName, .2f);
		}
	}
}
