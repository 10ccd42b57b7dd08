/*
 * Plays the slow-motion intro, starts the middle sound when the intro clip ends, and on SlowEnd
 * cancels or stops that sound and plays the outro.
 */
using UnityEngine;

public class SlowMotionSoundEffect : MonoBehaviour 
{
	public GameObject  In,Between,Out;
	public static SlowMotionSoundEffect Instance;
	void Start()
	{
		Instance = this;
	}

	public void SlowStart() 
	{
		In.GetComponent<AudioSource>().Play();
		Invoke("BetweenSound", In.GetComponent<AudioSource>().clip.length);
	}

	public void BetweenSound()
	{
		Between.GetComponent<AudioSource>().Play();
	}

	public void SlowEnd()
	{
		CancelInvoke("BetweenSound");
		Between.GetComponent<AudioSource>().Stop();
		Out.GetComponent<AudioSource>().Play();
	}
}
