/*
 * Checks the dog companion on a LevelRig with soldiers built by CombatTest. The dog sight tracks
 * only enemies and shows the attack button once one is in front of the player; an attack kills
 * that enemy and updates the enemy count and auto-aim. The dog's agent runs faster to catch up,
 * settles behind the player and dies with him. Each test steps frames or runs seconds before
 * reading state.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class DogTests : CombatTest
{
    [Fact]
    public void DogBitesTheEnemyItSeesToDeathCountsTheKillAndClearsAutoAim()
    {
        var rig = new LevelRig();
        var count = Add<EnemyCount>(Obj("Enemies"));
        // With KillAllEnemies on, the label under the inactive panel shows the enemies still left:
        // 1 after one of the two soldiers dies.
        count.KillAllEnemies = true;
        count.EnemyLeft = Label("Left", Obj("LeftPanel", null, false));
        GameObject enemy = Soldier("Enemy", new Vector3(0, 1, 10), count.gameObject);
        Soldier("Far", new Vector3(30, 1, 40), count.gameObject);
        EngineHost.Step(3);
        // Auto-aim is turned on after three frames, then given three more to lock on to the
        // soldier at z 10 rather than the far one.
        rig.Buttons.ActiveAutoTarget();
        EngineHost.Step(3);
        Assert.Equal(enemy, rig.Sight.AutoTargetObj);
        Assert.True(rig.DogSight.DogAttackButton.activeSelf);

        rig.DogSight.DogAttack();
        EngineHost.Run(4);

        Assert.True(Stats(enemy).health <= 0);
        Assert.True(enemy.GetComponent<Animator>().GetBool("Dead"));
        Assert.Equal(1, count.Counter);
        Assert.Equal("1", count.EnemyLeft.text);
        Assert.Null(rig.Sight.AutoTargetObj);
        Assert.False(rig.DogSight.DogAttackButton.activeSelf);
        // After the kill, the dog's target falls back to the player.
        Assert.Equal(rig.Player, rig.DogScript.Target);
    }

    [Fact]
    public void DogSightSkipsItsOwnTeamAndWaitsForAnEnemyBehindThePlayerToComeIntoView()
    {
        var rig = new LevelRig();
        Stats(Soldier("Friend", new Vector3(0, 1, 8))).team = 0;
        GameObject enemy = Soldier("Enemy", new Vector3(0, 1, -8));
        EngineHost.Step(3);
        // The team-0 friend never enters the tracking list; the enemy at z -8 is tracked but,
        // behind the player, not yet a target.
        Assert.Equal(new[] { Stats(enemy) }, DogSigth.trackingTargets);
        Assert.False(rig.DogSight.DogAttackButton.activeSelf);

        // Turning the player 180° brings the enemy at z -8 in front of him.
        rig.Player.transform.eulerAngles = new Vector3(0, 180, 0);
        EngineHost.Step();
        Assert.Equal(enemy, rig.DogSight.DogTarget);
        Assert.True(rig.DogSight.DogAttackButton.activeSelf);
    }

    [Fact]
    public void DogCatchesUpGoesRoundToThePlayersBackAndDiesWithHim()
    {
        var rig = new LevelRig();
        rig.DogScript.PlayerBack.transform.localPosition = new Vector3(0, 0, -4);
        EngineHost.Step(3);
        rig.Player.transform.position = new Vector3(-16, 1, -10);
        EngineHost.Step(2);
        // Far from the player the agent runs at four times its base speed of 3.5, that is 14; once
        // close it drops back to 3.5.
        Assert.Equal(3.5f * 4, rig.Dog.GetComponent<NavMeshAgent>().speed);
        EngineHost.Run(4);
        Vector3 fromPlayer = rig.Dog.transform.position - rig.Player.transform.position;
        Assert.True(Vector3.Dot(rig.Player.transform.forward, fromPlayer) < 0);
        Assert.InRange(fromPlayer.magnitude, 1, 2.5f);
        Assert.Equal(3.5f, rig.Dog.GetComponent<NavMeshAgent>().speed);

        // An empty health bar marks the player dead: one frame later the dog plays Death01, and a
        // second after that its CharacterStats is gone.
        rig.Health.HealthBar.fillAmount = 0;
        EngineHost.Step();
        Assert.True(rig.Dog.GetComponent<Animation>().IsPlaying("Death01"));
        EngineHost.Run(1);
        Assert.Null(rig.Dog.GetComponent<CharacterStats>());
    }
}
