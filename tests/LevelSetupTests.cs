/*
 * Checks what TempGameManager does at startup for a given LevelSelected: which environment and
 * level object it turns on, where it places the player, which skybox and camera far clip it sets,
 * whether it requests an interstitial, and how it later marks terrain static. Layout builds the
 * scene with the player and camera under one Controls parent and fills every reference the manager
 * reads, and Level reads the numbered level fields by reflection. Each test sets PlayerPrefs
 * before Layout, since the manager reads them in Awake, which EngineHost.Begin runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>TempGameManager builds the chosen level from "LevelSelected" in Awake.</summary>
public class LevelSetupTests : EngineTest
{
    TempGameManager manager;
    LevelRig rig;

    /// <summary>The level scene: the manager, three terrains (each with a mesh collider), the
    /// environment prefabs with their parents inside Env2 and Env3, sixteen level objects, the
    /// player and camera under one "Controls" parent, 15 positions and three skyboxes.</summary>
    void Layout(int level)
    {
        // Must be set before Begin, because the level is read in Awake.
        PlayerPrefs.SetInt("LevelSelected", level);
        manager = Add<TempGameManager>(Obj("GameManager"));
        rig = new LevelRig();
        GameObject controls = Obj("Controls");
        // The player and camera are parented under Controls, so the tests can check that the
        // manager detaches them.
        rig.Player.transform.SetParent(controls.transform);
        rig.CameraRig.transform.SetParent(controls.transform);
        manager.Control = rig.Player;
        manager.cameraObj = rig.CameraRig;
        manager.MainCameraObj = rig.CameraObj;
        manager.Env1 = Terrain("Env1");
        manager.Env2 = Terrain("Env2");
        manager.Env3 = Terrain("Env3");
        manager.Env2Parent = Obj("Env2Parent", manager.Env2);
        manager.Env3Parent = Obj("Env3Parent", manager.Env3);
        manager.InstantiateEnv2 = EngineHost.Prefab("Village");
        manager.InstantiateEnv3 = EngineHost.Prefab("Hills");
        // Each prefab carries a child with a mesh collider; the static check reads child 0 of the
        // clone.
        Add<MeshCollider>(Obj("Houses", manager.InstantiateEnv2));
        Add<MeshCollider>(Obj("Rocks", manager.InstantiateEnv3));
        // Level_1 to Level_16 are set by field name, and the even-numbered ones start active, so
        // the checks show unchosen levels being switched off as well as the chosen one on.
        for (int i = 1; i <= 16; i++)
            typeof(TempGameManager).GetField("Level_" + i).SetValue(manager, Obj("Level" + i, null, i % 2 == 0));
        // Position i is (10·i, 1, 5): level 3 uses index 2, giving (20, 1, 5), and level 1 uses
        // index 0.
        manager.Player_Positions_AcordToLevel = Enumerable.Range(0, 15).Select(i => new Vector3(10 * i, 1, 5)).ToArray();
        manager.Skybox_According_To_Level = new[] { "Day", "Snow", "Dusk" }.Select(s => new Material(Shader.Find(s))).ToArray();
        // Starts at 20, so the change to 80 made by the manager can be seen.
        EnemyAI.ActiveRange = 20;
    }

    GameObject Terrain(string name)
    {
        // Each terrain starts hidden and holds a ground child with a mesh collider.
        GameObject env = Obj(name, null, false);
        Add<MeshCollider>(Obj(name + "Ground", env));
        return env;
    }

    GameObject Level(int i) => (GameObject)typeof(TempGameManager).GetField("Level_" + i).GetValue(manager);

    [Fact]
    public void AwakeBuildsTheChosenLevelAndMarksItsTerrainStaticLater()
    {
        Layout(3);
        EngineHost.Begin();

        // Level 3 turns on Env2 only and places a Village clone at the local origin of Env2Parent.
        Assert.True(manager.Env2.activeSelf);
        Assert.False(manager.Env1.activeSelf || manager.Env3.activeSelf);
        GameObject copy = manager.Env2Parent.transform.GetChild(0).gameObject;
        Assert.Equal("Village(Clone)", copy.name);
        Assert.Equal(Vector3.zero, copy.transform.localPosition);
        Assert.Equal(new[] { 3 }, Enumerable.Range(1, 16).Where(i => Level(i).activeSelf));
        Assert.Null(rig.Player.transform.parent);
        Assert.Null(rig.CameraRig.transform.parent);
        Assert.Equal(new Vector3(20, 1, 5), rig.Player.transform.position);
        Assert.Same(manager.Skybox_According_To_Level[1], RenderSettings.skybox);
        Assert.Equal(1000, rig.CameraObj.GetComponent<Camera>().farClipPlane);
        Assert.Equal(80, EnemyAI.ActiveRange);
        Assert.Contains("AdmobAd: no interstitial is loaded", EngineHost.Logs);
        Assert.False(TempGameManager.CutsceneOver);

        // Static marking waits about three seconds: it has not happened at 2.9 s and is done by
        // 3.1 s for the clone's child and Env2's ground, but never for the unused Env1.
        EngineHost.Run(2.9f);
        Assert.False(copy.transform.GetChild(0).gameObject.isStatic);
        EngineHost.Run(0.2f);
        Assert.True(copy.transform.GetChild(0).gameObject.isStatic);
        Assert.True(manager.Env2.transform.GetChild(0).gameObject.isStatic);
        Assert.False(manager.Env1.transform.GetChild(0).gameObject.isStatic);
    }

    [Fact]
    public void EnvOneLevelsShortenTheFarClipAndBoughtNoAdsSkipsTheInterstitial()
    {
        // With RemoveADDS bought, no AdmobAd line is logged.
        PlayerPrefs.SetInt("RemoveADDS", 1);
        Layout(1);
        EngineHost.Begin();

        Assert.True(manager.Env1.activeSelf);
        Assert.Equal(0, manager.Env2Parent.transform.childCount);
        Assert.True(Level(1).activeSelf && !Level(2).activeSelf);
        Assert.Equal(new Vector3(0, 1, 5), rig.Player.transform.position);
        Assert.Same(manager.Skybox_According_To_Level[0], RenderSettings.skybox);
        // Env1 levels get a far clip of 55, against 1000 for Env2.
        Assert.Equal(55, rig.CameraObj.GetComponent<Camera>().farClipPlane);
        Assert.DoesNotContain(EngineHost.Logs, l => l.StartsWith("AdmobAd"));
    }
}
