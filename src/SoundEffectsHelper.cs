/*
 * Plays game sound effects through one shared instance. Each public method passes one assigned
 * clip, or a randomly picked one, to MakeSound, which plays it on audioSource and may also play a
 * second copy at this object's position. Instance is set in Awake, so callers can use it only
 * after Awake has run. The clip fields and audioSource are expected to be assigned in the
 * Inspector.
 */
using System;
using UnityEngine;

public class SoundEffectsHelper : MonoBehaviour
{
    /// <summary>
    /// Every Awake overwrites this, so if a scene has more than one helper, the last one to wake is
    /// the one callers reach.
    /// </summary>
    public static SoundEffectsHelper Instance;

    public AudioClip Alright;
    public AudioClip AsYouWish;
    public AudioClip YesSir;
    public AudioClip Affirmative;

    public AudioClip Attack;

    public AudioClip EnemySpotted;

    public AudioClip ArrowRelease;

    public AudioClip Dead;

    public AudioClip Victory;
    public AudioClip GameOver;
    public AudioClip No;
    public AudioClip ClickSound;
    public AudioClip ActionSound;
    public AudioClip EnemySound_What;
    public AudioClip ButtonClick;
    public AudioClip RPGBlast;
    public AudioClip CarIn;
    public AudioClip CarOut;
    public AudioClip HeadShoot;
    public AudioClip Excelent;
    public AudioClip Nice;
    public AudioClip PlayerDieSound;
    public AudioClip HealthPickupSound;
    public AudioClip AmmoPickupSound;
    public AudioClip GoGoSound;
    public AudioClip DogBarkSound;
    public AudioClip EnemyDogBiteSound;
    public AudioClip Destroy1;
    public AudioClip Destroy2;
    public AudioSource audioSource;
    /// <summary>
    /// Static and read only in MakeSound, where it sets the volume of the positional copy; the
    /// audioSource one-shot always plays at 1.
    /// </summary>
    private static float Volume = 1.0f;

    private void Awake()
    {
        Instance = this;
    }

    public void Destroy1Effect()
    {
        MakeSound(Destroy1);
    }

    public void Destroy2Effect()
    {
        MakeSound(Destroy2);
    }

    public void DogBarkSoundEffect()
    {
        MakeSound(DogBarkSound);
    }

    public void EnemyDogBiteSoundEffect()
    {
        MakeSound(EnemyDogBiteSound);
    }

    public void GoGoSoundEffect()
    {
        MakeSound(GoGoSound);
    }

    public void HealthPickupSoundEffect()
    {
        MakeSound(HealthPickupSound);
    }

    public void AmmoPickupSoundEffect()
    {
        MakeSound(AmmoPickupSound);
    }

    public void HeadShootEffect()
    {
        MakeSound(HeadShoot);
    }
    public void ExcelentEffect()
    {
        MakeSound(Excelent);
    }

    public void NiceEffect()
    {
        MakeSound(Nice);
    }
    public void CarInEffect()
    {
        MakeSound(CarIn);
    }
    public void CarOutEffect()
    {
        MakeSound(CarOut);
    }

    public void RPGBlastEffect()
    {
        MakeSound(RPGBlast);
    }

    public void ButtonClickSoundEffect()
    {
        MakeSound(ButtonClick);
    }
    public void PlayerMovementSounds()
    {
        // Random.Range with int arguments excludes the upper bound, so index is 0 to 3 and each of
        // the four acknowledgement clips has a one-in-four chance.
        int index = UnityEngine.Random.Range(0, 4);
        if (index == 0)
        {
            MakeSound(Alright);
        }
        else if (index == 1)
        {
            MakeSound(AsYouWish);
        }
        else if (index == 2)
        {
            MakeSound(YesSir);
        }
        else
        {
            MakeSound(Affirmative);
        }
    }

    public void PlayerAttackSounds()
    {
        // index is 0, 1 or 2, and only 0 picks Attack, so Attack plays about one time in three and
        // EnemySpotted about two times in three.
        int index = UnityEngine.Random.Range(0, 3);
        if (index == 0)
        {
            MakeSound(Attack);
        }
        else
        {
            MakeSound(EnemySpotted);
        }
        
    }

    public void DeadSound()
    {
        MakeSound(Dead);
    }

    public void ArrowReleaseSound()
    {
        MakeSound(ArrowRelease);
    }

    public void VictorySound()
    {
        MakeSound(Victory);
    }

    public void GameOverSound()
    {
        MakeSound(GameOver);
    }

    public void NoSound()
    {
        MakeSound(No);
    }

    public void ClickSoundEffect()
    {
        MakeSound(ClickSound);
    }

    public void ActionSoundEffect()
    {
        MakeSound(ActionSound);
    }

    public void EnemySound_WhatEffect()
    {
        MakeSound(EnemySound_What);
    }

    public void PlayerDieSoundEffect()
    {
        MakeSound(PlayerDieSound);
    }


    /// <summary>
    /// Play a sound
    /// </summary>
    private void MakeSound(AudioClip originalClip)
    {
        // Always plays once on audioSource at full volume. When the saved Music setting is 1, a
        // second copy is also spawned at this object's position with the static Volume.
        // PlayerPrefs.GetInt returns 0 for a missing key, so by default only the first play
        // happens.
        audioSource.PlayOneShot(originalClip, 1.0f);
        if (PlayerPrefs.GetInt("Music") == 1)
        {
            AudioSource.PlayClipAtPoint(originalClip, transform.position, Volume);
        }
    }
}
