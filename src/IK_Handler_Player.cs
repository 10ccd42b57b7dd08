using UnityEngine;

/// <summary>
/// The player's aim weight and hand IK. The aim weight moves toward 1 while aiming or shooting (0
/// when TargetWieghtInverse is set, as for rifles) at CurAimWeightSpeed, and more slowly while the
/// player gets up.
/// </summary>
public class IK_Handler_Player : MonoBehaviour
{
    public static IK_Handler_Player Instance;
    public static bool TwoHandedWeapon;
    public static bool TargetWieghtInverse;
    public static float CurAimWeightSpeed = 2;
    public float GetUpAimWeightSpeed = 0.5f;

    public float curAimWeight;
    public float targetAimWeight;
    public GameObject RightShoulderIkHandler;
    public GameObject LeftShoulderIkHandler;

    Animator anim;
    StateManager state;
    Transform rightHandTarget;
    Transform leftHandTarget;

    public void Init()
    {
        Instance = this;
        anim = GetComponent<Animator>();
        state = GetComponent<StateManager>();
        if (RightShoulderIkHandler)
        {
            rightHandTarget = RightShoulderIkHandler.GetComponent<IK_ShoulderHandler>().HandTarget;
        }
        if (LeftShoulderIkHandler)
        {
            leftHandTarget = LeftShoulderIkHandler.GetComponent<IK_ShoulderHandler>().HandTarget;
        }
    }

    public void FixedTick()
    {
        targetAimWeight = state.Aim || state.Shoot ? 1 : 0;
        if (TargetWieghtInverse)
        {
            targetAimWeight = 1 - targetAimWeight;
        }
        float speed = state.GetingUp ? GetUpAimWeightSpeed : CurAimWeightSpeed;
        curAimWeight = Mathf.MoveTowards(curAimWeight, targetAimWeight, speed * Time.deltaTime);
    }

    /// <summary>
    /// Called when the get-up state ends: the aim weight moves at the weapon's speed again.
    /// </summary>
    public void DefaultSpeed()
    {
        state.GetingUp = false;
    }

    void OnAnimatorIK(int layerIndex)
    {
        if (rightHandTarget)
        {
            anim.SetIKPositionWeight(AvatarIKGoal.RightHand, curAimWeight);
            anim.SetIKPosition(AvatarIKGoal.RightHand, rightHandTarget.position);
        }
        if (leftHandTarget)
        {
            anim.SetIKPositionWeight(AvatarIKGoal.LeftHand, curAimWeight);
            anim.SetIKPosition(AvatarIKGoal.LeftHand, leftHandTarget.position);
        }
    }
}
