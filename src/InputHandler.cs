/*
 * Reads player input once per Tick and writes it into the animation, movement, shooting and weapon
 * singletons. On mobile it reads the CnControls joystick, snaps each axis to -1, 0 or 1, updates
 * the jump button sprite and consumes the ButtonController weapon-cycle flags. On desktop it
 * passes Unity's raw Input axes through and handles keys and mouse buttons for shooting, run
 * toggling, slow motion, weapon cycling, aim weight inversion, the two-handed weapon and jump
 * preparation. AwakeInit must run before Tick so that Instance and the cached components are set;
 * OptimizeCode calls AwakeInit from Awake and Tick from Update.
 */
using CnControls;
using UnityEngine;
using UnityEngine.UI;

public class InputHandler : MonoBehaviour 
{
    /// <summary>
    /// These three are cached in AwakeInit and stay null until it runs.
    /// </summary>
    private IK_Handler_Player IkHandler;
    private PlayerControl playerControl;
    private StateManager State;

    /// <summary>
    /// Holds the snapped mobile axes only; the desktop branch never writes Horizontal or Vertical.
    /// </summary>
    [HideInInspector]
    public float Horizontal;
    [HideInInspector]
    public float Vertical;

    /// <summary>
    /// These persist across frames: after an R press, WalkToRun or RunToWalk is reapplied on every
    /// desktop Tick until the next R press.
    /// </summary>
    bool BlendWalk, BlendRun;
    /// <summary>
    /// True while T-key slow motion is on.
    /// </summary>
    bool TimeSlow;

    public bool Mobile;

    public static InputHandler Instance;
    public void AwakeInit()
    {
        // Set on each AwakeInit call, so it refers to whichever InputHandler called it last.
        Instance = this;
        IkHandler = GetComponent<IK_Handler_Player>();
        playerControl = GetComponent<PlayerControl>();
		State = GetComponent<StateManager>();
    }

