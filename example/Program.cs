// Plays the host's part for the menu scene: lays out its objects as the scene would, steps frames
// from the loading screen to the main menu, and presses the buttons a player would press.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static GameObject loading, mainMenu, levelSelection, weaponSelection, loadingLevel;
    static StagesSelectionWithAnimation carousel;

    /// <summary>
    /// The order matters: preferences are printed first, so values left by earlier runs show before
    /// this run changes them. The menu is built before Begin, as a scene's objects exist before it
    /// starts.
    /// </summary>
    static void Main()
    {
        EngineHost.Reset(keepPreferences: true);
        EngineHost.Quiet = true;
        Console.WriteLine("Stored preferences: " + Preferences());
        BuildMenu();
        EngineHost.Begin();

        // The loading panel's only Image is the bar's, found through the BarFrame child, so the
        // child search returns it.
        Image bar = loading.GetComponentInChildren<Image>();
        // The 30-second cap on game time ends the loop even if the main menu never turns on.
        while (!mainMenu.activeSelf && Time.time < 30)
        {
            EngineHost.Step(10);
            // The cast truncates: a fill of 0.456 prints as 45%.
            Console.WriteLine("Loading bar " + (int)(bar.fillAmount * 100) + "%");
        }
        Show("Main menu shows");

        // The play button starts the main menu's fade to level selection.
        mainMenu.GetComponent<FadeCanvas>().StartFadeIn = true;
        while (!levelSelection.activeSelf) EngineHost.Step();
        EngineHost.Run(1);
        Show("Level selection shows");

        // Each carousel move is followed by Choose, which presses the level button for whatever
        // chapter is now centred.
        carousel.NextButtonFunc();
        EngineHost.Run(1);
        Show("Next on the carousel");
        Choose();

        carousel.PreviousButtonFunc();
        EngineHost.Run(1);
        Show("Previous on the carousel");
        Choose();

        weaponSelection.GetComponent<Button_Which_Show_Weapon_OneByOne>().SelectButton();
        EngineHost.Run(4);
        Show("First weapon selected");
    }

    static void Choose()
    {
        // Counter 0 is reported as Chapter 1.
        int chapter = StagesSelectionWithAnimation.Counter + 1;
        // The card whose name is shown is the one at the centre.
        GameObject card = new[] { carousel.FirstButton, carousel.SecondButton }.First(c => c.transform.GetChild(1).GetComponent<Text>().enabled);
        // Child 3 is the Lock object that Card lays out after Image, Name and NumberFrame; an
        // active lock marks the chapter as locked.
        bool locked = card.transform.GetChild(3).gameObject.activeSelf;
        // The same button is pressed whatever chapter is centred; whether weapon selection opened
        // afterwards tells acceptance from refusal.
        levelSelection.GetComponent<LevelButtonHandler>().CityLevel_1();
        EngineHost.Run(1);
        Show("Chapter " + chapter + (locked ? " (locked)" : "") + " chosen: " +
             (weaponSelection.activeSelf ? "stored LevelSelected=" + PlayerPrefs.GetInt("LevelSelected") : "refused, nothing stored"));
    }

    /// <summary>
    /// Sorting by key keeps the printed list in the same order from run to run; an empty store
    /// prints "(none)".
    /// </summary>
    static string Preferences() =>
        string.Join(", ", PlayerPrefs.All.OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value)) is string s && s.Length > 0 ? s : "(none)";

    static void Show(string step)
    {
        Console.WriteLine();
        Console.WriteLine("== " + step);
        var panels = new[] { loading, mainMenu, levelSelection, weaponSelection, loadingLevel };
        // activeInHierarchy is used rather than activeSelf, so a panel counts only when everything
        // above it is active too.
        Console.WriteLine("Active panels: " + string.Join(", ", panels.Where(p => p.activeInHierarchy).Select(p => p.name)));
        // Only enabled texts with some content are listed, each as object name and text.
        Console.WriteLine("Texts shown: " + string.Join(" | ", UnityEngine.Object.FindObjectsOfType(typeof(Text)).Cast<Text>()
            .Where(t => t.enabled && t.text.Length > 0).Select(t => t.name + ": " + t.text)));
        Console.WriteLine("Preferences: " + Preferences());
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // Passing false keeps the child's local transform instead of preserving its world
        // position.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        // Every panel but Loading is created inactive, so only the loading screen shows at the
        // start.
        go.SetActive(active);
        return go;
    }

    static FadeCanvas Fade(GameObject panel)
    {
        // The CanvasGroup goes on first, so it is already on the panel when FadeCanvas is added.
        panel.AddComponent<CanvasGroup>();
        var fade = panel.AddComponent<FadeCanvas>();
        fade.Speed = 2;
        fade.time = 0.5f;
        return fade;
    }

    /// <summary>
    /// A 1×1 texture is enough, since the chapter art is told apart only by the texture's name.
    /// </summary>
    static Sprite Art(string name) => Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), Vector2.zero);

    static void BuildMenu()
    {
        var sounds = Obj("SoundEffects").AddComponent<SoundEffectsHelper>();
        sounds.audioSource = sounds.gameObject.AddComponent<AudioSource>();
        // 100 samples at 1000 Hz make a 0.1-second clip.
        sounds.ButtonClick = AudioClip.Create("Click", 100, 1, 1000, false);

        GameObject canvas = Obj("Canvas");
        var panels = canvas.AddComponent<CanvasPanelHandler>();
        loading = Obj("Loading", canvas);
        mainMenu = Obj("MainMenu", canvas, false);
        levelSelection = Obj("LevelSelection", canvas, false);
        weaponSelection = Obj("WeaponSelection", canvas, false);
        loadingLevel = Obj("LoadingLevel", canvas, false);
        panels.LevelSelection = levelSelection;
        panels.WeaponSelection = weaponSelection;
        panels.DifficultyLevelLoading = loadingLevel;
        panels.Panels = new[] { loading, mainMenu, levelSelection, weaponSelection, levelSelection };

        // Loading panel: the bar sits two levels below the panel's fade.
        Fade(loading).LoadingToMenu = true;
        loading.GetComponent<FadeCanvas>().MainMenu = mainMenu;
        GameObject barFrame = Obj("BarFrame", loading);
        var bar = Obj("Bar", barFrame).AddComponent<LoadingBar>();
        bar.loadingbar = bar.gameObject.AddComponent<Image>();
        bar.speed = 0.5f;

        Fade(mainMenu).MenuToLevelSelection = true;
        mainMenu.GetComponent<FadeCanvas>().LevelSelection = levelSelection;
        Obj("Title", mainMenu).AddComponent<Text>().text = "MAIN MENU";

        // Chapter carousel: two cards, each with its image, name, number and lock.
        Fade(levelSelection).LevelSelectionToWeaponSelection = true;
        levelSelection.GetComponent<FadeCanvas>().WeaponSelection = weaponSelection;
        levelSelection.AddComponent<TypeWriterEffect>().delay = 0.02f;
        carousel = levelSelection.AddComponent<StagesSelectionWithAnimation>();
        carousel.FirstButton = Card("FirstCard");
        carousel.SecondButton = Card("SecondCard");
        // Both ranges start at 1, so index 0 holds Chapter1 and "Objective 1", and index 15 holds
        // Chapter16.
        carousel.StagesTextures = Enumerable.Range(1, 16).Select(i => Art("Chapter" + i)).ToArray();
        carousel.StagesObjectiveText = Enumerable.Range(1, 16).Select(i => "Objective " + i).ToArray();
        carousel.PreviousButton = Obj("Previous", levelSelection);
        carousel.PreviousButton.AddComponent<Image>();
        carousel.NextButton = Obj("Next", levelSelection);
        carousel.NextButton.AddComponent<Image>();
        levelSelection.AddComponent<LevelButtonHandler>();

        // Weapon selection: five previews, the lock text and the stat bars.
        var fade = Fade(weaponSelection);
        fade.WeaponSelectionToLoading = true;
        fade.LoadingLevel = loadingLevel;
        var weapons = weaponSelection.AddComponent<Button_Which_Show_Weapon_OneByOne>();
        // Five previews, Weapon1 to Weapon5, all created active.
        weapons.Weapon = Enumerable.Range(1, 5).Select(i => Obj("Weapon" + i, weaponSelection)).ToArray();
        weapons.LockText = Obj("LockText", weaponSelection);
        weapons.LockText.AddComponent<Text>();
        var info = weaponSelection.AddComponent<WeaponInfo>();
        info.Bar1 = Obj("Damage", weaponSelection).AddComponent<Image>();
        info.Bar2 = Obj("FireRate", weaponSelection).AddComponent<Image>();
        info.Bar3 = Obj("Range", weaponSelection).AddComponent<Image>();
        info.time = 1;
        info.Weapon1Range = new[] { 0.3f, 0.5f, 0.4f };
        info.Weapon2Range = new[] { 0.5f, 0.6f, 0.5f };
        info.Weapon3Range = new[] { 0.6f, 0.8f, 0.6f };
        info.Weapon4Range = new[] { 0.8f, 0.7f, 0.8f };
        info.Weapon5Range = new[] { 1f, 0.4f, 1f };
        // The loading-level panel only shows a fixed label.
        Obj("LoadingText", loadingLevel).AddComponent<Text>().text = "LOADING...";
    }

    /// <summary>
    /// The child order is relied on: Image is 0, Name is 1, NumberFrame (holding Number) is 2 and
    /// Lock is 3. Choose reads children 1 and 3 by index, so inserting a child earlier shifts them.
    /// </summary>
    static GameObject Card(string name)
    {
        GameObject card = Obj(name, levelSelection);
        var clips = card.AddComponent<Animation>();
        // Each of the four 0.5-second clips counts as playing for half a second after it is
        // played.
        foreach (string clip in new[] { "CenterToLeft", "RightToCenter", "CenterToRight", "LeftToCenter" })
            clips.AddClip(new AnimationClip { length = 0.5f }, clip);
        Obj("Image", card).AddComponent<Image>();
        GameObject title = Obj("Name", card);
        title.AddComponent<Text>();
        title.AddComponent<Localize>();
        Obj("Number", Obj("NumberFrame", card)).AddComponent<Text>();
        // Lock is created active, so a card counts as locked until something hides it.
        Obj("Lock", card);
        return card;
    }
}
