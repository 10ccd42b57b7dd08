using UnityEngine;

/// <summary>
/// A drivable car that a driver's seat refers to.
/// </summary>
public class CarPhysics : MonoBehaviour
{
}
