/*
 * Shows the end-of-level screens and records level progress. Start publishes the instance, sets up
 * and preloads one ad network, and shows the rate-us panel on even levels 2 to 14 unless the
 * player has already rated. GameOverFunc and GameCompleteFunc each mute all audio and, unless ads
 * were removed, show one ad the first time they run. They then hide the listed gameplay objects
 * and reveal their panel and its parent. Completion also speaks a rating request and stores a
 * per-level completed flag in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverAndCompleteHandler : MonoBehaviour {
    public GameObject GameOver;
    public GameObject GameComplete;
    public GameObject RateUsPanel;
    public GameObject[] GameObjectsWhichYouWantTo_Disable;
    public static GameOverAndCompleteHandler Instance;
    /// <summary>
    /// OnlyOnce limits GameCompleteFunc's ad to one showing, however often completion is called,
    /// and OnlyOnce2 does the same for GameOverFunc.
    /// </summary>
    [HideInInspector]
    public bool OnlyOnce = true;
    [HideInInspector]
    public bool OnlyOnce2 = true;
    // Use this for initialization
    void Awake()
    {
        // Both guards start true, so a newly created handler can show one ad on each path.
        OnlyOnce = true;
        OnlyOnce2 = true;
    }
    void Start ()
    {
        // Instance is assigned only here in Start, so callers such as EnemyCount's delayed
        // LevelComplete rely on Start having run.
        Instance = this;
        StartApp.StartAppWrapper.init();
        StartApp.StartAppWrapper.loadAd();
        OnlyOnce = true;
        OnlyOnce2 = true;
        // LevelSelected comes from PlayerPrefs. For example, level 4 shows the panel, while level
        // 5 or 16 hides it.
        if(PlayerPrefs.GetInt("LevelSelected") == 2 || PlayerPrefs.GetInt("LevelSelected") == 4 || PlayerPrefs.GetInt("LevelSelected") == 6 || 
            PlayerPrefs.GetInt("LevelSelected") == 8 || PlayerPrefs.GetInt("LevelSelected") == 10 || PlayerPrefs.GetInt("LevelSelected") == 12 || PlayerPrefs.GetInt("LevelSelected") == 14)
        {
            RateUsPanel.gameObject.SetActive(true);
        }
        else
        {
            RateUsPanel.gameObject.SetActive(false);
        }
        // A stored UserRateIt of 1 overrides the level check and hides the panel.
        if(PlayerPrefs.GetInt("UserRateIt") == 1)
        {
            RateUsPanel.gameObject.SetActive(false);
        }

        print("User Rate It: " +  PlayerPrefs.GetInt("UserRateIt"));
    }
    public void GameOverFunc()
    {
      // Setting the listener volume to zero mutes all game audio while the end screen and any ad
      // are shown.
      AudioListener.volume = 0;
      if(PlayerPrefs.GetInt("RemoveADDS") != 1)
      {
        if(OnlyOnce2)
        {
            OnlyOnce2 = false;
            // Ads are tried in this order: the rewardedVideo placement if it is ready, then the
            // default placement, then an interstitial from the other ad wrapper, which is then
            // reloaded.
            if (UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"))
            {
                UnityEngine.Advertisements.Advertisement.Show("rewardedVideo");
            }
            else
            {
                if (UnityEngine.Advertisements.Advertisement.IsReady())
                {
                    UnityEngine.Advertisements.Advertisement.Show();
                }
                else
                {
                    AdmobAd.Instance().ShowInterstitialAd();
                    AdmobAd.Instance().LoadInterstitialAd(true);
                }
            }
        }
      }
        
        // Gameplay objects are hidden first. The panel's parent is activated as well, because a
        // child stays invisible while its parent is inactive.
        DisableObj();
        GameOver.transform.parent.gameObject.SetActive(true);
        GameOver.gameObject.SetActive(true);
    }
    public void GameCompleteFunc()
    {
        AudioListener.volume = 0;
        if (PlayerPrefs.GetInt("RemoveADDS") != 1)
        {
            if(OnlyOnce)
            {
                OnlyOnce = false;
                if (UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"))
                {
                    UnityEngine.Advertisements.Advertisement.Show("rewardedVideo");
                }
                else
                {
                    if (UnityEngine.Advertisements.Advertisement.IsReady())
                    {
                        UnityEngine.Advertisements.Advertisement.Show();
                    }
                    else
                    {
                        AdmobAd.Instance().ShowInterstitialAd();
                        AdmobAd.Instance().LoadInterstitialAd(true);
                    }
                }
            }            
        }

        // The spoken rating request plays only while the rate panel is active and the current
        // language is English.
        if(RateUsPanel.gameObject.activeInHierarchy == true && Localize.currentLanguage == "English")
        {
            Crosstales.RTVoice.Speaker.Speak("Please Rate Us 5 Stars");
        }

        // Each selected level maps to its own key; e.g. LevelSelected 7 sets Level7Completed to 1.
        // Values outside 1 to 16 record nothing.
        if (PlayerPrefs.GetInt("LevelSelected") ==1)
        {
            PlayerPrefs.SetInt("Level1Completed", 1);
        }
        else if(PlayerPrefs.GetInt("LevelSelected") == 2)
        {
            PlayerPrefs.SetInt("Level2Completed", 1);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 3)
        {
            PlayerPrefs.SetInt("Level3Completed", 1);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 4)
        {
            PlayerPrefs.SetInt("Level4Completed", 1);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 5)
        {
            PlayerPrefs.SetInt("Level5Completed", 1);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 6)
        {
            PlayerPrefs.SetInt("Level6Completed", 1);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 7)
        {
            PlayerPrefs.SetInt("Level7Completed", 1);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 8)
        {
            PlayerPrefs.SetInt("Level8Completed", 1);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 9)
        {
            PlayerPrefs.SetInt("Level9Completed", 1);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 10)
        {
            PlayerPrefs.SetInt("Level10Completed", 1);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 11)
        {
            PlayerPrefs.SetInt("Level11Completed", 1);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 12)
        {
            PlayerPrefs.SetInt("Level12Completed", 1);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 13)
        {
            PlayerPrefs.SetInt("Level13Completed", 1);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 14)
        {
            PlayerPrefs.SetInt("Level14Completed", 1);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 15)
        {
            PlayerPrefs.SetInt("Level15Completed", 1);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 16)
        {
            PlayerPrefs.SetInt("Level16Completed", 1);
        }

        DisableObj();
        GameComplete.transform.parent.gameObject.SetActive(true);
        GameComplete.gameObject.SetActive(true);
    }
    /// <summary>
    /// Destroys the Image on the game-over panel and reveals its second child. CompletePanel does
    /// the same for the completion panel.
    /// </summary>
    void OverPanel()
    {
        Destroy(GameOver.GetComponent<Image>());
        GameOver.transform.GetChild(1).gameObject.SetActive(true);
    }
    void CompletePanel()
    {
        Destroy(GameComplete.GetComponent<Image>());
        GameComplete.transform.GetChild(1).gameObject.SetActive(true);
    }
    public void DisableObj()
    {
        // Null entries are skipped, so unassigned or destroyed slots in the list do not stop the
        // loop.
        for (int i = 0; i < GameObjectsWhichYouWantTo_Disable.Length; i++)
        {
            if(GameObjectsWhichYouWantTo_Disable[i] != null)
            {
                GameObjectsWhichYouWantTo_Disable[i].gameObject.SetActive(false);
            }  
        }
    }
}
