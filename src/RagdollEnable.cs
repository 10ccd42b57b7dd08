/*
 * Switches a character from animation to physics. EnableRagdoll detaches the character and
 * disables its Animator and sphere collider, then EnableDeath makes child bodies dynamic and
 * colliders solid, and four seconds later the bodies freeze again.
 */
using UnityEngine;

public class RagdollEnable : MonoBehaviour
{
    Collider[] rigColliders;
    Rigidbody[] rigRigidbodies;
    // Use this for initialization
    void Start()
    {


        // These lists include this object's own components.
        rigColliders = GetComponentsInChildren<Collider>();
        rigRigidbodies = GetComponentsInChildren<Rigidbody>();
    }

    public void EnableRagdoll()
    {
        transform.parent = null;
        transform.GetComponent<Animator>().enabled = false;
        transform.GetComponent<SphereCollider>().enabled = false;
        EnableDeath();
    }

    public void EnableDeath()
    {
        foreach (Rigidbody ridi in rigRigidbodies)
        {
            ridi.isKinematic = false;
        }
        foreach (Collider col in rigColliders)
        {
            col.isTrigger = false;
        }

        Invoke("StopRagdoll", 4);
    }

    void StopRagdoll()
    {
        foreach (Rigidbody ridi in rigRigidbodies)
        {
            ridi.isKinematic = true;
        }
    }
}
