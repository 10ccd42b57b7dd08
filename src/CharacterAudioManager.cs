using UnityEngine;

/// <summary>
/// Plays the footsteps while the player moves; RunSoundFoot turns them off, for example while a
/// bomb is planted.
/// </summary>
public class CharacterAudioManager : MonoBehaviour
{
    public bool RunSoundFoot = true;
    public AudioSource FootSteps;
    PlayerControl playerControl;

    public void Init()
    {
        playerControl = GetComponent<PlayerControl>();
    }

    public void Tick()
    {
        bool moving = RunSoundFoot && (playerControl.horizontal != 0 || playerControl.vertical != 0);
        if (moving && !FootSteps.isPlaying)
        {
            FootSteps.Play();
        }
        else if (!moving && FootSteps.isPlaying)
        {
            FootSteps.Stop();
        }
    }
}
