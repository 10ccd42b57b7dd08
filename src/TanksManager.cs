/*
 * Chooses the player tank in Awake. It activates one of four tank objects, deactivates the others,
 * records it in PlayerTank, parents EnemyTarget to it and gives it to the camera's RTCCamera.
 * Instance exposes the most recently awakened manager.
 */
using UnityEngine;

public class TanksManager : MonoBehaviour
{
    public GameObject RussianTank;
    public GameObject RussianTank2;
    public GameObject AmericanTank;
    public GameObject AmericanTank2;
    public GameObject EnemyTarget;
    public GameObject CameraObj;


    [HideInInspector]
    public GameObject PlayerTank;
    public static TanksManager Instance;
    private void Awake()
    {
        Instance = this;
        // The choice is written as 1 just before it is read, so the RussianTank branch is taken.
        PlayerPrefs.SetInt("Tank", 1);
        if (PlayerPrefs.GetInt("Tank")==1)
        {
            RussianTank_Active();
		}
		else if (PlayerPrefs.GetInt("Tank")==2)
		{
			RussianTank2_Active();
		}
		else if (PlayerPrefs.GetInt("Tank") == 3)
        {
            AmericanTank_Active();
         }
         else if (PlayerPrefs.GetInt("Tank") == 4)
         {
             AmericanTank2_Active();
         }

    }

    void RussianTank_Active()
    {

        RussianTank.gameObject.SetActive(true);
        RussianTank2.gameObject.SetActive(false);
        AmericanTank.gameObject.SetActive(false);
        AmericanTank2.gameObject.SetActive(false);


        PlayerTank = RussianTank;
        EnemyTarget.transform.parent = RussianTank.transform;
        // EnemyTarget sits 1.44 above the origin for both Russian tanks and 0.3 for AmericanTank.
        // AmericanTank2_Active sets no local position, so the target keeps the world position it
        // had when reparented.
        EnemyTarget.transform.localPosition = new Vector3(0, 1.44f, 0);
        // The world rotation is set, not the local one, so the tank's heading does not turn the
        // target.
        EnemyTarget.transform.rotation = Quaternion.identity;
        CameraObj.GetComponent<RTCCamera>().tank = RussianTank.transform;
    }


	void RussianTank2_Active()
	{
	
		RussianTank.gameObject.SetActive(false);
		RussianTank2.gameObject.SetActive(true);
		AmericanTank.gameObject.SetActive(false);
		AmericanTank2.gameObject.SetActive(false);
		PlayerTank = RussianTank2;
		EnemyTarget.transform.parent = RussianTank2.transform;
		EnemyTarget.transform.localPosition = new Vector3(0, 1.44f, 0);
		EnemyTarget.transform.rotation = Quaternion.identity;
			CameraObj.GetComponent<RTCCamera> ().tank = RussianTank2.transform;
	}

    void AmericanTank_Active()
    {
    
        RussianTank.gameObject.SetActive(false);
		RussianTank2.gameObject.SetActive(false);
		AmericanTank.gameObject.SetActive(true);
		AmericanTank2.gameObject.SetActive(false);
        PlayerTank = AmericanTank;
        EnemyTarget.transform.parent = AmericanTank.transform;
        EnemyTarget.transform.rotation = Quaternion.identity;
        EnemyTarget.transform.localPosition = new Vector3(0, 0.3f, 0);
        CameraObj.GetComponent<RTCCamera>().tank = AmericanTank.transform;
    }

    void AmericanTank2_Active()
    {

        RussianTank.gameObject.SetActive(false);
        RussianTank2.gameObject.SetActive(false);
        AmericanTank.gameObject.SetActive(false);
        AmericanTank2.gameObject.SetActive(true);
        PlayerTank = AmericanTank2;
        EnemyTarget.transform.parent = AmericanTank2.transform;
        EnemyTarget.transform.rotation = Quaternion.identity;
        CameraObj.GetComponent<RTCCamera>().tank = AmericanTank2.transform;
    }
}
