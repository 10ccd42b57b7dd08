using UnityEngine;

/// <summary>
/// Whether the back button leads to level selection; ButtonScript.MainMenu clears it.
/// </summary>
public class BackButtonAccordingToScene : MonoBehaviour
{
    public static bool EnableSelectLevel;
}
