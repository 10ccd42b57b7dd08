// Stand-in for the app store's billing service: it answers unpaid. Only a test's own call to
// SetPaysForTest makes it answer paid.
public static class AppStore
{
    static bool pays;

    public static void SetPaysForTest(bool paid) => pays = paid;

    /// <summary>Asks the store to buy a product; true when it was paid.</summary>
    public static bool Buy(string productId)
    {
        UnityEngine.Debug.Log("AppStore: " + productId + (pays ? " paid" : " not paid"));
        return pays;
    }
}
