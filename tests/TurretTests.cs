/*
 * Tests the Turret component against the player from LevelRig. Gun builds a turret with a 25-unit
 * trigger sphere, a gun part one unit up, a flash group, a layer-11 mask and a 45-degree view
 * limit. The first test shows a Flak88 turret facing the player. Its first hit lands after about
 * 1.2 seconds, causes the blast and blood, turns a nearby guard, and finally kills the player and
 * shows game over. The second shows a turret ignoring a player outside its view cone or its range.
 * An untagged turret, once it does fire, takes health only in steps of 0.03.
 */
using UnityEngine;
using Xunit;

public class TurretTests : CombatTest
{
    /// <summary>A turret whose trigger tracks the player, its gun part turning, its flashes under one object.</summary>
    static Turret Gun(Vector3 at, float yaw, string tag = "Untagged")
    {
        GameObject go = Obj("Turret");
        go.tag = tag;
        go.transform.position = at;
        go.transform.eulerAngles = new Vector3(0, yaw, 0);
        var zone = go.AddComponent<SphereCollider>();
        zone.isTrigger = true;
        zone.radius = 25;
        go.AddComponent<AudioSource>().clip = Clip("TurretGun");
        var t = go.AddComponent<Turret>();
        t.partToRotate = Obj("Gun", go).transform;
        t.partToRotate.localPosition = Vector3.up;
        t.FireParticle = Obj("Flashes", go);
        Obj("Flash", t.FireParticle).AddComponent<ParticleSystem>();
        // The mask has only bit 11 set, so only layer 11 counts for the turret.
        t.layer = 1 << 11;
        t.viewAngleLimit = 45;
        t.baseOffset = 0;
        return t;
    }

    [Fact]
    public void FlakGunFiresBurstsAtThePlayerInViewAlertsGuardsAndKillsHimShowingGameOver()
    {
        var rig = new LevelRig();
        GameOverAndCompleteHandler ends = Ends();
        // The turret stands at z 12 and yaw 180 turns it toward -z, to face the origin.
        Turret flak = Gun(new Vector3(0, 0, 12), 180, "Flak88");
        flak.ExplosionParticle = EngineHost.Prefab("Blast");
        GameObject guard = Soldier("Guard", new Vector3(5, 1, 14));
        EngineHost.Step(3);
        Assert.Equal(rig.Player.transform, flak.target);

        EngineHost.Run(1.2f);
        // In the first 1.2 seconds no shot has landed yet.
        Assert.Equal(1, rig.Health.HealthBar.fillAmount);
        EngineHost.Run(0.8f);
        Assert.True(rig.BloodEffect.activeSelf);
        Assert.Equal(Stats(rig.Player), guard.GetComponent<EnemyAI>().target);
        Assert.InRange(rig.Health.HealthBar.fillAmount, 0.3f, 0.75f);   // 0.3 a Flak88 hit, the guard's 0.02
        // The blast stands where the shot's ray meets the player, not at his centre.
        Vector3 gun = flak.transform.position + Vector3.up * 1.1f;
        Physics.Raycast(gun, rig.Player.transform.position + Vector3.up - gun, out RaycastHit shot);
        Assert.Contains(Object.FindObjectsOfType(typeof(Transform)) as Transform[], t => t.name == "Blast(Clone)" && Vector3.Distance(t.position, shot.point) < 0.01f);

        // 0.25 is below the 0.3 of a Flak88 hit, so the next hit empties the bar.
        rig.Health.HealthBar.fillAmount = 0.25f;
        EngineHost.Run(3);
        Assert.Equal(0, rig.Health.HealthBar.fillAmount);
        Assert.True(ends.GameOver.activeInHierarchy);
        Assert.False(ends.GameObjectsWhichYouWantTo_Disable[0].activeSelf);
        Assert.True(rig.Anim.GetBool("Dead"));
        // When the player dies, the dog loses its CharacterStats.
        Assert.Null(rig.Dog.GetComponent<CharacterStats>());
    }

    [Fact]
    public void TurretLeavesAPlayerOutsideItsViewConeOrRangeAndHitsLightlyUnlessItIsAFlak()
    {
        var rig = new LevelRig();
        // Yaw 180 at x 12 faces -z, so the player is 90 degrees to the side, beyond the 45-degree
        // limit.
        Turret side = Gun(new Vector3(12, 0, 0), 180);
        Turret far = Gun(new Vector3(0, 0, -20), 0);
        // The turret stands 20 units away but its range is 15, so it never tracks or targets the
        // player.
        far.range = 15;
        EngineHost.Step(3);
        Assert.Null(side.target);
        Assert.Null(far.target);
        Assert.Empty(far.trackingTargets);

        // Yaw -90 turns the side turret toward -x, straight at the origin, and it fires within
        // three seconds.
        side.transform.eulerAngles = new Vector3(0, -90, 0);
        EngineHost.Run(3);
        Assert.Equal(rig.Player.transform, side.target);
        float lost = 1 - rig.Health.HealthBar.fillAmount;
        Assert.True(lost > 0);
        // The loss must be a whole number of 0.03 hits. For example, three hits take 0.09.
        Assert.Equal((float)System.Math.Round(lost / 0.03f) * 0.03f, lost, 3);
    }
}
