/*
 * Handles level selection. CityLevel_1 reads StagesSelectionWithAnimation.Counter as the shown
 * stage. If that stage is open, it stores the level number in "LevelSelected", sets "LevelName" to
 * "Level" and swaps the level selection panel for weapon selection. Stage 0 is always open. Stage
 * n from 1 to 15 needs "Level{n}Completed" equal to 1 and selects level n+1. Any other Counter
 * value only plays the click sound. Awake publishes the instance through the static Instance
 * field.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelButtonHandler : MonoBehaviour {

	public GameObject[] Buttons;
	public GameObject[] LoadingPanels;
	public GameObject Level_Panel;
	public static LevelButtonHandler Instance;

	/// <summary>
	/// Singleton Function Awake
	/// </summary>

	void Awake()
	{
		// Each Awake replaces the static reference with this instance.
		Instance = this;
	}

	void Start () 
	{
	}


	public void CityLevel_1()
	{
		SoundEffectsHelper.Instance.ButtonClickSoundEffect();
		print (" Stages Selection With Animation Counter: " +StagesSelectionWithAnimation.Counter);

		// For example, Counter 3 with Level3Completed at 1 stores LevelSelected 4. If the flag is
		// 0, the click sound plays and nothing else happens.
		if (StagesSelectionWithAnimation.Counter == 1) {
			if (PlayerPrefs.GetInt ("Level1Completed") == 1) {
				ShowWeaponSelection ();
				PlayerPrefs.SetInt ("LevelSelected", 2);
				PlayerPrefs.SetString ("LevelName", "Level");
			}
		} else if (StagesSelectionWithAnimation.Counter == 2) {
			if (PlayerPrefs.GetInt ("Level2Completed") == 1) {
				ShowWeaponSelection ();
				PlayerPrefs.SetInt ("LevelSelected", 3);
				PlayerPrefs.SetString ("LevelName", "Level");
			}
		} else if (StagesSelectionWithAnimation.Counter == 3) {
			if (PlayerPrefs.GetInt ("Level3Completed") == 1) {
				ShowWeaponSelection ();
				PlayerPrefs.SetInt ("LevelSelected", 4);
				PlayerPrefs.SetString ("LevelName", "Level");
			}
		} else if (StagesSelectionWithAnimation.Counter == 4) {
			if (PlayerPrefs.GetInt ("Level4Completed") == 1) {
				ShowWeaponSelection ();
				PlayerPrefs.SetInt ("LevelSelected", 5);
				PlayerPrefs.SetString ("LevelName", "Level");
			}
		} else if (StagesSelectionWithAnimation.Counter == 5) {
			if (PlayerPrefs.GetInt ("Level5Completed") == 1) {
				ShowWeaponSelection ();
				PlayerPrefs.SetInt ("LevelSelected", 6);
				PlayerPrefs.SetString ("LevelName", "Level");
			}
		} else if (StagesSelectionWithAnimation.Counter == 6) {
			if (PlayerPrefs.GetInt ("Level6Completed") == 1) {
				ShowWeaponSelection ();
				PlayerPrefs.SetInt ("LevelSelected", 7);
				PlayerPrefs.SetString ("LevelName", "Level");
			}
		} else if (StagesSelectionWithAnimation.Counter == 7) {
			if (PlayerPrefs.GetInt ("Level7Completed") == 1) {
				ShowWeaponSelection ();
				PlayerPrefs.SetInt ("LevelSelected", 8);
				PlayerPrefs.SetString ("LevelName", "Level");
			}
		} else if (StagesSelectionWithAnimation.Counter == 8) {
			if (PlayerPrefs.GetInt ("Level8Completed") == 1) {
				ShowWeaponSelection ();
				PlayerPrefs.SetInt ("LevelSelected", 9);
				PlayerPrefs.SetString ("LevelName", "Level");
			}
		} else if (StagesSelectionWithAnimation.Counter == 9) {
			if (PlayerPrefs.GetInt ("Level9Completed") == 1) {
				ShowWeaponSelection ();
				PlayerPrefs.SetInt ("LevelSelected", 10);
				PlayerPrefs.SetString ("LevelName", "Level");
			}

		} else if (StagesSelectionWithAnimation.Counter == 10) {
			if (PlayerPrefs.GetInt ("Level10Completed") == 1) {
				ShowWeaponSelection ();
				PlayerPrefs.SetInt ("LevelSelected", 11);
				PlayerPrefs.SetString ("LevelName", "Level");
			}
		} else if (StagesSelectionWithAnimation.Counter == 11) {
			if (PlayerPrefs.GetInt ("Level11Completed") == 1) {
				ShowWeaponSelection ();
				PlayerPrefs.SetInt ("LevelSelected", 12);
				PlayerPrefs.SetString ("LevelName", "Level");
			}

		} else if (StagesSelectionWithAnimation.Counter == 12) {
			if (PlayerPrefs.GetInt ("Level12Completed") == 1) {
				ShowWeaponSelection ();
				PlayerPrefs.SetInt ("LevelSelected", 13);
				PlayerPrefs.SetString ("LevelName", "Level");
			}
		} else if (StagesSelectionWithAnimation.Counter == 13) {
			if (PlayerPrefs.GetInt ("Level13Completed") == 1) {
				ShowWeaponSelection ();
				PlayerPrefs.SetInt ("LevelSelected", 14);
				PlayerPrefs.SetString ("LevelName", "Level");
			}
		} else if (StagesSelectionWithAnimation.Counter == 14) {
			if (PlayerPrefs.GetInt ("Level14Completed") == 1) {
				ShowWeaponSelection ();
				PlayerPrefs.SetInt ("LevelSelected", 15);
				PlayerPrefs.SetString ("LevelName", "Level");
			}
		} else if (StagesSelectionWithAnimation.Counter == 15) {
			if (PlayerPrefs.GetInt ("Level15Completed") == 1) {
				ShowWeaponSelection ();
				PlayerPrefs.SetInt ("LevelSelected", 16);
				PlayerPrefs.SetString ("LevelName", "Level");
			}
		}
		else if (StagesSelectionWithAnimation.Counter == 0) {
				ShowWeaponSelection ();
				PlayerPrefs.SetInt ("LevelSelected", 1);
				PlayerPrefs.SetString ("LevelName", "Level");
		}

	}
	public void DisableLoadingObj()
	{
	
		// Null slots are skipped, and every assigned loading panel is hidden.
		for (int i = 0; i < LoadingPanels.Length; i++) 
		{
			if (LoadingPanels [i] != null) {
				LoadingPanels [i].gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Activates weapon selection before resetting its FadeCanvas, so it fades in from alpha 0.
	/// Level selection is reset too, so it fades correctly the next time it opens.
	/// </summary>
	private void ShowWeaponSelection()
	{
		CanvasPanelHandler.Instance.WeaponSelection.gameObject.SetActive (true);
		CanvasPanelHandler.Instance.LevelSelection.gameObject.SetActive (false);
		CanvasPanelHandler.Instance.WeaponSelection.GetComponent<FadeCanvas> ().OriginalState ();
		CanvasPanelHandler.Instance.LevelSelection.GetComponent<FadeCanvas> ().OriginalState ();
	}


	/// <summary>
	/// Shows the current interstitial, then requests the next one.
	/// </summary>
	private void ShowAd()
	{
		AdmobAd.Instance().ShowInterstitialAd();
		AdmobAd.Instance().LoadInterstitialAd();
	}
		
}
