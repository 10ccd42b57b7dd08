using UnityEngine;

/// <summary>
/// Shows the wreck and fire in place of a tank or gun, as ModelDestroy does for models.
/// </summary>
public class DestroyTank : MonoBehaviour
{
    public GameObject DestroyBody;
    public GameObject Fire;

    public void DestroyedTank()
    {
        // Detached so that destroying the tank leaves the wreck in place.
        DestroyBody.transform.parent = null;
        DestroyBody.SetActive(true);
        if (Fire)
        {
            Fire.transform.parent = null;
            Fire.SetActive(true);
        }
        // Removed at the end of the frame: the callers still reach its children (the gun's
        // turret, a gunner's ragdoll) right after this call.
        Destroy(gameObject);
    }
}
