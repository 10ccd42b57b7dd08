/*
 * Drives a weapon picker that previews one of five weapon objects at a time. Next and previous
 * buttons step through them and wrap around, and a lock message shows when the matching
 * level-completion key in PlayerPrefs is not 1. Selecting stores a weapon index and starts the
 * panel fade. Awake picks the starting preview from the highest completion key it finds. The
 * position is kept in the static CounterForWeapon, with CarSelectedIndex set alongside it, so both
 * are shared by every instance for the rest of the session.
 */
using UnityEngine;

using UnityEngine.UI;


public class Button_Which_Show_Weapon_OneByOne : MonoBehaviour {


	/// <summary>
	/// Preview objects indexed by position; indices 0 to 4 are used directly, so the array needs at
	/// least five entries, and each of Weapon1Active to Weapon5Active leaves exactly one of them
	/// active.
	/// </summary>
	public GameObject[] Weapon;
	public  GameObject[] WeaponInHand;
	public GameObject[] WeaponIk;
	public GameObject Loading;
	public GameObject PlayerWeaponHolder;
	/// <summary>
	/// Set to the same value as CounterForWeapon wherever the position changes in this class.
	/// </summary>
	public static int CarSelectedIndex = 0;

	public GameObject LockText;

	void Awake()
	{
		// The lock message starts hidden, and Awake does not turn it on for whichever start
		// position it picks.
		LockText.gameObject.SetActive(false);

		// Checks run from the highest key down, so the first completed one wins; e.g. with
		// Level8Completed and Level5Completed both 1, position 2 is chosen. A missing key reads as
		// 0 and counts as not completed.
		CounterForWeapon = 0;
		if (PlayerPrefs.GetInt("Level12Completed")==1)
		{
			CounterForWeapon = 4;
			CarSelectedIndex = 4;
			Weapon5Active();
		}
		else
			if (PlayerPrefs.GetInt("Level10Completed")==1)
		{
			CounterForWeapon = 3;
			CarSelectedIndex = 3;
			Weapon4Active();
		}

		else
			if (PlayerPrefs.GetInt("Level8Completed") == 1)
		{
			CounterForWeapon = 2;
			CarSelectedIndex = 2;
			Weapon3Active();
		}

		else if (PlayerPrefs.GetInt("Level5Completed") == 1)
		{
			CounterForWeapon = 1;
			CarSelectedIndex = 1;
			Weapon2Active();
		}

		else if (CounterForWeapon == 0)
		{
			CarSelectedIndex = 0;
			Weapon1Active();
		}
	}
	/// <summary>
	/// Maps the position to a stored weapon index: 0→4, 1→5, 2→1, 3→3, 4→6. Position 0 needs no
	/// key. Positions 1 to 4 write WeaponSelectedIndex and load only when their unlock key is 1,
	/// and do nothing otherwise, so pressing select on a locked entry leaves the picker unchanged.
	/// </summary>
	public void SelectButton()
	{

		if (CounterForWeapon == 0)
		{
			PlayerPrefs.SetInt("WeaponSelectedIndex", 4);
			LoadLevelFunc();
		}

		else if (CounterForWeapon == 1)
		{
			if (PlayerPrefs.GetInt("Level3Completed") == 1)
			{
				PlayerPrefs.SetInt("WeaponSelectedIndex", 5);
				LoadLevelFunc();

			}
		}


		else if (CounterForWeapon == 2)
		{
			if (PlayerPrefs.GetInt("Level6Completed") == 1)
			{
				PlayerPrefs.SetInt("WeaponSelectedIndex", 1);
				LoadLevelFunc();

			}
		}

		else if (CounterForWeapon == 3)
		{
			if (PlayerPrefs.GetInt("Level8Completed") == 1)
			{
				PlayerPrefs.SetInt("WeaponSelectedIndex", 3);
				LoadLevelFunc();

			}
		}

		else if (CounterForWeapon == 4)
		{
			if (PlayerPrefs.GetInt("Level10Completed") == 1)
			{
				PlayerPrefs.SetInt("WeaponSelectedIndex", 6);
				LoadLevelFunc();

			}
		}





	}
	/// <summary>
	/// Advances by one and wraps 4 back to 0, then activates that preview and sets the lock text.
	/// For example, from 4 one press gives 0 with the message hidden. From 1, a press with
	/// Level6Completed unset gives 2 and the message UNLOCK AT LEVEL 7.
	/// </summary>
	public void NextButton()
	{
		SoundEffectsHelper.Instance.ButtonClickSoundEffect();
		// Clears both static WeaponInfo flags before the position changes.
		WeaponInfo.Up = false;
		WeaponInfo.Down = false;
		if (CounterForWeapon < 4)
		{
			CounterForWeapon++;
		}
		else
		{
			CounterForWeapon = 0;
		}


		if (CounterForWeapon == 0)
		{
			LockText.gameObject.SetActive(false);
			CarSelectedIndex = 0;
			Weapon1Active();
			LockText.gameObject.SetActive(false);
		}
		else if (CounterForWeapon == 1)
		{
			// The message is hidden first and shown again below only for a locked position, so
			// moving off a locked entry never leaves its text visible.
			LockText.gameObject.SetActive(false);
			CarSelectedIndex = 1;
			Weapon2Active();
			// The unlock keys checked here (3, 6, 8, 10) match SelectButton and PreviousButton.
			if (PlayerPrefs.GetInt("Level3Completed") != 1)
			{
				LockText.gameObject.SetActive(true);
				LockText.GetComponent<Text>().text = "UNLOCK AT LEVEL 4";
			}
			else
			{
				LockText.gameObject.SetActive(false);

			}
		}

		else if (CounterForWeapon == 2)
		{
			LockText.gameObject.SetActive(false);
			CarSelectedIndex = 2;
			Weapon3Active();
			if (PlayerPrefs.GetInt("Level6Completed") != 1)
			{
				LockText.gameObject.SetActive(true);
				LockText.GetComponent<Text>().text = "UNLOCK AT LEVEL 7";
			}
			else
			{
				LockText.gameObject.SetActive(false);

			}
		}

		else if (CounterForWeapon == 3)
		{
			LockText.gameObject.SetActive(false);
			CarSelectedIndex = 3;
			Weapon4Active();
			if (PlayerPrefs.GetInt("Level8Completed") != 1)
			{
				LockText.gameObject.SetActive(true);
				LockText.GetComponent<Text>().text = "UNLOCK AT LEVEL 9";
			}
			else
			{
				LockText.gameObject.SetActive(false);

			}
		}

		else if (CounterForWeapon == 4)
		{
			LockText.gameObject.SetActive(false);
			CarSelectedIndex = 4;
			Weapon5Active();
			if (PlayerPrefs.GetInt("Level10Completed") != 1)
			{
				LockText.gameObject.SetActive(true);
				LockText.GetComponent<Text>().text = "UNLOCK AT LEVEL 11";
			}
			else
			{
				LockText.gameObject.SetActive(false);

			}
		}
		else if (CounterForWeapon == 5)
		{
			LockText.gameObject.SetActive(false);
			CarSelectedIndex = 5;
			Weapon6Active();
			if (PlayerPrefs.GetInt("Level13Completed") != 1)
			{
				LockText.gameObject.SetActive(true);
				LockText.GetComponent<Text>().text = "UNLOCK AT LEVEL 14";
			}
			else
			{
				LockText.gameObject.SetActive(false);

			}
		}

	}
	/// <summary>
	/// Mirror of NextButton: steps back by one and wraps 0 to 4, using the same lock keys and
	/// messages.
	/// </summary>
	public void PreviousButton()
	{
		SoundEffectsHelper.Instance.ButtonClickSoundEffect();
		WeaponInfo.Up = false;
		WeaponInfo.Down = false;
		if (CounterForWeapon >0)
		{
			CounterForWeapon--;
		}
		else
		{
			CounterForWeapon =  4;
		}


		if (CounterForWeapon == 0)
		{
			LockText.gameObject.SetActive(false);
			CarSelectedIndex = 0;
			Weapon1Active();
		}
		else if (CounterForWeapon == 1)
		{
			LockText.gameObject.SetActive(false);
			CarSelectedIndex = 1;
			Weapon2Active();
			if (PlayerPrefs.GetInt("Level3Completed") != 1)
			{
				LockText.gameObject.SetActive(true);
				LockText.GetComponent<Text>().text = "UNLOCK AT LEVEL 4";
			}
			else
			{
				LockText.gameObject.SetActive(false);

			}
		}

		else if (CounterForWeapon == 2)
		{
			LockText.gameObject.SetActive(false);
			CarSelectedIndex = 2;
			Weapon3Active();
			if (PlayerPrefs.GetInt("Level6Completed") != 1)
			{
				LockText.gameObject.SetActive(true);
				LockText.GetComponent<Text>().text = "UNLOCK AT LEVEL 7";
			}
			else
			{
				LockText.gameObject.SetActive(false);

			}
		}

		else if (CounterForWeapon == 3)
		{
			LockText.gameObject.SetActive(false);
			CarSelectedIndex = 3;
			Weapon4Active();
			if (PlayerPrefs.GetInt("Level8Completed") != 1)
			{
				LockText.gameObject.SetActive(true);
				LockText.GetComponent<Text>().text = "UNLOCK AT LEVEL 9";
			}
			else
			{
				LockText.gameObject.SetActive(false);

			}
		}


		else if (CounterForWeapon == 4)
		{
			LockText.gameObject.SetActive(false);
			CarSelectedIndex = 4;
			Weapon5Active();
			if (PlayerPrefs.GetInt("Level10Completed") != 1)
			{
				LockText.gameObject.SetActive(true);
				LockText.GetComponent<Text>().text = "UNLOCK AT LEVEL 11";
			}
			else
			{
				LockText.gameObject.SetActive(false);

			}
		}
		else if (CounterForWeapon == 5)
		{
			LockText.gameObject.SetActive(false);
			CarSelectedIndex = 5;
			Weapon6Active();
			if (PlayerPrefs.GetInt("Level13Completed") != 1)
			{
				LockText.gameObject.SetActive(true);
				LockText.GetComponent<Text>().text = "UNLOCK AT LEVEL 14";
			}
			else
			{
				LockText.gameObject.SetActive(false);

			}
		}
		else
		{
			// Fallback for any other counter value: shows the first preview with no lock message.
			LockText.gameObject.SetActive(false);
			CarSelectedIndex = 0;
			Weapon1Active();

		}

	}

