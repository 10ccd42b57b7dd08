/*
 * Builds the menu canvas in code and drives it with EngineHost to check the loading bar and its
 * single interstitial request, the FadeCanvas chain between panels, reopening the menu from a
 * level, the chapter carousel and the weapon choice. BuildMenu is the shared setup: Panel makes
 * each faded panel, each FadeCanvas is wired to the panel it hands over to, and the carousel,
 * weapon list and stat bars are filled in. OpenPanel stores PanelNumber before building, so the
 * menu opens on a chosen panel. Tests seed progress with PlayerPrefs keys before building, and the
 * static card helpers reach children in the order Card creates them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Menu scene: loading screen, panel transitions, chapter carousel, choosing a
/// chapter, weapon choice. Each test lays out the menu canvas as the scene does.</summary>
public class MenuTests : EngineTest
{
    /// <summary>
    /// BuildMenu reassigns these on every call, so after a scene reload they point at the new
    /// scene's objects.
    /// </summary>
    GameObject canvas, loading, mainMenu, levelSelection, weaponSelection, loadingLevel;
    StagesSelectionWithAnimation carousel;
    Button_Which_Show_Weapon_OneByOne weapons;
    WeaponInfo stats;
    Image bar;

    [Fact]
    public void LoadingBarFillsAsksForOneInterstitialAt80PercentAndFadesToTheMainMenu()
    {
        // Each interstitial request shows up through the failure event, so the count must be 0
        // before the bar passes 80 percent and exactly 1 afterwards.
        int requests = 0;
        AdmobAdAgent.OnFailedToReceiveAdInterstitial += error => requests++;
        BuildMenu();
        // At speed 0.5 per second the bar is at 0.75 after 1.5 s and 0.85 after 1.7 s, on either
        // side of the 0.8 threshold.
        EngineHost.Run(1.5f);
        Assert.Equal(0, requests);
        EngineHost.Run(0.2f);
        Assert.Equal(1, requests);
        // Two more seconds fill the bar and finish the fade to the main menu without asking again.
        EngineHost.Run(2);
        Assert.Equal(1, requests);
        Assert.Equal(1f, bar.fillAmount);
        Assert.True(mainMenu.activeSelf);
        Assert.False(loading.activeSelf);
    }

    [Fact]
    public void LoadingWithNoAdsBoughtAsksForNoAdAndDisableLoadingPanelShowsTheMenu()
    {
        int requests = 0;
        AdmobAdAgent.OnFailedToReceiveAdInterstitial += error => requests++;
        // With RemoveADDS at 1 no request is made even past the threshold, since 1.8 s at speed
        // 0.5 is 0.9.
        PlayerPrefs.SetInt("RemoveADDS", 1);
        BuildMenu();
        // DisableLoadingPanel sits under the loading panel and needs MainMenu set before its
        // function is called.
        var skip = Add<DisableLoadingPanel>(Obj("Skip", loading));
        skip.MainMenu = mainMenu;
        EngineHost.Run(1.8f);
        Assert.Equal(0, requests);

        skip.DisableLoadingPanelFunc();
        Assert.True(mainMenu.activeSelf);
        Assert.False(loading.activeSelf);
    }

    [Fact]
    public void FadeFlagsLeadFromTheMainMenuThroughEachPanelToTheLevelScene()
    {
        // An empty Level scene is registered so the last panel has a scene to load.
        EngineHost.RegisterScene("Level", () => { });
        // PanelNumber indexes the Panels array, so 1 opens straight on the main menu and skips the
        // loading bar.
        PlayerPrefs.SetInt("PanelNumber", 1);
        BuildMenu();
        EngineHost.Step();
        Assert.True(mainMenu.activeSelf);
        Assert.False(loading.activeSelf);

        // Each pass fades one panel out: after 0.2 s it is still shown, and after 1.2 s the next
        // panel is shown, the start flag is cleared and the panel's alpha is back to 0.
        var chain = new[] { mainMenu, levelSelection, weaponSelection };
        for (int i = 0; i < 2; i++)
        {
            var fade = chain[i].GetComponent<FadeCanvas>();
            fade.StartFadeIn = true;
            EngineHost.Run(0.2f);
            Assert.True(chain[i].activeSelf);
            EngineHost.Run(1);
            Assert.False(chain[i].activeSelf);
            Assert.True(chain[i + 1].activeSelf);
            Assert.False(fade.StartFadeIn);
            Assert.Equal(0, chain[i].GetComponent<CanvasGroup>().alpha);
        }
        // The weapon panel's fade hands over to the loading-level panel instead of another menu
        // panel.
        weaponSelection.GetComponent<FadeCanvas>().StartFadeIn = true;
        EngineHost.Run(0.7f);
        Assert.True(loadingLevel.activeSelf);
        // The object named LoadingLevelSelection loads the level once it has faded in and waited.
        EngineHost.Run(1);
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void BeforeLoadingOpensTheMenuAtLoadingAndNextOnALevelReopensItAtLevelSelection()
    {
        // Loading MainMenu rebuilds the canvas through BuildMenu, which replaces the panel fields
        // with the new scene's objects.
        EngineHost.RegisterScene("MainMenu", BuildMenu);
        // The level scene needs the sounds and a ButtonScript whose NextButton leads back to the
        // menu.
        EngineHost.RegisterScene("Level", () => { Sounds(); Add<ButtonScript>(Obj("Buttons")); });
        // PanelNumber starts at 4, and the BeforeLoading fade must reset it to 0 so that the menu
        // opens on the loading panel.
        PlayerPrefs.SetInt("PanelNumber", 4);
        // BeforeLoading has its own canvas and is not part of the menu's Panels.
        var before = Panel("BeforeLoading", Obj("Canvas"), true).GetComponent<FadeCanvas>();
        before.BeforeLoadingToLoading = before.StartFadeIn = true;
        EngineHost.Run(1.5f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(0, PlayerPrefs.GetInt("PanelNumber"));
        Assert.True(loading.activeSelf);
        Assert.False(levelSelection.activeSelf);

        SceneManager.LoadScene("Level");
        EngineHost.Step();
        // After NextButton the menu opens on level selection, index 4 of Panels, and not on
        // loading.
        ButtonScript.Instance.NextButton();
        EngineHost.Step(2);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(levelSelection.activeSelf);
        Assert.False(loading.activeSelf);
    }

    [Fact]
    public void CarouselFocusesAfterTheNewestCompletedLevelAndSlidesBothWays()
    {
        // With levels 1 and 2 completed, Counter becomes 2, the zero-based index of chapter three,
        // the one after the newest completed level.
        PlayerPrefs.SetInt("Level1Completed", 1);
        PlayerPrefs.SetInt("Level2Completed", 1);
        OpenPanel(4);
        // The two cards take turns: one is in the centre while the other waits off to the side for
        // the next slide.
        GameObject first = carousel.FirstButton, second = carousel.SecondButton;
        EngineHost.Run(1);
        Assert.Equal(2, StagesSelectionWithAnimation.Counter);
        Assert.Same(carousel.StagesTextures[2], Picture(first));
        Assert.Equal("Chapter Three: Snowfield", Name(first).text);
        Assert.Equal("3", Number(first).text);
        Assert.False(Lock(first).activeSelf);

        // While a slide plays, the Next image is hidden with alpha 0; the centred card leaves to
        // the right and the other comes in from the left.
        carousel.NextButtonFunc();
        Assert.Equal(0, carousel.NextButton.GetComponent<Image>().color.a);
        Assert.True(first.GetComponent<Animation>().IsPlaying("CenterToRight"));
        Assert.True(second.GetComponent<Animation>().IsPlaying("LeftToCenter"));
        // Once the 0.5 s clips finish, the incoming card shows chapter four, locked because level
        // 3 is not completed, and the outgoing card's name is disabled.
        EngineHost.Run(1.1f);
        Assert.Same(carousel.StagesTextures[3], Picture(second));
        Assert.True(Lock(second).activeSelf);
        Assert.Equal("Chapter Four: Hill Pass", Name(second).text);
        Assert.False(Name(first).enabled);
        Assert.Equal("4", Number(second).text);
        Assert.Equal(1, carousel.PreviousButton.GetComponent<Image>().color.a);

        // Previous mirrors Next: the centred card leaves to the left, the other returns from the
        // right, and chapter three comes back unlocked.
        carousel.PreviousButtonFunc();
        Assert.True(second.GetComponent<Animation>().IsPlaying("CenterToLeft"));
        Assert.True(first.GetComponent<Animation>().IsPlaying("RightToCenter"));
        EngineHost.Run(1.1f);
        Assert.Same(carousel.StagesTextures[2], Picture(first));
        Assert.False(Lock(first).activeSelf);
        Assert.Equal("3", Number(first).text);
    }

    [Fact]
    public void CarouselStopsAtBothEnds()
    {
        // Completing level 15 puts Counter at 15, the last of the 16 chapters, so Next starts
        // hidden and Previous is shown.
        PlayerPrefs.SetInt("Level15Completed", 1);
        OpenPanel(4);
        EngineHost.Step(2);
        Assert.Equal(15, StagesSelectionWithAnimation.Counter);
        Assert.False(carousel.NextButton.activeSelf);
        Assert.True(carousel.PreviousButton.activeSelf);

        carousel.PreviousButtonFunc();
        Assert.True(carousel.NextButton.activeSelf);
        // Counter is clamped at 15: two Next presses from 14 stop at 15 and hide Next again.
        carousel.NextButtonFunc();
        carousel.NextButtonFunc();
        Assert.Equal(15, StagesSelectionWithAnimation.Counter);
        Assert.False(carousel.NextButton.activeSelf);

        // Sixteen Previous presses from 15 stop at 0, which hides Previous and shows Next.
        for (int i = 0; i < 16; i++) carousel.PreviousButtonFunc();
        Assert.Equal(0, StagesSelectionWithAnimation.Counter);
        Assert.False(carousel.PreviousButton.activeSelf);
        Assert.True(carousel.NextButton.activeSelf);
        EngineHost.Run(1.1f);
        Assert.Equal("1", Number(carousel.FirstButton).text);
    }

    [Fact]
    public void ChapterNumberShowsInArabicIndicDigitsInArabicAndBlankInOtherLanguages()
    {
        // Level 11 completed puts chapter twelve in front, and in Arabic both cards show that
        // number in Arabic-Indic digits.
        PlayerPrefs.SetInt("Level11Completed", 1);
        Localize.currentLanguage = "Arabic";
        OpenPanel(4);
        EngineHost.Run(0.5f);
        Assert.Equal("\u0661\u0662", Number(carousel.FirstButton).text);
        Assert.Equal("\u0661\u0662", Number(carousel.SecondButton).text);

        // In any language other than Arabic the number text becomes a single space.
        Localize.currentLanguage = "French";
        carousel.NextButtonFunc();
        EngineHost.Run(0.5f);
        Assert.Equal(" ", Number(carousel.SecondButton).text);
    }

    [Fact]
    public void ChoosingALockedChapterDoesNothingAndAnUnlockedOneStoresItAndOpensWeaponSelection()
    {
        PlayerPrefs.SetInt("Level2Completed", 1);
        OpenPanel(4);
        var chooser = levelSelection.GetComponent<LevelButtonHandler>();
        // Counter starts at 2, chapter three; Next moves to chapter four, which is locked, so
        // CityLevel_1 stores nothing and the panel stays.
        EngineHost.Step(2);
        carousel.NextButtonFunc();
        chooser.CityLevel_1();
        Assert.False(PlayerPrefs.HasKey("LevelSelected"));
        Assert.True(levelSelection.activeSelf);

        carousel.PreviousButtonFunc();
        chooser.CityLevel_1();
        // LevelSelected stores the one-based chapter, Counter 2 plus 1, together with the scene
        // name.
        Assert.Equal(3, PlayerPrefs.GetInt("LevelSelected"));
        Assert.Equal("Level", PlayerPrefs.GetString("LevelName"));
        Assert.True(weaponSelection.activeSelf);
        Assert.False(levelSelection.activeSelf);

        // The null slot checks that DisableLoadingObj still turns off the other two panels when
        // one entry is missing.
        chooser.LoadingPanels = new[] { loading, null, loadingLevel };
        loadingLevel.SetActive(true);
        chooser.DisableLoadingObj();
        Assert.False(loading.activeSelf);
        Assert.False(loadingLevel.activeSelf);
    }

    [Fact]
    public void WeaponChoiceShowsTheBestUnlockedWeaponCyclesAndSelectsOnlyUnlockedOnes()
    {
        // Completed levels 3, 5, 6 and 8 leave the fifth weapon locked, with the level 11 lock
        // text.
        foreach (int level in new[] { 3, 5, 6, 8 }) PlayerPrefs.SetInt("Level" + level + "Completed", 1);
        OpenPanel(3);
        EngineHost.Run(0.5f);
        // Only the third weapon is shown, and after 0.5 s its three bars have reached
        // Weapon3Range.
        Assert.Equal(new[] { false, false, true, false, false }, weapons.Weapon.Select(w => w.activeSelf));
        Assert.Equal(stats.Weapon3Range, new[] { stats.Bar1.fillAmount, stats.Bar2.fillAmount, stats.Bar3.fillAmount });

        // The fourth weapon shows no lock text; the fifth shows it, Select stores nothing, and its
        // bars still move to Weapon5Range.
        weapons.NextButton();
        Assert.False(weapons.LockText.activeSelf);
        weapons.NextButton();
        Assert.True(weapons.Weapon[4].activeSelf);
        Assert.Equal("UNLOCK AT LEVEL 11", weapons.LockText.GetComponent<Text>().text);
        Assert.True(weapons.LockText.activeSelf);
        weapons.SelectButton();
        Assert.False(PlayerPrefs.HasKey("WeaponSelectedIndex"));
        EngineHost.Run(0.5f);
        Assert.Equal(stats.Weapon5Range, new[] { stats.Bar1.fillAmount, stats.Bar2.fillAmount, stats.Bar3.fillAmount });

        // Back on the fourth weapon, Select stores its zero-based index 3, hides every weapon
        // model and fades the panel into the loading-level panel.
        weapons.PreviousButton();
        Assert.False(weapons.LockText.activeSelf);
        weapons.SelectButton();
        Assert.Equal(3, PlayerPrefs.GetInt("WeaponSelectedIndex"));
        Assert.All(weapons.Weapon, w => Assert.False(w.activeSelf));
        EngineHost.Run(0.7f);
        Assert.True(loadingLevel.activeSelf);
        Assert.False(weaponSelection.activeSelf);
    }

    [Fact]
    public void PreviousShowsTheSameLocksAsNextAndSelectAllTheWayRound()
    {
        // With levels 2, 4 and 7 completed, every weapon from the fifth down to the second is
        // still shown as locked.
        foreach (int level in new[] { 2, 4, 7 }) PlayerPrefs.SetInt("Level" + level + "Completed", 1);
        OpenPanel(3);
        EngineHost.Step();
        // Indexed by CounterForWeapon; the first weapon has no lock text, so its slot is null.
        string[] texts = { null, "UNLOCK AT LEVEL 4", "UNLOCK AT LEVEL 7", "UNLOCK AT LEVEL 9", "UNLOCK AT LEVEL 11" };
        for (int weapon = 4; weapon > 0; weapon--)
        {
            // Previous from the first weapon wraps round to index 4 and then counts down to 1.
            weapons.PreviousButton();
            Assert.Equal(weapon, Button_Which_Show_Weapon_OneByOne.CounterForWeapon);
            Assert.True(weapons.LockText.activeSelf);
            Assert.Equal(texts[weapon], weapons.LockText.GetComponent<Text>().text);
            weapons.SelectButton();
            Assert.False(PlayerPrefs.HasKey("WeaponSelectedIndex"));
        }
        // Next from index 1 goes to index 2 and shows the same lock text that Previous showed
        // there.
        weapons.NextButton();
        Assert.Equal(texts[2], weapons.LockText.GetComponent<Text>().text);
    }

    // ---------- layout ----------

    static Sprite Picture(GameObject card) => card.transform.GetChild(0).GetComponent<Image>().sprite;
    static Text Name(GameObject card) => card.transform.GetChild(1).GetComponent<Text>();
    static Text Number(GameObject card) => card.transform.GetChild(2).GetChild(0).GetComponent<Text>();
    static GameObject Lock(GameObject card) => card.transform.GetChild(3).gameObject;

    /// <summary>The menu, opening on the panel that "PanelNumber" names (CanvasPanelHandler).</summary>
    void OpenPanel(int number)
    {
        // Indexes into Panels: 0 loading, 1 main menu, 2 loading level, 3 weapon selection, 4
        // level selection.
        PlayerPrefs.SetInt("PanelNumber", number);
        BuildMenu();
    }

    /// <summary>The menu canvas as the scene lays it out (see example/Program.cs): its panels with
    /// their fades, the loading bar two levels below its panel, the carousel and the weapon choice.</summary>
    void BuildMenu()
    {
        Sounds();
        canvas = Obj("Canvas");
        var panels = Add<CanvasPanelHandler>(canvas);
        loading = Panel("Loading", canvas, true);
        mainMenu = Panel("MainMenu", canvas);
        levelSelection = Panel("LevelSelection", canvas);
        weaponSelection = Panel("WeaponSelection", canvas);
        loadingLevel = Panel("LoadingLevelSelection", canvas);
        loadingLevel.GetComponent<FadeCanvas>().LoadingToLevel = true;
        // This order is what PanelNumber indexes, and it differs from the order in which the
        // panels are created.
        panels.Panels = new[] { loading, mainMenu, loadingLevel, weaponSelection, levelSelection };
        panels.LevelSelection = levelSelection;
        panels.WeaponSelection = weaponSelection;
        panels.DifficultyLevelLoading = loadingLevel;
        // Each fade gets a direction flag and its target, forming the chain loading, main menu,
        // level selection, weapon selection, loading level.
        var fade = loading.GetComponent<FadeCanvas>();
        fade.LoadingToMenu = true;
        fade.MainMenu = mainMenu;
        fade = mainMenu.GetComponent<FadeCanvas>();
        fade.MenuToLevelSelection = true;
        fade.LevelSelection = levelSelection;
        fade = levelSelection.GetComponent<FadeCanvas>();
        fade.LevelSelectionToWeaponSelection = true;
        fade.WeaponSelection = weaponSelection;
        fade = weaponSelection.GetComponent<FadeCanvas>();
        fade.WeaponSelectionToLoading = true;
        fade.LoadingLevel = loadingLevel;

        var loadingBar = Add<LoadingBar>(Obj("Bar", Obj("BarFrame", loading)));
        bar = loadingBar.loadingbar = Add<Image>(loadingBar.gameObject);
        // The first test's 80 percent timings depend on this speed of 0.5.
        loadingBar.speed = 0.5f;

        Add<TypeWriterEffect>(levelSelection).delay = 0.02f;
        carousel = Add<StagesSelectionWithAnimation>(levelSelection);
        carousel.FirstButton = Card("FirstCard");
        carousel.SecondButton = Card("SecondCard");
        // Sixteen chapters, so Counter runs from 0 to 15; the objective texts are in the same
        // order.
        carousel.StagesTextures = Enumerable.Range(1, 16).Select(i => Art("Chapter" + i)).ToArray();
        carousel.StagesObjectiveText = Enumerable.Range(1, 16).Select(i => "Objective " + i).ToArray();
        carousel.PreviousButton = Add<Image>(Obj("Previous", levelSelection)).gameObject;
        carousel.NextButton = Add<Image>(Obj("Next", levelSelection)).gameObject;
        Add<LevelButtonHandler>(levelSelection);

        weapons = Add<Button_Which_Show_Weapon_OneByOne>(weaponSelection);
        // Five weapon objects, indexed 0 to 4 by CounterForWeapon.
        weapons.Weapon = Enumerable.Range(1, 5).Select(i => Obj("Weapon" + i, weaponSelection)).ToArray();
        weapons.LockText = Label("LockText", weaponSelection).gameObject;
        stats = Add<WeaponInfo>(weaponSelection);
        stats.Bar1 = Add<Image>(Obj("Damage", weaponSelection));
        stats.Bar2 = Add<Image>(Obj("FireRate", weaponSelection));
        stats.Bar3 = Add<Image>(Obj("Range", weaponSelection));
        stats.time = 0.5f;
        // Each array gives the Bar1, Bar2 and Bar3 fill values for one weapon.
        stats.Weapon1Range = new[] { 0.2f, 0.3f, 0.2f };
        stats.Weapon2Range = new[] { 0.3f, 0.4f, 0.3f };
        stats.Weapon3Range = new[] { 0.4f, 0.5f, 0.5f };
        stats.Weapon4Range = new[] { 0.6f, 0.6f, 0.7f };
        // From the third weapon's values the fifth's fire-rate bar falls while the other two rise.
        stats.Weapon5Range = new[] { 0.8f, 0.2f, 0.9f };
    }

    static GameObject Panel(string name, GameObject parent, bool active = false)
    {
        // Only the loading panel starts active; every panel starts fully transparent and gets the
        // same fade Speed and time.
        GameObject panel = Obj(name, parent, active);
        Add<CanvasGroup>(panel).alpha = 0;
        var fade = Add<FadeCanvas>(panel);
        fade.Speed = 2;
        fade.time = 0.5f;
        return panel;
    }

    /// <summary>A chapter card: 0 picture, 1 localized name, 2 number frame, 3 lock.</summary>
    GameObject Card(string name)
    {
        GameObject card = Obj(name, levelSelection);
        // Each slide clip lasts 0.5 s, which the carousel tests wait past with 1.1 s runs.
        Clips(card, 0.5f, "CenterToLeft", "RightToCenter", "CenterToRight", "LeftToCenter");
        Add<Image>(Obj("Picture", card));
        Add<Localize>(Label("Name", card).gameObject);
        Label("Number", Obj("NumberFrame", card));
        Obj("Lock", card);
        return card;
    }
}
