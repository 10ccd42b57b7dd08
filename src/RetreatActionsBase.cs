/*
 * Serializable retreat point: its position, in-use and visited flags, and the EnemyAI
 * reinforcements tied to it.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RetreatActionsBase {
	public bool inUse;
	public bool visited;
	public Transform retreatPosition;
	public List<EnemyAI> reinforcements = new List<EnemyAI>();
}
