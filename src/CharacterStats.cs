using UnityEngine;

/// <summary>
/// Health, team and alert state of a character. Team 0 is the player's side. PlayerStart calls
/// Init once and Tick every frame.
/// </summary>
public class CharacterStats : MonoBehaviour
{
    public float health = 100;
    public int team;
    public bool alert;
    public float alertLevel;
    public bool MainObjective;
    public bool DogAttacking;
    public Vector3 lookPosition;
    public POI_Base enableOnDeath;
    public POI_Base enableOnUnconsious;
    bool deathHandled;

    public void Init()
    {
        deathHandled = false;
        lookPosition = transform.position + transform.forward;
    }

    public void Tick()
    {
        // The dead-body point of interest is switched on once, on the first tick without health.
        if (health <= 0 && !deathHandled)
        {
            deathHandled = true;
            if (enableOnDeath)
            {
                enableOnDeath.enabled = true;
            }
        }
    }

    public void ChangeToAlert(Vector3 position)
    {
        alert = true;
        lookPosition = position;
        EnemyAI ai = GetComponent<EnemyAI>();
        if (ai)
        {
            ai.aiStates = EnemyAI.AIstates.alert;
        }
    }
}
