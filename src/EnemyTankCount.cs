/*
 * Counts the enemy tanks under this object and shows "remaining / total". Once UpdateTankCount
 * sees the remaining static count at zero or below, it completes the game after 3 seconds.
 */
using UnityEngine.UI;
using UnityEngine;

public class EnemyTankCount:MonoBehaviour
{
    public static int TankCount;
    public GameObject TextObj;
    private int HowManyTank;
    public static EnemyTankCount Instance;
    void Start()
    {
        Instance = this;
        if (transform.gameObject.activeInHierarchy)
        {
            TankCount = 0;
            // The total is the number of direct children, counted once at start.
            TankCount = transform.childCount;
            HowManyTank = TankCount;
            TextObj.GetComponent<Text>().text = " " + TankCount.ToString() + " / " +HowManyTank.ToString();
        }

    }
    public void UpdateTankCount()
    {
        TextObj.GetComponent<Text>().text = " "+ TankCount.ToString() + " / " + HowManyTank.ToString(); 
        if (TankCount <= 0)
        {
            // GameComplete flags the camera as destroyed and then calls the game-complete handler.
            Invoke("GameComplete", 3);
        }
    }
    public void AllTankDestroyed()
    {
        GameOverAndCompleteHandler.Instance.GameCompleteFunc();

    }
    void GameComplete()
    {
        RTCCamera.Instance.Destroyed = true;
        GameOverAndCompleteHandler.Instance.GameCompleteFunc();

    }
    
}
