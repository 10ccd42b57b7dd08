/*
 * Base camera rig that finds the MainCamera and its parent pivot in Awake. Under
 * ExecuteInEditMode, its Update runs only in edit mode, snapping the rig onto the target through
 * Follow and zeroing the camera's local x and y.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Pivot : FollowTarget
{
    protected Transform cam;
    protected Transform pivot;
    protected Vector3 lastTargetPosition;

    protected virtual void Awake()
    {
        cam = GameObject.FindGameObjectWithTag("MainCamera").transform;
        pivot = cam.parent;
    }

    protected override void Start()
    {
        base.Start();
    }

    protected virtual void Update()
    {
        if (!Application.isPlaying)
        {
            if (target != null)
            {
                Follow(999f);
                lastTargetPosition = target.position;
            }

            // Make editor camera align with game camera.

            if (Mathf.Abs(cam.localPosition.x) > 0.5f || Mathf.Abs(cam.localPosition.y) > 0.5f)
                cam.localPosition = Vector3.Scale(cam.localPosition, Vector3.forward);
            cam.localPosition = Vector3.Scale(cam.localPosition, Vector3.forward);
        }
    }

    /// <summary>
    /// Empty here, so a plain Pivot never moves towards its target.
    /// </summary>
    protected override void Follow(float deltaTime)
    {
    }

}
