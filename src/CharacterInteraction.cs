using UnityEngine;

/// <summary>
/// Marks a character that can use an InteractiveObject.
/// </summary>
public class CharacterInteraction : MonoBehaviour
{
}
