/*
 * Drives the opening dialogue, and the tutorial it leads into, through the engine host. Layout
 * builds the dialogue canvas, the HUD it hides, the touch controls, the camera spots and the
 * enemies beside a LevelRig. LayoutTutorial adds the hint panel, the highlighted buttons and the
 * level-end handler on top of that. The tests advance time with EngineHost.Run and Step, then
 * check what is active, which animation plays, the typed text and how many WAV files the speaker
 * has written. Speech counts are cumulative within a test, because Spoken reads one shared
 * temporary folder that Dispose deletes.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using Crosstales.RTVoice;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

/// <summary>The opening dialogue and the tutorial it starts.</summary>
public class DialogueTests : EngineTest
{
    LevelRig rig;
    DialogueHandling dialogue;
    GameObject canvas, hud, miniMap, enemies, dialogueCamera;
    GameObject[] spots;
    /// <summary>
    /// A per-instance folder with a random name, so the files Spoken counts come only from this
    /// test object.
    /// </summary>
    readonly string speech = Path.Combine(Path.GetTempPath(), "speech-" + Path.GetRandomFileName());

    /// <summary>The dialogue canvas (canvas -> holder -> DialogueHandling with its TypeWriterEffect
    /// -> panel with line, image, heading and Next button), the HUD it hides (a HUD canvas, the
    /// dog button, the minimap), the touch controls, the dialogue camera spots and the enemies'
    /// parent, beside the level rig.</summary>
    void Layout(int lines)
    {
        // Set before anything speaks, so every spoken line of the test is written into the folder
        // that Spoken reads.
        Speaker.OutputFolder = speech;
        rig = new LevelRig();
        canvas = Obj("DialogueCanvas");
        // DialogueHandling sits two levels below the canvas; the first test expects the canvas
        // itself, not just the holder, to be inactive at the end.
        dialogue = Add<DialogueHandling>(Obj("Dialogue", Obj("Holder", canvas)));
        // At 0.01 s a character, the 40-character first line takes about 0.4 s, well inside the
        // one-second run that then checks the full text.
        Add<TypeWriterEffect>(dialogue.gameObject).delay = 0.01f;
        GameObject panel = Obj("Panel", dialogue.gameObject);
        dialogue.TextObj = Label("Line", panel).gameObject;
        Add<Localize>(dialogue.TextObj);
        Clips(dialogue.ImageObj = Obj("Image", panel), 0.5f, "ImageOn", "ImageOff");
        Clips(dialogue.HeadingObj = Obj("Heading", panel), 0.5f, "HeadingOn", "HeadingOff");
        // The Next button starts inactive; the first test expects it active, with NextOn playing,
        // once a line is typed.
        Clips(dialogue.NextButtonObj = Obj("Next", panel, false), 2, "NextOn", "NextOff");
        Add<Localize>(Label("Label", dialogue.NextButtonObj, "NEXT").gameObject);
        dialogue.ControlFreakCanvas = Obj("TouchControls");
        Add<GraphicRaycaster>(Obj("Canvas", dialogue.ControlFreakCanvas));
        Add<CanvasGroup>(dialogue.ControlFreakCanvas.transform.GetChild(0).gameObject);
        dialogue.Loading = Obj("Loading");
        // Only the length is given here; it matches the number of Next presses before the dialogue
        // closes (three in the first test, one in the tutorial test).
        dialogue.Text = new string[lines];
        hud = Obj("Hud");
        Add<CanvasGroup>(miniMap = Obj("MiniMapCanvas2D"));
        // The first test expects these hidden while the dialogue runs and restored afterwards, the
        // minimap through its CanvasGroup alpha rather than its active state.
        dialogue.ObjectWhichYouWantToDisable = new[] { hud, rig.DogSight.DogAttackButton, miniMap };

        var positions = Add<CameraPositioningAccordingToDialogue>(dialogue.CameraObjPos = Obj("DialogueCameraSpots"));
        positions.CameraObj = dialogueCamera = Obj("DialogueCamera", null, false);
        spots = new[] { Obj("Spots0"), Obj("Spots1"), Obj("Spots2") };
        // Four spots over three parents, each 10 units further along x: Max(0, i - 1) puts Spot0
        // and Spot1 under Spots0, Spot2 under Spots1 and Spot3 under Spots2. That is why the first
        // line's camera stands at Spots0's child 1 and the later lines' cameras at child 0 of
        // their group.
        for (int i = 0; i < 4; i++) Obj("Spot" + i, spots[System.Math.Max(0, i - 1)]).transform.position = new Vector3(10 * i, 5, -10);
        positions.DialoguePositions = spots;

        // Two enemies far from the player, each with an Animator and a NavMeshAgent; the first
        // test expects both components disabled once the dialogue ends.
        Add<DisableEnemies>(enemies = Obj("Enemies"));
        for (int i = 0; i < 2; i++)
        {
            GameObject enemy = Obj("Enemy" + i, enemies);
            enemy.transform.position = new Vector3(150 + 5 * i, 0, 150);
            Add<Animator>(enemy);
            Add<NavMeshAgent>(enemy);
        }
    }

    /// <summary>Waits for espeak-ng to finish and returns the WAV files written so far.</summary>
    string[] Spoken()
    {
        // Polls every 20 ms while the speaker is busy and gives up after five seconds, so a
        // speaker that never finishes cannot hang the test. Sorting by name gives a stable order;
        // a folder that does not exist yet yields an empty array.
        var clock = Stopwatch.StartNew();
        while (Speaker.isSpeaking && clock.ElapsedMilliseconds < 5000) System.Threading.Thread.Sleep(20);
        return Directory.Exists(speech) ? Directory.GetFiles(speech, "*.wav").OrderBy(f => f).ToArray() : new string[0];
    }

    public override void Dispose()
    {
        // Removes the folder and all its files before the base teardown runs.
        if (Directory.Exists(speech)) Directory.Delete(speech, true);
        base.Dispose();
    }

    [Fact]
    public void DialogueHidesTheHudTypesAndSpeaksEachLineAndRestoresTheHudAtTheEnd()
    {
        PlayerPrefs.SetInt("LevelSelected", 3);
        Layout(3);
        GameObject panel = dialogue.transform.GetChild(0).gameObject;
        Text line = dialogue.TextObj.GetComponent<Text>();
        // At 2.9 s the panel is still hidden, while the dialogue camera already stands on the
        // first spot and the touch controls are faded to alpha 0. After 0.2 s more, at 3.1 s, the
        // panel shows.
        EngineHost.Run(2.9f);
        Assert.False(panel.activeSelf);
        Assert.True(dialogueCamera.activeSelf);
        Assert.Equal(spots[0].transform.GetChild(1).position, dialogueCamera.transform.position);
        Assert.Equal(0, dialogue.ControlFreakCanvas.GetComponentInChildren<CanvasGroup>().alpha);

        EngineHost.Run(0.2f);
        Assert.True(panel.activeSelf);
        Assert.False(dialogue.Loading.activeSelf || hud.activeSelf);
        Assert.Equal(0, miniMap.GetComponent<CanvasGroup>().alpha);
        Assert.True(dialogue.ImageObj.GetComponent<Animation>().IsPlaying("ImageOn"));
        EngineHost.Run(1);
        Assert.Equal("A snow storm covers our advance. Use it.", line.text);
        Assert.True(dialogue.NextButtonObj.activeSelf);
        Assert.True(dialogue.NextButtonObj.GetComponent<Animation>().IsPlaying("NextOn"));
        // Assert.Single waits for the speaker and also proves that exactly one line has been
        // spoken. The first four bytes are compared with the RIFF header that a WAV file starts
        // with.
        string wav = Assert.Single(Spoken());
        Assert.Equal("RIFF", new string(File.ReadAllBytes(wav).Take(4).Select(b => (char)b).ToArray()));

        // Next: the camera moves on, the second line is typed and spoken.
        dialogue.NextButton();
        // Checked straight after NextButton with no frame run, so the camera move happens inside
        // the call itself.
        Assert.Equal(spots[1].transform.GetChild(0).position, dialogueCamera.transform.position);
        EngineHost.Run(1);
        Assert.Equal("Their officer is hiding in the farm house.", line.text);
        Assert.Equal(2, Spoken().Length);

        // In another language the last line is typed but not spoken; a second later the button
        // reads "OK".
        Localize.currentLanguage = "French";
        dialogue.NextButton();
        Assert.Equal(spots[2].transform.GetChild(0).position, dialogueCamera.transform.position);
        // Runs 1.1 s so the check falls just past the one-second point at which the label changes;
        // the spoken count stays at 2.
        EngineHost.Run(1.1f);
        Assert.Equal("Take him down and report back.", line.text);
        Assert.Equal(2, Spoken().Length);
        Assert.Equal("OK", dialogue.NextButtonObj.GetComponentInChildren<Text>().text);

        // With all three lines shown, this press closes the dialogue instead of advancing it;
        // everything below is checked in the same frame.
        dialogue.NextButton();
        Assert.False(canvas.activeSelf);
        Assert.True(hud.activeSelf);
        Assert.Equal(1, miniMap.GetComponent<CanvasGroup>().alpha);
        Assert.True(dialogue.ControlFreakCanvas.GetComponentInChildren<GraphicRaycaster>().enabled);
        Assert.Equal(1, dialogue.ControlFreakCanvas.GetComponentInChildren<CanvasGroup>().alpha);
        Assert.All(enemies.GetComponentsInChildren<Animator>(), a => Assert.False(a.enabled));
        Assert.All(enemies.GetComponentsInChildren<NavMeshAgent>(), a => Assert.False(a.enabled));
        Assert.True(TempGameManager.CutsceneOver);
    }

    TutorialHandling tutorial;
    TypeWriterEffect writer;
    /// <summary>
    /// A running total of the WAV files expected so far; Shows pre-increments it, so every tutorial
    /// step must add exactly one file.
    /// </summary>
    int spoken;

    /// <summary>The tutorial beside the dialogue: its hint panel (typed text), the hands and the
    /// highlighted buttons (joystick hand, pointing hand, fire, second gun, jump, switch, dog, slow
    /// motion, run, get up, zoom), the enemy for the dog on ground at the dog step's spot, and the
    /// level-complete handler.</summary>
    void LayoutTutorial(FireButton fire)
    {
        // Needs Layout to have run first, since it uses the rig's buttons and dog sight.
        tutorial = Add<TutorialHandling>(Obj("Tutorial"));
        Add<Localize>(tutorial.gameObject);
        tutorial.ParentTutorialObj = Obj("TutorialPanel", null, false);
        tutorial.TextObj = Label("Hint", tutorial.ParentTutorialObj).gameObject;
        writer = Add<TypeWriterEffect>(tutorial.TextObj);
        // Eleven entries, one for each object in TutorialObjs below.
        tutorial.Text = new string[11];
        ButtonController b = rig.Buttons;
        tutorial.TutorialObjs = new[] { Obj("JoystickHand", tutorial.ParentTutorialObj, false), Obj("PointingHand", tutorial.ParentTutorialObj, false),
            fire.gameObject, b.TwoGunButtonObj, b.JumpButtonObj, Obj("Switch", b.gameObject), rig.DogSight.DogAttackButton,
            b.TimeButtonObj, b.RunButtonObj, b.GetUpButtonObj, b.ZoomButtonObj };
        // The first five objects get named Animator states: fire (index 2) and jump (index 4)
        // share FireButtonScalling, and the other six get a plain Idle state.
        string[] states = { "MoveTheJoystick", "PointingHand", "FireButtonScalling", "SecondGunScalling", "FireButtonScalling" };
        for (int i = 0; i < 11; i++)
        {
            GameObject o = tutorial.TutorialObjs[i];
            Add<Animator>(o).AddState(i < 5 ? states[i] : "Idle");
            // The fire button and the rig's buttons may already carry a Button; only objects
            // without one get an Image and a Button added.
            if (!o.GetComponent<Button>()) { Add<Image>(o); Add<Button>(o); }
        }
        // The guard starts inactive; the dog step is expected to activate it.
        tutorial.EnemyForDogAttack = LevelRig.Enemy("Guard", Vector3.zero);
        tutorial.EnemyForDogAttack.SetActive(false);
        GameObject ground = Obj("TutorialGround");
        // A 50 by 50 box around the dog step's spot: at y -0.5 with height 1 its top lies at y 0,
        // so the player moved there has ground to stand on.
        ground.transform.position = new Vector3(1184, -0.5f, -1554);
        Add<BoxCollider>(ground).size = new Vector3(50, 1, 50);
        // The level-end handler's panels sit under an inactive parent; the final assertion reads
        // GameComplete through the static Instance.
        var end = Add<GameOverAndCompleteHandler>(Obj("LevelEnd"));
        GameObject panels = Obj("Panels", null, false);
        end.GameOver = Obj("GameOver", panels, false);
        end.GameComplete = Obj("Complete", panels, false);
        end.RateUsPanel = Obj("RateUs");
        end.GameObjectsWhichYouWantTo_Disable = new GameObject[0];
    }

    /// <summary>Waits for the tutorial's gate to open again, then checks the step: its hint typed
    /// and spoken, its button highlighted.</summary>
    void Shows(string key, int button, float wait = 1)
    {
        // Runs the wait plus 0.04 s, then one more frame, so a gate that reopens after wait
        // seconds has opened and the new step has begun typing.
        EngineHost.Run(wait + 0.04f);
        EngineHost.Step();
        // fullText is the whole line given to the writer, so the check need not wait for typing to
        // finish; the expected text goes through the tutorial's own Localize.
        Assert.Equal(tutorial.GetComponent<Localize>().LocalizeText(key), writer.fullText);
        Assert.True(tutorial.TutorialObjs[button].activeInHierarchy);
        Assert.True(tutorial.TutorialObjs[button].GetComponent<Animator>().enabled);
        Assert.Equal(++spoken, Spoken().Length);
    }

    [Fact]
    public void TutorialStepsFollowThePlayersActionsToLevelComplete()
    {
        PlayerPrefs.SetInt("LevelSelected", 1);
        PlayerPrefs.SetFloat("Aim", 1);
        Layout(1);
        var fire = Add<FireButton>(Obj("Fire", rig.Buttons.gameObject));
        LayoutTutorial(fire);
        // Five seconds let the one-line dialogue show, type and speak its line; the count taken
        // then is the baseline that Shows adds to.
        EngineHost.Run(5);
        spoken = Spoken().Length;
        // With one line, a single press closes the dialogue and opens the tutorial panel.
        dialogue.NextButton();
        Assert.True(tutorial.ParentTutorialObj.activeSelf);

        Shows("movethejoystick", 0, 0);
        // Moving the joystick part way passes the first step; the next hint asks for a finger
        // drag, and the joystick hand goes away.
        EngineHost.SetAxis("Horizontal", 0.3f);
        Shows("dragthefinger", 1);
        Assert.False(tutorial.TutorialObjs[0].activeSelf);
        EngineHost.SetAxis("Horizontal", 0);
        EngineHost.SetAxis("Mouse X", 1);
        // A drag alone, with the joystick released, leads to a step asking for both at once; full
        // Horizontal with the drag held passes it.
        Shows("movethejoystickanddragthefinger", 0);
        EngineHost.SetAxis("Horizontal", 1);
        Shows("pressfirebutton", 2);
        EngineHost.SetAxis("Horizontal", 0);
        EngineHost.SetAxis("Mouse X", 0);
        // A press and release of the fire button passes the step.
        fire.OnPointerDown(null);
        fire.OnPointerUp(null);
        Shows("pressswitchbutton", 5);
        rig.Buttons.NextButton();
        Shows("pressfirebutton", 2);
        fire.OnPointerDown(null);
        fire.OnPointerUp(null);
        Shows("pressjumpbutton", 4);
        rig.Buttons.JumpButton();
        // The get-up hint is checked after a 3 s wait instead of the usual 1 s.
        Shows("pressgetubbutton", 9, 3);
        rig.Buttons.GetUpButton();
        // The dog's enemy waits ahead of the spot the step moves the player to.
        tutorial.EnemyForDogAttack.transform.position = new Vector3(1184.22f, 0, -1553.98f) + rig.Player.transform.forward * 6;
        Shows("pressdogbutton", 6);
        Assert.False(tutorial.TutorialObjs[9].GetComponent<Animator>().enabled);
        Assert.True(tutorial.EnemyForDogAttack.activeSelf);
        // The step moves the player to z -1553.98, checked to one decimal, which is why the enemy
        // was placed six units ahead of that spot.
        Assert.Equal(-1553.98f, rig.Player.transform.position.z, 1);
        rig.DogSight.DogAttack();
        // The slow-motion hint is checked only after 9 s, the longest wait in the sequence.
        Shows("pressslowbutton", 7, 9);
        rig.Buttons.TimeButton();
        Shows("pressrunbutton", 8);
        rig.Buttons.RunButton();
        Shows("presszoombutton", 10);
        rig.Buttons.ZoomButton();
        // After zoom, 4.1 s pass before level 1 is stored as completed and the complete panel
        // shows.
        EngineHost.Run(4.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("Level1Completed"));
        Assert.True(GameOverAndCompleteHandler.Instance.GameComplete.activeSelf);
    }
}
