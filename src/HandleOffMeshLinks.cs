/*
 * Sets the Animator bool onAir to true whenever the NavMeshAgent is traversing an off-mesh link.
 */
using UnityEngine;
using UnityEngine.AI;

public class HandleOffMeshLinks : MonoBehaviour {
	NavMeshAgent agent;
	Animator anim;

	void Start () {
		agent = GetComponent<NavMeshAgent> ();
		anim = GetComponent<Animator> ();
	}
	
	void Update () {
		if (agent.isOnOffMeshLink) {
			anim.SetBool("onAir", true);
		}
	}
}
