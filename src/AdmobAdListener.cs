/*
 * Logs the banner and interstitial ad events raised as static events on AdmobAdAgent, but only
 * while debug is set. Awake hands the static flag by reference, together with this GameObject, to
 * AdmobAdAgent.RetainGameObject and then calls AdmobAd.Instance(). OnEnable subscribes twelve
 * handlers and OnDisable removes the same twelve, so a disabled listener stops logging and
 * re-enabling does not subscribe twice. Each handler builds one log line from the runtime type
 * name, the event name and any error text.
 */
using UnityEngine;

public class AdmobAdListener : MonoBehaviour
{
    /// <summary>
    /// Gates every log line below; when false the handlers still run on each event but print
    /// nothing.
    /// </summary>
    public bool debug = true;
    /// <summary>
    /// Static, so one value is shared by every instance of this listener; it is passed by ref, so
    /// RetainGameObject can change it for later Awake calls.
    /// </summary>
    static bool _instanceFound = false;

    void Awake()
    {
		AdmobAdAgent.RetainGameObject(ref _instanceFound, this.gameObject, null);
		AdmobAd.Instance ();
    }

    /// <summary>
    /// These are static events, so a subscription outlives this component unless OnDisable removes
    /// it.
    /// </summary>
    void OnEnable()
    {
        AdmobAdAgent.OnReceiveAd += OnReceiveAd;
        AdmobAdAgent.OnFailedToReceiveAd += OnFailedToReceiveAd;
        AdmobAdAgent.OnPresentScreen += OnPresentScreen;
        AdmobAdAgent.OnDismissScreen += OnDismissScreen;
        AdmobAdAgent.OnLeaveApplication += OnLeaveApplication;

        AdmobAdAgent.OnReceiveAdInterstitial += OnReceiveAdInterstitial;
        AdmobAdAgent.OnFailedToReceiveAdInterstitial += OnFailedToReceiveAdInterstitial;
        AdmobAdAgent.OnPresentScreenInterstitial += OnPresentScreenInterstitial;
        AdmobAdAgent.OnDismissScreenInterstitial += OnDismissScreenInterstitial;
        AdmobAdAgent.OnLeaveApplicationInterstitial += OnLeaveApplicationInterstitial;
        AdmobAdAgent.OnAdShown += OnAdShown;
        AdmobAdAgent.OnAdHidden += OnAdHidden;
    }

    /// <summary>
    /// Must mirror OnEnable handler for handler; a handler left subscribed would keep this
    /// component referenced by the static event.
    /// </summary>
    void OnDisable()
    {
        AdmobAdAgent.OnReceiveAd -= OnReceiveAd;
        AdmobAdAgent.OnFailedToReceiveAd -= OnFailedToReceiveAd;
        AdmobAdAgent.OnPresentScreen -= OnPresentScreen;
        AdmobAdAgent.OnDismissScreen -= OnDismissScreen;
        AdmobAdAgent.OnLeaveApplication -= OnLeaveApplication;

        AdmobAdAgent.OnReceiveAdInterstitial -= OnReceiveAdInterstitial;
        AdmobAdAgent.OnFailedToReceiveAdInterstitial -= OnFailedToReceiveAdInterstitial;
        AdmobAdAgent.OnPresentScreenInterstitial -= OnPresentScreenInterstitial;
        AdmobAdAgent.OnDismissScreenInterstitial -= OnDismissScreenInterstitial;
        AdmobAdAgent.OnLeaveApplicationInterstitial -= OnLeaveApplicationInterstitial;
        AdmobAdAgent.OnAdShown -= OnAdShown;
        AdmobAdAgent.OnAdHidden -= OnAdHidden;
    }

    /// <summary>
    /// GetType() returns the runtime type, so a subclass would log under its own name.
    /// </summary>
    void OnReceiveAd()
    {
        if (debug)
            Debug.Log(this.GetType().ToString() + " - OnReceiveAd() Fired.");
    }

    /// <summary>
    /// err is appended as given; a null err adds nothing, since string concatenation treats null as
    /// empty.
    /// </summary>
    void OnFailedToReceiveAd(string err)
    {
        if (debug)
            Debug.Log(this.GetType().ToString() + " - OnFailedToReceiveAd() Fired. Error: " + err);
    }

    void OnPresentScreen()
    {
        if (debug)
            Debug.Log(this.GetType().ToString() + " - OnPresentScreen() Fired.");
    }

    void OnDismissScreen()
    {
        if (debug)
            Debug.Log(this.GetType().ToString() + " - OnDismissScreen() Fired.");
    }

    void OnLeaveApplication()
    {
        if (debug)
            Debug.Log(this.GetType().ToString() + " - OnLeaveApplication() Fired.");
    }

    void OnReceiveAdInterstitial()
    {
        if (debug)
            Debug.Log(this.GetType().ToString() + " - OnReceiveAdInterstitial() Fired.");
    }

    void OnFailedToReceiveAdInterstitial(string err)
    {
        if (debug)
            Debug.Log(this.GetType().ToString() + " - OnFailedToReceiveAdInterstitial() Fired. Error: " + err);
    }

    void OnPresentScreenInterstitial()
    {
        if (debug)
            Debug.Log(this.GetType().ToString() + " - OnPresentScreenInterstitial() Fired.");
    }

    void OnDismissScreenInterstitial()
    {
        if (debug)
            Debug.Log(this.GetType().ToString() + " - OnDismissScreenInterstitial() Fired.");
    }

    void OnLeaveApplicationInterstitial()
    {
        if (debug)
            Debug.Log(this.GetType().ToString() + " - OnLeaveApplicationInterstitial() Fired.");
    }

    void OnAdShown()
    {
        if (debug)
            Debug.Log(this.GetType().ToString() + " - OnAdShown() Fired.");
    }

    void OnAdHidden()
    {
        if (debug)
            Debug.Log(this.GetType().ToString() + " - OnAdHidden() Fired.");
    }
}
