using UnityEngine;

/// <summary>
/// Angle of the ground under the player, from a ray straight down: 0 on flat ground.
/// </summary>
public class SlopeDetector : MonoBehaviour
{
    public float SlopeAngle;
    public float rayLength = 1.5f;
    public LayerMask layer = -1;

    public void Tick()
    {
        Detect();
    }

    public void FixedTick()
    {
        Detect();
    }

    void Detect()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position + Vector3.up * 0.5f, Vector3.down, out hit, rayLength, layer))
        {
            SlopeAngle = Vector3.Angle(hit.normal, Vector3.up);
        }
        else
        {
            SlopeAngle = 0;
        }
    }
}
