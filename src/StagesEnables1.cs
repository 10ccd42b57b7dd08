/*
 * Handles a stage grid made of GUITexture objects. Start paints each stage with its own texture or
 * with the lock texture, based on a saved progress value. The progress key it reads depends on
 * whether the GameObject is named Snow or Hill. Update watches for a held left mouse button over a
 * stage whose texture is not the lock texture. A hit stores a level number under LevelSelected,
 * dims that stage and schedules LoadLevel, which hides the stages, swaps the Disable object for
 * the Enable object and loads a scene by name.
 */
using UnityEngine;

public class StagesEnables1 : MonoBehaviour
{
	public Transform[] StagesObjects;
	/// <summary>
	/// Lock texture; a stage showing exactly this texture ignores clicks in Update.
	/// </summary>
	public Texture LookTexture;
	/// <summary>
	/// Per-stage textures indexed like StagesObjects; it needs an entry for every index that can be
	/// unlocked.
	/// </summary>
	public Texture[] StageTexture;
	string SceneName;

	public GameObject Enable;
	public GameObject Disable;

	void Awake()
	{
		// Enable stays hidden and Disable shown until LoadLevel swaps them.
		Enable.gameObject.SetActive(false);
		Disable.gameObject.SetActive(true);
		print("wtf");
	}

	void Start()
	{


		print(this.gameObject.name);

		// Only the names Snow and Hill are handled; any other name leaves the textures as they
		// were set in the scene.
		if (this.gameObject.name == "Snow")
		{
			// A saved value of 0 or -1, or a missing key (which reads as 0), unlocks only stage 0
			// and returns early. Any other value N unlocks stages 0 to N. For example, WhichLevel1
			// = 3 gives stages 0 to 3 their own textures and the rest the lock texture, while a
			// value below -1 locks every stage.
			if (PlayerPrefs.GetInt("WhichLevel1") != 0 && PlayerPrefs.GetInt("WhichLevel1") != -1)
			{
			}
			else
			{
				// Menu is set to 1 on both paths.
				PlayerPrefs.SetInt("Menu", 1);
				for (int A = 0; A < StagesObjects.Length; A++)
				{

					if (A <= 0)
					{
						StagesObjects[A].GetComponent<GUITexture>().texture = StageTexture[A];
					}
					else
					{
						StagesObjects[A].GetComponent<GUITexture>().texture = LookTexture;
					}
				}
				return;
			}
			PlayerPrefs.SetInt("Menu", 1);
			for (int A = 0; A < StagesObjects.Length; A++)
			{

				if (A <= PlayerPrefs.GetInt("WhichLevel1"))
				{
					StagesObjects[A].GetComponent<GUITexture>().texture = StageTexture[A];
				}
				else
				{
					StagesObjects[A].GetComponent<GUITexture>().texture = LookTexture;
				}
			}
		}
		else if (this.gameObject.name == "Hill")
		{
			// Same rules as the Snow branch, driven by WhichLevel2.
			if (PlayerPrefs.GetInt("WhichLevel2") != 0 && PlayerPrefs.GetInt("WhichLevel2") != -1)
			{
			}
			else
			{
				PlayerPrefs.SetInt("Menu", 1);
				for (int A = 0; A < StagesObjects.Length; A++)
				{

					if (A <= 0)
					{
						StagesObjects[A].GetComponent<GUITexture>().texture = StageTexture[A];
					}
					else
					{
						StagesObjects[A].GetComponent<GUITexture>().texture = LookTexture;
					}
				}
				return;
			}
			PlayerPrefs.SetInt("Menu", 1);
			for (int A = 0; A < StagesObjects.Length; A++)
			{

				if (A <= PlayerPrefs.GetInt("WhichLevel2"))
				{
					StagesObjects[A].GetComponent<GUITexture>().texture = StageTexture[A];
				}
				else
				{
					StagesObjects[A].GetComponent<GUITexture>().texture = LookTexture;
				}
			}
		}

	}