	/// <summary>
	/// Hides all five previews and sets StartFadeIn on the FadeCanvas of the WeaponSelection object
	/// held by CanvasPanelHandler.Instance. The fade is triggered by that flag rather than by a
	/// call made here, and a missing FadeCanvas component makes this line throw.
	/// </summary>
	void LoadLevelFunc()
	{
		SoundEffectsHelper.Instance.ButtonClickSoundEffect();
		Weapon[0].gameObject.transform.gameObject.SetActive(false);
		Weapon[1].gameObject.transform.gameObject.SetActive(false);
		Weapon[2].gameObject.transform.gameObject.SetActive(false);
		Weapon[3].gameObject.transform.gameObject.SetActive(false);
		Weapon[4].gameObject.transform.gameObject.SetActive(false);
		CanvasPanelHandler.Instance.WeaponSelection.GetComponent<FadeCanvas>().StartFadeIn = true;
	}
	/// <summary>
	/// Turns on Weapon[0] and turns off indices 1 to 4; the other WeaponNActive methods do the same
	/// for their own index.
	/// </summary>
	void Weapon1Active()
	{
		Weapon[0].gameObject.transform.gameObject.SetActive(true);
		Weapon[1].gameObject.transform.gameObject.SetActive(false);
		Weapon[2].gameObject.transform.gameObject.SetActive(false);
		Weapon[3].gameObject.transform.gameObject.SetActive(false);
		Weapon[4].gameObject.transform.gameObject.SetActive(false);
	}

