/*
 * Exercises the ad path and a set of effect and helper components under the engine host. An
 * interstitial request with nothing loaded falls through to the AdMob listener's log; the back key
 * quits on release, and only the first listener survives, across scene loads too. The effect tests
 * seed Random so random turns repeat, then step frames to drive particles, a flickering light,
 * renderer toggles and demo movers. The remaining tests call every sound-helper method through
 * reflection, step once per IK pose store, and move kinematic characters in and out of an
 * interactive object's trigger.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EffectsAndAdsTests : EngineTest
{
    // ---------- ads and the back key ----------

    [Fact]
    public void AnAdWithNoNetworkFallsBackToAdMobWhoseMissingAdTheListenerLogsAndTheBackKeyQuits()
    {
        Add<AdmobAdListener>(Obj("AdmobAdListener"));
        Add<StartAppBackPlugin>(Obj("StartAppBackPlugin"));
        var handler = Add<GameOverAndCompleteHandler>(Obj("Handler"));
        var panels = Obj("Panels", null, false);
        handler.GameOver = Obj("Over", panels, false);
        handler.GameComplete = Obj("Complete", panels, false);
        handler.RateUsPanel = Obj("RateUs");
        handler.GameObjectsWhichYouWantTo_Disable = new GameObject[0];
        EngineHost.Step();

        // Game over asks for an interstitial; with none loaded, both log lines appear, yet the
        // game-over panel still opens.
        handler.GameOverFunc();
        Assert.Contains("AdmobAd: no interstitial is loaded", EngineHost.Logs);
        Assert.Contains("AdmobAdListener - OnFailedToReceiveAdInterstitial() Fired. Error: No fill", EngineHost.Logs);
        Assert.True(handler.GameOver.activeInHierarchy);

        // Holding Escape for a frame does not quit; the quit request comes on the frame the key is
        // released.
        EngineHost.SetKey(KeyCode.Escape, true);
        EngineHost.Step();
        Assert.False(EngineHost.QuitRequested);
        EngineHost.SetKey(KeyCode.Escape, false);
        EngineHost.Step();
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void TheAdListenerLogsOnlyWhileEnabledAndTheFirstOneIsKeptAcrossScenes()
    {
        EngineHost.RegisterScene("Menu", () => { });
        var first = Add<AdmobAdListener>(Obj("AdmobAdListener"));
        var second = Add<AdmobAdListener>(Obj("AdmobAdListener"));
        EngineHost.Step();
        // A destroyed Unity object compares as false, so this shows that the duplicate listener
        // was removed in the first frame.
        Assert.False(second);
        AdmobAd.Instance().LoadInterstitialAd();
        Assert.Equal(1, NoAdLogs());

        // While the surviving listener is disabled, no line is added; it is re-enabled before the
        // scene load so the count can rise to 2 afterwards.
        first.enabled = false;
        AdmobAd.Instance().LoadInterstitialAd();
        Assert.Equal(1, NoAdLogs());

        first.enabled = true;
        SceneManager.LoadScene("Menu");
        EngineHost.Step();
        Assert.True(first);
        AdmobAd.Instance().LoadInterstitialAd();
        Assert.Equal(2, NoAdLogs());
    }

    /// <summary>
    /// Counts only the listener's own failure lines, not the AdmobAd message.
    /// </summary>
    static int NoAdLogs() => EngineHost.Logs.Count(l => l.Contains("OnFailedToReceiveAdInterstitial() Fired"));

    // ---------- effects and helpers ----------

    [Fact]
    public void EffectsStopAfterTheirDurationFlickerSwitchRenderersAndTurnAgainWhenReactivated()
    {
        // Seeded so that FPSRandomRotateAngle gives a repeatable, non-identity turn on the first
        // frame.
        Random.InitState(1);
        var fx = Obj("Explosion");
        var particles = Add<ParticleSystem>(fx);
        particles.Play();
        Add<CFX_AutoStopLoopedEffect>(fx).effectDuration = 1;
        Add<FPSRandomRotateAngle>(fx);
        var again = Add<FPSDemoReactivator>(fx);
        again.StartDelay = again.TimeDelayToReactivate = 2;
        var flash = Add<Light>(Obj("Flash"));
        Add<WFX_LightFlicker>(flash.gameObject).time = 0.1f;
        var switcher = Add<ActivateDeactivateRenderers>(Obj("Renderers"));
        switcher.meshRens = new[] { Add<MeshRenderer>(Obj("A")), Add<MeshRenderer>(Obj("B")) };
        EngineHost.Step();
        Quaternion turned = fx.transform.rotation;
        Assert.NotEqual(Quaternion.identity, turned);

        int toggles = 0;
        // Over these 40 frames the light changes state exactly 8 times, while the particles keep
        // playing until 0.4 s later.
        for (int i = 0; i < 40; i++)
        {
            bool lit = flash.enabled;
            EngineHost.Step();
            if (lit != flash.enabled) toggles++;
        }
        Assert.Equal(8, toggles);
        Assert.True(particles.isPlaying);
        EngineHost.Run(0.4f);
        Assert.False(particles.isPlaying);

        // Each flag takes effect in the next frame.
        switcher.deActivate = true;
        EngineHost.Step();
        Assert.DoesNotContain(switcher.meshRens, r => r.enabled);
        switcher.activate = true;
        EngineHost.Step();
        Assert.All(switcher.meshRens, r => Assert.True(r.enabled));

        // StartDelay and TimeDelayToReactivate are both 2, and by this point the object has been
        // turned again, to a different rotation.
        EngineHost.Run(1);
        Assert.NotEqual(turned, fx.transform.rotation);
    }

    [Fact]
    public void DemoMoversTurnAroundTheirCentreTranslateTakeARandomDirectionAndRootMotionMoves()
    {
        var orbit = Add<CFX_Demo_RotateCamera>(Obj("DemoCamera"));
        orbit.rotationCenter = Obj("Centre").transform;
        orbit.transform.position = new Vector3(10, 0, 0);
        var shot = Add<CFX_Demo_Translate>(Obj("Projectile"));
        var spark = Add<CFX_Demo_RandomDir>(Obj("Spark"));
        spark.min = new Vector3(0, 10, 0);
        spark.max = new Vector3(0, 20, 0);
        var runner = Obj("Runner");
        Add<Animator>(runner);
        Add<RootMotionScript>(runner);
        EngineHost.Run(1);

        // One second gives 30° of orbit at an unchanged radius of 10, 30 units of travel along z,
        // a yaw between min and max, and 10 units of root motion along z.
        Assert.Equal(30, Vector3.Angle(Vector3.right, orbit.transform.position), 1);
        Assert.Equal(10, orbit.transform.position.magnitude, 3);
        Assert.Equal(0, Vector3.Distance(new Vector3(0, 0, 30), shot.transform.position), 3);
        Assert.InRange(spark.transform.eulerAngles.y, 10, 20);
        Assert.Equal(10, runner.transform.position.z, 3);

        // rotating is static, set on the type rather than the instance; once it is false, the
        // camera stays where it is.
        CFX_Demo_RotateCamera.rotating = false;
        Vector3 at = orbit.transform.position;
        EngineHost.Run(1);
        Assert.Equal(at, orbit.transform.position);
    }

    [Fact]
    public void TheIKPoseRecorderStoresTheHandOrElbowPoseItIsSetFor()
    {
        var arm = Obj("RightShoulder");
        var shoulder = Add<IK_ShoulderHandler>(arm);
        shoulder.HandTarget = Obj("Hand", arm).transform;
        shoulder.ElbowTarget = Obj("Elbow", arm).transform;
        shoulder.HandTarget.localPosition = new Vector3(1, 2, 3);
        shoulder.HandTarget.localEulerAngles = new Vector3(0, 90, 0);
        shoulder.ElbowTarget.localPosition = new Vector3(4, 5, 6);
        var recorder = Add<IKHandlerHelper>(arm);
        IK_ShoulderHandler.IKPositions pose = shoulder.ikPositions;

        // Hand with pos1 stores the hand position in slot 1 and clears storePosition; pos1 false
        // writes slot 2, and rot1 stores the rotation. Hand false records the elbow instead,
        // leaving elbow slot 2 at zero.
        Store(recorder, hand: true, pos1: true, rot1: false);
        Assert.Equal(new Vector3(1, 2, 3), pose.handTargetPos1);
        Assert.False(recorder.storePosition);
        Store(recorder, hand: true, pos1: false, rot1: false);
        Assert.Equal(new Vector3(1, 2, 3), pose.handTargetPos2);
        Store(recorder, hand: true, pos1: true, rot1: true);
        Assert.Equal(90, pose.handTargetRot1.y, 3);
        Store(recorder, hand: false, pos1: true, rot1: true);
        Assert.Equal(new Vector3(4, 5, 6), pose.elbowTargetPos1);
        Assert.Equal(Vector3.zero, pose.elbowTargetPos2);
    }

    /// <summary>
    /// Sets the flags, raises storePosition and runs one frame, during which the recorder performs
    /// the store.
    /// </summary>
    static void Store(IKHandlerHelper recorder, bool hand, bool pos1, bool rot1)
    {
        recorder.Hand = hand;
        recorder.pos1 = pos1;
        recorder.rot1 = rot1;
        recorder.storePosition = true;
        EngineHost.Step();
    }

    [Fact]
    public void TheSoundHelperPlaysEachClipAndPlaysItAgainAtItsPlaceWhenMusicIsOn()
    {
        Random.InitState(1);
        SoundEffectsHelper sounds = Sounds();
        sounds.transform.position = new Vector3(1, 2, 3);
        // Every public AudioClip field gets a clip named after the field, so each played clip can
        // be traced back by name.
        FieldInfo[] clips = typeof(SoundEffectsHelper).GetFields().Where(f => f.FieldType == typeof(AudioClip)).ToArray();
        foreach (FieldInfo f in clips) f.SetValue(sounds, Clip(f.Name));
        EngineHost.Step();

        // Calls each public instance method declared on the helper itself, none of which takes
        // arguments; each one must play one clip through audioSource.
        MethodInfo[] effects = typeof(SoundEffectsHelper).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
        foreach (MethodInfo m in effects) m.Invoke(sounds, null);
        Assert.Equal(effects.Length, EngineHost.Played.Count);
        Assert.All(EngineHost.Played, p => Assert.Same(sounds.audioSource, p.source));
        // Every clip played must be one of the helper's clips other than these six.
        string[] picked = { "Alright", "AsYouWish", "YesSir", "Affirmative", "Attack", "EnemySpotted" };
        Assert.Superset(clips.Select(f => f.Name).Except(picked).ToHashSet(), EngineHost.Played.Select(p => p.clip.name).ToHashSet());

        // With Music on, VictorySound plays Victory twice: once through the source, and once at
        // the helper's position with no source.
        PlayerPrefs.SetInt("Music", 1);
        EngineHost.Played.Clear();
        sounds.VictorySound();
        Assert.Equal(2, EngineHost.Played.Count(p => p.clip == sounds.Victory));
        Assert.Contains(EngineHost.Played, p => p.source == null && p.position == new Vector3(1, 2, 3));
    }

    [Fact]
    public void AnInteractiveObjectChoosesTheClosestCharacterUnlessOneIsSetAndCoverMarksItsBackSide()
    {
        var seat = Obj("DriverSeat");
        var io = Add<InteractiveObject>(seat);
        var area = Add<BoxCollider>(seat);
        area.isTrigger = true;
        area.size = new Vector3(10, 2, 10);
        io.interactionStartCollider = area;
        // Characters at x 3 and -2 lie inside the 10-wide trigger (half-width 5) and the one at x
        // 20 lies outside; -2 is nearer the seat at the origin, so near is chosen.
        CharacterInteraction far = Character(3), near = Character(-2);
        Character(20);
        // The cover marks its back positions with backPos and leaves the front ones unmarked.
        var cover = Add<CoverPosition>(Obj("Cover"));
        cover.FrontPositions.Add(new CoverBase());
        cover.BackPositions.Add(new CoverBase());
        EngineHost.Step(2);
        Assert.Equal(2, io.availableCharacterInteractions.Count);
        Assert.Same(near, io.closestCharacterInteraction);
        Assert.True(cover.BackPositions[0].backPos);
        Assert.False(cover.FrontPositions[0].backPos);

        // A character set this way overrides the distance choice until it is removed.
        io.SetCharacterInteraction(far);
        EngineHost.Step();
        Assert.Same(far, io.closestCharacterInteraction);
        io.RemoveCharacterInteraction(far);
        EngineHost.Step();
        Assert.Same(near, io.closestCharacterInteraction);

        // far stays out after its removal even though it still stands at x 3, so with near at x 30
        // the list is empty.
        near.transform.position = new Vector3(30, 0, 0);
        EngineHost.Step(2);
        Assert.Empty(io.availableCharacterInteractions);
        Assert.Null(io.closestCharacterInteraction);

        // The first listed character destroyed inside the trigger: the next one is chosen.
        near.transform.position = new Vector3(-2, 0, 0);
        EngineHost.Step();
        CharacterInteraction late = Character(4);
        EngineHost.Step();
        Object.Destroy(near.gameObject);
        EngineHost.Step(2);
        Assert.Same(late, io.closestCharacterInteraction);
    }

    /// <summary>A character that can interact, with a kinematic body, at x along the seat's side.</summary>
    static CharacterInteraction Character(float x)
    {
        var go = Obj("Character");
        go.transform.position = new Vector3(x, 0, 0);
        Add<CapsuleCollider>(go);
        // A kinematic Rigidbody lets trigger events fire without physics moving the character.
        Add<Rigidbody>(go).isKinematic = true;
        return Add<CharacterInteraction>(go);
    }
}
