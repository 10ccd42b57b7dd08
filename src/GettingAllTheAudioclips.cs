/*
 * At Awake, collects every active AudioSource in the scene. EffectSound then sets each collected
 * source's pitch to the current time scale, so sources created later are not affected.
 */
using UnityEngine;

public class GettingAllTheAudioclips : MonoBehaviour {

    public AudioSource[] audioClips;
    public static GettingAllTheAudioclips Instance;
    void Awake()
    {
        Instance = this;
        audioClips = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
    }
    void Start()
    {
		
    }
	
    public void EffectSound()
    {
        if (audioClips != null)
        {
            for (int i = 0; i < audioClips.Length; i++)
            {
                if (audioClips[i] != null)
                {
                    // For example, a timeScale of 0.5 plays every collected source at half pitch.
                    audioClips[i].pitch = Time.timeScale;
                }
            }
        }
    }	
}
