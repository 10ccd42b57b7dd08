// Stand-ins for three scene add-ons: the minimap icon (bl_MiniMapItem), the tank follow camera
// (RTCCamera) and a screen bloom filter (CameraFilterPack_Blur_Bloom). No map or image is drawn.
using UnityEngine;

public class bl_MiniMapItem : MonoBehaviour
{
    /// <summary>Removes the icon, that is this component, from its object.</summary>
    public void DestroyItem(bool immediate)
    {
        Destroy(this);
    }
}

public class RTCCamera : MonoBehaviour
{
    public static RTCCamera Instance;
    public Transform tank;
    public bool Destroyed;
    public float distance = 10;
    public float height = 4;

    void Awake()
    {
        Instance = this;
    }

    void LateUpdate()
    {
        if (!tank || Destroyed) return;
        transform.position = tank.position - tank.forward * distance + Vector3.up * height;
        transform.LookAt(tank.position);
    }
}

public class CameraFilterPack_Blur_Bloom : MonoBehaviour { }
