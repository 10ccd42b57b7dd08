/*
 * Treats this object's children as the level's enemies and decides when the level is won. Awake
 * publishes the instance, counts the children and shows that count in the EnemyLeft label if one
 * is set. ActiveObjectivePanel shows the kill-all objective tick and its panel, hides the panel
 * two seconds later, and checks the objective markers. If every marker in AllObjectivesCompletes
 * is active, GameOverAndCompleteHandler shows the completion screen after a further two-second
 * delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyCount : MonoBehaviour {

    public int Counter;
    public GameObject ObjectiveKillAllEnemies;
    public static EnemyCount Instance;
    public bool KillAllEnemies;
    public Text EnemyLeft;
    public GameObject[] AllObjectivesCompletes;
    public GameObject CollisionPoint;
    // Use this for initialization
    void Awake()
    {
        Instance = this;
        Counter = 0;
        Counter = transform.childCount;
        if(EnemyLeft)
        {
            EnemyLeft.transform.parent.gameObject.SetActive(true);
            EnemyLeft.text = Counter.ToString();
        }
    }
    public void ActiveObjectivePanel()
    {
        // Child index 1 of the objective object is the one switched on, so that child must exist.
        ObjectiveKillAllEnemies.transform.GetChild(1).gameObject.SetActive(true);
        ObjectiveKillAllEnemies.transform.parent.parent.gameObject.SetActive(true);
        Invoke("DeactiveObjectivePanel", 2f);
        LevelCompleteOrNot();        
    }
    private void DeactiveObjectivePanel()
    {
        ObjectiveKillAllEnemies.transform.parent.parent.gameObject.SetActive(false);
        
    }
    public void LevelCompleteOrNot()
    {
        if(IsObjectivesComplete())
        {           
            Invoke("LevelComplete", 2f);
        }
    }

    bool IsObjectivesComplete()
    {
        for (int i = 0; i < AllObjectivesCompletes.Length; i++)
        {
            // The first inactive marker ends the check and reveals CollisionPoint, if it is set.
            // An empty array counts as complete.
            if(AllObjectivesCompletes[i].gameObject.activeInHierarchy == false)
            {
                if(CollisionPoint)
                {
                    CollisionPoint.gameObject.SetActive(true);
                }
                return false;
            }
        }
        return true;
    }
    void LevelComplete()
    {
        GameOverAndCompleteHandler.Instance.GameCompleteFunc();
    }

}
