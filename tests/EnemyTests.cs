/*
 * Checks enemy AI against a LevelRig. A rocket blast alerts a distant soldier, who chases and
 * shoots the player. A gun-noise trigger alerts soldiers, yet only those within the player's
 * active range walk to it. The weapon manager switches an enemy's model, shot sound and IK targets
 * by weapon id.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class EnemyTests : CombatTest
{
    [Fact]
    public void EnemyAlertedByARocketBlastChasesThePlayerAndItsShotsLowerHisHealthBar()
    {
        PlayerPrefs.SetInt("DifficultyLevel", 1);
        var rig = new LevelRig();
        FireButton fire = Bazooka(rig);
        Soldier("Victim", new Vector3(0, 1, 20));
        // The enemy at z 48 is not the one hit; it must learn of the blast and close in below z
        // 40.
        GameObject enemy = Soldier("Enemy", new Vector3(8, 1, 48));
        EngineHost.Step(3);

        Fire(fire);
        EngineHost.Run(3);

        Assert.Equal(Stats(rig.Player), enemy.GetComponent<EnemyAI>().target);
        Assert.True(enemy.transform.position.z < 40);
        Assert.Contains(EngineHost.Played, s => s.clip.name == "EnemyGun" && s.source.gameObject == enemy);
        float lost = 1 - rig.Health.HealthBar.fillAmount;
        Assert.True(lost > 0);
        // Health lost must be a whole number of hits; for example, 0.12 lost rounds to 3 × 0.04
        // and passes.
        Assert.Equal((float)System.Math.Round(lost / 0.04f) * 0.04f, lost, 3);   // 0.02 a hit, times 2 on medium
    }

    [Fact]
    public void EnemiesWhoHearAShotWalkToItButOnlyWithinTheActiveRangeOfThePlayer()
    {
        var rig = new LevelRig();
        GameObject noise = LevelRig.Child("GunNoise", rig.Player);
        // A kinematic body and a 100-radius trigger on the player's child let the gun noise reach
        // both soldiers, at z 70 and z 95.
        noise.AddComponent<Rigidbody>().isKinematic = true;
        noise.AddComponent<SphereCollider>().isTrigger = true;
        noise.GetComponent<SphereCollider>().radius = 100;
        rig.Shooting.GunNoise = noise.AddComponent<PointOfInterest>();
        GameObject near = Soldier("Near", new Vector3(0, 1, 70));
        GameObject far = Soldier("Far", new Vector3(0, 1, 95));
        var fire = Obj("FireButton").AddComponent<FireButton>();
        EngineHost.Step(3);
        Assert.False(Stats(near).alert);

        Fire(fire);
        EngineHost.Run(2);

        Assert.True(Stats(near).alert && Stats(far).alert);
        Assert.True(near.transform.position.z < 65);
        // Both are alerted, but the soldier at z 95 stays exactly put, while the one at z 70 walks
        // toward the noise without taking the player as its target.
        Assert.Equal(95, far.transform.position.z);
        Assert.Null(near.GetComponent<EnemyAI>().target);
    }

    [Fact]
    public void EnemyWeaponsAreSetUpAtStartAndSwitchedById()
    {
        GameObject enemy = Soldier("Enemy", new Vector3(0, 1, 30));
        var weapons = enemy.GetComponentInChildren<AI.weaponmanager>();
        GameObject holder = weapons.transform.GetChild(0).gameObject;
        GameObject pistol = LevelRig.Child("Pistol", holder);
        var hand = LevelRig.Child("PistolHand", holder).transform;
        // The pistol is added before the first frame; start-up leaves it hidden and keeps the
        // default weapon's EnemyGun sound.
        weapons.Weapons.Add(new AI.WeaponReferences
        {
            weaponId = "Pistol", weaponModel = pistol, ikHolder = LevelRig.Child("PistolIK", holder), rightHandTarget = hand, dis_LHIK_notAiming = true,
            weaponStats = new AI.WeaponStats { shootSound = Clip("PistolShot") }
        });
        EngineHost.Step();
        var attack = enemy.GetComponent<AI.AttackBehavior>();
        Assert.Equal("EnemyGun", attack.audioSource.clip.name);
        Assert.False(pistol.activeSelf);

        // Switching shows the pistol, hides the first weapon, swaps the shot sound and moves the
        // right-hand IK target; with dis_LHIK_notAiming set, the left-hand IK weight drops to 0.
        weapons.SwitchWeaponWithTargetWeapon(weapons.ReturnWeaponWithID("Pistol"));

        Assert.True(pistol.activeSelf);
        Assert.False(weapons.Weapons[0].weaponModel.activeSelf);
        Assert.Equal("PistolShot", attack.audioSource.clip.name);
        Assert.Equal(hand, enemy.GetComponent<AI.IKHandler>().rightHandIkTarget);
        Assert.Equal(0, enemy.GetComponent<AI.IKHandler>().leftHandIKweight);
        // Ids are matched case-sensitively, so the lower-case id finds nothing.
        Assert.Null(weapons.ReturnWeaponWithID("pistol"));
    }
}
