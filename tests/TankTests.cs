/*
 * Tests tank mode through EngineHost. Level builds the ground, the effects, the end panels, a
 * TanksManager holding the player's tank, its camera and HUD, and the enemy counter. Enemy adds AI
 * tanks under that counter. The fields are filled by Level and PlayerTank and then read by Enemy,
 * Speed, Playing and the tests, so Level must run first. Tests set input with Drive, Aim, SetKey
 * and the HUD buttons, then step or run simulated time. They check movement, brake torque, audio,
 * shells, turret angles, HUD text and the end panels. Dispose restores the frame time that one
 * test changes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TankTests : EngineTest
{
    /// <summary>
    /// Set afresh by Level and PlayerTank in every test, and null before Level runs.
    /// </summary>
    TankController tank;
    TankTurret turret;
    FireScript gun;
    TankButtonHandler hud;
    GameOverAndCompleteHandler end;
    GameObject target, enemies;

    [Fact]
    public void ThePlayerDrivesFiresAndDestroyingTheOnlyEnemyTankCompletesTheLevel()
    {
        Level();
        // The enemy spawns 40 units straight ahead, facing the player, so a shot fired with the
        // pointer centred reaches it.
        var enemy = Enemy(new Vector3(0, 0, 40));
        Aim(0.5f);
        EngineHost.Step();
        // The TanksManager hangs the shared enemy target under the player's tank and hands the
        // tank to the camera.
        Assert.Same(tank.transform, target.transform.parent);
        Assert.Same(tank.transform, RTCCamera.Instance.tank);
        // The wheel's starting rotation, kept so the test can show the wheels turn while driving.
        Quaternion wheel = tank.LeftChainWheel[0].localRotation;

        hud.FireButton();
        // Full throttle with a slight turn. The shell fired just before is already in flight.
        Drive(1, 0.3f);
        EngineHost.Run(1);
        Assert.True(tank.transform.position.z > 1);
        Assert.NotEqual(wheel, tank.LeftChainWheel[0].localRotation);
        // Scrolling the track texture moves its offset away from zero.
        Assert.NotEqual(0, tank.leftTrack.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x);
        Assert.False(enemy);
        // The counter reads " remaining / total".
        Assert.Equal(" 0 / 1", enemies.GetComponent<EnemyTankCount>().TextObj.GetComponent<Text>().text);
        // The complete panel appears only after three more seconds.
        EngineHost.Run(3);
        Assert.True(end.GameComplete.activeInHierarchy);
    }

    [Fact]
    public void ADirectionChangeBrakesUntilTheTankAlmostStopsThenDrivesTheOtherWay()
    {
        Level();
        Aim(0.5f);
        // Gets the tank moving forward first, so the reverse that follows has to brake.
        Drive(1, 0.3f);
        EngineHost.Run(1);
        Assert.True(Speed() > 1);
        Assert.True(Playing(a => a.RunningEngine));

        // Reverse while still rolling forward. For the first frames the tank brakes with maxAccel
        // torque and plays the brake sound rather than reversing.
        Drive(-1, 0.3f);
        EngineHost.Step(2);
        Assert.Equal(tank.maxAccel, tank.LeftChainCollider[0].brakeTorque);
        Assert.True(Playing(a => a.Brake));
        Assert.True(Speed() > 1);
        // Five seconds later it has stopped and is moving backward faster than one unit per
        // second.
        EngineHost.Run(5);
        Assert.True(Speed() < -1);
        // The gun's recoil is switched off while the tank is driving.
        Assert.Equal(0, gun.RecoilForce);

        // One axis alone drives on; with no input the tank brakes fully, idles once stopped and
        // its gun recoils again.
        Drive(-1, 0);
        // Vertical input alone, with no steering, keeps the tank reversing.
        EngineHost.Run(1);
        Assert.True(Speed() < -1);
        Drive(0, 0);
        EngineHost.Step(2);
        // With no input at all the brake doubles to twice maxAccel.
        Assert.Equal(2 * tank.maxAccel, tank.rightChainCollider[0].brakeTorque);
        EngineHost.Run(4);
        Assert.True(Playing(a => a.IdleEngine));
        // Recoil comes back to the stored TempRecoilForce, which starts from the 2 set in
        // PlayerTank.
        Assert.Equal(gun.TempRecoilForce, gun.RecoilForce);
    }

    [Fact]
    public void FireLaunchesAShellOncePerCooldownFromTheMuzzleOrTheAimCamera()
    {
        Level();
        EngineHost.Step();
        // 100 frames at the 0.02 seconds that Dispose restores make two seconds of pressing. Only
        // two shells come out, so the cooldown lies between about one and two seconds.
        for (int i = 0; i < 100; i++)
        {
            hud.FireButton();
            EngineHost.Step();
        }
        Assert.Equal(2, Shells().Length);
        // Each shell plays the Shoot clip once.
        Assert.Equal(2, EngineHost.Played.Count(p => p.clip.name == "Shoot"));

        Assert.Equal(10, gun.fireSmoke.GetComponent<ParticleSystem>().particleCount);

        EngineHost.Run(1);
        // Holding LeftControl fires too, with the same cooldown.
        EngineHost.SetKey(KeyCode.LeftControl, true);
        EngineHost.Run(2);
        Assert.Equal(3, Shells().Length);

        hud.AimButton();
        // The aim camera was created inactive under the elevator, and AimButton shows it.
        Assert.True(hud.aimButtoninfo.CameraObj.activeSelf);
        EngineHost.Run(1);
        hud.FireButton();
        EngineHost.Step();
        // While aiming, the shell starts from the aim camera instead of the muzzle.
        Assert.Contains(Shells(), s => s.transform.position == hud.aimButtoninfo.CameraObj.transform.position);

        // The barrel kicks back to 10 degrees after a shot and comes forward again.
        EngineHost.Run(0.3f);
        // The barrel is pitched back between 5 and 10 degrees 0.3 seconds after the shot.
        Assert.InRange(gun.Body.transform.localEulerAngles.x, 5, 10);
        EngineHost.Run(3);
        Assert.Equal(0, gun.Body.transform.localEulerAngles.x, 2);
    }

    [Fact]
    public void ThePointerTurnsTheTurretWithinItsTraverseAndElevationLimitsOrTheCameraRayAimsIt()
    {
        Level();
        // Traverse is limited to ±30 degrees and elevation to 5 degrees, so the pointer in a
        // corner drives both to their limits.
        turret.minRotation = -30;
        turret.maxRotation = 30;
        turret.maxElevation = 5;
        Aim(1, 1);
        EngineHost.Run(3);
        Assert.Equal(30, turret.rotator.localEulerAngles.y, 1);
        // Euler angles wrap into 0–360, so 355 on x is the barrel raised 5 degrees.
        Assert.Equal(355, turret.elevator.localEulerAngles.x, 1);

        Aim(0, 0);
        EngineHost.Run(4);
        // Bottom-left clamps the traverse at -30, which reads as 330, and leaves the elevation at
        // 0.
        Assert.Equal(330, turret.rotator.localEulerAngles.y, 1);
        Assert.Equal(0, turret.elevator.localEulerAngles.x, 1);

        turret.ClickMovement = true;
        // With ClickMovement and CameraRay set, the aim point comes from the camera ray hitting
        // the ground. The ground's top is at height 0, so that is where the point lands.
        turret.CameraRay = 1;
        EngineHost.Step();
        Assert.Equal(0, turret.Target.position.y, 2);
        Assert.InRange(turret.Target.position.z, 1, 30);
    }

    [Fact]
    public void BothTurretsTurnAtTheirTurnSpeedPerSecondAtAFrameRateAboveThePhysicsRate()
    {
        Level();
        var enemy = Enemy(new Vector3(40, 0, 40)).GetComponent<EnemyTankTurret>();
        // The pointer at the right edge, at half height, keeps the player's turret turning right
        // for the whole half second.
        Aim(1);
        // 100 frames a second, which is faster than the physics rate.
        EngineHost.FrameTime = 0.01f;
        EngineHost.Run(0.5f);
        // At 30 degrees per second, half a second gives 15 degrees. Both turrets must reach that
        // whatever the frame rate.
        Assert.InRange(turret.rotator.localEulerAngles.y, 14, 16);
        Assert.InRange(enemy.rotator.localEulerAngles.y, 14, 16);
    }

    public override void Dispose()
    {
        // Restores the 0.02-second frame time before the base cleanup, so a changed rate never
        // carries into the next test.
        EngineHost.FrameTime = 0.02f;
        base.Dispose();
    }

    [Fact]
    public void AnEnemyTankFollowsItsWaypointsAndStopsOnlyWithin70UnitsOfThePlayer()
    {
        Level();
        // The enemy starts 100 units out with two waypoints. The second, at z 30, lies inside the
        // 70-unit stopping distance.
        var enemy = Enemy(new Vector3(0, 0, 100), new Vector3(8, 0, 75), new Vector3(0, 0, 30));
        var path = enemy.GetComponent<EnemyTankMovement>();
        EngineHost.Run(2.5f);
        // After 2.5 seconds the enemy has moved on to path index 1 and closed at least five units.
        Assert.Equal(1, path.currentPathObj);
        Assert.True(enemy.transform.position.z < 95);
        // Steps the engine until the enemy is within 71 units of the target, giving up after 500
        // frames. Just outside 70 units, the movement must still be on.
        for (int i = 0; i < 500 && Vector3.Distance(enemy.transform.position, target.transform.position) > 71; i++) EngineHost.Step();
        Assert.True(path.enabled);

        // Within a second it stands: no motor torque is left pushing against the brakes.
        EngineHost.Run(1);
        // Inside 70 units the path movement switches itself off and the tank comes to rest between
        // 60 and 70 units away.
        Assert.False(path.enabled);
        Assert.True(enemy.GetComponent<Rigidbody>().velocity.magnitude < 0.3f);
        Assert.InRange(Vector3.Distance(enemy.transform.position, target.transform.position), 60, 70);
    }

    [Fact]
    public void AnEnemyTankFiresOncePerCooldownOnlyWhileItsBarrelRayMeetsThePlayerWithin70Units()
    {
        Level();
        var enemy = Enemy(new Vector3(0, 0, 40));
        var wall = Obj("Wall");
        // The wall stands at z 20, between the enemy at 40 and the player at 0, and is four units
        // tall. It blocks the barrel ray, which leaves the muzzle at about 2.45 units up (0.65 +
        // 1.5 + 0.3).
        wall.transform.position = new Vector3(0, 2, 20);
        Add<BoxCollider>(wall).size = new Vector3(10, 4, 1);
        EngineHost.Run(2);
        Assert.Empty(Shells());

        Object.Destroy(wall);
        EngineHost.Run(4);
        // With the wall gone, four seconds give exactly two shots from this enemy.
        Assert.Equal(2, Shells().Length);
        Assert.Equal(2, EngineHost.Played.Count(p => p.clip.name == "Shoot" && p.source.gameObject == enemy.gameObject));

        // The player drives out of its 70 units: it holds fire.
        tank.transform.position = new Vector3(0, 0.65f, -50);
        EngineHost.Run(7);
        Assert.Equal(2, EngineHost.Played.Count(p => p.clip.name == "Shoot" && p.source.gameObject == enemy.gameObject));
    }

    [Fact]
    public void OnlyTheLastEnemyTankDestroyedCompletesTheLevelAndEachLeavesItsWreck()
    {
        Level();
        // Two enemies in a line at 40 and 60. The first shell meets the nearer one, and a second
        // shell is needed for the other.
        var first = Enemy(new Vector3(0, 0, 40));
        Enemy(new Vector3(0, 0, 60));
        Add<TankerCount>(enemies);
        // The wreck is kept before the tank dies, so the test can check it afterwards.
        GameObject wreck = first.GetComponent<DestroyTank>().DestroyBody;
        Aim(0.5f);
        EngineHost.Step();
        Assert.Equal(2, TankerCount.Count);

        hud.FireButton();
        EngineHost.Run(4);
        Assert.False(first);
        Assert.True(wreck.activeInHierarchy);
        // The wreck outlives its tank and stays where the tank stood: 40 ahead, 0.65 up from
        // Hull's lift.
        Assert.Equal(0, Vector3.Distance(new Vector3(0, 0.65f, 40), wreck.transform.position), 2);
        Assert.Equal(" 1 / 2", enemies.GetComponent<EnemyTankCount>().TextObj.GetComponent<Text>().text);
        // One tank remains, so the level is not complete yet.
        Assert.False(end.GameComplete.activeInHierarchy);

        hud.FireButton();
        EngineHost.Run(4);
        Assert.Equal(" 0 / 2", enemies.GetComponent<EnemyTankCount>().TextObj.GetComponent<Text>().text);
        Assert.True(end.GameComplete.activeInHierarchy);
        // Completing the level also flags the tank camera as destroyed.
        Assert.True(RTCCamera.Instance.Destroyed);
    }

    // ---------- layout ----------

    /// <summary>The ground, the shared effects, the end panels, the tanks manager with the player's
    /// tank, its camera and HUD, and the enemy tanks' counter.</summary>
    void Level()
    {
        // The ground is a 1000 by 1000 box, one unit thick and centred at -0.5, so its top is at
        // height 0, where the tank tracks and the camera ray meet it.
        var ground = Obj("Ground");
        ground.transform.position = new Vector3(0, -0.5f, 0);
        Add<BoxCollider>(ground).size = new Vector3(1000, 1, 1000);
        Sounds();
        Add<WeaponEffects>(Obj("Effects")).Explosion = EngineHost.Prefab("Explosion");
        end = Add<GameOverAndCompleteHandler>(Obj("Handler"));
        var panels = Obj("Panels", null, false);
        end.GameComplete = Obj("Complete", panels, false);
        end.GameOver = Obj("Over", panels, false);
        end.RateUsPanel = Obj("RateUs");
        // An empty list, so game over or completion has nothing extra to switch off here.
        end.GameObjectsWhichYouWantTo_Disable = new GameObject[0];

        var manager = Add<TanksManager>(Obj("TanksManager"));
        var cam = Obj("TankCamera");
        // The MainCamera tag makes this the camera that Camera.main finds.
        cam.tag = "MainCamera";
        Add<Camera>(cam);
        Add<RTCCamera>(cam);
        manager.CameraObj = cam;
        // The shared target that enemy turrets and the distance checks in these tests use. The
        // manager puts it under the player's tank.
        manager.EnemyTarget = target = Obj("EnemyTarget");
        manager.RussianTank = PlayerTank(cam);
        // The other tank choices exist only as inactive objects.
        manager.RussianTank2 = Obj("RussianTank2", null, false);
        manager.AmericanTank = Obj("AmericanTank", null, false);
        manager.AmericanTank2 = Obj("AmericanTank2", null, false);
        hud = Add<TankButtonHandler>(Obj("Hud"));
        // Needs the turret that PlayerTank set on the line above. Because the aim camera sits
        // under the elevator, it turns and pitches with the gun.
        hud.aimButtoninfo.CameraObj = Obj("AimCamera", turret.elevator.gameObject, false);
        enemies = Obj("EnemyTanks");
        Add<EnemyTankCount>(enemies).TextObj = Label("TanksLeft").gameObject;
    }

    static void Drive(float vertical, float horizontal)
    {
        EngineHost.SetAxis("Vertical", vertical);
        EngineHost.SetAxis("Horizontal", horizontal);
    }

    /// <summary>
    /// Signed speed along the tank's facing: positive forward, negative in reverse.
    /// </summary>
    float Speed() => Vector3.Dot(tank.GetComponent<Rigidbody>().velocity, tank.transform.forward);

    /// <summary>
    /// The selector picks one of the tank's five audio sources, for example a =&gt; a.Brake.
    /// </summary>
    bool Playing(System.Func<AudioHandlingScript, AudioSource> source) => source(tank.GetComponent<AudioHandlingScript>()).isPlaying;

    /// <summary>
    /// Only rigidbodies still alive and named Shell(Clone) count, so shells already destroyed drop
    /// out of the count.
    /// </summary>
    static GameObject[] Shells() =>
        (Object.FindObjectsOfType(typeof(Rigidbody)) as Rigidbody[]).Select(r => r.gameObject).Where(g => g.name == "Shell(Clone)").ToArray();

    /// <summary>The pointer at a point of the screen (as fractions of its size).</summary>
    static void Aim(float x, float y = 0.5f) => EngineHost.SetMousePosition(new Vector3(x * Screen.width, y * Screen.height));

    GameObject PlayerTank(GameObject cam)
    {
        // The player's hull is on layer 11 and faces +z from the origin.
        var go = Hull("RussianTank", "RussianTank", 11, Vector3.zero, 0);
        tank = Add<TankController>(go);
        tank.COM = Obj("COM", go).transform;
        (tank.LeftChainCollider, tank.LeftChainWheel, tank.leftTrackBones, tank.leftTrack) = Side(go, -1.5f);
        (tank.rightChainCollider, tank.RightChainWheel, tank.rightTrackBones, tank.rightTrack) = Side(go, 1.5f);
        // No dummy wheels, so only the five wheels on each side turn.
        tank.DummyWheels = new Transform[0];
        tank.MaxSpeed = 30;
        tank.AccelerationSpeed = 5;
        tank.trackTextureSpeed = 1;
        turret = Add<TankTurret>(go);
        turret.Target = Obj("AimPoint").transform;
        turret.CameraObj = turret.tankCamera = cam;
        turret.turnSpeed = 30;
        turret.AimTurnSpeed = 10;
        gun = Add<FireScript>(go);
        var (rotator, elevator, muzzle) = Gun(go);
        turret.rotator = rotator.transform;
        turret.elevator = elevator.transform;
        gun.Turret = rotator;
        // The barrel sits under the elevator, and its local x rotation is the recoil pitch checked
        // in the fire test.
        gun.Body = Obj("Barrel", elevator);
        gun.bulletSpawnPosition = muzzle;
        // The player's shells carry the RocketLauncher and an AudioSource, which the enemies'
        // shells lack.
        gun.projectile = Shell(true);
        gun.groundSmoke = EngineHost.Prefab("GroundSmoke");
        Add<ParticleSystem>(gun.fireSmoke = Obj("FireSmoke", gun.Body));
        gun.force = 60;
        gun.RecoilForce = 2;
        return go;
    }

    EnemyTankController Enemy(Vector3 at, params Vector3[] waypoints)
    {
        // Heading 180 turns the enemy toward the player at the origin. Every enemy tank is grouped
        // under the counter's object.
        var go = Hull("EnemyTank", "EnemyRussianTank", 0, at, 180, enemies);
        // Child 0 is the Hull that Hull created first. Its layer 17 marks the collider that shots
        // strike.
        go.transform.GetChild(0).gameObject.layer = 17;
        Add<bl_MiniMapItem>(go);
        Add<EnemyHealth>(go).HealthBar = Add<Image>(Obj("HealthBar", go));
        var wreck = Add<DestroyTank>(go);
        // The wreck and the fire start inactive and are shown by DestroyTank.
        wreck.DestroyBody = Obj("Wreck", go, false);
        wreck.Fire = Obj("Fire", go, false);
        var c = Add<EnemyTankController>(go);
        c.COM = Obj("COM", go).transform;
        (c.LeftChainCollider, c.LeftChainWheel, c.leftTrackBones, c.leftTrack) = Side(go, -1.5f);
        (c.rightChainCollider, c.RightChainWheel, c.rightTrackBones, c.rightTrack) = Side(go, 1.5f);
        c.DummyWheels = new Transform[0];
        c.MaxSpeed = 40;
        c.AccelerationSpeed = 5;
        var t = Add<EnemyTankTurret>(go);
        t.Target = target.transform;
        // The enemy turret aims at the shared target and is set to stop on sighting it, which goes
        // with the tank halting within 70 units.
        t.StopWhenEnemySpotted = true;
        t.turnSpeed = 30;
        var f = Add<EnemyFireScript>(go);
        var (rotator, elevator, muzzle) = Gun(go);
        t.rotator = rotator.transform;
        t.elevator = elevator.transform;
        f.Turret = rotator;
        f.bulletSpawnPosition = muzzle;
        f.projectile = Shell(false);
        f.force = 60;
        // Without waypoints no EnemyTankMovement is added, and the tank only turns its turret and
        // fires.
        if (waypoints.Length > 0)
        {
            var path = Obj("Path");
            // Waypoints become children of Path in the order given, which is the order followed.
            foreach (Vector3 p in waypoints) Obj("Waypoint", path).transform.position = p;
            Add<EnemyTankMovement>(go).pathGroup = path.transform;
        }
        return c;
    }

    /// <summary>A tank body on the ground: rigidbody, hull collider, centre of mass and sounds.</summary>
    static GameObject Hull(string name, string tag, int layer, Vector3 at, float heading, GameObject parent = null)
    {
        var go = Obj(name, parent);
        go.tag = tag;
        go.layer = layer;
        // Lifted 0.65 so the body rests on the wheel colliders. That is why positions in the tests
        // carry y 0.65.
        go.transform.position = at + new Vector3(0, 0.65f, 0);
        go.transform.rotation = Quaternion.Euler(0, heading, 0);
        var body = Add<Rigidbody>(go);
        body.mass = 50;
        body.drag = 1;
        var hull = Obj("Hull", go);
        hull.layer = layer;
        var box = Add<BoxCollider>(hull);
        box.center = new Vector3(0, 1, 0);
        // The 3 × 2 × 5 box is centred one unit up, so it spans heights 0 to 2 above the hull's
        // origin.
        box.size = new Vector3(3, 2, 5);
        var audio = Add<AudioHandlingScript>(go);
        audio.Turret = Source(go, "Turret");
        audio.Shoot = Source(go, "Shoot");
        audio.Brake = Source(go, "Brake");
        audio.IdleEngine = Source(go, "IdleEngine");
        audio.RunningEngine = Source(go, "RunningEngine");
        return go;
    }

    static AudioSource Source(GameObject go, string clip)
    {
        var s = Add<AudioSource>(go);
        s.clip = Clip(clip, 0.5f);
        // The engine and brake sounds loop, while Turret and Shoot play once.
        s.loop = clip.EndsWith("Engine") || clip == "Brake";
        return s;
    }

    /// <summary>The turret's rotator, its elevator and the muzzle at the barrel's end.</summary>
    static (GameObject, GameObject, GameObject) Gun(GameObject tank)
    {
        // Heights add up to the muzzle: 0.65 of lift, then 1.5 for the rotator and 0.3 for the
        // elevator, about 2.45. The muzzle sits 3.5 units ahead of the hull's centre.
        var rotator = Obj("Rotator", tank);
        rotator.transform.localPosition = new Vector3(0, 1.5f, 0);
        var elevator = Obj("Elevator", rotator);
        elevator.transform.localPosition = new Vector3(0, 0.3f, 0.5f);
        var muzzle = Obj("Muzzle", elevator);
        muzzle.transform.localPosition = new Vector3(0, 0, 3);
        return (rotator, elevator, muzzle);
    }

    /// <summary>Five wheel colliders with their wheels and track bones along one side, and the
    /// side's track with a renderer.</summary>
    static (WheelCollider[], Transform[], Transform[], GameObject) Side(GameObject tank, float x)
    {
        var cols = new WheelCollider[5];
        var wheels = new Transform[5];
        var bones = new Transform[5];
        for (int i = 0; i < 5; i++)
        {
            // Five positions at z -2 to 2 along the side at x. Each wheel collider and its visible
            // wheel share a position.
            var at = new Vector3(x, 0, i - 2);
            cols[i] = Add<WheelCollider>(Obj("WheelCollider", tank));
            cols[i].transform.localPosition = at;
            (wheels[i] = Obj("Wheel", tank).transform).localPosition = at;
            bones[i] = Obj("Bone", tank).transform;
        }
        var track = Obj("Track", tank);
        // The track's MeshRenderer gives it the material whose texture offset scrolls.
        Add<MeshRenderer>(track);
        return (cols, wheels, bones, track);
    }

    /// <summary>A shell prefab; the player's carries RocketLauncher, which destroys enemy tanks.</summary>
    static GameObject Shell(bool player)
    {
        var shell = EngineHost.Prefab("Shell");
        // No gravity, so a shell flies straight along the force it is given.
        Add<Rigidbody>(shell).useGravity = false;
        var col = Add<SphereCollider>(shell);
        // A trigger sphere of radius 0.3, so shells report overlaps rather than bounce.
        col.isTrigger = true;
        col.radius = 0.3f;
        if (player)
        {
            Add<AudioSource>(shell);
            Add<RocketLauncher>(shell);
        }
        return shell;
    }
}
