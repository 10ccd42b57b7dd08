using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>Layout shared by the combat tests: soldiers, the end panels and the rocket launcher.</summary>
public abstract class CombatTest : EngineTest
{
    /// <summary>LevelRig's soldier with the animator states its scripts play, under a parent when given.</summary>
    protected static GameObject Soldier(string name, Vector3 at, GameObject parent = null)
    {
        GameObject e = LevelRig.Enemy(name, at);
        if (parent) e.transform.SetParent(parent.transform, true);
        e.GetComponent<Animator>().AddState("Idle");
        e.GetComponent<Animator>().AddState("DogBite");
        return e;
    }

    protected static CharacterStats Stats(GameObject go) => go.GetComponent<CharacterStats>();

    /// <summary>The game over and level complete panels under one inactive canvas.</summary>
    protected static GameOverAndCompleteHandler Ends()
    {
        var handler = Add<GameOverAndCompleteHandler>(Obj("Handler"));
        GameObject panels = Obj("Panels", null, false);
        handler.GameComplete = Obj("Complete", panels, false);
        handler.GameOver = Obj("Over", panels, false);
        handler.RateUsPanel = Obj("RateUs", panels, false);
        handler.GameObjectsWhichYouWantTo_Disable = new[] { Obj("Hud") };
        return handler;
    }

    /// <summary>The player's chosen second weapon is the rocket launcher; its rocket prefab has a
    /// body without gravity pushed along its nose, a collider and a sound source. Returns the fire button.</summary>
    protected static FireButton Bazooka(LevelRig rig)
    {
        rig.Weapons.Weapons[1] = rig.Weapon("Bozoka", 1, 1, 1, true);
        PlayerPrefs.SetInt("WeaponSelectedIndex", 1);
        GameObject rocket = rig.Shooting.Rocket;
        rocket.AddComponent<Rigidbody>().useGravity = false;
        // Thrust 200 against drag 5: it speeds up to 40 units a second.
        rocket.GetComponent<Rigidbody>().drag = 5;
        rocket.AddComponent<SphereCollider>().radius = 0.3f;
        rocket.AddComponent<AudioSource>();
        rocket.AddComponent<RocketLauncher>().TankExplosion = Clip("TankExplosion");
        rocket.AddComponent<ConstantForce>().relativeForce = new Vector3(0, 0, 200);
        return Obj("FireButton").AddComponent<FireButton>();
    }

    /// <summary>A tap on the fire button.</summary>
    protected static void Fire(FireButton button)
    {
        button.OnPointerDown(new PointerEventData());
        EngineHost.Step(2);
        button.OnPointerUp(new PointerEventData());
    }

    protected static int Rockets() => Object.FindObjectsOfType(typeof(RocketLauncher)).Length;
}
