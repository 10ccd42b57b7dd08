using UnityEngine;

/// <summary>
/// In-app purchases. Buying "no ads" stores "RemoveADDS" = 1 once the store reports it paid.
/// </summary>
public class Purchaser : MonoBehaviour
{
    public static Purchaser Instance;
    public const string NoAdsProduct = "remove_ads";

    void Awake()
    {
        Instance = this;
    }

    public void BuyNoAds()
    {
        if (AppStore.Buy(NoAdsProduct))
        {
            PlayerPrefs.SetInt("RemoveADDS", 1);
        }
    }
}
