using UnityEngine;

/// <summary>
/// The point a car's camera orbits, referred to by the driver's seat.
/// </summary>
public class CameraOrbitCenterInfo : MonoBehaviour
{
}