    public void Tick()
	{
        if (Mobile)
        {
            Horizontal = CnInputManager.GetAxis("Horizontal");
            Vertical = CnInputManager.GetAxis("Vertical");

            // Checks the raw axes before snapping, so any nonzero joystick deflection advances the
            // tutorial from MoveTheJoystick to DragTheFinger.
            if (TutorialHandling.Instance != null)
            {
                if (TutorialHandling.Instance.MoveTheJoystick)
                {
                    if (Vertical != 0 || Horizontal != 0)
                    {
                        TutorialHandling.Instance.MoveTheJoystick = false;
                        TutorialHandling.Instance.DragTheFinger = true;
                        TutorialHandling.Instance.OnlyOnceTrue();
                    }
                }
            }

            // Strict comparisons snap the axis: 0.7 becomes 1, -0.6 becomes -1, and 0.3, 0.5 or
            // -0.5 become 0.
            if (Horizontal > 0.5f) 
            {
                Horizontal = 1;
            }
            else if (Horizontal < 0 && Horizontal < -0.5f)
            {
                Horizontal = -1;
            }
            else 
            {
                Horizontal = 0;
            }
             
            if (Vertical > 0.5f) 
            {
                Vertical = 1;
            }
            else if (Vertical < 0 && Vertical < -0.5f) 
            {
                Vertical = -1;
            }
            else 
            {
                Vertical = 0;
            }

            // Runs after snapping, so the sprite choice only ever sees -1, 0 or 1.
            JumbButtonTextureChange();

            AnimationControl.Instance.h = Horizontal;
            AnimationControl.Instance.v = Vertical;
            playerControl.horizontal = Horizontal;
            playerControl.vertical = Vertical;

            StateManager.Instance.Shoot = FireButton.Fire;

            // The flag is cleared here, so one press advances exactly once; the index wraps from
            // the last weapon to 0, so with three weapons index 2 goes to 0.
            if(ButtonController.NextWeapon)
            {
                ButtonController.NextWeapon = false;
                if (WeaponManager.Instance.counter < WeaponManager.Instance.AvailableWeapons.Count - 1)
                {
                    WeaponManager.Instance.counter += 1;
                }
                else
                {
                    WeaponManager.Instance.counter = 0;
                }
                WeaponManager.Instance.SwitchWeapon(WeaponManager.Instance.counter);
            }
            else if(ButtonController.PrevWeapon)
            {
                // Wraps the other way: index 0 goes to AvailableWeapons.Count - 1, so with three
                // weapons 0 goes to 2.
                ButtonController.PrevWeapon = false;
                if (WeaponManager.Instance.counter > 0)
                {
                    WeaponManager.Instance.counter--;
                }
                else
                {
                    WeaponManager.Instance.counter = WeaponManager.Instance.AvailableWeapons.Count - 1;
                }
                WeaponManager.Instance.SwitchWeapon(WeaponManager.Instance.counter);
            }
        }

        else
        {
            // The desktop branch passes raw, unsnapped Input axes to AnimationControl and
            // PlayerControl.
            StateManager.Instance.Shoot = Input.GetMouseButton(0);

            AnimationControl.Instance.h = Input.GetAxis("Horizontal");
            AnimationControl.Instance.v = Input.GetAxis("Vertical");

            if (Input.GetKeyDown(KeyCode.R))
            {

                // The condition is true when State.Run is false: R while walking queues a blend to
                // run, and R while running queues a blend to walk.
                if (!State.Run == true)
                {
                    BlendRun = true;
                    BlendWalk = false;
                }
                else
                {
                    BlendWalk = true;
                    BlendRun = false;
                }
            }

            if (BlendRun)
            {
                WalkToRun();
            }
            else if (BlendWalk == true)
            {
                RunToWalk();
            }

            // T toggles Time.timeScale and the animator speed together, setting both to 0.5 or
            // both back to 1.
            if (Input.GetKeyDown(KeyCode.T))
            {
                if (TimeSlow == false)
                {
                    Time.timeScale = 0.5f;
                    AnimationControl.Instance.anim.speed = 0.5f;
                    TimeSlow = true;
                }
                else
                {
                    Time.timeScale = 1;
                    AnimationControl.Instance.anim.speed = 1;
                    TimeSlow = false;
                }
            }

            // Fires on key release and cycles forward with the same wrap as NextWeapon.
            if (Input.GetKeyUp(KeyCode.F))
            {
                if (WeaponManager.Instance.counter < WeaponManager.Instance.AvailableWeapons.Count - 1)
                {
                    WeaponManager.Instance.counter += 1;
                }
                else
                {
                    WeaponManager.Instance.counter = 0;
                }
                WeaponManager.Instance.SwitchWeapon(WeaponManager.Instance.counter);
            }

            if (Input.GetKeyDown(KeyCode.Q))
            {
                if (IK_Handler_Player.TargetWieghtInverse)
                {
                    IK_Handler_Player.TargetWieghtInverse = false;
                }
                else
                {
                    IK_Handler_Player.TargetWieghtInverse = true;
                }
            }

            // Turning the two-handed mode on zeroes curAimWeight and shows the left-hand model
            // when one exists; the flag becomes true even without a model. Turning it off hides
            // that model.
            if (Input.GetKeyDown(KeyCode.E))
            {
                if (IK_Handler_Player.TwoHandedWeapon) 
                {
                    IK_Handler_Player.TwoHandedWeapon = false;
                    if(WeaponManager.Instance.newWeapon.twoHandedWeapon.weaponModel != null)
                    {
                        print("Deactive");
                        WeaponManager.Instance.newWeapon.twoHandedWeapon.weaponModel.SetActive(false);
                        WeaponManager.Instance.newWeapon.WeaponLeftHand = false;
                    }
                }
                else 
                {
                    IkHandler.curAimWeight = 0;
                    if(WeaponManager.Instance.newWeapon.twoHandedWeapon.weaponModel != null)
                    {
                        print("Ins");
                        WeaponManager.Instance.newWeapon.twoHandedWeapon.weaponModel.SetActive(true);
                        WeaponManager.Instance.newWeapon.WeaponLeftHand = true;
                    }
                    IK_Handler_Player.TwoHandedWeapon = true;

                }
            }


            // Fires on release of the right mouse button.
            if (Input.GetMouseButtonUp(1))
            {
                State.prepareToJump = true;
            }
            playerControl.horizontal = Input.GetAxis("Horizontal");
            playerControl.vertical = Input.GetAxis("Vertical");
        }
    }



    /// <summary>
    /// Sets the "Run" animator float to 1 and State.Run to true; RunToWalk does the reverse with 0
    /// and false.
    /// </summary>
    void WalkToRun()
    {
        AnimationControl.Instance.anim.SetFloat("Run", 1);
        State.Run = true;
    }

    void RunToWalk()
    {
        AnimationControl.Instance.anim.SetFloat("Run", 0);
        State.Run = false;
    }

    /// <summary>
    /// Later checks override earlier ones: H=1 with V=0 gives Left, H=-1 gives Right, any nonzero V
    /// replaces that with Forword or Back, and H=0 with V=0 gives Forword.
    /// </summary>
    public void JumbButtonTextureChange()
    {
        if (Horizontal > 0) 
        {
            ButtonController.Instance.JumpButtonObj.GetComponent<Image>().sprite = ButtonController.Instance.Left;
        }
        else if (Horizontal < 0) 
        {
            ButtonController.Instance.JumpButtonObj.GetComponent<Image>().sprite = ButtonController.Instance.Right;
        }

        if(Vertical > 0)
        {
            ButtonController.Instance.JumpButtonObj.GetComponent<Image>().sprite = ButtonController.Instance.Forword;
        }
        else if(Vertical < 0)
        {
            ButtonController.Instance.JumpButtonObj.GetComponent<Image>().sprite = ButtonController.Instance.Back;
        }

        if(Vertical == 0 && Horizontal == 0)
        {
            ButtonController.Instance.JumpButtonObj.GetComponent<Image>().sprite = ButtonController.Instance.Forword;
        }
    }


}
