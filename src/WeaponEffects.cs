using UnityEngine;

/// <summary>
/// Shared weapon effects; ExplosionEffect places a copy of the explosion prefab.
/// </summary>
public class WeaponEffects : MonoBehaviour
{
    public static WeaponEffects Instance;
    public GameObject Explosion;
    public float explosionLifetime = 5;

    void Awake()
    {
        // The tank levels have no OptimizeCode to call Init, yet their shells (RocketLauncher)
        // blast through Instance.
        Instance = this;
    }

    public void Init()
    {
        Instance = this;
    }

    public void ExplosionEffect(Vector3 position)
    {
        Destroy(Instantiate(Explosion, position, Quaternion.identity), explosionLifetime);
    }
}
