/*
 * Loads the settings screen from PlayerPrefs on Awake and flips each stored setting when its
 * handler runs. Sound and Music use 0 for never set, 1 for on and 2 for off. Sound drives the
 * AudioListener, Music the bike, jeep and truck sound objects, and TwoShoot the fire button.
 * AutoTarget stores 0 or 1 and ignores its first call within 1.5 seconds of Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingScript : MonoBehaviour {

    public GameObject SoundButton;
    public GameObject MusicButton;
    public GameObject AutoTargetButton;
    public GameObject TwoShoot;
    public GameObject FireButton;
    /// <summary>
    /// True from Awake until FirstFalse runs or AutoTarget is first called; while set, AutoTarget
    /// leaves the stored value alone.
    /// </summary>
    bool first;

    public GameObject BikeSound;
    public GameObject JeepSound;
    public GameObject TruckSound;

    public GameObject AudioListenerGameObject;

    void Awake()
    {
        // A stored 0 or 1 counts as on and is written back as 1, so a first run turns sound on.
        // Any other value, such as 2, counts as off and is rewritten as 2.
        if (PlayerPrefs.GetInt("Sound") == 0 || PlayerPrefs.GetInt("Sound") == 1)
        {
            if (AudioListenerGameObject)
            {
                AudioListenerGameObject.GetComponent<AudioListener>().enabled = true;
            }
            SoundButton.GetComponent<Toggle>().isOn = true;
            PlayerPrefs.SetInt("Sound", 1);
        }
        else
        {
            if (AudioListenerGameObject)
            {
                AudioListenerGameObject.GetComponent<AudioListener>().enabled = false;
            }
            SoundButton.GetComponent<Toggle>().isOn = false;
            PlayerPrefs.SetInt("Sound", 2);
        }

        if (PlayerPrefs.GetInt("Music") == 0 || PlayerPrefs.GetInt("Music") == 1)
        {
            MusicButton.GetComponent<Toggle>().isOn = true;
            PlayerPrefs.SetInt("Music", 1);
            if (BikeSound) { BikeSound.gameObject.SetActive(true); }
            if (JeepSound) { JeepSound.gameObject.SetActive(true); }
            if (TruckSound) { TruckSound.gameObject.SetActive(true); }

        }
        else
        {
            MusicButton.GetComponent<Toggle>().isOn = false;
            PlayerPrefs.SetInt("Music", 2);
            if (BikeSound) { BikeSound.gameObject.SetActive(false); }
            if (JeepSound) { JeepSound.gameObject.SetActive(false); }
            if (TruckSound) { TruckSound.gameObject.SetActive(false); }

        }
        // AutoTarget 0 means off; any other value is normalised to 1 and shown as on.
        if (PlayerPrefs.GetInt("AutoTarget") == 0)
        {
            first = true;
            PlayerPrefs.SetInt("AutoTarget", 0);
            AutoTargetButton.GetComponent<Toggle>().isOn = false;
        }

        else
        {
            first = true;
            PlayerPrefs.SetInt("AutoTarget", 1);
            AutoTargetButton.GetComponent<Toggle>().isOn = true;

        }

        // TwoShoot 0 or 1 shows the toggle off, and any other value, such as 2, shows it on. The
        // FireButton itself is not changed here.
        if (PlayerPrefs.GetInt("TwoShoot") == 1 || PlayerPrefs.GetInt("TwoShoot") == 0)
        {
            TwoShoot.GetComponent<Toggle>().isOn = false;
        }

        else
        {
            TwoShoot.GetComponent<Toggle>().isOn = true;
        }
        // Ends, after 1.5 seconds, the window in which AutoTarget skips a call.
        Invoke("FirstFalse", 1.5f);

    }

    public void Sound()
    {
        // Toggles between 1 and 2. An unset 0 counts as off, so the first call turns sound on.
        if (PlayerPrefs.GetInt("Sound") == 0 || PlayerPrefs.GetInt("Sound") == 2)
        {
            if (AudioListenerGameObject)
            {
                AudioListenerGameObject.GetComponent<AudioListener>().enabled = true;
            }
            PlayerPrefs.SetInt("Sound", 1);

        }
        else
        {
            if (AudioListenerGameObject)
            {
                AudioListenerGameObject.GetComponent<AudioListener>().enabled = false;
            }
            PlayerPrefs.SetInt("Sound", 2);
        }

    }

    public void Music()
    {
        // Same 0/1/2 scheme as Sound, applied to the three vehicle sound objects instead of the
        // listener.
        if (PlayerPrefs.GetInt("Music") == 0 || PlayerPrefs.GetInt("Music") == 2)
        {
            PlayerPrefs.SetInt("Music", 1);
            if (BikeSound) { BikeSound.gameObject.SetActive(true); }
            if (JeepSound) { JeepSound.gameObject.SetActive(true); }
            if (TruckSound) { TruckSound.gameObject.SetActive(true); }

        }
        else
        {
            PlayerPrefs.SetInt("Music", 2);
            if (BikeSound) { BikeSound.gameObject.SetActive(false); }
            if (JeepSound) { JeepSound.gameObject.SetActive(false); }
            if (TruckSound) { TruckSound.gameObject.SetActive(false); }
        }
    }

    public void TwoShootFunc()
    {
        // A stored 0 or 1 shows the fire button and stores 2, and a stored 2 hides it and stores
        // 1.
        if (PlayerPrefs.GetInt("TwoShoot") == 0 || PlayerPrefs.GetInt("TwoShoot") == 1)
        {
            FireButton.gameObject.SetActive(true);
            PlayerPrefs.SetInt("TwoShoot", 2);
        }
        else
        {
            FireButton.gameObject.SetActive(false);
            PlayerPrefs.SetInt("TwoShoot", 1);
        }

    }
    public void AutoTarget()
    {

        // The first call inside the Awake window only clears first, so the value Awake wrote is
        // kept. Later calls flip between 0 and 1.
        if (!first)
        {
            if (PlayerPrefs.GetInt("AutoTarget") == 0)
            {
                PlayerPrefs.SetInt("AutoTarget", 1);
            }
            else
            {
                PlayerPrefs.SetInt("AutoTarget", 0);
            }
        }

        else first = false;
        print("After Func: " + PlayerPrefs.GetInt("AutoTarget"));

    }

    void FirstFalse()
    {
        first = false;
    }

}
