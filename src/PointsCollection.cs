/*
 * Holds a level's objective points. Awake resets the shared static Index and Brake and saves the
 * level name for restarts.
 */
using UnityEngine;

public class PointsCollection : MonoBehaviour
{
	public GameObject[] Points;
	public static GameObject Object = null;

	public static int Index = 0;
	public static bool Brake = false;
	
	void Awake()
	{
		PlayerPrefs.SetString("RestartLevelName",Application.loadedLevelName);
		Brake = false;
		Index = 0;
	}

	void Start()
	{
		if(Points != null && Points.Length > 0)
		{
			Object = Points[0];
		}
	}
}