	/// <summary>
	/// GetMouseButton is true on every frame the button is held, so a hit stage sets LevelSelected
	/// and schedules LoadLevel again on each of those frames. If several stages are hit in one
	/// frame, the last check wins. Indices 0 to 14 are used directly, so StagesObjects needs at
	/// least 15 entries.
	/// </summary>
	void Update()
	{

		this.gameObject.SetActive(true);
		///////////////////////// Touches to the Stages
		//FOR FIRST LEVEL
		if (Input.GetMouseButton(0) && StagesObjects[0].GetComponent<GUITexture>().HitTest(Input.mousePosition) && StagesObjects[0].GetComponent<GUITexture>().texture != LookTexture)
		{
			ShowStartApp_ADD();
			if (PlayerPrefs.GetInt("Snow") == 1)
			{
				PlayerPrefs.SetInt("LevelSelected", 1);
			}
			else
			{
				PlayerPrefs.SetInt("LevelSelected", 7);
			}
			print("LevelSelected: ---" + PlayerPrefs.GetInt("LevelSelected"));
			// A delay of 0 still defers LoadLevel through Invoke instead of calling it here, so
			// the opacity change below runs first.
			Invoke("LoadLevel", 0);
			ChaneOpacity(StagesObjects[0]);
		}

		if (Input.GetMouseButton(0) && StagesObjects[1].GetComponent<GUITexture>().HitTest(Input.mousePosition) && StagesObjects[1].GetComponent<GUITexture>().texture != LookTexture)
		{
			ShowStartApp_ADD();
			if (PlayerPrefs.GetInt("Snow") == 1)
			{
				PlayerPrefs.SetInt("LevelSelected", 2);
			}
			else
			{
				PlayerPrefs.SetInt("LevelSelected", 8);
			}
			Invoke("LoadLevel", 0);
			ChaneOpacity(StagesObjects[1]);
		}
		if (Input.GetMouseButton(0) && StagesObjects[2].GetComponent<GUITexture>().HitTest(Input.mousePosition) && StagesObjects[2].GetComponent<GUITexture>().texture != LookTexture)
		{
			ShowStartApp_ADD();
			if (PlayerPrefs.GetInt("Snow") == 1)
			{
				PlayerPrefs.SetInt("LevelSelected", 3);
			}
			else
			{
				PlayerPrefs.SetInt("LevelSelected", 9);
			}
			Invoke("LoadLevel", 0);
			ChaneOpacity(StagesObjects[2]);
		}
		if (Input.GetMouseButton(0) && StagesObjects[3].GetComponent<GUITexture>().HitTest(Input.mousePosition) && StagesObjects[3].GetComponent<GUITexture>().texture != LookTexture)
		{
			ShowStartApp_ADD();
			if (PlayerPrefs.GetInt("Snow") == 1)
			{
				PlayerPrefs.SetInt("LevelSelected", 4);
			}
			else
			{
				PlayerPrefs.SetInt("LevelSelected", 10);
			}
			Invoke("LoadLevel", 0);
			ChaneOpacity(StagesObjects[3]);
		}
		if (Input.GetMouseButton(0) && StagesObjects[4].GetComponent<GUITexture>().HitTest(Input.mousePosition) && StagesObjects[4].GetComponent<GUITexture>().texture != LookTexture)
		{
			ShowStartApp_ADD();
			if (PlayerPrefs.GetInt("Snow") == 1)
			{
				PlayerPrefs.SetInt("LevelSelected", 5);
			}
			else
			{
				PlayerPrefs.SetInt("LevelSelected", 11);
			}
			Invoke("LoadLevel", 0);
			ChaneOpacity(StagesObjects[4]);
		}
		if (Input.GetMouseButton(0) && StagesObjects[5].GetComponent<GUITexture>().HitTest(Input.mousePosition) && StagesObjects[5].GetComponent<GUITexture>().texture != LookTexture)
		{
			ShowStartApp_ADD();
			if (PlayerPrefs.GetInt("Snow") == 1)
			{
				PlayerPrefs.SetInt("LevelSelected", 6);
			}
			else
			{
				PlayerPrefs.SetInt("LevelSelected", 12);
			}
			Invoke("LoadLevel", 0);
			ChaneOpacity(StagesObjects[5]);
		}

		// Stages 6 to 14 map to levels 7 to 15 whatever the Snow key holds.
		if (Input.GetMouseButton(0) && StagesObjects[6].GetComponent<GUITexture>().HitTest(Input.mousePosition) && StagesObjects[6].GetComponent<GUITexture>().texture != LookTexture)
		{
			ShowStartApp_ADD();
			PlayerPrefs.SetInt("LevelSelected", 7);
			Invoke("LoadLevel", 0);
			ChaneOpacity(StagesObjects[6]);
		}
		if (Input.GetMouseButton(0) && StagesObjects[7].GetComponent<GUITexture>().HitTest(Input.mousePosition) && StagesObjects[7].GetComponent<GUITexture>().texture != LookTexture)
		{
			ShowStartApp_ADD();
			PlayerPrefs.SetInt("LevelSelected", 8);
			Invoke("LoadLevel", 0);
			ChaneOpacity(StagesObjects[7]);
		}
		if (Input.GetMouseButton(0) && StagesObjects[8].GetComponent<GUITexture>().HitTest(Input.mousePosition) && StagesObjects[8].GetComponent<GUITexture>().texture != LookTexture)
		{
			ShowStartApp_ADD();
			PlayerPrefs.SetInt("LevelSelected", 9);
			Invoke("LoadLevel", 0);
			ChaneOpacity(StagesObjects[8]);
		}
		if (Input.GetMouseButton(0) && StagesObjects[9].GetComponent<GUITexture>().HitTest(Input.mousePosition) && StagesObjects[9].GetComponent<GUITexture>().texture != LookTexture)
		{
			ShowStartApp_ADD();
			PlayerPrefs.SetInt("LevelSelected", 10);
			Invoke("LoadLevel", 0);
			ChaneOpacity(StagesObjects[9]);
		}
		if (Input.GetMouseButton(0) && StagesObjects[10].GetComponent<GUITexture>().HitTest(Input.mousePosition) && StagesObjects[10].GetComponent<GUITexture>().texture != LookTexture)
		{
			ShowStartApp_ADD();
			PlayerPrefs.SetInt("LevelSelected", 11);
			Invoke("LoadLevel", 0);
			ChaneOpacity(StagesObjects[10]);
		}
		if (Input.GetMouseButton(0) && StagesObjects[11].GetComponent<GUITexture>().HitTest(Input.mousePosition) && StagesObjects[11].GetComponent<GUITexture>().texture != LookTexture)
		{
			ShowStartApp_ADD();
			PlayerPrefs.SetInt("LevelSelected", 12);
			Invoke("LoadLevel", 0);
			ChaneOpacity(StagesObjects[11]);
		}
		if (Input.GetMouseButton(0) && StagesObjects[12].GetComponent<GUITexture>().HitTest(Input.mousePosition) && StagesObjects[12].GetComponent<GUITexture>().texture != LookTexture)
		{
			ShowStartApp_ADD();
			PlayerPrefs.SetInt("LevelSelected", 13);
			Invoke("LoadLevel", 0);
			ChaneOpacity(StagesObjects[12]);
		}
		if (Input.GetMouseButton(0) && StagesObjects[13].GetComponent<GUITexture>().HitTest(Input.mousePosition) && StagesObjects[13].GetComponent<GUITexture>().texture != LookTexture)
		{
			ShowStartApp_ADD();
			PlayerPrefs.SetInt("LevelSelected", 14);
			Invoke("LoadLevel", 0);
			ChaneOpacity(StagesObjects[13]);
		}
		if (Input.GetMouseButton(0) && StagesObjects[14].GetComponent<GUITexture>().HitTest(Input.mousePosition) && StagesObjects[14].GetComponent<GUITexture>().texture != LookTexture)
		{
			ShowStartApp_ADD();
			PlayerPrefs.SetInt("LevelSelected", 15);
			Invoke("LoadLevel", 0);
			ChaneOpacity(StagesObjects[14]);
		}
	}

	void ShowStartApp_ADD()
	{
	}

	/// <summary>
	/// Hides every stage object and swaps Disable for Enable before loading. The static
	/// ShowThePanels.showPanels chooses between the CarSelection scene and the other named scene.
	/// Application.LoadLevel needs the name to be in the build's scene list.
	/// </summary>
	void LoadLevel()
	{
		for (int A = 0; A < StagesObjects.Length; A++)
		{
			StagesObjects[A].gameObject.SetActive(false);
		}
		Disable.gameObject.SetActive(false);
		Enable.gameObject.SetActive(true);
		if (ShowThePanels.showPanels)
		{



			Application.LoadLevel("CarSelection");
		}
		else
			Application.LoadLevel("Chingchi");
	}
	void LoadLevelNow()
	{
	}

	/// <summary>
	/// Color is a struct, so the copy is edited and assigned back; setting alpha on the property
	/// directly would not compile. An alpha of 0.4 dims the tapped stage.
	/// </summary>
	void ChaneOpacity(Transform Obj)
	{
		Color c2 = Obj.GetComponent<GUITexture>().color;
		c2.a = 0.4f;
		Obj.GetComponent<GUITexture>().color = c2;
	}


}
