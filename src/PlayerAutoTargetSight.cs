/*
 * Keeps a list of opposing-team characters inside this object's trigger and picks one of them as
 * the auto-aim target. A target must lie within an angle of the parent's facing and be reachable
 * by a ray from the camera. OnTriggerEnter and OnTriggerExit add and remove candidates, Update
 * chooses the target and re-checks it each frame, and sightRaycasts both tests line of sight and
 * records the last seen position. While a target is held, the target cursor is parented to it and
 * the normal cursor is hidden; OutOfSight and DisableAutoTarget undo that and remove the target
 * from the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PlayerAutoTargetSight : MonoBehaviour
{


    /// <summary>
    /// Candidates on the same team as this character are never added; this character's lookPosition
    /// is also written by sightRaycasts.
    /// </summary>
    public CharacterStats charStats;
    [HideInInspector]
    public List<CharacterStats> trackingTargets = new List<CharacterStats>();
    /// <summary>
    /// target is the candidate being tested, while AutoTargetObj is set only after a ray confirms
    /// it; both are cleared together.
    /// </summary>
    public GameObject target;
    public GameObject AutoTargetObj;
    public Vector3 lastKnownPosition;
    /// <summary>
    /// Degrees between the parent's forward and the direction to a candidate; at 100, candidates
    /// slightly behind the side still pass.
    /// </summary>
    public float viewAngleLimit = 100;
    public float sightDistance = 20;
    /// <summary>
    /// Used as the sight raycast's layer mask, so the ray can only hit colliders on these layers.
    /// </summary>
    public LayerMask excludeLayers;
    public GameObject TargetCursor;
    public GameObject CursorObj;


    public static PlayerAutoTargetSight Instance;

    Vector3 raycastStartOffset = new Vector3(0, 1.6f, 0);

    void Start()
    {
        Instance = this;
        // The object deactivates itself right after registering, so Update and the trigger
        // callbacks run only once other code activates it again.
        transform.gameObject.SetActive(false);
    }

    public void Update()
    {
        if (target == null)
        {
            // SortingList moves the nearest entry to the front; the others are not ordered.
            SortingList();
            // The first candidate inside the view angle whose ray succeeds is taken. A candidate
            // that passes the angle but fails the ray leaves target set, and the block below
            // clears it again.
            for (int i = 0; i < trackingTargets.Count; i++)
            {
                Vector3 dirToTarget = trackingTargets[i].transform.position - transform.position;
                float angle = Vector3.Angle(transform.parent.forward, dirToTarget.normalized);
                if (angle < viewAngleLimit)
                {
                    target = trackingTargets[i].gameObject;
                    if (sightRaycasts())
                    {
                        AutoTargetObj = target;
                        break;
                    }
                }
            }
        }

        // Line of sight is re-tested every frame, so a hidden target is released at once but stays
        // in trackingTargets and can be chosen again.
        if (target)
        {
            if (sightRaycasts() == true)
            {
                CursorObj.gameObject.SetActive(false);
                AutoTargetObj = target;
                TargetCursor.gameObject.SetActive(true);
                // The cursor sits one unit above the target's origin and is parented so it moves
                // with the target; its rotation copies the camera.
                TargetCursor.transform.position = AutoTargetObj.transform.position + Vector3.up;
                TargetCursor.transform.parent = AutoTargetObj.transform;
                TargetCursor.transform.rotation = FreeCameraLook.Instance.transform.rotation;
            }

            else
            {
                target = null;

                AutoTargetObj = null;
            }
        }

        if (AutoTargetObj)
        {

            Vector3 fwd = FreeCameraLook.Instance.transform.TransformDirection(Vector3.forward);
            Vector3 toOther = AutoTargetObj.transform.position - FreeCameraLook.Instance.transform.position;

            // A negative dot product means the target is behind the camera, e.g. forward (0,0,1)
            // and offset (0,0,-3) give -3; the target is then removed from the list, not only
            // released.
            if (Vector3.Dot(fwd, toOther) < 0)
            {
                OutOfSight();
            }
        }

    }

    /// <summary>
    /// One pass that swaps each nearer entry to the front. With distances 5, 3, 2 the list becomes
    /// 2, 5, 3.
    /// </summary>
    public void SortingList()
    {
        if (trackingTargets.Count > 0)
        {
            // Distances are measured from the player, not from this object.
            float closestDistance = Vector3.Distance(trackingTargets[0].transform.position, PlayerControl.Instance.transform.position);

            for (int i = 1; i < trackingTargets.Count; i++)
            {

                float distance = Vector3.Distance(trackingTargets[i].transform.position, PlayerControl.Instance.transform.position);

                if (closestDistance > distance)
                {
                    closestDistance = distance;
                    CharacterStats previousClosest = trackingTargets[0];
                    trackingTargets[0] = trackingTargets[i];
                    trackingTargets[i] = previousClosest;
                }
            }
        }
    }

    /// <summary>
    /// Drops the target from the candidate list so it cannot be picked again until it re-enters the
    /// trigger, and restores the default cursor.
    /// </summary>
    public void OutOfSight()
    {
        if (target != null)
        {
            trackingTargets.Remove(target.GetComponent<CharacterStats>());
            CursorObj.gameObject.SetActive(true);
            TargetCursor.transform.parent = null;
            TargetCursor.gameObject.SetActive(false);
            target = null;

            AutoTargetObj = null;
        }
    }

    /// <summary>
    /// Turns the camera to face the target before releasing it, moves a target at zero health or
    /// below to layer 0, and removes it from the list.
    /// </summary>
    public void DisableAutoTarget()
    {
        if (AutoTargetObj)
        {

            FreeCameraLook.Instance.DisableCam();
         
            FreeCameraLook.Instance.transform.LookAt(AutoTargetObj.transform.position);
         
            
            TargetCursor.transform.parent = null;

           

            if (AutoTargetObj.GetComponent<CharacterStats>().health <=  0)
            {
                AutoTargetObj.transform.gameObject.layer = 0;
            }

            CursorObj.gameObject.SetActive(true);
            TargetCursor.gameObject.SetActive(false);


            target = null;
            if (AutoTargetObj.GetComponent<CharacterStats>())
           {
            CharacterStats dude = AutoTargetObj.GetComponent<CharacterStats>();
          
                if (trackingTargets.Contains(dude))
                {
                    trackingTargets.Remove(dude);
                }
            }
            AutoTargetObj = null;
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<CharacterStats>())
        {
            CharacterStats dude = other.GetComponent<CharacterStats>();

            if (dude.team != charStats.team)
            {
                // Duplicates are ignored; after an add, the nearest candidate is moved to the
                // front.
                if (trackingTargets != null && !trackingTargets.Contains(dude))
                {
                    trackingTargets.Add(dude);


                    SortingList();

                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<CharacterStats>())
        {
            CharacterStats dude = other.GetComponent<CharacterStats>();

            if (trackingTargets != null && trackingTargets.Contains(dude))
            {
                trackingTargets.Remove(dude);
            }
        }
    }

    /// <summary>
    /// Returns true only when the first hit on the mask layers has the same CharacterStats as
    /// target. With no target, the ray aims at lastKnownPosition and the result is always false.
    /// </summary>
    public bool sightRaycasts()
    {
        bool rayOn = false;

        RaycastHit hit;

        Vector3 destinedPosition;

        destinedPosition = lastKnownPosition;

        // This uses lastKnownPosition from before the current check, so the look position trails
        // by one successful ray.
        charStats.lookPosition = destinedPosition + Vector3.up;

        if (target)
        {
            destinedPosition = target.transform.position;
        }

        Vector3 sightPoint = FreeCameraLook.Instance.transform.position;
        Vector3 direction = destinedPosition - sightPoint;

        // Adding Vector3.up tilts the ray upward. For a target 10 units ahead at the camera's
        // height, the direction (0,0,10) becomes (0,1,10). The ray has no length limit.
        if (Physics.Raycast(sightPoint, direction + Vector3.up,out hit, Mathf.Infinity, excludeLayers))
        {
            if (hit.transform.GetComponent<CharacterStats>())
            {
                if (target)
                {
                    if (hit.transform.GetComponent<CharacterStats>() == target.GetComponent<CharacterStats>())
                    {
                        Debug.DrawRay(sightPoint, direction + Vector3.up, Color.yellow, 3f);

                        rayOn = true;
                    }
                }
            }
        }

        if (rayOn)
        { lastKnownPosition = target.transform.position; }
       
        return rayOn;

    }
}
