/*
 * Animator state behaviour for getting up. On entry it flags the character's StateManager as
 * getting up, turns aiming on and calls EasyPositionAfterJump. On exit it clears aiming and lying
 * down, shows the jump button again and restores the default speed.
 */
using UnityEngine;

public class GetUp : StateMachineBehaviour
{

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.transform.GetComponent<StateManager>().GetingUp = true;
        StateManager.Instance.Aim = true;
        HandleShooting.Instance.EasyPositionAfterJump();
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {        
        StateManager.Instance.Aim = false;
        ButtonController.Instance.JumpButtonObj.gameObject.SetActive(true);
        IK_Handler_Player.Instance.DefaultSpeed();
        StateManager.Instance.layingdown = false;
    }
}
