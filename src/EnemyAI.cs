using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Soldier behaviour. The enemy acts only while the player is within ActiveRange: alerted, it walks
/// to the position it heard; with a target it chases it and lets its AttackBehavior shoot while the
/// target is in sight.
/// </summary>
public class EnemyAI : MonoBehaviour
{
    public enum AIstates { patrol, alert, chase, hasTarget }

    public static float ActiveRange = 80;
    public CharacterStats target;
    public CharacterStats charStats;
    public AIstates aiStates;
    public float sightDistance = 40;

    NavMeshAgent agent;
    Animator anim;
    AI.AttackBehavior attackBehavior;
    bool dead;

    void Start()
    {
        charStats = GetComponent<CharacterStats>();
        agent = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
        attackBehavior = GetComponent<AI.AttackBehavior>();
        AI.weaponmanager weapons = GetComponentInChildren<AI.weaponmanager>();
        if (weapons)
        {
            weapons.Init();
        }
    }

    void Update()
    {
        if (charStats.health <= 0)
        {
            if (!dead)
            {
                dead = true;
                anim.SetBool("Dead", true);
                agent.enabled = false;
            }
            return;
        }
        if (PlayerControl.Instance == null || Vector3.Distance(transform.position, PlayerControl.Instance.transform.position) > ActiveRange)
        {
            return;
        }
        // While the dog bites, the enemy stands still.
        if (charStats.DogAttacking || !agent.enabled)
        {
            return;
        }

        if (aiStates == AIstates.alert && target == null)
        {
            agent.SetDestination(charStats.lookPosition);
        }
        else if (target != null && (aiStates == AIstates.chase || aiStates == AIstates.hasTarget || aiStates == AIstates.alert))
        {
            agent.SetDestination(target.transform.position);
            if (TargetInSight())
            {
                aiStates = AIstates.hasTarget;
                attackBehavior.Attack(target);
            }
        }
        anim.SetFloat("Forward", agent.velocity.magnitude);
    }

    bool TargetInSight()
    {
        Vector3 eyes = transform.position + Vector3.up * 1.5f;
        RaycastHit hit;
        if (Physics.Raycast(eyes, target.transform.position + Vector3.up - eyes, out hit, sightDistance))
        {
            return hit.transform.GetComponentInParent<CharacterStats>() == target;
        }
        return false;
    }

    public void AI_State_Chase()
    {
        aiStates = AIstates.chase;
    }

    public void AI_State_HasTarget()
    {
        aiStates = AIstates.hasTarget;
    }

    /// <summary>
    /// Switches to the state whose method is named, for example "AI_State_Chase", after the delay.
    /// </summary>
    public void ChangeAIBehaviour(string behaviour, float delay)
    {
        Invoke(behaviour, delay);
    }
}
