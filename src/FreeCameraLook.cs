/*
 * Third-person camera rig that follows its target with a position lerp, yawing its own transform
 * and pitching the pivot beneath it from mouse or touch input. While PlayerAutoTargetSight holds a
 * target, free look pauses and the rig eases its yaw towards that target until FalseOnlyOnce stops
 * it. When the target clears, free look resumes from the yaw reached.
 */
using UnityEngine;


public class FreeCameraLook : Pivot
{
    [SerializeField] private bool lockCursor;
    [SerializeField] private float moveSpeed = 5f;
    [SerializeField] private float turnSpeed = 1.5f;
    [SerializeField] private float turnsmoothing = 0.1f;
    /// <summary>
    /// Tilt is clamped to the range from minus tiltMin to tiltMax, so the defaults allow pitch from
    /// -45 to 75 degrees.
    /// </summary>
    [SerializeField] private float tiltMax = 75;
    [SerializeField] private float tiltMin = 45;

    private float lookAngle;
    private float tiltAngle;
    private const float LookDistance = 100f;
    private float smoothX;
    private float smoothY;
    private float smoothXvelocity;
    private float smoothYvelocity;
    public  Vector3 CamPos;
    public GameObject CamObj;
    public static FreeCameraLook Instance;
    public bool OnlyOnce=true;
    bool OnlyOnce2 = true;


    /// <summary>
    /// Replaces the MainCamera found by Pivot.Awake with CamObj, adds CamPos.x to its local x and
    /// sets its local y to 0. Its parent then becomes the pivot that receives pitch.
    /// </summary>
    protected override void Awake()
    {
        Instance = this;
        base.Awake();
      
        Cursor.lockState = CursorLockMode.Locked;
        cam = CamObj.transform;
        CamPos.y = 0;
        cam.transform.localPosition = new Vector3(cam.transform.localPosition.x + CamPos.x, cam.transform.localPosition.y, cam.transform.localPosition.z);
        cam.transform.localPosition = new Vector3(cam.transform.localPosition.x, 0f, cam.transform.localPosition.z);
        pivot = cam.parent;
    }
    protected override void Update()
    {
        // Both flags are rebuilt on every free-look frame, so the next target lock eases in again.
        // Pivot.Update acts only in edit mode, so neither base call does anything at play time.
        if (PlayerAutoTargetSight.Instance.AutoTargetObj == null)
        {
            
            base.Update();
            OnlyOnce2 = true;
            OnlyOnce = true;

            base.Update();
            if (Application.isPlaying) HandleRotationMovement();
            if (lockCursor && Input.GetMouseButtonUp(0))
                Cursor.lockState = CursorLockMode.Locked;
        }
        else if(OnlyOnce2)
        {
            
            // The camera eases toward the target, and lookAngle keeps its yaw so free look goes on
            // from there. FalseOnlyOnce stops the swing until the lock clears.
            Vector3 relative = PlayerAutoTargetSight.Instance.AutoTargetObj.transform.position - transform.position;
            Quaternion lookAtRotation = Quaternion.LookRotation(relative);

            Vector3 finalRotation= Quaternion.Lerp(transform.rotation, lookAtRotation, Time.deltaTime * turnSpeed).eulerAngles;
            transform.rotation = Quaternion.Euler(0, finalRotation.y, 0);
            lookAngle = finalRotation.y;
            if(OnlyOnce)
            {
                OnlyOnce = false;
            }
        }
    }
    public void FalseOnlyOnce()
    {
        OnlyOnce2 = false;
    }
    /// <summary>
    /// Returns +1 when targetDir lies to the right of fwd about world up, and -1 when it lies to
    /// the left. For example, fwd (0,0,1) and targetDir (1,0,0) give cross (0,1,0), so +1. Straight
    /// ahead gives 0, which Mathf.Sign turns into +1.
    /// </summary>
    float AngleDir(Vector3 fwd, Vector3 targetDir)
    {
        Vector3 perp = Vector3.Cross(fwd, targetDir);
        float dir = Vector3.Dot(perp, Vector3.up);
        return Mathf.Sign(dir);
    }    
    void OnDisable()
    {
        Cursor.lockState = CursorLockMode.None;
    }
    /// <summary>
    /// Called from FollowTarget's FixedUpdate. With moveSpeed 5 and a 0.02 s step, each call closes
    /// a tenth of the gap. The edit-mode call with 999 snaps straight onto the target, because Lerp
    /// clamps its factor to 1.
    /// </summary>
    protected override void Follow(float deltaTime)
    {
        transform.position = Vector3.Lerp(transform.position, target.position, deltaTime * moveSpeed);
    }
    private void HandleRotationMovement()
    {
        float x, y;
        // On mobile, both time-scale branches read the same ControlFreak2 axes scaled by the Aim
        // preference. Any drag advances the finger-drag tutorial step, and the next step also
        // needs joystick input.
        if (InputHandler.Instance != null && InputHandler.Instance.Mobile)
        {
            if (Time.timeScale != 1)
            {
                x = ControlFreak2.CF2Input.GetAxis("Mouse X") * PlayerPrefs.GetFloat("Aim");
                y= ControlFreak2.CF2Input.GetAxis("Mouse Y") * PlayerPrefs.GetFloat("Aim");

            }
            else
            {
                x = ControlFreak2.CF2Input.GetAxis("Mouse X") * PlayerPrefs.GetFloat("Aim");
                y = ControlFreak2.CF2Input.GetAxis("Mouse Y") * PlayerPrefs.GetFloat("Aim");

            }
         
            if (TutorialHandling.Instance != null && TutorialHandling.Instance.DragTheFinger == true)
            {
                if (x != 0 || y != 0)
                {
                    TutorialHandling.Instance.DragTheFinger = false;
                    TutorialHandling.Instance.MoveTheJoystickAndDragTheFinger = true;
                    TutorialHandling.Instance.OnlyOnceTrue();
                }
            }
            else if (TutorialHandling.Instance != null && TutorialHandling.Instance.MoveTheJoystickAndDragTheFinger == true)
            {
                if (x != 0 || y != 0)
                {
                    if (PlayerControl.Instance.horizontal != 0 || PlayerControl.Instance.vertical != 0)
                    {
                        TutorialHandling.Instance.MoveTheJoystickAndDragTheFinger = false;
                        TutorialHandling.Instance.ShootTheTarget = true;
                        TutorialHandling.Instance.OnlyOnceTrue();
                    }
                }
            }


 


        }
        else
        {
                x = Input.GetAxis("Mouse X");
                y = Input.GetAxis("Mouse Y");

        }
        // SmoothDamp eases the raw input over about turnsmoothing seconds, and a value of 0 or
        // less uses the input directly. Yaw accumulates without limit on this transform, while
        // pitch is clamped and applied to the pivot.
        if (turnsmoothing > 0)
        {
                smoothX = Mathf.SmoothDamp(smoothX, x, ref smoothXvelocity, turnsmoothing);
                smoothY = Mathf.SmoothDamp(smoothY, y, ref smoothYvelocity, turnsmoothing);

        }
        else
        {
                smoothX = x;
                smoothY = y;

        }
        lookAngle += smoothX * turnSpeed;
        transform.rotation = Quaternion.Euler(0f, lookAngle, 0f);

        tiltAngle -= smoothY * turnSpeed;
        tiltAngle = Mathf.Clamp(tiltAngle, -tiltMin, tiltMax);
        pivot.localRotation = Quaternion.Euler(tiltAngle, 0f, 0f);
       
    }
    public void DisableCam()
    {
    

    }
}
