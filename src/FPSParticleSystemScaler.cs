/*
 * Keeps a particle scale setting and copies its starting value into oldScale; runs in the editor
 * as well as in play.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FPSParticleSystemScaler : MonoBehaviour
{
    public float particlesScale = 1f;

    private float oldScale;

    // Use this for initialization
    private void Start()
	{
        this.oldScale = this.particlesScale;
	}
	
	private void Update()
	{
	}
}
