/*
 * Moves a physics-driven player relative to the camera rig and turns its body toward where the
 * camera points. Init caches components and must run first. Tick updates friction and drains a
 * time-slow meter, and FixedTick applies force and rotation only while OnSurface is true. Both
 * ticks read horizontal and vertical, which are public and set from outside, and StateManager
 * flags decide whether movement, turning or jump handling runs. Collision callbacks set OnSurface
 * and the animator's OnGround flag, and trigger callbacks consume health and ammo pickups.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerControl : MonoBehaviour
{

    private Rigidbody rigidBody;
    private Animator anim;
    private CapsuleCollider capCol;
    [SerializeField]
    private PhysicMaterial zfriction;
    [SerializeField]
    private PhysicMaterial mfriction;
    [HideInInspector]
    public Transform cam;
    private Transform camHolder;
    private Vector3 directionPos;
    private Vector3 storeDir;
    [SerializeField]
    public float speed = 0.8f;
    [SerializeField]
    private float turnSpeed = 5f;
    [HideInInspector]
    public float horizontal;
    [HideInInspector]
    public float vertical;

    public GameObject BloodEffect;

    private bool rotateToLookCamDirection = false;
    private float targetTurnAmount;
    private float curTurnAmount;


    // stateobj

    private StateManager State;

    float currentHorizontal;
    float currentVertical;

    public static PlayerControl Instance;

    public bool OnSurface;

    public LayerMask layer;

    public GameObject RaycastPos;

    public GameObject RightHandPos;



    /// <summary>
    /// Fills rigidBody, cam, camHolder, capCol, State and anim, which Tick and FixedTick use, and
    /// publishes Instance.
    /// </summary>
    public void Init()
    {
        Instance = this;
        // Rigidbody reference
        rigidBody = GetComponent<Rigidbody>();

        // Camera reference
        cam = Camera.main.transform;

        // The main camera is assumed to sit two levels below the rig whose right and forward axes
        // steer movement.
        camHolder = cam.parent.parent;

        // Capsule Collider reference
        capCol = GetComponent<CapsuleCollider>();

        State = GetComponent<StateManager>();

        SetupAnimator();
    }

    public void Tick()
    {
        HandleFriction();
        // While time-slow is on, the fill image at child index 1 drains 0.05 per second of scaled
        // time, so a full bar lasts 20 seconds. When it reaches 0, the image is hidden and
        // TimeButton is called.
        if (ButtonController.Instance.TImeSlowButtonPressed == true)
        {
            if (ButtonController.Instance.TimeButtonObj.transform.GetChild(1).gameObject.activeInHierarchy == false)
            {
                ButtonController.Instance.TimeButtonObj.transform.GetChild(1).gameObject.SetActive(true);
            }
            ButtonController.Instance.TimeButtonObj.transform.GetChild(1).GetComponent<Image>().fillAmount -= Time.deltaTime * 0.05f;

            if (ButtonController.Instance.TimeButtonObj.transform.GetChild(1).GetComponent<Image>().fillAmount == 0)
            {
                ButtonController.Instance.TimeButtonObj.transform.GetChild(1).gameObject.SetActive(false);
                ButtonController.Instance.TimeButton();
            }
        }
    }

    public void FixedTick()
    {
        if (OnSurface == true)
        {
            // On a slope, mass and drag are raised to 1.5 and 2; OnCollisionStay restores 1 and 4
            // on flat ground.
            if (GetComponent<SlopeDetector>().SlopeAngle != 0)
            {
                GetComponent<Rigidbody>().mass = 1.5f;
                GetComponent<Rigidbody>().drag = 2;
            }

            storeDir = camHolder.right;
            Vector3 h = storeDir * horizontal;
            Vector3 v = camHolder.forward * vertical;

            if (State.canMove)
            {
                // In FixedUpdate, Time.deltaTime is the fixed step, so with a step of 0.02 and
                // speed 0.8 the force is 40. Normalizing makes diagonal input no stronger than
                // straight input, and no input gives a zero vector.
                rigidBody.AddForce(
                    (h + v).normalized * speed / Time.deltaTime);
            }

            // The facing goal is a point 100 units along the camera ray, flattened to the
            // horizontal plane; angle is how far the body is from facing it.
            Ray camRay = new Ray(cam.position, cam.forward);
            directionPos = camRay.GetPoint(100);

            Vector3 directionToMove = directionPos - transform.position;
            directionToMove.y = 0;
            float angle = Quaternion.Angle(transform.rotation, Quaternion.LookRotation(directionToMove));
            if (!State.prepareToJump)
            {
                State.jumpOnce = false;
                if (vertical !=0 || horizontal != 0)
                {
                    // Blend values ease toward the input at rate 5 while input is held and at rate
                    // 50 once it is released, so idle is reached quickly.
                    currentVertical = Mathf.Lerp(currentVertical, vertical, Time.deltaTime * 5);
                    currentHorizontal = Mathf.Lerp(currentHorizontal, horizontal, Time.deltaTime * 5);

                    anim.SetFloat("Forward", currentVertical);
                    anim.SetFloat("Sideways", currentHorizontal);
                }
                else
                {
                    currentVertical = Mathf.Lerp(currentVertical, vertical, Time.deltaTime * 50);
                    currentHorizontal = Mathf.Lerp(currentHorizontal, horizontal, Time.deltaTime * 50);

                    anim.SetFloat("Forward", currentVertical);
                    anim.SetFloat("Sideways", currentHorizontal);
                }

                RotateWhileAimingOrMoving(angle, directionToMove);
            }
            else
            {
                // jumpOnce is cleared on every step without jump preparation, so each new
                // preparation fires the Jump trigger exactly once.
                FindDirectionToJumpTo();
            }
        }
    }

    /// <summary>
    /// Turns toward the raw input direction on the rig's plane at twice the normal turn speed.
    /// Forward is the sum of absolute inputs, so 0.5 and -0.5 give 1.
    /// </summary>
    private void FindDirectionToJumpTo()
    {
        anim.SetFloat("Sideways", 0, 0.1f, Time.deltaTime);
        anim.SetFloat("Forward", Mathf.Abs(horizontal) + Mathf.Abs(vertical));


        directionPos = transform.position + camHolder.right * horizontal + camHolder.forward * vertical;

        Vector3 dir = directionPos - transform.position;
        dir.y = 0;

        float angle = 0;
        if (dir != Vector3.zero)
        {
            angle = Quaternion.Angle(transform.rotation, Quaternion.LookRotation(dir));
        }

        if (angle != 0 && StateManager.Instance.canMove)
        {
            rigidBody.rotation = Quaternion.Slerp(
                transform.rotation,
                Quaternion.LookRotation(dir),
                2f * turnSpeed * Time.deltaTime);
        }
        if (!State.jumpOnce)
        {
            anim.SetTrigger("Jump");
            State.jumpOnce = true;
        }
    }

    /// <summary>
    /// Beyond 30 degrees off the camera direction, a pivot mode starts: the body turns even without
    /// input, PivotTurn moves toward 1 at 3 per second, and the mode ends within 1 degree. Below 30
    /// degrees, the body turns only while there is input.
    /// </summary>
    private void RotateWhileAimingOrMoving(float angle, Vector3 dir)
    {
        if ( angle > 30)
        {
            rotateToLookCamDirection = true;
        }
        if (rotateToLookCamDirection == false)
        {
            if (horizontal != 0 || vertical != 0)
            {
                if (angle != 0 && State.canMove)
                {
                    rigidBody.rotation = Quaternion.Slerp(
                        transform.rotation,
                        Quaternion.LookRotation(dir),
                       turnSpeed * Time.deltaTime);
                }
            }
        }
        else
        {
            if (State.canMove)
            {
                targetTurnAmount = 1; // for pivot turn anim
                if (angle != 0)
                {
                    rigidBody.rotation = Quaternion.Slerp(
                        transform.rotation,
                        Quaternion.LookRotation(dir),
                       turnSpeed * Time.deltaTime);
                }
                if (angle < 1)
                {
                    rotateToLookCamDirection = false;
                    targetTurnAmount = 0;
                }
            }

        }

        curTurnAmount = Mathf.MoveTowards(
                curTurnAmount,
                targetTurnAmount,
                Time.deltaTime * 3f);
        anim.SetFloat("PivotTurn", curTurnAmount);


    }

    /// <summary>
    /// With no input the capsule uses mfriction; any input resets mass to 1 and switches to
    /// zfriction.
    /// </summary>
    private void HandleFriction()
    {
        if (horizontal == 0 && vertical == 0)
        {
            capCol.material = mfriction;
        }
        else
        {
            rigidBody.mass = 1;
            capCol.material = zfriction;
        }
    }

    private void SetupAnimator()
    {
        anim = GetComponent<Animator>();

        // The first child Animator other than the root lends its avatar to the root and is
        // destroyed, so only the root Animator drives the rig.
        foreach (var childAnim in GetComponentsInChildren<Animator>())
        {
            if (childAnim != anim)
            {
                anim.avatar = childAnim.avatar;
                Destroy(childAnim);
                break;
            }
        }
    }

    void OnCollisionStay(Collision collisionInfo)
    {
        // While not lying down, any contact with a flat slope angle restores default mass and drag
        // and marks the player grounded.
        if (StateManager.Instance.layingdown == false)
        {
            if (GetComponent<SlopeDetector>().SlopeAngle == 0)
        {
            GetComponent<Rigidbody>().mass = 1;
            GetComponent<Rigidbody>().drag = 4;
            OnSurface = true;
            AnimationControl.Instance.anim.SetBool("OnGround", true);
        }
    }
    }

    void OnCollisionExit(Collision collisionInfo)
    {
        if (StateManager.Instance.layingdown == false)
        {
            Debug.DrawRay(RaycastPos.transform.position, -Vector3.up, Color.red);
            RaycastHit rayHit;
            // The player is marked airborne only when a 1.5-unit downward ray from RaycastPos
            // finds nothing on layer, so stepping from one collider onto another keeps OnSurface.
            if (!Physics.Raycast(RaycastPos.transform.position, -Vector3.up, out rayHit, 1.5f, layer))
            {
                GetComponent<Rigidbody>().drag = 0;
                OnSurface = false;
                AnimationControl.Instance.anim.SetBool("OnGround", false);
            }

        }
    }

    void DefaultDrag()
    {
        GetComponent<Rigidbody>().drag = 4;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.GetComponent<HealthItem>())
        {
            SoundEffectsHelper.Instance.HealthPickupSoundEffect();
            // Health lives in the health bar's fill amount, and the item's HealthFill is added to
            // it directly.
            GetComponent<PlayerHealth>().HealthBar.fillAmount += col.GetComponent<HealthItem>().HealthFill;
            if (col.GetComponent<bl_MiniMapItem>())
            {
                col.GetComponent<bl_MiniMapItem>().DestroyItem(true);
            }
            Destroy(col.gameObject);
        }
        if (col.GetComponent<AmmoItem>())
        {
            SoundEffectsHelper.Instance.AmmoPickupSoundEffect();
            if (col.GetComponent<bl_MiniMapItem>())
            {
                col.GetComponent<bl_MiniMapItem>().DestroyItem(true);
            }
            
            // AmmoPickup runs before Destroy, which takes effect at the end of the frame.
            col.GetComponent<AmmoItem>().AmmoPickup();
            Destroy(col.gameObject);
        }
    }
}
