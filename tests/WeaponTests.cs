/*
 * Tests the player's weapons on the level built by LevelRig, choosing the weapon by setting
 * WeaponSelectedIndex in PlayerPrefs before the rig is made. Fire holds the on-screen FireButton
 * through OnPointerDown and OnPointerUp for a given time. The HUD text reads as magazine/carried.
 * The tests cover the fire rate, a kill, HUD icons, reloading, the watch-ad refill, and equipping
 * from a pickup. They also cover switching weapons, the ammo box and the second pistol. Weapons
 * can be added to rig.Weapons.Weapons before the first Step, and the menu choice then indexes into
 * that list.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Weapons and shooting on the shared level layout.</summary>
public class WeaponTests : EngineTest
{
    LevelRig rig;
    FireButton fire;

    /// <summary>The level laid out with the weapon chosen in the menu and an on-screen fire button.</summary>
    void Level(int chosen, bool mobile = true)
    {
        // Must be set before LevelRig is built, since the choice is read from PlayerPrefs when the
        // level sets up.
        PlayerPrefs.SetInt("WeaponSelectedIndex", chosen);
        rig = new LevelRig(mobile);
        fire = new GameObject("FireButton").AddComponent<FireButton>();
    }

    /// <summary>Holds the fire button for the given seconds.</summary>
    void Fire(float seconds)
    {
        fire.OnPointerDown(null);
        EngineHost.Run(seconds);
        fire.OnPointerUp(null);
        // One more frame after releasing, so effects of the release such as reloading have
        // started.
        EngineHost.Step();
    }

    string Hud => rig.HudAmmo.GetComponent<Text>().text;
    WeaponManager.WeaponReferenceBase Current => rig.Weapons.ReturnCurrentWeapon();

    [Fact]
    public void ChosenWeaponShootsAtItsRateKillsTheEnemyAndKeepsTheHudTrue()
    {
        Level(1);
        // Raised to meet the ray from the rig's muzzle, 1.4 above the player's centre.
        GameObject enemy = LevelRig.Enemy("Enemy", new Vector3(0.3f, 1.5f, 10));
        EngineHost.Step(2);
        // Choosing index 1 makes Colt and Thompson available, and Thompson is equipped.
        Assert.Equal(new[] { "Colt", "Thompson" }, rig.Weapons.AvailableWeapons.Select(w => w.weaponID));
        Assert.Equal("Thompson", Current.weaponID);
        Assert.Equal("30/90", Hud);
        // The HUD icon for the held weapon is active and the Colt's icon is off.
        Assert.True(rig.HudIcons.transform.GetChild(1).gameObject.activeSelf);
        Assert.False(rig.HudIcons.transform.GetChild(0).gameObject.activeSelf);

        fire.OnPointerDown(null);
        EngineHost.Step();
        // On the first frame of holding, the muzzle particles, the muzzle light and the gun clip
        // all start.
        Assert.True(Current.muzzle[0].isPlaying);
        Assert.True(Current.muzzleLight.activeSelf);
        Assert.Contains(EngineHost.Played, p => p.clip == rig.GunClip);
        EngineHost.Run(1);
        fire.OnPointerUp(null);
        EngineHost.Step(5);

        // One second of holding fires between 8 and 11 rounds from the 30-round magazine, and each
        // plays the gun clip once.
        int shots = 30 - Current.weaponStats.curBullets;
        Assert.InRange(shots, 8, 11);
        Assert.Equal(shots, EngineHost.Played.Count(p => p.clip == rig.GunClip));
        // The reserve stays at 90 because the magazine was never emptied.
        Assert.Equal(Current.weaponStats.curBullets + "/90", Hud);
        Assert.False(Current.muzzleLight.activeSelf);
        Assert.True(enemy.GetComponent<CharacterStats>().health <= 0);
        Assert.True(enemy.GetComponent<Animator>().GetBool("Dead"));
        Assert.Null(enemy.GetComponent<bl_MiniMapItem>());
    }

    [Fact]
    public void EmptiedMagazineReloadsFromCarriedAmmoAndWatchingAnAdRefillsToTheWeaponsOwnMaxima()
    {
        // A third weapon chosen: AvailableWeapons holds Colt and M14, Weapons holds Colt, Thompson, M14.
        Level(2);
        rig.Weapons.Weapons.Add(rig.Weapon("M14", 5, 5, 0.1f, true));
        EngineHost.Step(2);
        Assert.Equal("M14", Current.weaponID);

        Fire(0.7f);
        // 0.7 seconds of holding empties all five rounds, and a reload starts on animator layer 1.
        Assert.Equal("0/5", Hud);
        Assert.True(rig.State.Reloading);
        Assert.True(rig.Anim.GetCurrentAnimatorStateInfo(1).IsName("Reload"));
        EngineHost.Run(1.6f);
        Assert.False(rig.State.Reloading);
        // After 1.6 seconds the reload is done and has moved all five carried rounds into the
        // magazine.
        Assert.Equal("5/0", Hud);

        Fire(0.7f);
        Assert.Equal("0/0", Hud);
        // With magazine and reserve both empty, the watch-ad button is shown. Pressing it refills
        // to 5/5 and hides it again.
        Assert.True(rig.Buttons.WatchAddButtonObj.activeSelf);
        rig.Buttons.WatchAddButton();
        Assert.Equal("5/5", Hud);
        Assert.False(rig.Buttons.WatchAddButtonObj.activeSelf);
    }

    [Fact]
    public void OnTheDesktopTooTheThirdWeaponChosenIsEquipped()
    {
        // The same choice of index 2 with the mobile flag off.
        Level(2, false);
        rig.Weapons.Weapons.Add(rig.Weapon("M14", 5, 5, 0.1f, true));
        EngineHost.Step(2);
        Assert.Equal("M14", Current.weaponID);
    }

    [Fact]
    public void PickedUpRocketLauncherIsEquippedFiresARocketAndAnAmmoPickupRefillsEveryWeapon()
    {
        Level(1);
        rig.Weapons.Weapons.Add(rig.Weapon("Bozoka", 1, 1, 1, true));
        // Without an IK holder, as the switch allows: switching away from it works too.
        rig.Weapons.Weapons[2].ikHolder = null;
        // Laid out beyond the sight triggers under the player; moved onto the player later.
        GameObject pickup = Pickup("BozokaPickup", new Vector3(0, 1, 40));
        // The pickup hands over weapon index 2, the Bozoka added just above.
        pickup.AddComponent<EquibWeapon>().WeaponIndex = 2;
        GameObject ammo = Pickup("AmmoBox", new Vector3(0, 1, -40));
        ammo.AddComponent<AmmoItem>();
        EngineHost.Step(2);
        // The default weapon held, not the last one in the list, when the pickup is walked into.
        rig.Buttons.PreviousButton();
        EngineHost.Step(2);
        Assert.Equal("Colt", Current.weaponID);
        Fire(0.1f);
        // One Colt round is fired, 7 down to 6, and the reserve reads 21.
        Assert.Equal("6/21", Hud);

        pickup.transform.position = rig.Player.transform.position;
        // Twenty frames for the moved pickup's trigger to register. The pickup is then gone, and
        // the Bozoka is added and equipped.
        EngineHost.Step(20);
        Assert.True(pickup == null);
        Assert.Equal(new[] { "Colt", "Thompson", "Bozoka" }, rig.Weapons.AvailableWeapons.Select(w => w.weaponID));
        Assert.Equal("Bozoka", Current.weaponID);
        Assert.Equal("1/1", Hud);
        rig.Buttons.PreviousButton();
        // Previous from the Bozoka goes to the Thompson and Next returns, so switching works
        // without the IK holder.
        EngineHost.Step(2);
        Assert.Equal("Thompson", Current.weaponID);
        rig.Buttons.NextButton();
        EngineHost.Step(2);
        Assert.Equal("Bozoka", Current.weaponID);

        Fire(0.1f);
        Assert.Contains(Object.FindObjectsOfType(typeof(Transform)) as Transform[], t => t.name == "Rocket(Clone)");
        Assert.False(rig.Shooting.RPGModel.activeSelf);
        // The single rocket is fired, the launcher's model hides, and the HUD reads 0/1.
        Assert.Equal("0/1", Hud);

        ammo.transform.position = rig.Player.transform.position;
        EngineHost.Step(2);
        Assert.True(ammo == null);
        // The ammo box refills the Bozoka to 1/1 and shows its model again. It also tops the Colt
        // back up to 7.
        Assert.Equal("1/1", Hud);
        Assert.True(rig.Shooting.RPGModel.activeSelf);
        Assert.Equal(7, rig.Weapons.Weapons[0].weaponStats.curBullets);
    }

    [Fact]
    public void SecondGunButtonTogglesTheLeftPistolWhichFiresAlongside()
    {
        Level(0);
        // The Colt's second hand gets a model, a spawner, a flash and a light under the player.
        // The model and the light start inactive.
        var left = rig.Weapons.Weapons[0].twoHandedWeapon;
        left.weaponModel = LevelRig.Child("ColtLeft", rig.Player, false);
        left.bulletSpawner = left.weaponModel.transform;
        left.muzzle = new[] { LevelRig.Child("ColtLeftFlash", rig.Player).AddComponent<ParticleSystem>() };
        left.muzzleLight = LevelRig.Child("ColtLeftLight", rig.Player, false);
        EngineHost.Step(2);
        Assert.True(rig.Buttons.TwoGunButtonObj.activeSelf);

        rig.Buttons.SecondGunButton();
        EngineHost.Step();
        Assert.True(left.weaponModel.activeSelf);
        // Equipping the left pistol plays Pistol_Equip on animator layer 3, and its muzzle fires
        // with the right one.
        Assert.True(rig.Anim.GetCurrentAnimatorStateInfo(3).IsName("Pistol_Equip"));
        Fire(0.1f);
        Assert.True(left.muzzle[0].isPlaying);

        rig.Buttons.SecondGunButton();
        EngineHost.Step();
        Assert.False(left.weaponModel.activeSelf);
        // Pressing the button again hides the left pistol and plays Pistol_UnEquip.
        Assert.True(rig.Anim.GetCurrentAnimatorStateInfo(3).IsName("Pistol_UnEquip"));
    }

    static GameObject Pickup(string name, Vector3 position)
    {
        var go = new GameObject(name);
        go.transform.position = position;
        // A trigger sphere, so walking into it raises an overlap, and a minimap item like other
        // level items.
        go.AddComponent<SphereCollider>().isTrigger = true;
        go.AddComponent<bl_MiniMapItem>();
        return go;
    }
}
