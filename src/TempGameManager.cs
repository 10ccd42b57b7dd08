/*
 * Sets up a gameplay scene for the level number stored under the "LevelSelected" PlayerPrefs key.
 * Awake does all the work: it registers the static Instance, resets static state, may show an
 * interstitial ad, and then picks one of three environments for the level. It optionally clones
 * that environment's prefab, enables the matching Level_N object through ActivateLevel, detaches
 * the camera and player control, moves the control to a spawn point and swaps the skybox. Three
 * seconds later a by-name Invoke runs TurnToStatic, which marks collider objects in whichever
 * environments are then active as static. A stored value outside 1 to 16 skips all level setup and
 * leaves the scene as authored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class TempGameManager : MonoBehaviour
{
    /// <summary>
    /// Root of the player control; each level branch detaches it from its parent and places it at
    /// that level's spawn point.
    /// </summary>
    public GameObject Control;
    /// <summary>
    /// Detached from its parent in every level branch, together with Control.
    /// </summary>
    public GameObject cameraObj;
    /// <summary>
    /// Only its Camera component is used here: the far clip plane is set to 55 in the levels that
    /// use Env1.
    /// </summary>
    public GameObject MainCameraObj;
    public Vector3 Pos;
    /// <summary>
    /// Static singleton assigned in Awake; if more than one manager wakes, the last assignment
    /// wins.
    /// </summary>
    public static TempGameManager Instance = null;

    /// <summary>
    /// One root object per level. ActivateLevel enables the one whose number matches LevelSelected
    /// and disables the other fifteen. All sixteen fields must be assigned, because every branch
    /// touches each of them.
    /// </summary>
    public GameObject Level_1;
    public GameObject Level_2;
    public GameObject Level_3;
    public GameObject Level_4;
    public GameObject Level_5;
    public GameObject Level_6;
    public GameObject Level_7;
    public GameObject Level_8;
    public GameObject Level_9;
    public GameObject Level_10;
    public GameObject Level_11;
    public GameObject Level_12;
    public GameObject Level_13;
    public GameObject Level_14;
    public GameObject Level_15;
    public GameObject Level_16;
    public GameObject[] PlayerControls;
    /// <summary>
    /// Spawn points indexed from zero: level 1 reads slot 0 and level 4 reads slot 3. The highest
    /// index read is 14, so the array needs at least 15 entries or Awake throws for level 15.
    /// </summary>
    public Vector3[] Player_Positions_AcordToLevel;

    /// <summary>
    /// Three skyboxes, one per environment: index 0 for Env1 levels, 1 for Env2 levels and 2 for
    /// Env3 levels, so the array needs at least three entries.
    /// </summary>
    public Material[] Skybox_According_To_Level;
    /// <summary>
    /// Scene environments. Awake activates one of them per level, and TurnToStatic walks whichever
    /// are active when it runs.
    /// </summary>
    public GameObject Env1;
    public GameObject Env2;
    public GameObject Env3;

    /// <summary>
    /// Prefabs cloned by the Env*Instantiation methods and placed at the origin of the matching
    /// parent.
    /// </summary>
    public GameObject InstantiateEnv1;
    public GameObject InstantiateEnv2;
    public GameObject InstantiateEnv3;
    /// <summary>
    /// Parents for the Env2 and Env3 clones; the Env1 clone goes directly under Env1 instead.
    /// </summary>
    public GameObject Env2Parent;
    public GameObject Env3Parent;
    /// <summary>
    /// Static, so it keeps its value across scene loads; Awake resets it to false each time this
    /// manager starts.
    /// </summary>
    public static bool CutsceneOver;
    public bool WheelDust;

    //------ making of terrain env static to remove lag--------------
    void TurnToStatic(GameObject obj)
    {
        // GetComponentsInChildren without the includeInactive argument returns only components on
        // active objects, and it searches obj itself as well as its descendants. Only the
        // GameObject that holds each collider is flagged, so objects without a MeshCollider keep
        // their current setting.
        MeshCollider[] col = obj.GetComponentsInChildren<MeshCollider>();
        for(int i=0 ;i<col.Length;i++)
        {
            col[i].transform.gameObject.isStatic = true;
        }
    }

    /// <summary>
    /// This parameterless overload exists so Awake can schedule it by name with Invoke, which only
    /// calls methods without parameters. Each environment is checked on its own, so if two are
    /// active, both are processed. An inactive environment is skipped because its children would
    /// not be returned anyway.
    /// </summary>
    void TurnToStatic()
    {
        if(Env1.gameObject.activeInHierarchy)
        {
            TurnToStatic(Env1);
        }
        if(Env2.gameObject.activeInHierarchy)
        {
            TurnToStatic(Env2);
        }
        if(Env3.gameObject.activeInHierarchy)
        {
            TurnToStatic(Env3);
        }
    }

    /// <summary>
    /// Every level branch below follows the same order: clone the environment prefab if needed,
    /// activate the environment, schedule TurnToStatic, enable the level object, detach the camera
    /// and control, place the control, and then set the skybox and enemy range.
    /// </summary>
    void Awake()
    {
        Instance = this;										//initialize GameManager
        // Static fields survive scene reloads, so the cutscene flag is cleared here for the new
        // run.
        CutsceneOver = false;

        // GetInt returns 0 for a missing key, so ads are shown until "RemoveADDS" has been saved as
        // exactly 1.
        if (PlayerPrefs.GetInt("RemoveADDS") != 1)				//ads
        {
            AdmobAd.Instance().ShowInterstitialAd();			//call ads
            AdmobAd.Instance().LoadInterstitialAd();			//load ads
        }

        Application.targetFrameRate = 30;                       //max frame rate of app initialize
        AudioListener.volume = 1;								//audio listenr initialize to 1

        // Because the field is static, it would otherwise still hold a reference from an earlier
        // load of the scene.
        TutorialHandling.Instance = null;						//tutorial handle null at first

        Instance = this;

        // With no saved level, or any value other than 1 to 16, none of these branches match. No
        // environment, level object, spawn point or skybox is set in that case. Each test re-reads
        // PlayerPrefs, and the value stays the same throughout, since nothing here writes it.
        if (PlayerPrefs.GetInt("LevelSelected") == 1)
        {
            // Env1 levels shorten the camera's far clip plane to 55. The Env2 and Env3 branches
            // never touch it, so they keep whatever far plane the Camera has in the scene.
            MainCameraObj.GetComponent<Camera>().far = 55;
            Env1.gameObject.SetActive(true);
            // Delayed by three seconds of scaled time and resolved by name, so renaming
            // TurnToStatic also requires updating every one of these strings.
            Invoke("TurnToStatic", 3);
            // Enables Level_1 and disables the rest, reading the same PlayerPrefs value again.
            ActivateLevel();

            // Setting parent to null keeps the world pose but makes these root objects, so the
            // localPosition assigned to Control next is in effect a world position.
            cameraObj.transform.parent = null;
            Control.transform.parent = null;
            // Level 1 takes spawn slot 0.
            Control.transform.localPosition = Player_Positions_AcordToLevel[0];
            // Skybox 0 goes with Env1.
            RenderSettings.skybox = Skybox_According_To_Level[0];
            // Static field on EnemyAI; every level branch assigns the same value of 80.
            EnemyAI.ActiveRange = 80;
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 2)
        {
            MainCameraObj.GetComponent<Camera>().far = 55;
            Env1.gameObject.SetActive(true);
            Invoke("TurnToStatic", 3);
            ActivateLevel();

            cameraObj.transform.parent = null;
            Control.transform.parent = null;
            // Level 2 shares Env1, skybox 0 and the far plane of 55 with level 1, but it spawns
            // from slot 1.
            Control.transform.localPosition = Player_Positions_AcordToLevel[1];
            RenderSettings.skybox = Skybox_According_To_Level[0];
            EnemyAI.ActiveRange = 80;
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 3)
        {
            // Clones the Env2 prefab before Env2 is turned on. The clone goes under Env2Parent
            // with an identity local transform.
            Env2Instantiation();
            Env2.gameObject.SetActive(true);
            Invoke("TurnToStatic", 3);
            ActivateLevel();

            cameraObj.transform.parent = null;
            Control.transform.parent = null;
            // Level 3 uses spawn slot 2 and skybox 1.
            Control.transform.localPosition = Player_Positions_AcordToLevel[2];
            RenderSettings.skybox = Skybox_According_To_Level[1];
            EnemyAI.ActiveRange = 80;
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 4)
        {
            // Env3 branches like this one clone the Env3 prefab under Env3Parent first, then
            // activate Env3 and use skybox 2. Level 4 spawns from slot 3.
            Env3Instantiation();
            Env3.gameObject.SetActive(true);
            Invoke("TurnToStatic", 3);
            ActivateLevel();

            cameraObj.transform.parent = null;
            Control.transform.parent = null;
            Control.transform.localPosition = Player_Positions_AcordToLevel[3];
            RenderSettings.skybox = Skybox_According_To_Level[2];
            EnemyAI.ActiveRange = 80;
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 5)
        {
            // Level 5 does the same Env1 setup as level 1 but sets the far plane last instead of
            // first. The order does not matter, since nothing in between reads it.
            Env1.gameObject.SetActive(true);
            Invoke("TurnToStatic", 3);
            ActivateLevel();

            cameraObj.transform.parent = null;
            Control.transform.parent = null;
            Control.transform.localPosition = Player_Positions_AcordToLevel[4];
            RenderSettings.skybox = Skybox_According_To_Level[0];
            EnemyAI.ActiveRange = 80;
            MainCameraObj.GetComponent<Camera>().far = 55;

        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 6)
        {
            // Level 6: Env2 clone, spawn slot 5, skybox 1.
            Env2Instantiation();
            Env2.gameObject.SetActive(true);
            Invoke("TurnToStatic", 3);
            ActivateLevel();

            cameraObj.transform.parent = null;
            Control.transform.parent = null;
            Control.transform.localPosition = Player_Positions_AcordToLevel[5];
            RenderSettings.skybox = Skybox_According_To_Level[1];
            EnemyAI.ActiveRange = 80;
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 7)
        {
            // Level 7: Env3 clone, spawn slot 6, skybox 2.
            Env3Instantiation();
            Env3.gameObject.SetActive(true);
            Invoke("TurnToStatic", 3);
            ActivateLevel();

            cameraObj.transform.parent = null;
            Control.transform.parent = null;
            Control.transform.localPosition = Player_Positions_AcordToLevel[6];
            RenderSettings.skybox = Skybox_According_To_Level[2];
            EnemyAI.ActiveRange = 80;
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 8)
        {
            // Level 8: Env1, spawn slot 7, skybox 0, far plane 55.
            Env1.gameObject.SetActive(true);
            Invoke("TurnToStatic", 3);
            ActivateLevel();

            cameraObj.transform.parent = null;
            Control.transform.parent = null;
            Control.transform.localPosition = Player_Positions_AcordToLevel[7];
            RenderSettings.skybox = Skybox_According_To_Level[0];
            EnemyAI.ActiveRange = 80;
            MainCameraObj.GetComponent<Camera>().far = 55;
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 9)
        {
            // Level 9 activates Env2 and uses skybox 1 without calling Env2Instantiation; it
            // spawns from slot 8.
            Env2.gameObject.SetActive(true);
            Invoke("TurnToStatic", 3);
            ActivateLevel();

            cameraObj.transform.parent = null;
            Control.transform.parent = null;
            Control.transform.localPosition = Player_Positions_AcordToLevel[8];
            RenderSettings.skybox = Skybox_According_To_Level[1];
            EnemyAI.ActiveRange = 80;
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 10)
        {
            // Level 10: Env1, spawn slot 1, skybox 0, far plane 55, and the listener volume is
            // assigned 1 a second time.
            Env1.gameObject.SetActive(true);
            Invoke("TurnToStatic", 3);
            ActivateLevel();

            cameraObj.transform.parent = null;
            Control.transform.parent = null;
            Control.transform.localPosition = Player_Positions_AcordToLevel[1];
            RenderSettings.skybox = Skybox_According_To_Level[0];
            EnemyAI.ActiveRange = 80;

            AudioListener.volume = 1;
            MainCameraObj.GetComponent<Camera>().far = 55;
        }

        else if (PlayerPrefs.GetInt("LevelSelected") == 11)
        {
            // Level 11: Env3 clone, spawn slot 10, skybox 2.
            Env3Instantiation();
            Env3.gameObject.SetActive(true);
            Invoke("TurnToStatic", 3);
            ActivateLevel();

            cameraObj.transform.parent = null;
            Control.transform.parent = null;
            Control.transform.localPosition = Player_Positions_AcordToLevel[10];
            RenderSettings.skybox = Skybox_According_To_Level[2];
            EnemyAI.ActiveRange = 80;
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 12)
        {
            // Level 12: Env2 without a clone, spawn slot 11, skybox 1.
            Env2.gameObject.SetActive(true);
            Invoke("TurnToStatic", 3);
            ActivateLevel();

            cameraObj.transform.parent = null;
            Control.transform.parent = null;
            Control.transform.localPosition = Player_Positions_AcordToLevel[11];
            RenderSettings.skybox = Skybox_According_To_Level[1];
            EnemyAI.ActiveRange = 80;
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 13)
        {
            // Level 13: Env3 clone, spawn slot 6, skybox 2.
            Env3Instantiation();
            Env3.gameObject.SetActive(true);
            Invoke("TurnToStatic", 3);
            ActivateLevel();

            cameraObj.transform.parent = null;
            Control.transform.parent = null;
            Control.transform.localPosition = Player_Positions_AcordToLevel[6];
            RenderSettings.skybox = Skybox_According_To_Level[2];
            EnemyAI.ActiveRange = 80;
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 14)
        {
            // Level 14: Env1, spawn slot 13, skybox 0, far plane 55.
            Env1.gameObject.SetActive(true);
            Invoke("TurnToStatic", 3);
            ActivateLevel();

            cameraObj.transform.parent = null;
            Control.transform.parent = null;
            Control.transform.localPosition = Player_Positions_AcordToLevel[13];
            RenderSettings.skybox = Skybox_According_To_Level[0];
            EnemyAI.ActiveRange = 80;
            MainCameraObj.GetComponent<Camera>().far = 55;
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 15)
        {
            // Level 15: Env2 without a clone, spawn slot 14, skybox 1. This is the highest spawn
            // index any branch reads.
            Env2.gameObject.SetActive(true);
            Invoke("TurnToStatic", 3);
            ActivateLevel();

            cameraObj.transform.parent = null;
            Control.transform.parent = null;
            Control.transform.localPosition = Player_Positions_AcordToLevel[14];
            RenderSettings.skybox = Skybox_According_To_Level[1];
            EnemyAI.ActiveRange = 80;
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 16)
        {
            // Level 16: Env3 clone, spawn slot 6, skybox 2.
            Env3Instantiation();
            Env3.gameObject.SetActive(true);
            Invoke("TurnToStatic", 3);
            ActivateLevel();

            cameraObj.transform.parent = null;
            Control.transform.parent = null;
            Control.transform.localPosition = Player_Positions_AcordToLevel[6];
            RenderSettings.skybox = Skybox_According_To_Level[2];
            EnemyAI.ActiveRange = 80;
        }
    }

    /// <summary>
    /// Setting transform.parent keeps the world pose, so the local position, rotation and scale are
    /// reset afterwards. That puts the clone exactly on the parent's origin with the parent's
    /// orientation and scale. Each call creates one more clone; nothing here removes earlier ones.
    /// </summary>
    void Env1Instantiation()
    {
        // The position and rotation passed here are both replaced once the clone is parented and
        // its local transform is reset.
        GameObject newEnv1 = Instantiate(InstantiateEnv1, Vector3.zero, transform.rotation);
        newEnv1.transform.parent = Env1.transform;
        newEnv1.transform.localPosition = Vector3.zero;
        newEnv1.transform.localEulerAngles = Vector3.zero;
        newEnv1.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Same steps as Env1Instantiation, but the clone goes under Env2Parent rather than under the
    /// environment object itself. Levels 3 and 6 call it just before activating Env2.
    /// </summary>
    void Env2Instantiation()
    {
        GameObject newEnv2 = Instantiate(InstantiateEnv2, Vector3.zero, transform.rotation);
        newEnv2.transform.parent = Env2Parent.transform;
        newEnv2.transform.localPosition = Vector3.zero;
        newEnv2.transform.localEulerAngles = Vector3.zero;
        newEnv2.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Same steps for the Env3 prefab under Env3Parent. Levels 4, 7, 11, 13 and 16 call it before
    /// activating Env3.
    /// </summary>
    void Env3Instantiation()
    {
        GameObject newEnv3 = Instantiate(InstantiateEnv3, Vector3.zero, transform.rotation);
        newEnv3.transform.parent = Env3Parent.transform;
        newEnv3.transform.localPosition = Vector3.zero;
        newEnv3.transform.localEulerAngles = Vector3.zero;
        newEnv3.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Makes exactly one of Level_1 to Level_16 active, the one numbered like LevelSelected, by
    /// writing all sixteen flags in each branch so the scene's authored active states are
    /// overridden. For a value outside 1 to 16, no branch runs and every level object keeps its
    /// authored state. Awake only calls this after one of its own branches has matched.
    /// </summary>
    void ActivateLevel()
    {
        // Example: with LevelSelected set to 3, the first two tests fail and the third branch
        // turns Level_3 on and the other fifteen off.
        if (PlayerPrefs.GetInt("LevelSelected") == 1)
        {
            Level_1.gameObject.SetActive(true);
            Level_2.gameObject.SetActive(false);
            Level_3.gameObject.SetActive(false);
            Level_4.gameObject.SetActive(false);
            Level_5.gameObject.SetActive(false);
            Level_6.gameObject.SetActive(false);
            Level_7.gameObject.SetActive(false);
            Level_8.gameObject.SetActive(false);
            Level_9.gameObject.SetActive(false);
            Level_10.gameObject.SetActive(false);
            Level_11.gameObject.SetActive(false);
            Level_12.gameObject.SetActive(false);
            Level_13.gameObject.SetActive(false);
            Level_14.gameObject.SetActive(false);
            Level_15.gameObject.SetActive(false);
            Level_16.gameObject.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 2)
        {
            Level_1.gameObject.SetActive(false);
            Level_2.gameObject.SetActive(true);
            Level_3.gameObject.SetActive(false);
            Level_4.gameObject.SetActive(false);
            Level_5.gameObject.SetActive(false);
            Level_6.gameObject.SetActive(false);
            Level_7.gameObject.SetActive(false);
            Level_8.gameObject.SetActive(false);
            Level_9.gameObject.SetActive(false);
            Level_10.gameObject.SetActive(false);
            Level_11.gameObject.SetActive(false);
            Level_12.gameObject.SetActive(false);
            Level_13.gameObject.SetActive(false);
            Level_14.gameObject.SetActive(false);
            Level_15.gameObject.SetActive(false);
            Level_16.gameObject.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 3)
        {
            Level_1.gameObject.SetActive(false);
            Level_2.gameObject.SetActive(false);
            Level_3.gameObject.SetActive(true);
            Level_4.gameObject.SetActive(false);
            Level_5.gameObject.SetActive(false);
            Level_6.gameObject.SetActive(false);
            Level_7.gameObject.SetActive(false);
            Level_8.gameObject.SetActive(false);
            Level_9.gameObject.SetActive(false);
            Level_10.gameObject.SetActive(false);
            Level_11.gameObject.SetActive(false);
            Level_12.gameObject.SetActive(false);
            Level_13.gameObject.SetActive(false);
            Level_14.gameObject.SetActive(false);
            Level_15.gameObject.SetActive(false);
            Level_16.gameObject.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 4)
        {
            Level_1.gameObject.SetActive(false);
            Level_2.gameObject.SetActive(false);
            Level_3.gameObject.SetActive(false);
            Level_4.gameObject.SetActive(true);
            Level_5.gameObject.SetActive(false);
            Level_6.gameObject.SetActive(false);
            Level_7.gameObject.SetActive(false);
            Level_8.gameObject.SetActive(false);
            Level_9.gameObject.SetActive(false);
            Level_10.gameObject.SetActive(false);
            Level_11.gameObject.SetActive(false);
            Level_12.gameObject.SetActive(false);
            Level_13.gameObject.SetActive(false);
            Level_14.gameObject.SetActive(false);
            Level_15.gameObject.SetActive(false);
            Level_16.gameObject.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 5)
        {
            Level_1.gameObject.SetActive(false);
            Level_2.gameObject.SetActive(false);
            Level_3.gameObject.SetActive(false);
            Level_4.gameObject.SetActive(false);
            Level_5.gameObject.SetActive(true);
            Level_6.gameObject.SetActive(false);
            Level_7.gameObject.SetActive(false);
            Level_8.gameObject.SetActive(false);
            Level_9.gameObject.SetActive(false);
            Level_10.gameObject.SetActive(false);
            Level_11.gameObject.SetActive(false);
            Level_12.gameObject.SetActive(false);
            Level_13.gameObject.SetActive(false);
            Level_14.gameObject.SetActive(false);
            Level_15.gameObject.SetActive(false);
            Level_16.gameObject.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 6)
        {
            // The branches differ only in which single field receives true. Here that is Level_6,
            // for a stored value of 6.
            Level_1.gameObject.SetActive(false);
            Level_2.gameObject.SetActive(false);
            Level_3.gameObject.SetActive(false);
            Level_4.gameObject.SetActive(false);
            Level_5.gameObject.SetActive(false);
            Level_6.gameObject.SetActive(true);
            Level_7.gameObject.SetActive(false);
            Level_8.gameObject.SetActive(false);
            Level_9.gameObject.SetActive(false);
            Level_10.gameObject.SetActive(false);
            Level_11.gameObject.SetActive(false);
            Level_12.gameObject.SetActive(false);
            Level_13.gameObject.SetActive(false);
            Level_14.gameObject.SetActive(false);
            Level_15.gameObject.SetActive(false);
            Level_16.gameObject.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 7)
        {
            Level_1.gameObject.SetActive(false);
            Level_2.gameObject.SetActive(false);
            Level_3.gameObject.SetActive(false);
            Level_4.gameObject.SetActive(false);
            Level_5.gameObject.SetActive(false);
            Level_6.gameObject.SetActive(false);
            Level_7.gameObject.SetActive(true);
            Level_8.gameObject.SetActive(false);
            Level_9.gameObject.SetActive(false);
            Level_10.gameObject.SetActive(false);
            Level_11.gameObject.SetActive(false);
            Level_12.gameObject.SetActive(false);
            Level_13.gameObject.SetActive(false);
            Level_14.gameObject.SetActive(false);
            Level_15.gameObject.SetActive(false);
            Level_16.gameObject.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 8)
        {
            Level_1.gameObject.SetActive(false);
            Level_2.gameObject.SetActive(false);
            Level_3.gameObject.SetActive(false);
            Level_4.gameObject.SetActive(false);
            Level_5.gameObject.SetActive(false);
            Level_6.gameObject.SetActive(false);
            Level_7.gameObject.SetActive(false);
            Level_8.gameObject.SetActive(true);
            Level_9.gameObject.SetActive(false);
            Level_10.gameObject.SetActive(false);
            Level_11.gameObject.SetActive(false);
            Level_12.gameObject.SetActive(false);
            Level_13.gameObject.SetActive(false);
            Level_14.gameObject.SetActive(false);
            Level_15.gameObject.SetActive(false);
            Level_16.gameObject.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 9)
        {
            Level_1.gameObject.SetActive(false);
            Level_2.gameObject.SetActive(false);
            Level_3.gameObject.SetActive(false);
            Level_4.gameObject.SetActive(false);
            Level_5.gameObject.SetActive(false);
            Level_6.gameObject.SetActive(false);
            Level_7.gameObject.SetActive(false);
            Level_8.gameObject.SetActive(false);
            Level_9.gameObject.SetActive(true);
            Level_10.gameObject.SetActive(false);
            Level_11.gameObject.SetActive(false);
            Level_12.gameObject.SetActive(false);
            Level_13.gameObject.SetActive(false);
            Level_14.gameObject.SetActive(false);
            Level_15.gameObject.SetActive(false);
            Level_16.gameObject.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 10)
        {
            // A stored value of 10 enables Level_10. The level object does not depend on the spawn
            // slot Awake chose for that level.
            Level_1.gameObject.SetActive(false);
            Level_2.gameObject.SetActive(false);
            Level_3.gameObject.SetActive(false);
            Level_4.gameObject.SetActive(false);
            Level_5.gameObject.SetActive(false);
            Level_6.gameObject.SetActive(false);
            Level_7.gameObject.SetActive(false);
            Level_8.gameObject.SetActive(false);
            Level_9.gameObject.SetActive(false);
            Level_10.gameObject.SetActive(true);
            Level_11.gameObject.SetActive(false);
            Level_12.gameObject.SetActive(false);
            Level_13.gameObject.SetActive(false);
            Level_14.gameObject.SetActive(false);
            Level_15.gameObject.SetActive(false);
            Level_16.gameObject.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 11)
        {
            Level_1.gameObject.SetActive(false);
            Level_2.gameObject.SetActive(false);
            Level_3.gameObject.SetActive(false);
            Level_4.gameObject.SetActive(false);
            Level_5.gameObject.SetActive(false);
            Level_6.gameObject.SetActive(false);
            Level_7.gameObject.SetActive(false);
            Level_8.gameObject.SetActive(false);
            Level_9.gameObject.SetActive(false);
            Level_10.gameObject.SetActive(false);
            Level_11.gameObject.SetActive(true);
            Level_12.gameObject.SetActive(false);
            Level_13.gameObject.SetActive(false);
            Level_14.gameObject.SetActive(false);
            Level_15.gameObject.SetActive(false);
            Level_16.gameObject.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 12)
        {
            Level_1.gameObject.SetActive(false);
            Level_2.gameObject.SetActive(false);
            Level_3.gameObject.SetActive(false);
            Level_4.gameObject.SetActive(false);
            Level_5.gameObject.SetActive(false);
            Level_6.gameObject.SetActive(false);
            Level_7.gameObject.SetActive(false);
            Level_8.gameObject.SetActive(false);
            Level_9.gameObject.SetActive(false);
            Level_10.gameObject.SetActive(false);
            Level_11.gameObject.SetActive(false);
            Level_12.gameObject.SetActive(true);
            Level_13.gameObject.SetActive(false);
            Level_14.gameObject.SetActive(false);
            Level_15.gameObject.SetActive(false);
            Level_16.gameObject.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 13)
        {
            Level_1.gameObject.SetActive(false);
            Level_2.gameObject.SetActive(false);
            Level_3.gameObject.SetActive(false);
            Level_4.gameObject.SetActive(false);
            Level_5.gameObject.SetActive(false);
            Level_6.gameObject.SetActive(false);
            Level_7.gameObject.SetActive(false);
            Level_8.gameObject.SetActive(false);
            Level_9.gameObject.SetActive(false);
            Level_10.gameObject.SetActive(false);
            Level_11.gameObject.SetActive(false);
            Level_12.gameObject.SetActive(false);
            Level_13.gameObject.SetActive(true);
            Level_14.gameObject.SetActive(false);
            Level_15.gameObject.SetActive(false);
            Level_16.gameObject.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 14)
        {
            Level_1.gameObject.SetActive(false);
            Level_2.gameObject.SetActive(false);
            Level_3.gameObject.SetActive(false);
            Level_4.gameObject.SetActive(false);
            Level_5.gameObject.SetActive(false);
            Level_6.gameObject.SetActive(false);
            Level_7.gameObject.SetActive(false);
            Level_8.gameObject.SetActive(false);
            Level_9.gameObject.SetActive(false);
            Level_10.gameObject.SetActive(false);
            Level_11.gameObject.SetActive(false);
            Level_12.gameObject.SetActive(false);
            Level_13.gameObject.SetActive(false);
            Level_14.gameObject.SetActive(true);
            Level_15.gameObject.SetActive(false);
            Level_16.gameObject.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 15)
        {
            Level_1.gameObject.SetActive(false);
            Level_2.gameObject.SetActive(false);
            Level_3.gameObject.SetActive(false);
            Level_4.gameObject.SetActive(false);
            Level_5.gameObject.SetActive(false);
            Level_6.gameObject.SetActive(false);
            Level_7.gameObject.SetActive(false);
            Level_8.gameObject.SetActive(false);
            Level_9.gameObject.SetActive(false);
            Level_10.gameObject.SetActive(false);
            Level_11.gameObject.SetActive(false);
            Level_12.gameObject.SetActive(false);
            Level_13.gameObject.SetActive(false);
            Level_14.gameObject.SetActive(false);
            Level_15.gameObject.SetActive(true);
            Level_16.gameObject.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 16)
        {
            // Last branch: Level_16 on and all fifteen earlier level objects off. Any larger
            // stored number falls through with no change.
            Level_1.gameObject.SetActive(false);
            Level_2.gameObject.SetActive(false);
            Level_3.gameObject.SetActive(false);
            Level_4.gameObject.SetActive(false);
            Level_5.gameObject.SetActive(false);
            Level_6.gameObject.SetActive(false);
            Level_7.gameObject.SetActive(false);
            Level_8.gameObject.SetActive(false);
            Level_9.gameObject.SetActive(false);
            Level_10.gameObject.SetActive(false);
            Level_11.gameObject.SetActive(false);
            Level_12.gameObject.SetActive(false);
            Level_13.gameObject.SetActive(false);
            Level_14.gameObject.SetActive(false);
            Level_15.gameObject.SetActive(false);
            Level_16.gameObject.SetActive(true);
        }
    }

}
