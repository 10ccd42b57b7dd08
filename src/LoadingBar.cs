using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Fills a UI Image at speed per second and shows an interstitial once at 80% unless ads are
/// removed. At 100% it ends the countdown of the FadeCanvas two levels up and starts its fade.
/// </summary>
public class LoadingBar : MonoBehaviour {

	public Image loadingbar;
	public	float speed;
	/// <summary>
	/// Guards the 80% ad so it fires on only one frame.
	/// </summary>
	bool OnlyOnce = true;
	void Awake()
	{
		loadingbar.fillAmount = 0f;
	}
	void Start()
	{
		AdmobAd.Instance().ShowBannerAd();
	}
	void Update () 
	{

		loadingbar.fillAmount += speed * Time.deltaTime;
		if (loadingbar.fillAmount >= 0.8 && OnlyOnce) 
		{	
			if(PlayerPrefs.GetInt("RemoveADDS")!=1)
			{
						AdmobAd.Instance().ShowInterstitialAd();
						AdmobAd.Instance().LoadInterstitialAd(true);
			}
			OnlyOnce= false;

		}
		if (loadingbar.fillAmount >= 1)
		{
			// Zeroing time and setting StartFadeIn makes FadeCanvas fade out and run its
			// transition; this runs every frame while the bar is full.
			transform.parent.parent.GetComponent<FadeCanvas> ().time = 0;	
			transform.parent.parent.GetComponent<FadeCanvas> ().StartFadeIn = true;

		}
	}
}
