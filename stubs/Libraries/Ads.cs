// Stand-ins for the ad services (AdMob plugin, StartApp, Unity Ads): no ad network is reachable, so
// nothing is ever shown; an interstitial load reports through
// AdmobAdAgent.OnFailedToReceiveAdInterstitial that no ad arrived.
using System;
using UnityEngine;

public class AdmobAd
{
    static AdmobAd instance;
    bool interstitialLoaded;

    public static AdmobAd Instance() => instance ?? (instance = new AdmobAd());

    public void ShowBannerAd() => Debug.Log("AdmobAd: no banner to show");

    public void ShowInterstitialAd()
    {
        if (!interstitialLoaded) Debug.Log("AdmobAd: no interstitial is loaded");
    }

    public void LoadInterstitialAd(bool showWhenLoaded = false)
    {
        interstitialLoaded = false;
        AdmobAdAgent.RaiseFailedToReceiveAdInterstitial("No fill");
    }
}

public static class AdmobAdAgent
{
    public static event Action OnReceiveAd;
    public static event Action<string> OnFailedToReceiveAd;
    public static event Action OnPresentScreen;
    public static event Action OnDismissScreen;
    public static event Action OnLeaveApplication;
    public static event Action OnReceiveAdInterstitial;
    public static event Action<string> OnFailedToReceiveAdInterstitial;
    public static event Action OnPresentScreenInterstitial;
    public static event Action OnDismissScreenInterstitial;
    public static event Action OnLeaveApplicationInterstitial;
    public static event Action OnAdShown;
    public static event Action OnAdHidden;

    /// <summary>Keeps the first listener object across scene loads and destroys later ones.</summary>
    public static void RetainGameObject(ref bool instanceFound, GameObject go, UnityEngine.Object[] alsoRetain)
    {
        if (instanceFound) { UnityEngine.Object.Destroy(go); return; }
        instanceFound = true;
        UnityEngine.Object.DontDestroyOnLoad(go);
        if (alsoRetain != null) foreach (UnityEngine.Object o in alsoRetain) UnityEngine.Object.DontDestroyOnLoad(o);
    }

    internal static void RaiseFailedToReceiveAdInterstitial(string error) => OnFailedToReceiveAdInterstitial?.Invoke(error);
}

namespace StartApp
{
    public static class StartAppWrapper
    {
        public static void init() => Debug.Log("StartApp: init");
        public static void loadAd() => Debug.Log("StartApp: no ad to load");
        /// <summary>No ad is shown, so the back press is not handled here.</summary>
        public static bool onBackPressed(string gameObjectName) => false;
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Initialize(string gameId) => Debug.Log("Advertisement: initialized without a network");
        public static bool IsReady(string placementId = null) => false;
        public static void Show(string placementId = null) => Debug.Log("Advertisement: nothing to show");
    }
}
