/*
 * Drives the main menu's scripts by calling their button handlers and stepping EngineHost, then
 * checks PlayerPrefs, panel activity, logs and the active scene. It covers choosing a difficulty
 * and starting the level, the settings toggles and aim slider, the menu's popup panels, back and
 * escape navigation, the no-ads purchase, and the StagesEnables1 stage picker worked by simulated
 * mouse input. The helpers at the end build each screen with only the references the scripts read.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Menu scene: difficulty and level start, settings, menu buttons, the old stage
/// picker.</summary>
public class MenuButtonTests : EngineTest
{
    [Fact]
    public void DifficultySettingsOnlyStoreItAndADifficultyButtonStartsTheChosenLevel()
    {
        EngineHost.RegisterScene("Level", () => { });
        // LevelName chooses which scene a difficulty button loads.
        PlayerPrefs.SetString("LevelName", "Level");
        var panels = Add<CanvasPanelHandler>(Obj("Canvas"));
        panels.Panels = new GameObject[0];
        panels.DifficultyLevelLoading = Obj("Loading", panels.gameObject, false);
        var buttons = Add<ButtonScript>(Obj("Buttons"));
        EngineHost.Step();

        // Hard_Setting stores 2 and Easy_Setting stores 0; neither loads a scene or writes
        // FirstTime.
        buttons.Hard_Setting();
        Assert.Equal(2, PlayerPrefs.GetInt("DifficultyLevel"));
        buttons.Easy_Setting();
        Assert.Equal(0, PlayerPrefs.GetInt("DifficultyLevel"));
        EngineHost.Step();
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Assert.False(PlayerPrefs.HasKey("FirstTime"));

        // Medium stores 1, writes FirstTime 1, shows the loading panel and loads LevelName on the
        // next step.
        buttons.Medium();
        Assert.Equal(1, PlayerPrefs.GetInt("DifficultyLevel"));
        Assert.Equal(1, PlayerPrefs.GetInt("FirstTime"));
        Assert.True(panels.DifficultyLevelLoading.activeSelf);
        EngineHost.Step();
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SettingsTurnOnSoundAndMusicWhenKeysAreMissingAndEachHandlerFlipsItsPreference()
    {
        var settings = Settings(false, false, true, true);
        var aim = Add<SensitivityScript>(Obj("Sensitivity"));
        aim.AimObj = Obj("AimSlider");
        Add<Slider>(aim.AimObj).value = 0.2f;
        EngineHost.Step();
        // With no stored keys, sound and music turn on and are stored as 1, auto-target and
        // two-shoot are off at 0, and Aim defaults to 0.5 whatever the slider held.
        Assert.Equal(new[] { true, true, false, false }, Toggles(settings));
        Assert.True(settings.AudioListenerGameObject.GetComponent<AudioListener>().enabled);
        Assert.True(settings.BikeSound.activeSelf);
        Assert.Equal(new[] { 1, 1, 0, 0 }, Stored());
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("Aim"));

        // Right after start, AutoTarget leaves the key at 0; after 1.5 s the handlers do flip it.
        settings.AutoTarget();
        Assert.Equal(0, PlayerPrefs.GetInt("AutoTarget"));
        EngineHost.Run(1.5f);
        settings.Sound();
        settings.Music();
        settings.AutoTarget();
        settings.TwoShootFunc();
        // Sound and Music store 2 for off and 1 for on, and off disables the listener and hides
        // the vehicle sounds; TwoShoot goes 0, 2, 1, where 2 shows the fire button and 1 hides it.
        Assert.Equal(new[] { 2, 2, 1, 2 }, Stored());
        Assert.False(settings.AudioListenerGameObject.GetComponent<AudioListener>().enabled);
        Assert.False(settings.JeepSound.activeSelf);
        Assert.True(settings.FireButton.activeSelf);
        settings.Sound();
        settings.Music();
        settings.AutoTarget();
        settings.TwoShootFunc();
        Assert.Equal(new[] { 1, 1, 0, 1 }, Stored());
        Assert.True(settings.AudioListenerGameObject.GetComponent<AudioListener>().enabled);
        Assert.True(settings.TruckSound.activeSelf);
        Assert.False(settings.FireButton.activeSelf);

        aim.AimObj.GetComponent<Slider>().value = 0.8f;
        aim.Aim_Sensitivity();
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("Aim"));
    }

    [Fact]
    public void SettingsTakeTheStoredOffStatesAndTheStoredAim()
    {
        // For TwoShoot a stored 2 sets its toggle on, while for Sound and Music 2 means off.
        foreach (var key in new[] { "Sound", "Music", "TwoShoot" }) PlayerPrefs.SetInt(key, 2);
        PlayerPrefs.SetInt("AutoTarget", 1);
        PlayerPrefs.SetFloat("Aim", 0.3f);
        var settings = Settings(true, true, false, false);
        var aim = Add<SensitivityScript>(Obj("Sensitivity"));
        aim.AimObj = Obj("AimSlider");
        Add<Slider>(aim.AimObj);
        EngineHost.Step();
        Assert.Equal(new[] { false, false, true, true }, Toggles(settings));
        Assert.False(settings.AudioListenerGameObject.GetComponent<AudioListener>().enabled);
        Assert.False(settings.BikeSound.activeSelf);
        // Reading leaves the stored values unchanged, and the slider takes the stored aim.
        Assert.Equal(new[] { 2, 2, 1, 2 }, Stored());
        Assert.Equal(0.3f, aim.AimObj.GetComponent<Slider>().value);
    }

    [Fact]
    public void MenuPanelButtonsOpenAndCloseTheirPanelsAndRateUsOpensTheStorePage()
    {
        var buttons = MenuButtons();
        EngineHost.Step();
        buttons.Quit();
        Assert.True(buttons.QuitPanel.activeSelf);
        // Quit also writes StartApp 0; the -1 default proves the key was written.
        Assert.Equal(0, PlayerPrefs.GetInt("StartApp", -1));
        buttons.Quit_No();
        // Quit_No plays the 0.5 s close clip and hides the panel when it ends: still shown at 0.4
        // s, gone by 0.6 s.
        Assert.True(buttons.QuitPanel.GetComponent<Animation>().IsPlaying("ChildMainPanelOf"));
        EngineHost.Run(0.4f);
        Assert.True(buttons.QuitPanel.activeSelf);
        EngineHost.Run(0.2f);
        Assert.False(buttons.QuitPanel.activeSelf);

        buttons.RateUsMenu();
        Assert.True(buttons.RateUsPanel.activeSelf);
        buttons.No_RateUs();
        Assert.False(buttons.RateUsPanel.activeSelf);
        buttons.RateUsMenu();
        buttons.RateUsButton();
        Assert.False(buttons.RateUsPanel.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("UserRateIt"));
        Assert.Contains(EngineHost.Logs, l => l.StartsWith("OpenURL: https://play.google.com/store/apps/details?id="));

        buttons.VisitStorePanel();
        Assert.True(buttons.StorePanel.activeSelf);
        buttons.No_VisitStore();
        EngineHost.Run(0.6f);
        Assert.False(buttons.StorePanel.activeSelf);
        buttons.VisitStorePanel();
        // Yes_VisitStore hides the panel at once and opens the store page, the second OpenURL so
        // far; No_VisitStore waits for the close clip.
        buttons.Yes_VisitStore();
        Assert.False(buttons.StorePanel.activeSelf);
        Assert.Equal(2, EngineHost.Logs.Count(l => l.StartsWith("OpenURL:")));

        buttons.SettingButton_MainMenu();
        Assert.True(buttons.SettingPanel.activeSelf);
        buttons.SettingButton_MainMenu_Select();
        Assert.False(buttons.SettingPanel.activeSelf);
        buttons.HelmetAndArmorButton();
        Assert.True(buttons.HelmetAndArmorPanel.activeSelf);
        // The Snow and Hill flags exclude each other: each button sets its own to 1 and the other
        // to 0.
        buttons.SnowButton();
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("Snow"), PlayerPrefs.GetInt("Hill")));
        buttons.HillButton();
        Assert.Equal((0, 1), (PlayerPrefs.GetInt("Snow"), PlayerPrefs.GetInt("Hill")));
    }

    [Fact]
    public void BackButtonAndEscapeReturnToLoadingAndQuitYesEndsTheProgram()
    {
        EngineHost.RegisterScene("Loading", () => MenuButtons());
        var buttons = MenuButtons();
        // The back button resets LanguageIsSet to 0 and loads Loading.
        PlayerPrefs.SetInt("LanguageIsSet", 1);
        buttons.MainMenuBackButton();
        EngineHost.Step();
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Assert.Equal(0, PlayerPrefs.GetInt("LanguageIsSet"));

        EngineHost.RegisterScene("Level", () => MenuButtons());
        SceneManager.LoadScene("Level");
        EngineHost.Step();
        // Holding Escape in another scene also returns to Loading after two steps.
        EngineHost.SetKey(KeyCode.Escape, true);
        EngineHost.Step(2);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);

        // Instance refers to the ButtonScript of the scene that is now loaded.
        ButtonScript.Instance.Quit_Yes();
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void NoAdsLeavesAdsOnWhileTheStoreAnswersUnpaidAndRemovesThemOncePaid()
    {
        var buttons = MenuButtons();
        EngineHost.Step();
        // While unpaid, RemoveADDS stays 0 and the store's refusal is logged.
        buttons.NoAds();
        Assert.Equal(0, PlayerPrefs.GetInt("RemoveADDS"));
        Assert.Contains("AppStore: remove_ads not paid", EngineHost.Logs);

        AppStore.SetPaysForTest(true);
        buttons.NoAds();
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveADDS"));
        // A third call once ads are removed adds no store log, leaving two in all.
        buttons.NoAds();
        Assert.Equal(2, EngineHost.Logs.Count(l => l.StartsWith("AppStore:")));
    }

    [Fact]
    public void StagePickerUnlocksStagesFromProgressAndAHeldClickOnAnUnlockedStageStartsIt()
    {
        EngineHost.RegisterScene("Chingchi", () => { });
        // Progress 2 unlocks stages 0 to 2; the rest show the locked texture.
        PlayerPrefs.SetInt("WhichLevel1", 2);
        PlayerPrefs.SetInt("Snow", 1);
        var picker = StagePicker("Snow");
        var stages = picker.StagesObjects.Select(s => s.GetComponent<GUITexture>()).ToArray();
        EngineHost.Step();
        Assert.Equal(picker.StageTexture.Take(3), stages.Take(3).Select(s => s.texture));
        Assert.All(stages.Skip(3), s => Assert.Same(picker.LookTexture, s.texture));
        Assert.False(picker.Enable.activeSelf);

        // Pressing on locked stage 3 selects nothing and loads nothing.
        EngineHost.SetMousePosition(StagePoint(3));
        EngineHost.SetMouseButton(0, true);
        EngineHost.Step();
        Assert.False(PlayerPrefs.HasKey("LevelSelected"));
        Assert.Equal("", SceneManager.GetActiveScene().name);

        // Sliding the held button onto stage 1 selects level 2 (index + 1), dims the stage to
        // alpha 0.4, hides every stage, swaps Enable and Disable, and loads the registered scene.
        EngineHost.SetMousePosition(StagePoint(1));
        EngineHost.Step();
        Assert.Equal(2, PlayerPrefs.GetInt("LevelSelected"));
        Assert.Equal(0.4f, stages[1].color.a);
        Assert.All(picker.StagesObjects, s => Assert.False(s.gameObject.activeSelf));
        Assert.True(picker.Enable.activeSelf);
        Assert.False(picker.Disable.activeSelf);
        Assert.Equal("Chingchi", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void HillStagesReadTheirOwnProgressAndGoOnToCarSelectionWhenPanelsAreShown()
    {
        EngineHost.RegisterScene("CarSelection", () => { });
        // A WhichLevel1 of 5 does not unlock Hill stage 1, so this picker reads a different
        // progress key.
        PlayerPrefs.SetInt("WhichLevel1", 5);
        ShowThePanels.showPanels = true;
        var picker = StagePicker("Hill");
        EngineHost.Step();
        Assert.Same(picker.StageTexture[0], picker.StagesObjects[0].GetComponent<GUITexture>().texture);
        Assert.Same(picker.LookTexture, picker.StagesObjects[1].GetComponent<GUITexture>().texture);

        EngineHost.SetMousePosition(StagePoint(0));
        EngineHost.SetMouseButton(0, true);
        EngineHost.Step();
        // Hill stage 0 selects level 7, and with showPanels set the picker goes on to
        // CarSelection.
        Assert.Equal(7, PlayerPrefs.GetInt("LevelSelected"));
        Assert.Equal("CarSelection", SceneManager.GetActiveScene().name);
    }

    // ---------- layout ----------

    static SettingScript Settings(params bool[] toggles)
    {
        var settings = Add<SettingScript>(Obj("Settings"));
        // The four toggles map in order to Sound, Music, AutoTarget and TwoShoot; exactly four
        // values are expected.
        GameObject[] buttons = toggles.Select((on, i) => Add<Toggle>(Obj("Toggle" + i)).gameObject).ToArray();
        for (int i = 0; i < 4; i++) buttons[i].GetComponent<Toggle>().isOn = toggles[i];
        settings.SoundButton = buttons[0];
        settings.MusicButton = buttons[1];
        settings.AutoTargetButton = buttons[2];
        settings.TwoShoot = buttons[3];
        // The fire button starts hidden and the three vehicle sounds start shown.
        settings.FireButton = Obj("FireButton", null, false);
        settings.BikeSound = Obj("BikeSound");
        settings.JeepSound = Obj("JeepSound");
        settings.TruckSound = Obj("TruckSound");
        settings.AudioListenerGameObject = Obj("Camera");
        Add<AudioListener>(settings.AudioListenerGameObject);
        return settings;
    }

    /// <summary>
    /// Toggle states in the same Sound, Music, AutoTarget, TwoShoot order as Stored, for array
    /// comparisons.
    /// </summary>
    static bool[] Toggles(SettingScript s) =>
        new[] { s.SoundButton, s.MusicButton, s.AutoTargetButton, s.TwoShoot }.Select(t => t.GetComponent<Toggle>().isOn).ToArray();

    static int[] Stored() => new[] { "Sound", "Music", "AutoTarget", "TwoShoot" }.Select(k => PlayerPrefs.GetInt(k)).ToArray();

    static ButtonScript MenuButtons()
    {
        Sounds();
        Add<Purchaser>(Obj("Purchaser"));
        var buttons = Add<ButtonScript>(Obj("Buttons"));
        buttons.QuitPanel = Obj("QuitPanel", null, false);
        buttons.RateUsPanel = Obj("RateUsPanel", null, false);
        buttons.StorePanel = Obj("StorePanel", null, false);
        buttons.SettingPanel = Obj("SettingPanel", null, false);
        buttons.HelmetAndArmorPanel = Obj("HelmetPanel", null, false);
        // Clips of 0.5 s that the panel handlers play by name.
        Clips(buttons.QuitPanel, 0.5f, "ChildMainPanelOf");
        Clips(buttons.StorePanel, 0.5f, "ChildMainPanelOn", "ChildMainPanelOf");
        return buttons;
    }

    /// <summary>The picker on an object named for its area, with 15 stage textures in a row
    /// (positions are viewport coordinates, each 60 pixels wide) and the Enable/Disable objects.</summary>
    static StagesEnables1 StagePicker(string area)
    {
        var picker = Add<StagesEnables1>(Obj(area));
        picker.StagesObjects = Enumerable.Range(0, 15).Select(i =>
        {
            var stage = Add<GUITexture>(Obj("Stage" + i));
            // Each stage sits at its StagePoint x as a viewport fraction, halfway up the screen;
            // with zero scale the 60-pixel pixelInset alone sets its size, centred on that point.
            stage.transform.position = new Vector3(StagePoint(i).x / Screen.width, 0.5f, 0);
            stage.transform.localScale = Vector3.zero;
            stage.pixelInset = new Rect(-30, -30, 60, 60);
            return stage.transform;
        }).ToArray();
        picker.StageTexture = Enumerable.Range(0, 15).Select(i => new Texture2D(1, 1) { name = "Stage" + i }).ToArray();
        picker.LookTexture = new Texture2D(1, 1) { name = "Locked" };
        picker.Enable = Obj("Enable");
        picker.Disable = Obj("Disable", null, false);
        return picker;
    }

    /// <summary>
    /// Stage centres are 80 pixels apart starting at x 80, so stage 1 is at 160 and stage 3 at 320.
    /// </summary>
    static Vector3 StagePoint(int stage) => new Vector3(80 + stage * 80, 360, 0);
}
