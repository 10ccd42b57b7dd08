/*
 * Builds a LevelRig and drives it with EngineHost's axes, keys, mouse buttons and pointer events,
 * then checks what the player, animator, weapons and HUD do. The tests cover the joystick and fire
 * button, axis snapping with the jump button sprite, weapon cycling through the ButtonController
 * flags, desktop keys, ground contact with friction and slope, and pickups. PlayerPrefs that
 * affect weapons are set before the rig is built. Static flags on ButtonController and
 * IK_Handler_Player are read directly.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>OptimizeCode drives input, movement, states and pickups of the player.</summary>
public class PlayerInputTests : EngineTest
{
    /// <summary>
    /// The jump button's sprite changes with the stick direction, so the tests compare it by
    /// reference with the rig's sprites.
    /// </summary>
    static Sprite JumpSprite(LevelRig rig) => rig.Buttons.JumpButtonObj.GetComponent<Image>().sprite;

    [Fact]
    public void JoystickMovesThePlayerRelativeToTheCameraAndTheFireButtonShoots()
    {
        PlayerPrefs.SetFloat("Aim", 1);
        var rig = new LevelRig();
        var fire = Add<FireButton>(Obj("FireButton"));
        AudioSource steps = rig.Player.GetComponent<CharacterAudioManager>().FootSteps;
        steps.loop = true;
        // Ten steps run before any input so start-up finishes first.
        EngineHost.Step(10);

        // A drag turns the orbit camera; then the joystick pushes forward.
        EngineHost.SetAxis("Mouse X", 30);
        EngineHost.Step(5);
        EngineHost.SetAxis("Mouse X", 0);
        EngineHost.Run(1);
        Vector3 forward = rig.CameraRig.transform.forward;
        // A yaw between 30 and 330 means the drag turned the camera at least 30 degrees one way or
        // the other.
        Assert.InRange(rig.CameraRig.transform.eulerAngles.y, 30, 330);
        Vector3 start = rig.Player.transform.position;
        EngineHost.SetAxis("Vertical", 0.7f);
        EngineHost.Run(0.5f);
        Vector3 moved = rig.Player.transform.position - start;
        moved.y = 0;
        Assert.True(moved.magnitude > 1);
        // Movement is measured flat and must lie within 5 degrees of the camera's forward, so it
        // follows the camera and not the world.
        Assert.InRange(Vector3.Angle(moved, forward), 0, 5);
        // A stick value of 0.7 snaps to 1 on both PlayerControl and AnimationControl.
        Assert.Equal(1, rig.Control.vertical);
        Assert.Equal(1, AnimationControl.Instance.v);
        Assert.Same(rig.Buttons.Forword, JumpSprite(rig));
        Assert.True(steps.isPlaying);

        // The fire button shoots while it is held.
        EngineHost.SetAxis("Vertical", 0);
        // Holding fire stops the footsteps.
        fire.OnPointerDown(new PointerEventData());
        EngineHost.Step();
        Assert.False(steps.isPlaying);
        Assert.True(rig.State.Shoot);
        // The held fire button takes one bullet, and nothing more is taken after release; the HUD
        // shows current over carrying ammo.
        Assert.Equal(6, rig.Shooting.curBullets);
        fire.OnPointerUp(new PointerEventData());
        EngineHost.Run(1);
        Assert.False(rig.State.Shoot);
        Assert.Equal(6, rig.Shooting.curBullets);
        Assert.Equal("6/21", rig.HudAmmo.GetComponent<Text>().text);
    }

    [Fact]
    public void JoystickAxesSnapBeyondHalfAndTheJumpSpriteFollows()
    {
        var rig = new LevelRig();
        EngineHost.Step(5);
        // Sets both axes, steps once, and checks the snapped values and the jump sprite.
        void Stick(float h, float v, float snappedH, float snappedV, Sprite sprite)
        {
            EngineHost.SetAxis("Horizontal", h);
            EngineHost.SetAxis("Vertical", v);
            EngineHost.Step();
            Assert.Equal(snappedH, rig.Control.horizontal);
            Assert.Equal(snappedV, rig.Control.vertical);
            Assert.Equal(snappedH, AnimationControl.Instance.h);
            Assert.Same(sprite, JumpSprite(rig));
        }
        // Above 0.5 snaps to plus or minus 1 and 0.5 or below to 0; positive horizontal shows Left
        // and negative shows Right.
        Stick(0.51f, 0, 1, 0, rig.Buttons.Left);
        // With both axes at 0.5 nothing snaps, and the sprite is Forword, the same sprite as a
        // forward push.
        Stick(0.5f, 0.5f, 0, 0, rig.Buttons.Forword);
        Stick(-0.7f, 0.3f, -1, 0, rig.Buttons.Right);
        Stick(-0.5f, -0.6f, 0, -1, rig.Buttons.Back);
        // When both axes snap, the sprite is Forword.
        Stick(0.9f, 0.8f, 1, 1, rig.Buttons.Forword);
    }

    [Fact]
    public void NextAndPreviousWeaponFlagsCycleTheAvailableWeapons()
    {
        // WeaponSelectedIndex 1 gives two available weapons and starts on Thompson.
        PlayerPrefs.SetInt("WeaponSelectedIndex", 1);
        var rig = new LevelRig();
        EngineHost.Step(2);
        Assert.Equal(2, rig.Weapons.AvailableWeapons.Count);
        string Current() => rig.Weapons.ReturnCurrentWeapon().weaponID;
        Assert.Equal("Thompson", Current());

        // NextButton only raises a flag; the following step switches weapon, clears the flag and
        // shows HUD icon 0.
        rig.Buttons.NextButton();
        EngineHost.Step();
        Assert.Equal("Colt", Current());
        Assert.True(rig.HudIcons.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(ButtonController.NextWeapon);
        // With two weapons both directions wrap round, so each press toggles between Thompson and
        // Colt.
        rig.Buttons.NextButton();
        EngineHost.Step();
        Assert.Equal("Thompson", Current());
        rig.Buttons.PreviousButton();
        EngineHost.Step();
        Assert.Equal("Colt", Current());
        rig.Buttons.PreviousButton();
        EngineHost.Step();
        Assert.Equal("Thompson", Current());
        Assert.False(rig.HudIcons.transform.GetChild(0).gameObject.activeSelf);
    }

    /// <summary>
    /// The key is held for one step and released for one, so each call is a single press.
    /// </summary>
    static void Press(KeyCode key)
    {
        EngineHost.SetKey(key, true);
        EngineHost.Step();
        EngineHost.SetKey(key, false);
        EngineHost.Step();
    }

    [Fact]
    public void DesktopMouseAndKeysDriveThePlayer()
    {
        PlayerPrefs.SetInt("WeaponSelectedIndex", 1);
        var rig = new LevelRig(mobile: false);
        // A left-hand model is given to the first weapon so that E has something to show.
        GameObject leftGun = Obj("LeftColt", rig.Player, false);
        rig.Weapons.Weapons[0].twoHandedWeapon.weaponModel = leftGun;
        EngineHost.Step(2);

        EngineHost.SetAxis("Horizontal", 0.3f);
        EngineHost.SetMouseButton(0, true);
        EngineHost.Step();
        // On desktop the axis is passed through without snapping, so 0.3 stays 0.3.
        Assert.Equal(0.3f, rig.Control.horizontal);
        Assert.Equal(0.3f, AnimationControl.Instance.h);
        Assert.True(rig.State.Shoot);
        EngineHost.SetMouseButton(0, false);
        EngineHost.SetAxis("Horizontal", 0);
        EngineHost.Step();
        Assert.False(rig.State.Shoot);

        // R toggles running, and the animator's Run float follows.
        Press(KeyCode.R);
        Assert.True(rig.State.Run);
        Assert.Equal(1, rig.Anim.GetFloat("Run"));
        Press(KeyCode.R);
        Assert.False(rig.State.Run);

        // T toggles half-speed time, and the animator speed follows it.
        Press(KeyCode.T);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Equal(0.5f, rig.Anim.speed);
        Press(KeyCode.T);
        Assert.Equal(1, Time.timeScale);

        // The desktop path never reads the NextWeapon flag that WeaponManager.Init raises to line the
        // counter up with the chosen weapon, so the first F lands on index 1 again.
        Press(KeyCode.F);
        Assert.Equal("Thompson", rig.Weapons.ReturnCurrentWeapon().weaponID);
        Press(KeyCode.F);
        Assert.Equal("Colt", rig.Weapons.ReturnCurrentWeapon().weaponID);
        // Q raises the static TargetWieghtInverse flag.
        Press(KeyCode.Q);
        Assert.True(IK_Handler_Player.TargetWieghtInverse);
        // E toggles two-handed mode, which shows the left model and sets WeaponLeftHand; a second
        // E hides it again.
        Press(KeyCode.E);
        Assert.True(IK_Handler_Player.TwoHandedWeapon);
        Assert.True(leftGun.activeSelf && rig.Weapons.newWeapon.WeaponLeftHand);
        Press(KeyCode.E);
        Assert.False(IK_Handler_Player.TwoHandedWeapon || leftGun.activeSelf);

        // Pressing the right mouse button for one step sets prepareToJump.
        EngineHost.SetMouseButton(1, true);
        EngineHost.Step();
        EngineHost.SetMouseButton(1, false);
        EngineHost.Step();
        Assert.True(rig.State.prepareToJump);
    }

    [Fact]
    public void FrictionSlopeAndGroundingFollowTheContacts()
    {
        var rig = new LevelRig();
        PhysicMaterial still = new PhysicMaterial(), slide = new PhysicMaterial();
        // The private friction fields get new materials through reflection, so Assert.Same can
        // tell which one the capsule holds.
        typeof(PlayerControl).GetField("mfriction", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(rig.Control, still);
        typeof(PlayerControl).GetField("zfriction", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(rig.Control, slide);
        // Every layer counts as ground for the surface check.
        rig.Control.layer = ~0;
        var capsule = rig.Player.GetComponent<CapsuleCollider>();
        capsule.center = Vector3.up; // the pivot at the feet, as a character model has it
        rig.Player.transform.position = Vector3.zero;
        var body = rig.Player.GetComponent<Rigidbody>();
        EngineHost.Step(10);
        Assert.True(rig.Control.OnSurface && rig.Anim.GetBool("OnGround"));
        // Standing still on the ground gives drag 4 and the still material; pushing the stick
        // changes it to the slide material.
        Assert.Equal(4, body.drag);
        Assert.Same(still, capsule.material);
        EngineHost.SetAxis("Vertical", 1);
        EngineHost.Step();
        Assert.Same(slide, capsule.material);
        EngineHost.SetAxis("Vertical", 0);

        // On a 20 degree slope the body gets heavier and less damped.
        rig.Ground.transform.eulerAngles = new Vector3(20, 0, 0);
        EngineHost.Step(3);
        Assert.InRange(rig.Player.GetComponent<SlopeDetector>().SlopeAngle, 19.5f, 20.5f);
        // On the slope the test expects mass 1.5 and drag 2.
        Assert.Equal(1.5f, body.mass);
        Assert.Equal(2, body.drag);

        // Lifted off the ground it falls freely, then lands.
        rig.Ground.transform.rotation = Quaternion.identity;
        // Ten units up and at ground level again, the player loses contact within two steps, drag
        // drops to 0, and it lands within two seconds.
        rig.Player.transform.position = new Vector3(0, 10, 0);
        EngineHost.Step(2);
        Assert.False(rig.Control.OnSurface || rig.Anim.GetBool("OnGround"));
        Assert.Equal(0, body.drag);
        EngineHost.Run(2);
        Assert.True(rig.Control.OnSurface && rig.Anim.GetBool("OnGround"));
    }

    [Fact]
    public void HealthAndAmmoPickupsFillTheBarAndTheWeapons()
    {
        var rig = new LevelRig();
        // Filling 0.3 up to 0.8 shows that the medkit adds 0.5.
        rig.Health.HealthBar.fillAmount = 0.3f;
        GameObject medkit = Obj("Medkit"), ammo = Obj("AmmoBox");
        foreach (GameObject item in new[] { medkit, ammo })
        {
            item.transform.position = new Vector3(0, 1, 3);
            Add<SphereCollider>(item).isTrigger = true;
            Add<bl_MiniMapItem>(item);
        }
        Add<HealthItem>(medkit);
        Add<AmmoItem>(ammo);
        EngineHost.Step(2);
        // The first weapon starts with 2 loaded and 3 carried; after the pickup it has 7 and 21,
        // and the HUD shows both.
        rig.Weapons.AvailableWeapons[0].weaponStats.curBullets = 2;
        rig.Weapons.AvailableWeapons[0].carryingAmmo = 3;

        // Both pickups are moved onto the player to trigger them in one step, and Unity's null
        // check shows they were destroyed.
        medkit.transform.position = ammo.transform.position = rig.Player.transform.position;
        EngineHost.Step();
        Assert.Equal(0.8f, rig.Health.HealthBar.fillAmount, 4);
        Assert.True(medkit == null && ammo == null);
        Assert.Equal(7, rig.Shooting.curBullets);
        Assert.Equal(21, rig.Shooting.carryingAmmo);
        Assert.Equal("7/21", rig.HudAmmo.GetComponent<Text>().text);
    }
}
