/*
 * Tracks living enemies inside this trigger volume and picks one in front of the parent as the
 * dog's target. Entering objects with a non-zero team and positive health join a static list, and
 * leaving objects are removed. Tick selects DogTarget and shows the attack button. DogAttack hands
 * that target to DogScript in attack mode. Init sets Instance, which DogScript.KillEnemy uses to
 * clear DogTarget and hide the button.
 */
using UnityEngine;
using System.Collections.Generic;

public class DogSigth : MonoBehaviour {

    /// <summary>
    /// Static, so every DogSigth shares the list, and DogScript.KillEnemy also removes entries from
    /// it.
    /// </summary>
    public static List<CharacterStats> trackingTargets = new List<CharacterStats>();

    public static DogSigth Instance;

    public GameObject DogTarget;

    public GameObject DogAttackButton;

    public GameObject Dog;


    public float PlayerSight;

    Vector3 direction;
    public void Init()
    {
        Instance = this;
    }
	public void Tick ()
    {
        // DogTarget is assigned only while it is null, so the first entry inside the cone wins. It
        // keeps that role until a trigger exit or a kill clears it.
        for (int i = 0; i < trackingTargets.Count; i++)
        {
            if (trackingTargets[i] != null)
            {	
					direction=trackingTargets[i].transform.position-transform.position;
                     // The angle is measured from the parent's forward, so a PlayerSight of 45
                     // accepts enemies up to 45 degrees either side.
                     float angle = Vector3.Angle(transform.parent.forward, direction.normalized);
					
                    if (angle < PlayerSight && DogTarget==null)
                    {
						                  
                        DogTarget = trackingTargets[i].gameObject;
                        DogAttackButton.gameObject.SetActive(true);
                        
                    }
                    
        
            }
        }
        if (!DogTarget)
        {
            DogAttackButton.gameObject.SetActive(false);
        }
	}

    /// <summary>
    /// A press without a target does nothing. Otherwise it clears the tutorial's dog step, turns on
    /// slow motion, and sends the dog after DogTarget.
    /// </summary>
    public void DogAttack()
    {
        if (DogTarget)
        {
            if (TutorialHandling.Instance != null)
            {
                if (TutorialHandling.Instance.DogAttackButton)
                {
                    TutorialHandling.Instance.DogAttackButton = false;
                    TutorialHandling.Instance.SlowMotion = true;
                    TutorialHandling.Instance.OnlyOnceTrue();
                }
            }
            SoundEffectsHelper.Instance.GoGoSoundEffect();
            Dog.GetComponent<DogScript>().Target = DogTarget;
            Dog.GetComponent<DogScript>().AttackMode = true;
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<CharacterStats>())
        {
            // Team 0 and dead characters are ignored, and the Contains check prevents duplicate
            // entries.
            if (other.GetComponent<CharacterStats>().team != 0 && other.GetComponent<CharacterStats>().health > 0)
            {
                if (!trackingTargets.Contains(other.GetComponent<CharacterStats>()))
                {
                    trackingTargets.Add(other.GetComponent<CharacterStats>());
                }
            }

        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<CharacterStats>())
        {
            if (trackingTargets.Contains(other.GetComponent<CharacterStats>()))
            {
                // When the current target leaves, the selection is cleared so Tick can choose
                // another.
                if (other.GetComponent<CharacterStats>().gameObject == DogTarget)
                {
                    DogTarget = null;
                    DogAttackButton.gameObject.SetActive(false);
                }
                trackingTargets.Remove(other.GetComponent<CharacterStats>());
            }
        }
    }
}
