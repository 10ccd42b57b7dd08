/*
 * Keeps the aim sensitivity slider and the Aim PlayerPref in step, treating a stored 0 as unset
 * and writing 0.5 without moving the slider.
 */
using UnityEngine;
using UnityEngine.UI;

public class SensitivityScript : MonoBehaviour {
	float Aim;
	float Cam;
	public GameObject AimObj;

	void Awake(){
		if (PlayerPrefs.GetFloat ("Aim") == 0)
		{
			PlayerPrefs.SetFloat ("Aim",0.5f);
		}
		else 
		{
			AimObj.GetComponent<Slider> ().value = PlayerPrefs.GetFloat ("Aim");
		}
	}
	public void Aim_Sensitivity	(){
		Aim = AimObj.GetComponent<Slider> ().value;
		PlayerPrefs.SetFloat ("Aim",Aim);
	}
}
