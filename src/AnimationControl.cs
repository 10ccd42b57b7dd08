using UnityEngine;

/// <summary>
/// Feeds the player's Animator from the input axes and StateManager, and turns a finished jump into
/// lying on the ground with the get-up button shown.
/// </summary>
public class AnimationControl : MonoBehaviour
{
    public static AnimationControl Instance;
    public Animator anim;
    public float h;
    public float v;

    StateManager state;
    bool jumping;

    public void Init()
    {
        Instance = this;
        anim = GetComponent<Animator>();
        state = GetComponent<StateManager>();
    }

    public void FixedTick()
    {
        anim.SetFloat("Horizontal", h);
        anim.SetFloat("Vertical", v);
        anim.SetBool("Aim", state.Aim || state.Shoot);
        anim.SetBool("LayingDown", state.layingdown);

        // The jump is under way while the Jump state plays; once it has ended on the ground the
        // player lies there until the get-up button is pressed.
        if (state.prepareToJump)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Jump"))
            {
                jumping = true;
            }
            else if (jumping && anim.GetBool("OnGround"))
            {
                jumping = false;
                state.layingdown = true;
                state.prepareToJump = false;
                ButtonController.Instance.GetUpButtonObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Leaves the aiming pose before a jump.
    /// </summary>
    public void NormalPosition()
    {
        state.Aim = false;
        anim.SetBool("Aim", false);
    }
}
