using UnityEngine;

/// <summary>
/// Restores normal time on Start; when called, DisableLoadingPanelFunc shows the main menu and
/// hides this object's parent.
/// </summary>
public class DisableLoadingPanel : MonoBehaviour {

	public GameObject MainMenu;

	void Start () 
	{
		Time.timeScale = 1;
	}
	public void DisableLoadingPanelFunc()
	{
		MainMenu.SetActive (true);
		transform.parent.gameObject.SetActive (false);
	}
	void LoadInterstitial()
	{
	}
}
