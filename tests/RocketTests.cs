/*
 * Tests the rocket end to end. Each test builds a level with LevelRig and the CombatTest helpers,
 * lets three frames pass, then fires and runs simulated time before checking what survived. The
 * first test fires through the fire button and checks aim, splash kills and alerts. The second
 * spawns rockets directly with Shoot and aims them at targets laid out by Target, which stand ten
 * units beyond the spawn point at its height. It checks wrecks, the kill counter, the objective
 * panels, a breakable model, and the lifetime of a rocket that hits nothing.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class RocketTests : CombatTest
{
    [Fact]
    public void RocketFliesWhereTheCrosshairPointsAndKillsTheSoldiersWithinTwentyUnits()
    {
        var rig = new LevelRig();
        FireButton fire = Bazooka(rig);
        GameObject hit = Soldier("Hit", new Vector3(0, 1, 20));
        Obj("DeadBody", hit).AddComponent<POI_Deadbody>();
        // Near is about 11.2 units from Hit, since the square root of 10² + 5² is about 11.2. Edge
        // is 17 units from Hit. Both lie inside the 20-unit blast and must die.
        GameObject near = Soldier("Near", new Vector3(10, 1, 25));
        // Far is 25 units from Hit, since the square root of 15² + 20² is 25. The blast spares it,
        // but the test still expects it to turn on the player.
        GameObject far = Soldier("Far", new Vector3(-15, 1, 40));
        GameObject edge = Soldier("Edge", new Vector3(0, 1, 37));
        // 38 from Edge and 55 from the blast: only Edge's 40-unit alert reaches it.
        GameObject alerted = Soldier("Alerted", new Vector3(0, 1, 75));
        EngineHost.Step(3);

        Fire(fire);
        // Takes the first launcher found, so the test relies on the shot having made exactly one.
        var rocket = (RocketLauncher)Object.FindObjectsOfType(typeof(RocketLauncher))[0];
        // A point 100 units deep through the centre of the viewport, which is where the crosshair
        // points.
        Vector3 crosshair = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 100));
        Assert.True(Vector3.Angle(rocket.transform.forward, crosshair - rocket.transform.position) < 1);
        // The launcher's model is hidden once the rocket has left.
        Assert.False(rig.Shooting.RPGModel.activeSelf);
        // One second is enough for the rocket to cover the 20 units to Hit and explode.
        EngineHost.Run(1);

        Assert.Equal(0, Rockets());
        foreach (GameObject dead in new[] { hit, near, edge })
        {
            // Each killed soldier reads health -1, loses its minimap item and stops its
            // NavMeshAgent.
            Assert.Equal(-1, Stats(dead).health);
            Assert.Null(dead.GetComponent<bl_MiniMapItem>());
            Assert.False(dead.GetComponent<NavMeshAgent>().enabled);
        }
        Assert.True(hit.GetComponentInChildren<POI_Deadbody>().enabled);
        Assert.Equal(100, Stats(far).health);
        Assert.Equal(Stats(rig.Player), far.GetComponent<EnemyAI>().target);
        Assert.Equal(Stats(rig.Player), alerted.GetComponent<EnemyAI>().target);
        EngineHost.Run(1);
        // Alerted started at z 75 and must have moved more than a unit toward the player in the
        // extra second.
        Assert.True(alerted.transform.position.z < 74);
        Assert.Contains(Object.FindObjectsOfType(typeof(Transform)), t => t.name == "Explosion(Clone)");
    }

    /// <summary>A wreck-able target standing 20 units ahead, on the crosshair's line.</summary>
    static GameObject Target(string name, GameObject parent, int layer, string tag)
    {
        GameObject go = Obj(name, parent);
        go.transform.position = new Vector3(0, 0, 20);
        // Layer 17 targets keep their layer, tag and collider on a Hull child, as the tanks in
        // TankTests do. Other targets keep them on the root. This sets the Wreck's index: child 1
        // for a tank, child 0 otherwise.
        GameObject body = layer == 17 ? Obj("Hull", go) : go;
        body.layer = layer;
        body.tag = tag;
        var box = body.AddComponent<BoxCollider>();
        box.size = new Vector3(3, 3, 3);
        // The box is centred 1.5 up on a root at height 0, so it spans heights 0 to 3 and meets a
        // rocket flying at 1.5.
        box.center = new Vector3(0, 1.5f, 0);
        // Wreck is created inactive and is what DestroyBody is pointed at.
        Obj("Wreck", go, false);
        return go;
    }

    static void Shoot(LevelRig rig)
    {
        // The rocket spawns with identity rotation, at z 10 and height 1.5, ten units short of
        // every target. Half a second of flight is enough to reach it.
        Object.Instantiate(rig.Shooting.Rocket, new Vector3(0, 1.5f, 10), Quaternion.identity);
        EngineHost.Run(0.5f);
    }

    [Fact]
    public void RocketWrecksATankAndAFlakGunCountingThemAndBreaksAModelThenExpiresAfterEightSeconds()
    {
        var rig = new LevelRig();
        Bazooka(rig);
        // The tank and the flak are parented under this counter's object.
        var count = Add<EnemyCount1>(Obj("Guns"));
        count.KillAllEnemies = true;
        count.EnemyLeft = Label("Left", Obj("LeftPanel", null, false));
        count.ObjectiveKillAllEnemies = Obj("KillAll", Obj("Holder", Obj("ObjectivePanel", null, false)));
        Obj("Line", count.ObjectiveKillAllEnemies); Obj("Killed", count.ObjectiveKillAllEnemies, false);
        count.AllObjectivesCompletes = new[] { Obj("OtherObjectiveDone", null, false) };
        count.CollisionPoint = Obj("LastPoint", null, false);
        GameObject tank = Target("Tank", count.gameObject, 17, "Tank");
        tank.AddComponent<EnemyHealth>().HealthBar = Obj("TankHealth").AddComponent<Image>();
        tank.AddComponent<bl_MiniMapItem>();
        tank.AddComponent<DestroyTank>().DestroyBody = tank.transform.GetChild(1).gameObject;
        GameObject flak = Target("Flak", count.gameObject, 0, "Flak88");
        flak.AddComponent<DestroyTank>().DestroyBody = flak.transform.GetChild(0).gameObject;
        // The flak is inactive for the first shot, so only the tank is in the rocket's path.
        flak.SetActive(false);
        EngineHost.Step(3);

        Shoot(rig);
        // A destroyed Unity object compares as false.
        Assert.False(tank);
        Assert.Equal(1, count.Counter);
        Assert.Equal("1", count.EnemyLeft.text);
        Assert.Equal(0, Rockets());

        flak.SetActive(true);
        Shoot(rig);
        Assert.False(flak);
        Assert.Equal(0, count.Counter);
        // Child 1 is Killed, because Line was added first as child 0.
        Assert.True(count.ObjectiveKillAllEnemies.transform.GetChild(1).gameObject.activeInHierarchy);
        // Once the last counted target is wrecked, the collision point is shown.
        Assert.True(count.CollisionPoint.activeSelf);
        Assert.Equal(0, Rockets());

        // A layer 18 trigger target with no parent, broken by ModelDestroy rather than
        // DestroyTank.
        GameObject model = Target("Model", null, 18, "Untagged");
        model.GetComponent<BoxCollider>().isTrigger = true;
        var broken = model.AddComponent<ModelDestroy>();
        broken.DestroyBody = model.transform.GetChild(0).gameObject;
        broken.Objective_Which_Is_Completed = count.ObjectiveKillAllEnemies;
        Shoot(rig);
        Assert.False(model.activeSelf);
        // The model's root is inactive, so the wreck being active in the hierarchy means it no
        // longer hangs under the model.
        Assert.True(broken.DestroyBody.activeInHierarchy);
        Assert.Equal(0, Rockets());

        // A rocket that hits nothing.
        Shoot(rig);
        // Every target is now gone, so this rocket is still alive after its half second. The
        // further 7.6 seconds bring its age to 8.1, past the eight-second expiry.
        Assert.Equal(1, Rockets());
        EngineHost.Run(7.6f);
        Assert.Equal(0, Rockets());
    }
}
