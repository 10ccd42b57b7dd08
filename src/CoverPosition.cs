/*
 * Holds cover spots for the front and back sides. On Start every back-side spot gets backPos set,
 * while each CoverBase also tracks whether it is occupied.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoverPosition : MonoBehaviour {
	[Header("FrontSide")]
	public List<CoverBase> FrontPositions = new List<CoverBase>();
	[Header("BackSide")]
	public List<CoverBase> BackPositions = new List<CoverBase>();

	// Use this for initialization
	void Start () {
		for(int i = 0; i < BackPositions.Count; i++){
			BackPositions[i].backPos = true;
		}
	}
}

[System.Serializable]
public class CoverBase{
	public bool occupied;
	public Transform positionObject;
	public bool backPos;
}
