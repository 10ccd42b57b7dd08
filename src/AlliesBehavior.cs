using UnityEngine;

/// <summary>
/// Passes a target on to the enemies (layer 15) around this one that have none yet, as
/// Turret.AlertEveryoneInsideRange does for turrets.
/// </summary>
public class AlliesBehavior : MonoBehaviour
{
    public void AlertEveryoneInsideRange(float range)
    {
        AlertTowards(range, GetComponent<EnemyAI>().target);
    }

    public void AlertEveryoneInsideRangeTowardsPlayer(float range, CharacterStats player)
    {
        AlertTowards(range, player);
    }

    void AlertTowards(float range, CharacterStats target)
    {
        Collider[] allies = Physics.OverlapSphere(transform.position, range, 1 << 15);
        for (int i = 0; i < allies.Length; i++)
        {
            EnemyAI ai = allies[i].transform.GetComponent<EnemyAI>();
            if (ai && ai.target == null)
            {
                ai.AI_State_HasTarget();
                ai.target = target;
                ai.charStats.alertLevel = 100;
            }
        }
    }
}
