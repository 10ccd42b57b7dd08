/*
 * Handles the UI button callbacks for menus and gameplay: pausing and resuming, retrying, loading
 * scenes, opening and closing child panels, and saving choices such as difficulty and terrain to
 * PlayerPrefs. Pause and Resume mirror each other. Pause mutes the AudioListener, may show an ad,
 * hides the minimap objects, shows the pause panels and sets timeScale to 0. Resume undoes each of
 * these. Several methods schedule work with Invoke, which counts scaled time, so those calls wait
 * while timeScale is 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;


public class ButtonScript : MonoBehaviour {

	public GameObject[] PausePanel;
	public GameObject LevelCompletePanel;
	public GameObject GameOverPanel;
	public GameObject LoadingPanel;
	public GameObject LoadingPanel2;
	public GameObject RateUsPanel,WatchAddButton;
	public GameObject StorePanel;
	public GameObject QuitPanel;
	public GameObject SettingPanel;
	public GameObject HelmetAndArmorPanel;

	/// <summary>
	/// Cleared by SettingButton and read by PauseForSetting; while it is false, that delayed call
	/// freezes time.
	/// </summary>
	private bool ControlButtonIsPressed=false;
	/// <summary>
	/// Null entries are skipped by Active_MiniMap and Deative_MiniMap, so unassigned slots are
	/// harmless.
	/// </summary>
	public GameObject [] MiniMapObj;

	public static ButtonScript Instance;
	void Awake()
	{
		// Each Awake overwrites the static reference, so the most recently awakened instance is
		// the one other scripts reach.
		Instance = this;
		// timeScale persists across scene loads, so this reset (repeated in Start) clears a 0 left
		// behind by Pause or PauseForSetting.
		Time.timeScale = 1;
	}
	void Start () 
	{
		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");

		Time.timeScale = 1;
	}
	void Update()
	{
		// Escape, which is also the Android back key, sends any scene holding this component to
		// the "Loading" scene.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel ("Loading");
		}
	}
	public void MainMenuBackButton()
	{
		PlayerPrefs.SetInt ("LanguageIsSet", 0);
			Application.LoadLevel ("Loading");
	}

	public void WatchAdd()
	{
	}
	public void RwardedVideoButton()
	{
	}
	public void NoAds()
	{   
		// A missing key reads as 0, so the purchase starts unless the flag was stored as exactly
		// 1.
		if (PlayerPrefs.GetInt("RemoveADDS") != 1)
		{
			print ("BUY ADS");
			Purchaser.Instance.BuyNoAds();
		}
	}
	public void HelmetAndArmorButton()
	{		
		HelmetAndArmorPanel.gameObject.SetActive (true);
	}

	public void LaraCroft2Add()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.telrenex.fps");

	}
	public void No_RateUs()
	{		
		// The close clip's length is read from StorePanel's Animation, not RateUsPanel's, so
		// StorePanel must carry a "ChildMainPanelOf" clip. The delayed call hides the store, rate
		// and quit panels together.
		if (RateUsPanel.GetComponent<Animation> ()) {
			RateUsPanel.GetComponent<Animation> ().Play ("ChildMainPanelOf");
			Invoke ("DeactiveChildMainMenuPanels", StorePanel.GetComponent<Animation> ().GetClip ("ChildMainPanelOf").length);
		}
		else{
			RateUsPanel.gameObject.SetActive (false);
		}
		SoundEffectsHelper.Instance.ButtonClickSoundEffect ();
	}
	public void PlayButton()
	{
		SoundEffectsHelper.Instance.ButtonClickSoundEffect();
	} 
	public void Quit()
	{
		PlayerPrefs.SetInt ("Starta", 0);
		PlayerPrefs.SetInt ("StartApp", 0);
		SoundEffectsHelper.Instance.ButtonClickSoundEffect();
		QuitPanel.gameObject.SetActive (true);
	} 
	public void Quit_Yes()
	{
		SoundEffectsHelper.Instance.ButtonClickSoundEffect();
		Application.Quit ();
	}
	public void Quit_No()
	{
		// Unlike No_RateUs there is no fallback here, so QuitPanel must have an Animation
		// component.
		QuitPanel.GetComponent<Animation>().Play ("ChildMainPanelOf");
		Invoke ("DeactiveChildMainMenuPanels", StorePanel.GetComponent<Animation>().GetClip ("ChildMainPanelOf").length);
		SoundEffectsHelper.Instance.ButtonClickSoundEffect();
	}
	public void RateUsMenu()
	{
		SoundEffectsHelper.Instance.ButtonClickSoundEffect();
		RateUsPanel.gameObject.SetActive (true);
	} 
	public void MainMenu()
	{
		SoundEffectsHelper.Instance.ButtonClickSoundEffect();
		Time.timeScale=1;
		BackButtonAccordingToScene.EnableSelectLevel = false;
		// Loads build index 0 asynchronously. timeScale is reset first because Pause may have left
		// it at 0.
		Application.LoadLevelAsync (0);
	}
	public void Retry()
	{
		SoundEffectsHelper.Instance.ButtonClickSoundEffect();
		// Shows LoadingPanel if it is assigned, otherwise LoadingPanel2. The dog and player are
		// destroyed before the active scene is reloaded by name.
		if (LoadingPanel) {
			LoadingPanel.gameObject.SetActive (true);
		} else if (LoadingPanel2) {
			LoadingPanel2.gameObject.SetActive (true);
		}
		Destroy (ButtonController.Instance.Dog);
		Destroy (PlayerControl.Instance.transform.gameObject);
		Time.timeScale=1;
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}
	public void LevelSelection()
	{
		SoundEffectsHelper.Instance.ButtonClickSoundEffect();
		Application.LoadLevelAsync ("LevelSelection");
	} 
	public void No()
	{
		SoundEffectsHelper.Instance.ButtonClickSoundEffect();
	}
	       
	public void Resume()
	{
		SoundEffectsHelper.Instance.ButtonClickSoundEffect();
		AudioListener.volume = 1;
		Active_MiniMap ();
		Time.timeScale = 1;
		Deactive_PausePanel ();


	}
	/// <summary>
	/// The ad is chosen in order: the "rewardedVideo" placement if ready, then the default
	/// placement, then an AdMob interstitial that is shown and reloaded. timeScale is zeroed last,
	/// after the panels switch.
	/// </summary>
	public void Pause()
	{
	
		SoundEffectsHelper.Instance.ButtonClickSoundEffect();
		AudioListener.volume = 0;
		if (PlayerPrefs.GetInt("RemoveADDS") != 1)
		{
			if (Advertisement.IsReady("rewardedVideo"))
			{
				Advertisement.Show("rewardedVideo");
				
			}
			else if (Advertisement.IsReady())
			{
				Advertisement.Show();

			}
			else
			{
				AdmobAd.Instance().ShowInterstitialAd();
				AdmobAd.Instance().LoadInterstitialAd(true);
			}

		}
		Deative_MiniMap ();
		Active_PausePanel ();
		Time.timeScale = 0;
	}

	/// <summary>
	/// After 1 and 2 seconds of scaled time the two delayed calls run, and the second freezes time
	/// while ControlButtonIsPressed is still false.
	/// </summary>
	public void SettingButton()
	{
		ControlButtonIsPressed=false;
		Invoke ("DisableRCCControlButton", 1);
		Invoke ("PauseForSetting", 2);
		SoundEffectsHelper.Instance.ButtonClickSoundEffect();
		CanvasHandler.Setting_bool = true;
	}
	public void RateUsButton()
	{
		// Records that the player rated the game, opens the store page and closes the prompt.
		PlayerPrefs.SetInt ("UserRateIt", 1);
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.callofcourage2.ww2.FrontlineCommando");
		RateUsPanel.gameObject.SetActive (false);
	}

	public void VisitStorePanel()
	{	
		StorePanel.GetComponent<Animation> ().Play ("ChildMainPanelOn");
		StorePanel.gameObject.SetActive (true);
	}

	public void No_VisitStore()
	{
		StorePanel.GetComponent<Animation> ().Play ("ChildMainPanelOf");
		// Same close pattern as No_RateUs: the clip plays, then all child panels are hidden once
		// it ends.
		Invoke ("DeactiveChildMainMenuPanels", StorePanel.GetComponent<Animation> ().GetClip ("ChildMainPanelOf").length);
	}

	public void Yes_VisitStore()
	{
		StorePanel.gameObject.SetActive (false);
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=TelreNex");
	}
	public void SnowButton()
	{
		// Snow and Hill are kept mutually exclusive; each button sets one to 1 and the other to 0.
		PlayerPrefs.SetInt ("Snow", 1);
		PlayerPrefs.SetInt ("Hill", 0);
	}
	public void HillButton()
	{
		PlayerPrefs.SetInt ("Snow", 0);
		PlayerPrefs.SetInt ("Hill", 1);
	}
	public void ModeBackButton()
	{
	}

	void PauseForSetting()
	{
		if(!ControlButtonIsPressed)
		{


			Time.timeScale = 0;

		}
	}

	public void GameOverFunc()
	{
		// Shows the game-over panel after 2 seconds of scaled time, so the call waits if the game
		// is paused.
		Invoke ("GameOver", 2);

	}


	/// <summary>
	/// Hides all three child panels, whichever one triggered the close.
	/// </summary>
	public void DeactiveChildMainMenuPanels()
	{
		StorePanel.gameObject.SetActive (false);
		RateUsPanel.gameObject.SetActive (false);

		QuitPanel.gameObject.SetActive (false);
	}
	void GameOver()
	{
		GameOverPanel.gameObject.SetActive (true);
		Time.timeScale = 1;
	}
	public void NextButton()
	{
		SoundEffectsHelper.Instance.ButtonClickSoundEffect();
		// PanelNumber 4 is stored for the MainMenu scene to read after it loads.
		PlayerPrefs.SetInt("PanelNumber", 4);
		Application.LoadLevel ("MainMenu");
	}
	public void Active_MiniMap()
	{

		for (int i = 0; i < MiniMapObj.Length; i++) 
		{
			if (MiniMapObj [i] != null) 
			{
				MiniMapObj [i].gameObject.SetActive (true);
			}
		}

	}
	public void Deative_MiniMap()
	{
		for (int i = 0; i < MiniMapObj.Length; i++) 
		{
			if (MiniMapObj [i] != null) 
			{
				MiniMapObj [i].gameObject.SetActive (false);
			}
		}

	}

	public void Active_PausePanel()
	{

		for (int i = 0; i < PausePanel.Length; i++) 
		{
			if (PausePanel [i] != null) 
			{
				PausePanel [i].gameObject.SetActive (true);
			}
		}

	}
	public void Deactive_PausePanel()
	{
		for (int i = 0; i < PausePanel.Length; i++) 
		{
			if (PausePanel [i] != null) 
			{
				PausePanel [i].gameObject.SetActive (false);
			}
		}

	}
	/// <summary>
	/// Easy, Medium and Hard store difficulty 0, 1 or 2 and set FirstTime. They then load the scene
	/// named in "LevelName", which LevelButtonHandler sets when a level is picked.
	/// </summary>
	public void Easy()
	{
		PlayerPrefs.SetInt ("FirstTime", 1);
		PlayerPrefs.SetInt ("DifficultyLevel", 0);
		CanvasPanelHandler.Instance.DifficultyLevelLoading.gameObject.SetActive (true);


		Application.LoadLevel (PlayerPrefs.GetString ("LevelName"));
	}

	public void Medium()
	{
		PlayerPrefs.SetInt ("FirstTime", 1); 
		PlayerPrefs.SetInt ("DifficultyLevel", 1);
		CanvasPanelHandler.Instance.DifficultyLevelLoading.gameObject.SetActive (true);
		Application.LoadLevel (PlayerPrefs.GetString ("LevelName"));
	}

	public void Hard()
	{
		PlayerPrefs.SetInt ("FirstTime", 1); 
		PlayerPrefs.SetInt ("DifficultyLevel", 2);
		CanvasPanelHandler.Instance.DifficultyLevelLoading.gameObject.SetActive (true);
		Application.LoadLevel (PlayerPrefs.GetString ("LevelName"));
	}
	/// <summary>
	/// The _Setting variants only store the difficulty, without loading anything.
	/// </summary>
	public void Easy_Setting()
	{
		PlayerPrefs.SetInt ("DifficultyLevel", 0);
	}

	public void Medium_Setting()
	{
		PlayerPrefs.SetInt ("DifficultyLevel", 1);
	}

	public void Hard_Setting()
	{
		PlayerPrefs.SetInt ("DifficultyLevel", 2);
	}

	public void SettingButton_MainMenu()
	{
		SettingPanel.gameObject.SetActive (true);
	}
	public void SettingButton_MainMenu_Select()
	{
		SettingPanel.gameObject.SetActive (false);
	}
}
