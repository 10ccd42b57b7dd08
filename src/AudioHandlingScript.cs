using UnityEngine;

/// <summary>
/// A tank's sounds, one source each. The engine and brake sounds are asked for every frame, so they
/// start only when not already playing.
/// </summary>
public class AudioHandlingScript : MonoBehaviour
{
    public AudioSource Turret;
    public AudioSource Shoot;
    public AudioSource Brake;
    public AudioSource IdleEngine;
    public AudioSource RunningEngine;

    public void ShootSound()
    {
        Shoot.Play();
    }

    public void BrakeSound()
    {
        Keep(Brake);
    }

    public void StopBrakeSound()
    {
        Brake.Stop();
    }

    public void IdleEngineSound()
    {
        Keep(IdleEngine);
    }

    public void StopIdleEngineSound()
    {
        IdleEngine.Stop();
    }

    public void RunningEngineSound()
    {
        Keep(RunningEngine);
    }

    public void StopRunningEngineSound()
    {
        RunningEngine.Stop();
    }

    void Keep(AudioSource source)
    {
        if (!source.isPlaying)
        {
            source.Play();
        }
    }
}
