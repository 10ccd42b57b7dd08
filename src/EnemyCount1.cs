/*
 * Uses the same level-win logic as EnemyCount, behind its own static Instance. Awake counts this
 * object's children as enemies and shows the count in EnemyLeft if assigned. ActiveObjectivePanel
 * reveals the objective tick and its panel for two seconds, then tests whether all
 * AllObjectivesCompletes markers are active. When they are, it asks GameOverAndCompleteHandler to
 * show the completion screen two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyCount1 : MonoBehaviour {

    public int Counter;
    public GameObject ObjectiveKillAllEnemies;
    public static EnemyCount1 Instance;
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
        // This activates the second child of the objective object, so that child is required.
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
            // The check returns false at the first inactive marker and shows CollisionPoint when
            // assigned. A zero-length array returns true.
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
