using UnityEngine;

/// <summary>
/// Ammo pickup; PlayerControl calls AmmoPickup when the player walks into it.
/// </summary>
public class AmmoItem : MonoBehaviour
{
    public void AmmoPickup()
    {
        ButtonController.Instance.AmmoPickup();
    }
}
