/*
 * Drives the shared level rig through the engine host and asserts on the results. Each test feeds
 * input axes or calls the rig's button methods, steps frames or runs time, then reads camera
 * transforms, the auto-aim sight, animator and state flags, time scale, UI text and fill, and the
 * host's record of played clips. xUnit builds a new instance for every test, so the constructor
 * gives each test its own rig. The tests step a few frames before pressing any button.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The shared level layout's camera, auto-aim, jump and get up, and slow motion.</summary>
public class CameraAndMoveTests : EngineTest
{
    readonly LevelRig rig;

    public CameraAndMoveTests()
    {
        rig = new LevelRig();
    }

    /// <summary>
    /// The orbit pivot is the camera's parent, and its local x angle is the tilt that the tests
    /// below check.
    /// </summary>
    Transform Pivot => rig.CameraObj.transform.parent;
    /// <summary>
    /// Yaw is read from the camera rig's world rotation and passed through Signed, so small turns
    /// either way stay near zero.
    /// </summary>
    float Yaw => Signed(rig.CameraRig.transform.eulerAngles.y);

    /// <summary>
    /// Maps Unity's 0 to 360 euler range to a signed angle: 350 becomes -10, while 180 and anything
    /// below it stay as they are.
    /// </summary>
    static float Signed(float degrees) => degrees > 180 ? degrees - 360 : degrees;

    [Fact]
    public void OrbitCameraTurnsWithTheScaledTouchAxesClampsTiltFollowsThePlayerAndZooms()
    {
        // The yaw ranges asserted below are checked with this stored value in place.
        PlayerPrefs.SetFloat("Aim", 0.5f);
        rig.CameraObj.AddComponent<MouseLock>();
        rig.CameraObj.AddComponent<ShakeCamera>();
        var minimap = new GameObject("MinimapCamera").AddComponent<CopyPosition>();
        minimap.target = rig.Player.transform;
        minimap.lerpRate = 5;
        // Two steps let the newly added components run before the cursor checks.
        EngineHost.Step(2);
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        EngineHost.SetAxis("Mouse X", 2);
        EngineHost.Step();
        float first = Yaw;
        EngineHost.Step(29);
        // A steady axis of 2 moves the yaw only a little in the first frame, while 30 frames add
        // up to 35 to 45 degrees, about 1.3 per frame.
        Assert.InRange(first, 0.01f, 1.4f);
        Assert.InRange(Yaw, 35, 45);
        EngineHost.SetAxis("Mouse X", 0);
        EngineHost.SetAxis("Mouse Y", 20);
        EngineHost.Step(30);
        // Pitch stops at -45 when the axis pushes up and at 75 when it pushes down; the third
        // argument compares to 2 decimal places.
        Assert.Equal(-45, Signed(Pivot.localEulerAngles.x), 2);
        EngineHost.SetAxis("Mouse Y", -20);
        EngineHost.Step(30);
        Assert.Equal(75, Signed(Pivot.localEulerAngles.x), 2);

        rig.Player.transform.position = new Vector3(6, 1, 0);
        // Sixty frames are enough for both the rig and the minimap copy, with lerpRate 5, to get
        // within 0.1 of the moved player.
        EngineHost.Step(60);
        Assert.True(Vector3.Distance(rig.CameraRig.transform.position, rig.Player.transform.position) < 0.1f);
        Assert.True(Vector3.Distance(minimap.transform.position, rig.Player.transform.position) < 0.1f);

        // The camera is nudged first so the assert shows that zoom sets (0,0,-3) outright instead
        // of adding to it.
        rig.CameraObj.transform.localPosition += Vector3.up;
        rig.Buttons.ZoomButton();
        EngineHost.Step();
        Assert.Equal(new Vector3(0, 0, -3), rig.CameraObj.transform.localPosition);
        Assert.Equal(new Vector3(0.2f, 0, 0), Pivot.localPosition);
        Assert.True(rig.Buttons.CameraZoomCollider.activeSelf);
        Assert.Equal(rig.Buttons.ZoomOut, rig.Buttons.ZoomButtonObj.GetComponent<Image>().sprite);
        // No step comes before these asserts, so the second press undoes the zoom at once.
        rig.Buttons.ZoomButton();
        Assert.Equal(Vector3.zero, Pivot.localPosition);
        Assert.False(rig.Buttons.CameraZoomCollider.activeSelf);
        Assert.Equal(rig.Buttons.ZoomIn, rig.Buttons.ZoomButtonObj.GetComponent<Image>().sprite);

        // The player deactivated and another one spawned: the camera follows the new one.
        rig.Player.SetActive(false);
        var spawned = new GameObject("NewPlayer") { tag = "Player" };
        spawned.transform.position = new Vector3(0, 1, 0);
        // The new player's Rigidbody has gravity off, so it stays at y = 1 while the camera
        // catches up.
        spawned.AddComponent<Rigidbody>().useGravity = false;
        EngineHost.Step(60);
        Assert.True(Vector3.Distance(rig.CameraRig.transform.position, spawned.transform.position) < 0.1f);
    }

    [Fact]
    public void AutoAimLocksTheNearestEnemyInViewSwingsTheCameraDropsOneBehindAndReleasesOnDisable()
    {
        // Laid out, and so entering the sight, farthest first.
        LevelRig.Enemy("Far", new Vector3(-3, 1, 16));
        LevelRig.Enemy("Middle", new Vector3(6, 1, 11.9f));
        GameObject next = LevelRig.Enemy("Next", new Vector3(-3, 1, 9));
        GameObject near = LevelRig.Enemy("Near", new Vector3(4, 1, 5));
        // With the ally set to team 0, only the other four are tracked.
        LevelRig.Enemy("Ally", new Vector3(0, 1, 4)).GetComponent<CharacterStats>().team = 0;
        EngineHost.Step(2);
        PlayerAutoTargetSight sight = PlayerAutoTargetSight.Instance;
        Assert.False(rig.AutoTarget.activeSelf);

        rig.Buttons.ActiveAutoTarget();
        EngineHost.Step(2);
        Assert.Equal(4, sight.trackingTargets.Count);
        Assert.Equal(near, sight.AutoTargetObj);
        Assert.True(sight.TargetCursor.activeSelf);
        Assert.False(sight.CursorObj.activeSelf);
        Assert.Equal(near.transform, sight.TargetCursor.transform.parent);
        Assert.Equal(near.transform.position + Vector3.up, sight.TargetCursor.transform.position);
        EngineHost.Step(20);
        Assert.True(Yaw > 2);

        // Moving Near to z = -8 takes it out of view. Next, about 9.5 from the origin, then beats
        // Middle, about 13.3 away.
        near.transform.position = new Vector3(1, 1, -8);
        EngineHost.Step(2);
        Assert.DoesNotContain(near.GetComponent<CharacterStats>(), sight.trackingTargets);
        Assert.Equal(next, sight.AutoTargetObj);

        // Release takes effect without a step, and the camera is left facing the last target to
        // within 1 degree.
        sight.DisableAutoTarget();
        Assert.Null(sight.AutoTargetObj);
        Assert.DoesNotContain(next.GetComponent<CharacterStats>(), sight.trackingTargets);
        Assert.False(sight.TargetCursor.activeSelf);
        Assert.True(sight.CursorObj.activeSelf);
        Assert.Null(sight.TargetCursor.transform.parent);
        Vector3 toNext = next.transform.position - rig.CameraRig.transform.position;
        Assert.True(Vector3.Angle(rig.CameraRig.transform.forward, toNext) < 1);
    }

    [Fact]
    public void JumpTurnsAutoAimOnAndEndsLyingThenGetUpTurnsItOffAndShowsTheJumpButtonAgain()
    {
        // Five steps let the player settle on the ground before the jump.
        EngineHost.Step(5);
        rig.Buttons.JumpButton();
        Assert.True(rig.AutoTarget.activeSelf);
        Assert.False(rig.Buttons.JumpButtonObj.activeSelf);
        EngineHost.Step(2);
        Assert.True(rig.Anim.GetCurrentAnimatorStateInfo(0).IsName("Jump"));
        EngineHost.Run(1);
        Assert.True(rig.State.layingdown);
        Assert.False(rig.State.prepareToJump);
        Assert.True(rig.Buttons.GetUpButtonObj.activeSelf);

        rig.Buttons.GetUpButton();
        Assert.False(rig.AutoTarget.activeSelf);
        Assert.False(rig.Buttons.GetUpButtonObj.activeSelf);
        EngineHost.Step(2);
        Assert.True(rig.Anim.GetCurrentAnimatorStateInfo(0).IsName("GetUp"));
        Assert.True(rig.State.GetingUp);
        EngineHost.Run(1);
        Assert.False(rig.State.layingdown);
        Assert.False(rig.State.GetingUp);
        Assert.True(rig.Buttons.JumpButtonObj.activeSelf);
    }

    [Fact]
    public void JumpIsRefusedInTheAir()
    {
        EngineHost.Step(5);
        // An upward velocity of 6 lifts the player, so OnGround is false after five steps.
        rig.Player.GetComponent<Rigidbody>().velocity = new Vector3(0, 6, 0);
        EngineHost.Step(5);
        Assert.False(rig.Anim.GetBool("OnGround"));

        // A press in the air leaves the jump button shown and auto-aim off.
        rig.Buttons.JumpButton();
        EngineHost.Step();
        Assert.True(rig.Buttons.JumpButtonObj.activeSelf);
        Assert.False(rig.AutoTarget.activeSelf);
        Assert.False(rig.State.prepareToJump);
    }

    /// <summary>
    /// Both helpers depend on the time button's child order: the charge label is child 0 and the
    /// fill image is child 1.
    /// </summary>
    Text Charges => rig.Buttons.TimeButtonObj.transform.GetChild(0).GetComponent<Text>();
    Image Fill => rig.Buttons.TimeButtonObj.transform.GetChild(1).GetComponent<Image>();
    /// <summary>
    /// Looks up the host's list of played sounds by clip name.
    /// </summary>
    bool Played(string clip) => EngineHost.Played.Exists(p => p.clip.name == clip);

    [Fact]
    public void TimeButtonSpendsAChargeAndSlowsTimeWithBloomSoundAndPitchUntilPressedAgain()
    {
        EngineHost.Step(2);
        rig.Buttons.TimeButton();
        // One press spends a charge, taking the count from 3 to 2.
        Assert.Equal("2", Charges.text);
        Assert.Equal(0.3f, Time.timeScale);
        Assert.Equal(0.3f, rig.Anim.speed);
        Assert.True(rig.CameraObj.GetComponent<CameraFilterPack_Blur_Bloom>().enabled);
        Assert.True(Played("In"));
        Assert.Equal(0.3f, rig.Weapons.Weapons[0].weaponStats.shootSound.pitch);
        Assert.False(Played("Between"));
        EngineHost.Step(50);
        Assert.True(Played("Between"));
        Assert.True(Fill.gameObject.activeSelf);
        // After 50 frames the fill has drained only slightly, to between 0.98 and 0.999.
        Assert.InRange(Fill.fillAmount, 0.98f, 0.999f);

        // A second press ends slow motion early, returns no charge and resets the fill to 1.
        rig.Buttons.TimeButton();
        Assert.Equal("2", Charges.text);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, rig.Anim.speed);
        Assert.False(rig.CameraObj.GetComponent<CameraFilterPack_Blur_Bloom>().enabled);
        Assert.True(Played("Out"));
        Assert.Equal(1, rig.Weapons.Weapons[0].weaponStats.shootSound.pitch);
        Assert.False(Fill.gameObject.activeSelf);
        Assert.Equal(1, Fill.fillAmount);
    }

    [Fact]
    public void SlowMotionEndsWhenItsFillDrainsAndTheLastChargeCannotStartItAgain()
    {
        // The count is kept in the label, so setting it to "1" leaves one charge; the press below
        // takes it to "0".
        Charges.text = "1";
        EngineHost.Step(2);
        rig.Buttons.TimeButton();
        Assert.Equal("0", Charges.text);
        // The fill runs out between 19.5 and 20.5 of Run's units.
        EngineHost.Run(19.5f);
        Assert.Equal(0.3f, Time.timeScale);
        EngineHost.Run(1);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Fill.gameObject.activeSelf);
        Assert.False(rig.Buttons.TImeSlowButtonPressed);

        // With no charges left, a press changes neither the time scale nor the label.
        rig.Buttons.TimeButton();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("0", Charges.text);
    }
}
