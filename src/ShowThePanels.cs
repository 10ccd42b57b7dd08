using UnityEngine;

/// <summary>
/// Whether the old stage picker goes on to car selection rather than straight into the level.
/// </summary>
public class ShowThePanels : MonoBehaviour
{
    public static bool showPanels;
}
