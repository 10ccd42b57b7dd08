/*
 * Stores a per-object HealthFill value, defaulting to 0.5, for other scripts to read.
 */
using UnityEngine;

public class HealthItem : MonoBehaviour {

    public float HealthFill = .5f;
}
