/*
 * Exercises how a level ends and what the end-screen and in-game buttons do, by driving the game
 * scripts through EngineHost steps and timed runs and then checking PlayerPrefs keys, object
 * activity and Time.timeScale. The helpers build an objective panel and a row of PointCollision
 * objectives under a PointsCollection, and Reach walks the LevelRig player onto a point so its
 * trigger fires. The scenarios cover objective progress, the major, hostages, planted bombs with a
 * kill-all counter, ad frequency, rate-us, the pause and scene buttons, and the delayed settings
 * pause. Static state such as PointsCollection.Object and Instance is read only after the calls
 * that set it, so the order of the assertions follows the flow of each scenario.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelEndTests : CombatTest
{
    [Fact]
    public void GameCompleteSavesTheLevelHidesTheListedObjectsAndShowsTheCompletePanel()
    {
        // The selected level number names the completion key: 3 here, so the handler is expected
        // to write Level3Completed.
        PlayerPrefs.SetInt("LevelSelected", 3);
        var handler = Add<GameOverAndCompleteHandler>(Obj("Handler"));
        GameObject hud = Obj("Hud"), joystick = Obj("Joystick");
        // Both end panels sit under a parent that starts hidden, so activeInHierarchy on the
        // complete panel also proves that the parent was switched on.
        GameObject panels = Obj("Panels", null, false);
        handler.GameComplete = Obj("Complete", panels, false);
        handler.GameOver = Obj("Over", panels, false);
        handler.RateUsPanel = Obj("RateUs");
        // The null slot checks that the disable list may hold empty entries without the handler
        // failing.
        handler.GameObjectsWhichYouWantTo_Disable = new[] { hud, joystick, null };
        EngineHost.Step();
        // Level 3 is odd, and the rate-us panel is expected to be hidden after the first step;
        // compare the even-level rate-us test below.
        Assert.False(handler.RateUsPanel.activeSelf);

        // Called through the static Instance, which must be set by the handler during the step
        // above.
        GameOverAndCompleteHandler.Instance.GameCompleteFunc();

        Assert.Equal(1, PlayerPrefs.GetInt("Level3Completed"));
        Assert.False(hud.activeSelf);
        Assert.False(joystick.activeSelf);
        Assert.True(handler.GameComplete.activeInHierarchy);
        Assert.False(handler.GameOver.activeSelf);
    }

    /// <summary>The objective panel: root (hidden) -> holder -> the completed objective with its
    /// "done" and "hostages freed" lines.</summary>
    static GameObject ObjectivePanel()
    {
        GameObject done = Obj("Completed", Obj("Holder", Obj("ObjectivePanel", null, false)));
        Obj("Done", done, false);
        Obj("Freed", done, false);
        // Tests read child 0 (Done) and child 1 (Freed) of this object, and its parent is the
        // holder where extra objective lines such as KillAll are added.
        return done;
    }

    /// <summary>Objective points under a PointsCollection; only the first is active. Each point's
    /// trigger carries the PointCollision and its minimap icon.</summary>
    static PointCollision[] Objectives(GameObject done, params Vector3[] at)
    {
        GameObject all = Obj("Objectives");
        var collection = all.AddComponent<PointsCollection>();
        collection.Points = new GameObject[at.Length];
        var points = new PointCollision[at.Length];
        for (int i = 0; i < at.Length; i++)
        {
            // Only point 0 starts active, so each later point can be reached only after the ones
            // before it are completed.
            collection.Points[i] = Obj("Point" + i, all, i == 0);
            collection.Points[i].transform.position = at[i];
            // The trigger and PointCollision live on a Zone child at the point's origin, so
            // PointCollision.transform.parent is the point and parent.parent is the Objectives
            // root.
            GameObject zone = Obj("Zone", collection.Points[i]);
            zone.AddComponent<SphereCollider>().isTrigger = true;
            points[i] = zone.AddComponent<PointCollision>();
            points[i].MapIcon = Obj("MapIcon", zone);
            Obj("Icon", points[i].MapIcon).AddComponent<bl_MiniMapItem>();
            points[i].Objective_Which_Is_Completed = done;
            // An empty hostage array is the default; the hostage test replaces it.
            points[i].Hostage = new GameObject[0];
        }
        return points;
    }

    static void Reach(LevelRig rig, PointCollision point)
    {
        // The player is placed one unit above the zone centre so that his collider overlaps the
        // trigger; two steps give physics time to report the contact and the scripts time to
        // react.
        rig.Player.transform.position = point.transform.position + Vector3.up;
        EngineHost.Step(2);
    }

    [Fact]
    public void ReachingAPointAdvancesToTheNextAndTheLastOneCompletesTheLevel()
    {
        PlayerPrefs.SetInt("LevelSelected", 5);
        var rig = new LevelRig();
        GameOverAndCompleteHandler ends = Ends();
        GameObject done = ObjectivePanel();
        PointCollision[] points = Objectives(done, new Vector3(0, 0, 6), new Vector3(0, 0, 12));
        // Three steps let Awake and Start run on everything before the player moves.
        EngineHost.Step(3);

        Reach(rig, points[0]);
        // Completing point 0 is expected to hide it, show point 1, record point 1's object as
        // PointsCollection.Object, and remove the minimap item from the finished point's icon.
        Assert.False(points[0].gameObject.activeSelf);
        Assert.True(points[1].gameObject.activeInHierarchy);
        Assert.Equal(points[1].transform.parent.gameObject, PointsCollection.Object);
        Assert.Null(points[0].MapIcon.GetComponentInChildren<bl_MiniMapItem>());

        Reach(rig, points[1]);
        // The last point shows the Done line at once, while saving the level and showing the end
        // screen wait for a timed delay.
        Assert.True(done.transform.GetChild(0).gameObject.activeInHierarchy);
        // After two seconds the key is saved, the complete panel is shown, the objective panel is
        // hidden and the game is frozen with timeScale 0.
        EngineHost.Run(2);
        Assert.Equal(1, PlayerPrefs.GetInt("Level5Completed"));
        Assert.True(ends.GameComplete.activeInHierarchy);
        Assert.False(done.activeInHierarchy);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ShootingTheMajorOnTheLastPointShowsHisObjectiveDone()
    {
        // Index 1 picks the second weapon in LevelRig's list, the Thompson rifle, with 0.1 s
        // between shots and 40 damage.
        PlayerPrefs.SetInt("WeaponSelectedIndex", 1);
        var rig = new LevelRig();
        GameObject done = ObjectivePanel();
        PointCollision point = Objectives(done, Vector3.zero)[0];
        // The chain is zone, then point, then Objectives, so this reference is the Objectives
        // root.
        point.ForKillingMajor_RefofParent = point.transform.parent.parent.gameObject;
        // Raised to meet the rifle's ray; the point goes with him.
        GameObject major = Soldier("Major", new Vector3(0.3f, 1.5f, 10));
        Stats(major).MainObjective = true;
        // Reparenting with worldPositionStays false puts the zone at the major's origin, so the
        // objective travels with him.
        point.transform.SetParent(major.transform, false);
        var fire = Obj("FireButton").AddComponent<FireButton>();
        EngineHost.Step(2);

        // Fire is held for one second of game time, which at 0.1 s per shot allows several
        // 40-damage hits before the button is released.
        fire.OnPointerDown(null);
        EngineHost.Run(1);
        fire.OnPointerUp(null);
        Assert.True(Stats(major).health <= 0);
        Assert.True(done.transform.GetChild(0).gameObject.activeInHierarchy);
        // Brake is a static flag that the test expects to be set once the major's objective is
        // shown as done.
        Assert.True(PointsCollection.Brake);
    }

    [Fact]
    public void LastPointWithHostagesFreesThemAndCompletesTheLevel()
    {
        PlayerPrefs.SetInt("LevelSelected", 7);
        var rig = new LevelRig();
        Ends();
        GameObject done = ObjectivePanel();
        // Adds a second child to the holder, next to the completed objective.
        Obj("KillAll", done.transform.parent.gameObject);
        PointCollision point = Objectives(done, new Vector3(0, 0, 6))[0];
        // The hostage is parented under the trigger zone, so the test can check that freeing him
        // detaches him.
        GameObject hostage = Obj("Hostage", point.gameObject);
        Clips(hostage, 1, "breathing_idle");
        point.Hostage = new[] { hostage };
        EngineHost.Step(3);

        Reach(rig, point);
        // Child 1 is the Freed line; the hostage is expected to be unparented and playing his idle
        // clip.
        Assert.True(done.transform.GetChild(1).gameObject.activeInHierarchy);
        Assert.Null(hostage.transform.parent);
        Assert.True(hostage.GetComponent<Animation>().IsPlaying("breathing_idle"));
        EngineHost.Run(2);
        Assert.Equal(1, PlayerPrefs.GetInt("Level7Completed"));
    }

    [Fact]
    public void PlantedBombBlastsTheEnemiesAroundAndTheLastKillOfAKillAllCounterCompletesTheLevel()
    {
        PlayerPrefs.SetInt("LevelSelected", 2);
        var rig = new LevelRig();
        // A one-second PlantBomb state on the player's animator, during which the player is
        // expected to stand still.
        rig.Anim.AddState("PlantBomb", 1);
        Ends();
        GameObject done = ObjectivePanel();
        PointCollision[] points = Objectives(done, new Vector3(0, 0, 6), new Vector3(0, 0, 40));
        // The bomb starts hidden under point 0's zone, and the blast button is hidden below;
        // planting is expected to reveal both.
        points[0].Bomb = Obj("Bomb", points[0].gameObject, false);
        rig.Buttons.Bombs = new[] { points[0].Bomb };
        rig.Buttons.BombBlastButtonObj.SetActive(false);
        // A kill-all counter with two guards under it; its objective line has a visible Line child
        // and a hidden Killed child at index 1.
        var count = Add<EnemyCount>(Obj("Enemies"));
        count.KillAllEnemies = true;
        count.AllObjectivesCompletes = new GameObject[0];
        count.ObjectiveKillAllEnemies = Obj("KillAll", done.transform.parent.gameObject);
        Obj("Line", count.ObjectiveKillAllEnemies); Obj("Killed", count.ObjectiveKillAllEnemies, false);
        // The guards at (±8, 1, 14) are about 11.4 units from a bomb left at point 0 (z 6).
        Soldier("Guard1", new Vector3(8, 1, 14), count.gameObject);
        Soldier("Guard2", new Vector3(-8, 1, 14), count.gameObject);
        EngineHost.Step(3);

        Reach(rig, points[0]);
        // Speed is 0 while planting and comes back after Run(2); the bomb then ends up active and
        // detached from the zone.
        Assert.Equal(0, rig.Control.speed);
        EngineHost.Run(2);
        Assert.True(rig.Control.speed > 0);
        Assert.True(points[0].Bomb.activeInHierarchy);
        Assert.Null(points[0].Bomb.transform.parent);
        Assert.True(rig.Buttons.BombBlastButtonObj.activeSelf);

        // Moving the player to z -10, about 16 units from the bomb, keeps him out of the blast, so
        // his health bar must stay full.
        rig.Player.transform.position = new Vector3(0, 1, -10);
        rig.Buttons.BlastBomb();
        // Both guards dying brings the counter to 0, which marks the kill-all line done, hides the
        // bomb and the blast button, and activates the next point at z 40.
        Assert.Equal(0, count.Counter);
        Assert.True(count.ObjectiveKillAllEnemies.transform.GetChild(1).gameObject.activeInHierarchy);
        Assert.False(points[0].Bomb.activeSelf);
        Assert.False(rig.Buttons.BombBlastButtonObj.activeSelf);
        Assert.True(points[1].gameObject.activeInHierarchy);
        Assert.Equal(1, rig.Health.HealthBar.fillAmount);
        // Completion is saved a little over two seconds after the last kill.
        EngineHost.Run(2.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("Level2Completed"));
    }

    [Fact]
    public void BombBlastWrecksAGunNextToItAndDropsItsGunner()
    {
        var rig = new LevelRig();
        GameObject bomb = Obj("Bomb");
        bomb.transform.position = new Vector3(0, 0, 20);
        rig.Buttons.Bombs = new[] { bomb };
        GameObject gun = Obj("Gun");
        // The gun stands 4 units from the bomb, and its gunner stands 4 units further along, at z
        // 28, 8 units away.
        gun.transform.position = new Vector3(0, 0, 24);
        gun.AddComponent<BoxCollider>();
        var wreck = gun.AddComponent<DestroyTank>();
        wreck.DestroyBody = Obj("Wreck", gun, false);
        GameObject gunner = Obj("Gunner", gun);
        gunner.transform.localPosition = new Vector3(0, 0, 4);
        gunner.AddComponent<Animator>();
        gunner.AddComponent<SphereCollider>();
        gunner.AddComponent<Rigidbody>().isKinematic = true;
        gunner.AddComponent<RagdollEnable>();
        EngineHost.Step(3);

        rig.Buttons.BlastBomb();
        EngineHost.Step();

        // One step after the blast the gun object is destroyed (Unity's bool check on a destroyed
        // object is false), yet its hidden wreck is shown and the gunner stays active, so both
        // must have been taken out of the gun first.
        Assert.False(gun);
        Assert.True(wreck.DestroyBody.activeInHierarchy);
        Assert.True(gunner.activeInHierarchy);
        // The gunner goes ragdoll: his body is no longer kinematic and his animator is off.
        Assert.False(gunner.GetComponent<Rigidbody>().isKinematic);
        Assert.False(gunner.GetComponent<Animator>().enabled);
    }

    static ButtonScript Buttons()
    {
        // A minimal in-level ButtonScript: a Purchaser on the same object, one hidden pause panel,
        // a minimap and a hidden loading panel.
        var buttons = Add<ButtonScript>(Obj("Buttons"));
        Add<Purchaser>(buttons.gameObject);
        buttons.PausePanel = new[] { Obj("Pause", null, false) };
        buttons.MiniMapObj = new[] { Obj("MiniMap") };
        buttons.LoadingPanel = Obj("Loading", null, false);
        return buttons;
    }

    [Fact]
    public void AdsShowOncePerScreenAndStopOnlyAfterAPaidNoAdsPurchase()
    {
        int ads = 0;
        // Every interstitial request in these tests ends in this failure event, so the counter
        // counts ad attempts.
        AdmobAdAgent.OnFailedToReceiveAdInterstitial += error => ads++;
        GameOverAndCompleteHandler ends = Ends();
        Sounds();
        ButtonScript buttons = Buttons();
        EngineHost.Step();

        // Two game-over calls give one ad and two complete calls give one more, so each screen
        // shows at most one ad.
        ends.GameOverFunc();
        ends.GameOverFunc();
        Assert.Equal(1, ads);
        ends.GameCompleteFunc();
        ends.GameCompleteFunc();
        Assert.Equal(2, ads);

        // With the store answering unpaid, NoAds leaves RemoveADDS at 0 and Pause still shows an
        // ad; once the purchase is paid, RemoveADDS is 1 and Pause shows no ad.
        buttons.NoAds();
        Assert.Equal(0, PlayerPrefs.GetInt("RemoveADDS"));
        buttons.Pause();
        Assert.Equal(3, ads);
        AppStore.SetPaysForTest(true);
        buttons.NoAds();
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveADDS"));
        buttons.Pause();
        Assert.Equal(3, ads);
    }

    [Fact]
    public void RateUsPanelShowsOnEvenLevelsUntilTheUserRates()
    {
        // Level 4 is even, so the panel is expected to show on the first step.
        PlayerPrefs.SetInt("LevelSelected", 4);
        GameOverAndCompleteHandler ends = Ends();
        ButtonScript buttons = Buttons();
        // Both scripts share one panel object, so hiding it through ButtonScript is visible
        // through the handler.
        buttons.RateUsPanel = ends.RateUsPanel;
        EngineHost.Step();
        Assert.True(ends.RateUsPanel.activeSelf);

        buttons.RateUsButton();
        Assert.False(ends.RateUsPanel.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("UserRateIt"));
        Assert.Contains(EngineHost.Logs, l => l.StartsWith("OpenURL"));
    }

    [Fact]
    public void PauseResumeRetryAndTheMenuButtonsReachTheirScreens()
    {
        ButtonScript buttons = null;
        // Each scene loader rebuilds its objects and reassigns buttons, so after a reload the
        // variable points at the new scene's ButtonScript.
        EngineHost.RegisterScene("MainMenu", () => { Sounds(); buttons = Buttons(); });
        EngineHost.RegisterScene("LevelSelection", () => { });
        EngineHost.RegisterScene("Level1", () => { new LevelRig(); buttons = Buttons(); });
        EngineHost.LoadScene("Level1");
        // Three pause entries with a null in the middle; the script is expected to skip the null
        // and toggle the other two.
        buttons.PausePanel = new[] { buttons.PausePanel[0], null, Obj("PauseMenu", null, false) };
        EngineHost.Step();

        buttons.Pause();
        Assert.Equal(0, Time.timeScale);
        Assert.True(buttons.PausePanel[2].activeSelf);
        Assert.False(buttons.MiniMapObj[0].activeSelf);
        buttons.Resume();
        Assert.Equal(1, Time.timeScale);
        Assert.False(buttons.PausePanel[0].activeSelf);
        Assert.False(buttons.PausePanel[2].activeSelf);
        Assert.True(buttons.MiniMapObj[0].activeSelf);

        // Keeps a handle on the old script, because Retry reloads Level1 and changes the captured
        // variable; Retry from a paused game must also bring timeScale back to 1.
        ButtonScript first = buttons;
        first.Pause();
        first.Retry();
        Assert.True(first.LoadingPanel.activeSelf);
        EngineHost.Step();
        Assert.NotEqual(first, buttons);
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);

        buttons.MainMenu();
        EngineHost.Step();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // NextButton is checked only for the PanelNumber it stores.
        buttons.NextButton();
        EngineHost.Step();
        Assert.Equal(4, PlayerPrefs.GetInt("PanelNumber"));
        buttons.LevelSelection();
        EngineHost.Step();
        Assert.Equal("LevelSelection", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void InGameSettingsButtonShowsTheSettingsPanelAndPausesTwoSecondsLater()
    {
        Sounds();
        ButtonScript buttons = Buttons();
        var canvas = Add<CanvasHandler>(Obj("Canvas"));
        canvas.SettingPanel = Obj("Settings", null, false);
        EngineHost.Step();

        // The settings panel appears after one step, but the pause comes later: time still runs at
        // about 1.1 s and has stopped by about 2.1 s.
        buttons.SettingButton();
        EngineHost.Step();
        Assert.True(canvas.SettingPanel.activeSelf);
        EngineHost.Run(1.1f);
        // The script has no DisableRCCControlButton: the engine logs that and goes on.
        Assert.Contains("DisableRCCControlButton", Assert.Single(EngineHost.Errors));
        EngineHost.Errors.Clear();
        Assert.Equal(1, Time.timeScale);
        EngineHost.Run(1);
        Assert.Equal(0, Time.timeScale);
    }
}
