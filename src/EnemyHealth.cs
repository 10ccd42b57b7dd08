using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An enemy vehicle's health, shown as the fill of HealthBar.
/// </summary>
public class EnemyHealth : MonoBehaviour
{
    public Image HealthBar;
}
