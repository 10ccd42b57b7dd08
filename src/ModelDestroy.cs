/*
 * Replaces an intact model with its wreck. It plays one of two destruction sounds and shows the
 * completed objective panel for two seconds if the player still has health. For a tanker it also
 * removes the minimap icon, then shows the wreck and any fire and hides itself.
 */
using UnityEngine;

public class ModelDestroy : MonoBehaviour
{
	public GameObject DestroyBody;
	public GameObject Fire;
	public GameObject Objective_Which_Is_Completed;
	public bool Tanker;

	public void DestroyModel()
	{
		// The integer overload leaves out the upper bound, so Rand is 0 or 1, an even pick between
		// the two sounds.
		int Rand =  Random.RandomRange(0,2);
		if (Rand == 0) {
			SoundEffectsHelper.Instance.Destroy1Effect();
		}
		else
		{
			SoundEffectsHelper.Instance.Destroy2Effect();
		}
		if(PlayerControl.Instance.GetComponent<PlayerHealth>().HealthBar.fillAmount> 0)
		{
			print("Name : " + Objective_Which_Is_Completed.transform.parent.parent.gameObject.name);

			Objective_Which_Is_Completed.transform.parent.parent.gameObject.SetActive(true);
			Objective_Which_Is_Completed.transform.GetChild(0).gameObject.SetActive(true);
			Invoke("Disable_Obj_Panel", 2 );
		}

		if (Tanker) {
			GetComponent<bl_MiniMapItem>().DestroyItem(true);
		}
        // Unparenting first means the wreck is not hidden along with this object when it is
        // deactivated below.
        DestroyBody.transform.parent= null;
		DestroyBody.gameObject.SetActive(true);
		
		if (Fire) {
			Fire.gameObject.SetActive(true);
		}
		gameObject.SetActive(false);
	}



	private void Disable_Obj_Panel()
	{
		print("DEACTIVE PANEL");
		Objective_Which_Is_Completed.transform.parent.parent.gameObject.SetActive(false);
	}

	private void LevelComplete()
	{
		GameOverAndCompleteHandler.Instance.GameCompleteFunc();

		Time.timeScale = 0;
	}
}
