/*
 * Turns animation and navigation off or on for this object's children, reached through a static
 * Instance.
 */
using UnityEngine;

public class DisableEnemies : MonoBehaviour
{
    public static DisableEnemies Instance;
    void Awake()
    {
        // A zero-delay Invoke defers SetInstance to a later frame, and Instance is assigned only
        // if the object is active in the hierarchy at that point.
        Invoke("SetInstance", 0);
    }
    void SetInstance()
    {
        if (gameObject.activeInHierarchy)
        {
            Instance = this;
        }
    }
    public void DisableEnemiesFunc()
    {
        print("Disabling");
        for (int i = 0; i < transform.childCount; i++)
        {
            // Only children carrying an Animator are disabled, and their NavMeshAgent is switched
            // off together with it.
            if (transform.GetChild(i).GetComponent<Animator>())
            {
                transform.GetChild(i).GetComponent<Animator>().enabled = false;
                transform.GetChild(i).GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
            }
        }
    }
    public void EnableEnemiesFunc()
    {
        print("Enabling");
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetComponent<Animator>().enabled = true;
            transform.GetChild(i).GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
            transform.GetChild(i).GetComponent<bl_MiniMapItem>().enabled = true;
        }
    }
}