	void Weapon2Active()
	{
		Weapon[1].gameObject.transform.gameObject.SetActive(true);
		Weapon[0].gameObject.transform.gameObject.SetActive(false);
		Weapon[2].gameObject.transform.gameObject.SetActive(false);
		Weapon[3].gameObject.transform.gameObject.SetActive(false);
		Weapon[4].gameObject.transform.gameObject.SetActive(false);
	}

	void Weapon3Active()
	{

		Weapon[2].gameObject.transform.gameObject.SetActive(true);
		Weapon[1].gameObject.transform.gameObject.SetActive(false);
		Weapon[0].gameObject.transform.gameObject.SetActive(false);
		Weapon[3].gameObject.transform.gameObject.SetActive(false);
		Weapon[4].gameObject.transform.gameObject.SetActive(false);
	}

	void Weapon4Active()
	{
		Weapon[3].gameObject.transform.gameObject.SetActive(true);
		Weapon[2].gameObject.transform.gameObject.SetActive(false);
		Weapon[1].gameObject.transform.gameObject.SetActive(false);
		Weapon[0].gameObject.transform.gameObject.SetActive(false);
		Weapon[4].gameObject.transform.gameObject.SetActive(false);
	}

	void Weapon5Active()
	{
		Weapon[4].gameObject.transform.gameObject.SetActive(true);
		Weapon[2].gameObject.transform.gameObject.SetActive(false);
		Weapon[1].gameObject.transform.gameObject.SetActive(false);
		Weapon[0].gameObject.transform.gameObject.SetActive(false);
		Weapon[3].gameObject.transform.gameObject.SetActive(false);
	}
	/// <summary>
	/// Turns off all five previews, leaving none of indices 0 to 4 active.
	/// </summary>
	void Weapon6Active()
	{
		Weapon[4].gameObject.transform.gameObject.SetActive(false);
		Weapon[2].gameObject.transform.gameObject.SetActive(false);
		Weapon[1].gameObject.transform.gameObject.SetActive(false);
		Weapon[0].gameObject.transform.gameObject.SetActive(false);
		Weapon[3].gameObject.transform.gameObject.SetActive(false);
	}
	/// <summary>
	/// Current picker position, kept in 0 to 4 by the button wrap logic. It is static, so it is
	/// shared by all instances, and Awake overwrites it each time the component loads.
	/// </summary>
	public static int CounterForWeapon = 0;
}
