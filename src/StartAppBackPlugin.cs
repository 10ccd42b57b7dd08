using UnityEngine;

public class StartAppBackPlugin : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        StartApp.StartAppWrapper.loadAd();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // onBackPressed is passed this object's name. The game only quits when it returns
            // false, which keeps the app open when an ad is handled instead.
            if (!StartApp.StartAppWrapper.onBackPressed(gameObject.name)) { exit(); }
        }
    }

    void exit()
    {

        Application.Quit();
    }


}
