/*
 * Builds the shared level scene in code and keeps handles to each part, so tests can configure,
 * move and inspect them. The constructor creates the ground, the sound helpers, the orbit camera,
 * the player with its control, weapon, health and input components, the HUD, two weapons made by
 * Weapon, the dog and its sight, the auto-aim trigger and the button canvas, and it wires every
 * reference between them. Child, Button and Source are the small builders the rest relies on, and
 * Enemy builds an opposing soldier on its own. Objects are only created and wired here; their
 * scripts run once EngineHost is stepped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// The level scene's shared objects as the scene lays them out: ground, the player with the
/// components OptimizeCode drives, two weapons (a pistol "Colt" and a rifle "Thompson"), the orbit
/// camera, the on-screen buttons, the dog with its sight, the auto-aim sight and the sound helpers.
/// Tests add what they need and then call EngineHost.Begin or Step.
/// </summary>
public class LevelRig
{
    /// <summary>
    /// Handles to the built objects and their main components, for tests to reposition, swap or
    /// inspect.
    /// </summary>
    public GameObject Player, Ground, CameraRig, CameraObj, Dog, DogSightObj, AutoTarget, HealthBarObj, HudAmmo, HudIcons, BloodEffect;
    public PlayerControl Control;
    public StateManager State;
    public WeaponManager Weapons;
    public HandleShooting Shooting;
    public InputHandler Input;
    public ButtonController Buttons;
    public DogScript DogScript;
    public DogSigth DogSight;
    public PlayerAutoTargetSight Sight;
    public FreeCameraLook Look;
    public PlayerHealth Health;
    public Animator Anim;
    public AudioClip GunClip;

    /// <summary>
    /// mobile is passed to InputHandler.Mobile and defaults to true.
    /// </summary>
    public LevelRig(bool mobile = true)
    {
        Ground = new GameObject("Ground");
        // A 400 x 1 x 400 box centred at y -0.5 puts its top face, the floor, at y 0.
        Ground.transform.position = new Vector3(0, -0.5f, 0);
        Ground.AddComponent<BoxCollider>().size = new Vector3(400, 1, 400);

        var sounds = new GameObject("SoundEffects").AddComponent<SoundEffectsHelper>();
        sounds.audioSource = sounds.gameObject.AddComponent<AudioSource>();
        var slow = new GameObject("SlowMotionSounds").AddComponent<SlowMotionSoundEffect>();
        // Each slow-motion source gets its own 100-sample clip through Source.
        slow.In = Source("In", slow.gameObject); slow.Between = Source("Between", slow.gameObject); slow.Out = Source("Out", slow.gameObject);
        new GameObject("AudioClips").AddComponent<GettingAllTheAudioclips>();

        // Orbit camera: rig (yaw) -> pivot (tilt) -> camera tagged MainCamera.
        CameraRig = new GameObject("CameraRig");
        GameObject pivot = Child("Pivot", CameraRig);
        CameraObj = Child("Camera", pivot);
        CameraObj.tag = "MainCamera";
        // The camera sits three units behind the pivot along local z.
        CameraObj.transform.localPosition = new Vector3(0, 0, -3);
        CameraObj.AddComponent<Camera>();
        CameraObj.AddComponent<CameraFilterPack_Blur_Bloom>().enabled = false;
        Look = CameraRig.AddComponent<FreeCameraLook>();
        Look.CamObj = CameraObj;

        Player = new GameObject("Player");
        Player.tag = "Player";
        Player.layer = 11;
        Player.transform.position = new Vector3(0, 1, 0);
        var body = Player.AddComponent<Rigidbody>();
        // freezeRotation stops physics from tipping the player's body over.
        body.freezeRotation = true;
        Player.AddComponent<CapsuleCollider>();
        Anim = Player.AddComponent<Animator>();
        // Animator states are added by name; a test adds more, such as PlantBomb, when it needs
        // them.
        Anim.AddState("Idle");
        Anim.AddState("Jump", 0.5f);
        Anim.AddState("GetUp", 0.5f, 0, new GetUp());
        Anim.AddState("Empty", 0, 1);
        Anim.AddState("ChangeWeapon", 0.3f, 1);
        Anim.AddState("Reload", 0, 1);
        Anim.AddState("Empty", 0, 3);
        Anim.AddState("Pistol_Equip", 0.2f, 3);
        Anim.AddState("Pistol_UnEquip", 0.2f, 3);
        Anim.SetBool("CanMove", true);
        Anim.SetBool("OnGround", true);
        Control = Player.AddComponent<PlayerControl>();
        Control.RaycastPos = Child("RaycastPos", Player);
        Control.RightHandPos = Child("RightHand", Player);
        BloodEffect = new GameObject("Blood");
        // The blood effect starts hidden.
        BloodEffect.SetActive(false);
        Control.BloodEffect = BloodEffect;
        Player.AddComponent<AnimationControl>();
        Player.AddComponent<IK_Handler_Player>();
        Weapons = Player.AddComponent<WeaponManager>();
        Shooting = Player.AddComponent<HandleShooting>();
        var audio = Player.AddComponent<CharacterAudioManager>();
        audio.FootSteps = Player.AddComponent<AudioSource>();
        // 500 samples at 1000 Hz make half a second of footstep audio.
        audio.FootSteps.clip = AudioClip.Create("Steps", 500, 1, 1000, false);
        State = Player.AddComponent<StateManager>();
        var effects = Player.AddComponent<WeaponEffects>();
        effects.Explosion = EngineHost.Prefab("Explosion");
        Input = Player.AddComponent<InputHandler>();
        Input.Mobile = mobile;
        Player.AddComponent<SlopeDetector>();
        Health = Player.AddComponent<PlayerHealth>();
        HealthBarObj = new GameObject("HealthBar");
        Health.HealthBar = HealthBarObj.AddComponent<Image>();
        // The player is on team 0, as is the dog; Enemy puts soldiers on team 1.
        Player.AddComponent<CharacterStats>().team = 0;

        HudAmmo = new GameObject("AmmoText");
        HudAmmo.AddComponent<Text>();
        HudIcons = new GameObject("WeaponIcons");
        // The icon children are named to match the weapon IDs Colt and Thompson.
        Child("Colt", HudIcons); Child("Thompson", HudIcons);
        Weapons.CanvasWeaponText = HudAmmo;
        Weapons.CanvasWeaponImage = HudIcons;
        // GunClip must exist before Weapon runs, because each weapon's shoot sound takes it.
        GunClip = AudioClip.Create("Gun", 100, 1, 1000, false);
        // Colt: 7-round magazine, 21 carried, 0.3 s between shots; Thompson: 30, 90 and 0.1 s, and
        // built as a rifle with shoulder IK. List order sets the weapon index: 0 is Colt and 1 is
        // Thompson.
        Weapons.Weapons = new List<WeaponManager.WeaponReferenceBase> { Weapon("Colt", 7, 21, 0.3f, false), Weapon("Thompson", 30, 90, 0.1f, true) };
        Shooting.RPGModel = Child("RPGModel", Player);
        Shooting.Rocket = EngineHost.Prefab("Rocket");

        // The dog, its sight (a trigger under the player, facing where the player faces). The sight
        // triggers have kinematic bodies of their own, so their contacts stay theirs.
        Dog = new GameObject("Dog");
        Dog.transform.position = new Vector3(1, 0, -2);
        Dog.AddComponent<NavMeshAgent>().stoppingDistance = 2;
        Dog.AddComponent<CapsuleCollider>();
        Dog.AddComponent<CharacterStats>().team = 0;
        var clips = Dog.AddComponent<Animation>();
        foreach (string clip in new[] { "Idled", "Run", "Walk", "Attack", "Attack Jump", "Death01" })
            clips.AddClip(new AnimationClip { length = 0.5f }, clip);
        DogScript = Dog.AddComponent<DogScript>();
        DogScript.Player = Player;
        DogScript.PlayerBack = Child("PlayerBack", Player);
        // PlayerBack sits three units behind the player.
        DogScript.PlayerBack.transform.localPosition = new Vector3(0, 0, -3);
        DogSightObj = Child("DogSight", Player);
        DogSightObj.AddComponent<Rigidbody>().isKinematic = true;
        DogSightObj.AddComponent<SphereCollider>().isTrigger = true;
        // The dog's sight reaches 15 units around the player.
        DogSightObj.GetComponent<SphereCollider>().radius = 15;
        DogSight = DogSightObj.AddComponent<DogSigth>();
        DogSight.Dog = Dog;
        DogSight.PlayerSight = 60;
        DogSight.DogAttackButton = new GameObject("DogAttackButton");
        DogSight.DogAttackButton.AddComponent<Image>();
        // OptimizeCode is given the dog and its sight objects.
        var optimize = Player.AddComponent<OptimizeCode>();
        optimize.DogScriptObj = Dog;
        optimize.DogSigthObj = DogSightObj;

        // Auto-aim: a trigger under the player, switched off at Start until a jump turns it on.
        AutoTarget = Child("AutoTarget", Player);
        AutoTarget.AddComponent<Rigidbody>().isKinematic = true;
        AutoTarget.AddComponent<SphereCollider>().isTrigger = true;
        // The auto-aim trigger reaches 20 units around the player.
        AutoTarget.GetComponent<SphereCollider>().radius = 20;
        Sight = AutoTarget.AddComponent<PlayerAutoTargetSight>();
        Sight.charStats = Player.GetComponent<CharacterStats>();
        Sight.TargetCursor = new GameObject("TargetCursor");
        Sight.CursorObj = new GameObject("Cursor");
        // 1 << 15 is 32768, the mask bit for layer 15, which is the layer Enemy puts soldiers on.
        Sight.excludeLayers = 1 << 15;

        var canvas = new GameObject("Buttons");
        Buttons = canvas.AddComponent<ButtonController>();
        Buttons.CameraObj = CameraObj;
        Buttons.JumpButtonObj = Button("Jump", canvas);
        Buttons.GetUpButtonObj = Button("GetUp", canvas);
        Buttons.GetUpButtonObj.SetActive(false);
        Buttons.TwoGunButtonObj = Button("TwoGun", canvas);
        Buttons.WatchAddButtonObj = Button("WatchAd", canvas);
        Buttons.BombBlastButtonObj = Button("BombBlast", canvas);
        Buttons.TimeButtonObj = Button("Time", canvas);
        // The time button shows a charge count of 3 and has a hidden fill image.
        Child("Charges", Buttons.TimeButtonObj).AddComponent<Text>().text = "3";
        Child("Fill", Buttons.TimeButtonObj, false).AddComponent<Image>();
        Buttons.RunButtonObj = Button("Run", canvas);
        Buttons.ZoomButtonObj = Button("Zoom", canvas);
        Buttons.CameraZoomCollider = Child("ZoomCollider", canvas, false);
        Buttons.AutoTargetHandling = AutoTarget;
        Buttons.Dog = Dog;
        Buttons.Bombs = new GameObject[0];
        // Each sprite field is looked up by reflection under the given name, so these strings must
        // match ButtonController's public fields exactly as spelled; otherwise GetField returns
        // null and SetValue throws.
        foreach (string s in new[] { "Forword", "Back", "Left", "Right", "RunTexture", "WalkTexture", "ZoomIn", "ZoomOut" })
            typeof(ButtonController).GetField(s).SetValue(Buttons, Sprite.Create(new Texture2D(1, 1) { name = s }, new Rect(0, 0, 1, 1), Vector2.zero));
    }

    /// <summary>
    /// Builds one weapon entry whose parts are all children of the player; carried fills both
    /// maxAmmo and carryingAmmo, and magazine fills both curBullets and maxBullets, so each weapon
    /// starts full.
    /// </summary>
    public WeaponManager.WeaponReferenceBase Weapon(string id, int magazine, int carried, float fireRate, bool rifle)
    {
        var w = new WeaponManager.WeaponReferenceBase
        {
            weaponID = id, maxAmmo = carried, carryingAmmo = carried, Damage = 40,
            weaponModel = Child(id, Player), ikHolder = Child(id + "IK", Player), muzzleLight = Child(id + "Light", Player, false),
            muzzle = new[] { Child(id + "Flash", Player).AddComponent<ParticleSystem>() },
            weaponStats = new WeaponManager.WeaponStats { curBullets = magazine, maxBullets = magazine, fireRate = fireRate },
            twoHandedWeapon = new WeaponManager.TwoHandedWeapon(),
        };
        w.bulletSpawner = Child(id + "Muzzle", w.weaponModel).transform;
        // The bullet spawner is offset (0.3, 1.4, 0.8) from the weapon model, which sits at the
        // player's origin.
        w.bulletSpawner.localPosition = new Vector3(0.3f, 1.4f, 0.8f);
        w.weaponStats.shootSound = w.weaponModel.AddComponent<AudioSource>();
        w.weaponStats.shootSound.clip = GunClip;
        if (rifle)
        {
            // Only a rifle gets the shoulder holder, with a Right and a Left IK handler.
            w.IkHolderWithoutAim = Child(id + "Shoulders", Player);
            foreach (string side in new[] { "Right", "Left" })
                Child(side, w.IkHolderWithoutAim).AddComponent<IK_ShoulderHandler>().HandTarget = Child(side + "Hand", Player).transform;
        }
        return w;
    }

    /// <summary>
    /// Creates a named child at the parent's origin (worldPositionStays false) and then sets its
    /// active state.
    /// </summary>
    public static GameObject Child(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// A child object with an Image and a Button component.
    /// </summary>
    static GameObject Button(string name, GameObject parent)
    {
        GameObject b = Child(name, parent);
        b.AddComponent<Image>();
        b.AddComponent<Button>();
        return b;
    }

    /// <summary>
    /// A child with an AudioSource holding a 100-sample clip named after it.
    /// </summary>
    static GameObject Source(string name, GameObject parent)
    {
        GameObject go = Child(name, parent);
        go.AddComponent<AudioSource>().clip = AudioClip.Create(name, 100, 1, 1000, false);
        return go;
    }

    /// <summary>An enemy soldier on layer 15 with the components its scripts ask for.</summary>
    public static GameObject Enemy(string name, Vector3 position)
    {
        var go = new GameObject(name);
        go.layer = 15;
        go.transform.position = position;
        go.AddComponent<CapsuleCollider>();
        var body = go.AddComponent<Rigidbody>();
        // Kinematic, so physics forces do not move the soldier.
        body.isKinematic = true;
        go.AddComponent<Animator>();
        go.AddComponent<NavMeshAgent>().stoppingDistance = 5;
        go.AddComponent<bl_MiniMapItem>();
        go.AddComponent<CharacterStats>().team = 1;
        go.AddComponent<PlayerStart>();
        go.AddComponent<AI.IKHandler>();
        var attack = go.AddComponent<AI.AttackBehavior>();
        attack.audioSource = go.AddComponent<AudioSource>();
        go.AddComponent<AlliesBehavior>();
        go.AddComponent<EnemyAI>();
        // The hierarchy is Weapons, then Holder, then Rifle, with the muzzle flash under the rifle
        // and the IK target beside it under Holder.
        GameObject hands = Child("Weapons", go);
        GameObject holder = Child("Holder", hands);
        GameObject rifle = Child("Rifle", holder);
        Child("Flash", rifle).AddComponent<ParticleSystem>();
        // One rifle with 0.5 s between shots and its own shoot clip.
        hands.AddComponent<AI.weaponmanager>().Weapons.Add(new AI.WeaponReferences
        {
            weaponId = "Rifle", weaponModel = rifle, ikHolder = Child("RifleIK", holder),
            weaponStats = new AI.WeaponStats { shootSound = AudioClip.Create("EnemyGun", 100, 1, 1000, false), fireRate = 0.5f }
        });
        return go;
    }
}
