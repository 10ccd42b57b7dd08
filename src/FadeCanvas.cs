/*
 * Drives a CanvasGroup fade between menu panels. Alpha rises at twice Speed until it reaches 1. A
 * countdown in time then drains at Speed, and once StartFadeIn is set the alpha falls back to 0.
 * At 0, the first transition flag that is set picks the next step: load the MainMenu scene, or
 * enable one of the MainMenu, LevelSelection, WeaponSelection or LoadingLevel objects.
 * OriginalState then resets the state and the object disables itself. An object named
 * "LoadingLevelSelection" instead loads the "Level" scene once its countdown ends.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FadeCanvas : MonoBehaviour {

	public float Speed;
	private bool FadeOutBool=true;
	public bool BeforeLoadingToLoading;
	public bool LoadingToMenu,MenuToLevelSelection,LevelSelectionToWeaponSelection,WeaponSelectionToLoading;
	public bool LoadingToLevel;
	public float time;
	float defaulttime;
	CanvasGroup canvas;
	Color Temp;
	public bool StartFadeIn;
	public GameObject   Loading,MainMenu,LevelSelection,WeaponSelection,LoadingLevel;
	void Start () 
	{
		// Keeps the Inspector value so OriginalState can restart the countdown from it.
		defaulttime = time;
		canvas = GetComponent<CanvasGroup> ();
		FadeOutBool = true;

		gameObject.SetActive (true);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (FadeOutBool) 
		{
			FadeOut ();
			if (canvas.alpha >= 1) {
				FadeOutBool = false;
			}
		}
		if (!FadeOutBool) 
		{
			// For example, time 2 with Speed 1 gives about two seconds. Because Time.deltaTime is
			// 0 while paused, the countdown stalls.
			time -= Speed * Time.deltaTime;
			if (time <= 0) 
			{
				if (gameObject.name != "LoadingLevelSelection") 
				{
					if (StartFadeIn) {
						// Input is blocked while the canvas fades away.
						canvas.interactable = false;
						FadeIn ();
						if (canvas.alpha <= 0) {
							if (BeforeLoadingToLoading) {
								PlayerPrefs.SetInt ("PanelNumber", 0);
								SceneManager.LoadSceneAsync ("MainMenu");

								BeforeLoadingToLoading = false;
								OriginalState ();
								gameObject.SetActive (false);
							} else if (LoadingToMenu) {
								MainMenu.gameObject.SetActive (true);
								LoadingToMenu = false;
								OriginalState ();
								gameObject.SetActive (false);
							} else if (MenuToLevelSelection) {
								LevelSelection.gameObject.SetActive (true);
								MenuToLevelSelection = false;
								OriginalState ();
								gameObject.SetActive (false);
							} else if (LevelSelectionToWeaponSelection) {
								WeaponSelection.gameObject.SetActive (true);
								LevelSelectionToWeaponSelection = false;
								OriginalState ();
								gameObject.SetActive (false);
							} else if (WeaponSelectionToLoading) {
								LoadingLevel.gameObject.SetActive (true);
								WeaponSelectionToLoading = false;
								OriginalState ();
								gameObject.SetActive (false);
							}
						}
					}
				} else {
					if (LoadingToLevel) {
						SceneManager.LoadSceneAsync ("Level");
						LoadingToLevel = false;
					}


				}
			}
		}
	}
	public void OriginalState()
	{
		FadeOutBool = true;
		time = defaulttime;
		StartFadeIn = false;
		// canvas can still be unset here when OriginalState runs on a freshly activated object
		// before its Start.
		if (canvas) {
			canvas.alpha = 0;
			canvas.interactable = true;
		}
	}
	public void FadeIn()
	{
		canvas.alpha -=Speed * Time.deltaTime;

	}

	public void FadeOut()
	{
		// At twice Speed, Speed 1 brings alpha from 0 to 1 in about half a second.
		canvas.alpha += Speed *2 * Time.deltaTime;
	}
}
