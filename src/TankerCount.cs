/*
 * Publishes the number of direct children of this object as the static Count at Start.
 */
using UnityEngine;

public class TankerCount : MonoBehaviour 
{

	public static int Count;

	void Start()
	{
		Count = transform.childCount;
	}

}
