/*
 * Keeps a list of the CharacterStats whose colliders are inside this trigger, adding each one once
 * on enter and removing it on exit. Setting createPointOfInterest alerts them all, once, to this
 * position.
 */
using UnityEngine;
using System.Collections.Generic;

public class PointOfInterest : MonoBehaviour {
    public List<CharacterStats> affectedChars = new List<CharacterStats>();
    public bool createPointOfInterest;

    void Update() {
        if (createPointOfInterest) {
            for (int i = 0; i < affectedChars.Count; i++) {
                // Each tracked character receives this object's world position as the place to be
                // alerted to.
                affectedChars[i].ChangeToAlert(transform.position);
            }
            createPointOfInterest = false;
        }
    }

    void OnTriggerEnter(Collider other) {
        if (other.GetComponent<CharacterStats>() && !affectedChars.Contains(other.GetComponent<CharacterStats>())) {
            affectedChars.Add(other.GetComponent<CharacterStats>());
        }
    }

    void OnTriggerExit(Collider other) {
        if (other.GetComponent<CharacterStats>() && affectedChars.Contains(other.GetComponent<CharacterStats>())) {
            affectedChars.Remove(other.GetComponent<CharacterStats>());
        }
    }

}
