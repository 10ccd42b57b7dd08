/*
 * Initialises the CharacterStats on this object at Start, then calls its Tick every frame.
 */
using UnityEngine;

public class PlayerStart : MonoBehaviour {
	CharacterStats cStats;

	void Start () {
		cStats = GetComponent<CharacterStats>();
		cStats.Init();
	}
	
	void Update () {
		cStats.Tick ();
	}
}
