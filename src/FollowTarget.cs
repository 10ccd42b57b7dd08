using UnityEngine;

/// <summary>
/// Base for objects that chase a target in FixedUpdate. With autoTargetPlayer on, the target is the
/// object tagged "Player".
/// </summary>
public abstract class FollowTarget : MonoBehaviour
{
    [SerializeField] public Transform target;
    [SerializeField] private bool autoTargetPlayer = true;

    protected abstract void Follow(float deltaTime); // move the object towards the target position.

    protected virtual void Start()
    {
        if (autoTargetPlayer)
        {
            FindTargetPlayer();
        }
    }

    private void FixedUpdate()
    {
        if (autoTargetPlayer) 
        {
            // Looks again when the target is missing or inactive; an inactive target is kept until
            // another active player is found.
            if (target == null || !target.gameObject.activeSelf) FindTargetPlayer(); // The target still hasn't been spawned, try finding the target again.
        }

        // Follows only a non-kinematic Rigidbody target; a target without a Rigidbody is never
        // followed. FixedUpdate passes Time.deltaTime, which there holds the fixed step.
        if (target != null && target.GetComponent<Rigidbody>() != null && !target.GetComponent<Rigidbody>().isKinematic) Follow(Time.deltaTime);
    }

    public void FindTargetPlayer()
    {

        if (target == null || !target.gameObject.activeSelf)
        {
            GameObject go = GameObject.FindGameObjectWithTag("Player");
            if (go) {
                SetTarget(go.transform);
            }
        }
    }

    // assign the target dynamically.
    // Note that this can be overriden to do more things when you want to change the target (example: companion switching between player and Ai)
    public virtual void SetTarget(Transform newTransform)
    {
        target = newTransform;
    }

    public Transform Target {
        get { return target; }
    }
}
