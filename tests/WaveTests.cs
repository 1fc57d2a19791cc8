/*
 * Steps wave scenes built by Program.Wave through Scene.Step and checks the spawner, the path
 * followers and the enemies against the clock. SceneTest clears the static scene and two
 * GameManager options before each test, and Run turns seconds into 0.02-second steps. Most tests
 * start from Quiet, which keeps the spawner waiting, then place copies of the enemy prefabs with
 * Instantiate, as the spawner does. Times are checked in windows, since an event due at a given
 * second lands on the first step that passes it.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The scene is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds its scene as the example does and steps it with the stand-in's frame loop.
public abstract class SceneTest
{
    protected SceneTest()
    {
        // The scene, its started set and the options are static, so each test clears them; opt_sfx
        // is left as it is.
        Scene.Reset();
        GameManager.wanttoquit = false;
        GameManager.opt_low_spec = false;
    }

    protected static void Run(float seconds, Action each = null)
    {
        // Steps are rounded from seconds: Run(0.9f) makes 45 steps and Run(0.02f) one; each runs
        // before every step, so it can pin an object to where the last step left another.
        for (int i = 0; i < Math.Round(seconds * 50); i++)
        {
            each?.Invoke();
            Scene.Step(0.02f);
        }
    }
}

public class WaveTests : SceneTest
{
    // A wave whose spawner waits, so the test places its own enemies.
    static GameLogic Quiet()
    {
        GameLogic logic = Program.Wave(20, 0);
        // A counter this high keeps the spawner from sending anything within these runs.
        logic.nextEnemyCounter = 999f;
        return logic;
    }

    static EnemySpawnLogic Spawner => (EnemySpawnLogic)GameObject.Find("Spawn_20").GetComponent("EnemySpawnLogic");
    static TowerLogic Tower => (TowerLogic)GameObject.Find("Tower").GetComponent("TowerLogic");
    static AudioSource Voice => (AudioSource)GameObject.Find("_VoiceOver").GetComponent(typeof(AudioSource));

    // A copy of an enemy prefab, joined as the spawner joins it; it stands still unless walking.
    static EnemyLogic_NoFollower Enemy(int kind, Vector3 at, float multiplier = 1f, bool walking = false)
    {
        // Instantiate remaps references inside the prefab, so mySelection, myShootFrom and
        // myTurret point into the copy, while the explosion, money and projectile prefabs stay
        // shared.
        var copy = (GameObject)Object.Instantiate(Spawner.enemyObjects[kind], at, Quaternion.identity);
        var enemy = (EnemyLogic_NoFollower)copy.GetComponent("EnemyLogic_NoFollower");
        enemy.myHealthMultiplier = multiplier;
        // Sets the bounty by hand; 20 is what a kill pays in the tests below.
        enemy._myValue = 20;
        if (!walking)
            enemy.mySpeed = 0f;
        return enemy;
    }

    /// <summary>
    /// Counts active objects only, so destroyed or inactive ones are left out.
    /// </summary>
    static int Count(string name) => Scene.All<Transform>().Count(t => t.name == name);

    [Fact]
    public void SpawnerSendsTheWaveOnTime()
    {
        GameLogic logic = Program.Wave(20, 2);
        logic.enemyArmourMultiplier = 2f;
        // 0.9 seconds is 45 steps, too early for the follower; by 1.1 seconds there is exactly
        // one.
        Run(0.9f);
        Assert.Empty(Scene.All<EnemyMoveLogic>());
        Run(0.2f);
        EnemyMoveLogic follower = Assert.Single(Scene.All<EnemyMoveLogic>());
        // A follower walks at 6 at wave 20 and at 17.5 from wave 250 up, as the test below checks
        // at wave 300.
        Assert.Equal(6f, follower.mySpeed, 3);
        Assert.Equal(2, logic.enemyNumCountdown);
        Run(1.2f);
        EnemyLogic_NoFollower enemy = Assert.Single(Scene.All<EnemyLogic_NoFollower>());
        Assert.StartsWith("Enemy ", enemy.name);
        Assert.Same(enemy.transform, follower.myFollower);
        Assert.Same(follower.transform, enemy.target);
        // With enemyArmourMultiplier 2 the enemy starts at 30 health, as a copy given multiplier 2
        // does in EnemyWalksToTheCoreAndGetsThrough.
        Assert.Equal(30, enemy.myHealth);
        Assert.Equal(20, enemy._myValue);
        Run(0.3f);
        Assert.Equal(1, logic.enemyNumCountdown);
        Run(1.5f);
        // Once the countdown reaches 0, the spawner has taken itself off numEnemySpawners and is
        // gone.
        Assert.Equal(0, logic.enemyNumCountdown);
        Assert.Equal(0, logic.numEnemySpawners);
        Assert.Null(GameObject.Find("Spawn_20"));
    }

    [Theory]
    [InlineData(false, "Enemy Crawler-0")]
    [InlineData(true, "Enemy Crawler Low-0")]
    public void SpawnerTakesTheFifthPrefabAboveWave150(bool lowSpec, string name)
    {
        GameManager.opt_low_spec = lowSpec;
        Program.Wave(151, 1);
        Run(2.3f);
        // Spawned enemies are named after their prefab with "-0" for the first copy, not
        // "(Clone)".
        Assert.Equal(name, Assert.Single(Scene.All<EnemyLogic_NoFollower>()).name);
    }

    [Fact]
    public void FollowerSpeedStopsGrowingAtWave250()
    {
        Program.Wave(300, 0);
        Run(1.1f);
        Assert.Equal(17.5f, Assert.Single(Scene.All<EnemyMoveLogic>()).mySpeed, 3);
    }

    [Fact]
    public void OnlyTheSpawnerOfTheWaveSetsTheCountdown()
    {
        GameLogic logic = Program.Wave(20, 2);
        // A spawner whose name does not match the wave still sends its follower but leaves the
        // countdown at 0.
        GameObject.Find("Spawn_20").name = "Spawn_7";
        Run(1.1f);
        Assert.Single(Scene.All<EnemyMoveLogic>());
        Assert.Equal(0, logic.enemyNumCountdown);
    }

    static EnemyMoveLogic Follower(Transform enemy)
    {
        Quiet();
        var copy = (GameObject)Object.Instantiate(Spawner.enemyFollow, Program.path[0], Quaternion.identity);
        var follower = (EnemyMoveLogic)copy.GetComponent("EnemyMoveLogic");
        follower.myFollower = enemy;
        return follower;
    }

    [Fact]
    public void FollowerWalksThePathAndWaitsForItsEnemy()
    {
        Transform enemy = Program.Make("enemy", Program.path[0]).transform;
        EnemyMoveLogic follower = Follower(enemy);
        // Pinning the enemy to the follower keeps it moving: 25 steps carry it 2.5 units, 5 units
        // a second.
        Run(0.5f, () => enemy.position = follower.transform.position);
        Assert.Equal(2.5f, follower.transform.position.x, 0);
        Run(3f);
        // Left alone, the enemy stays at the start while the follower walks on, then stops between
        // x 7.3 and 7.6 to wait for it.
        Assert.InRange(follower.transform.position.x, 7.3f, 7.6f);
        Run(0.3f, () => enemy.position = follower.transform.position);
        // Once the enemy catches up again, the follower moves on about 1.5 units in 0.3 seconds.
        Assert.InRange(follower.transform.position.x, 8.7f, 9.2f);
    }

    [Fact]
    public void FollowerGivesUpAfter15sWaiting()
    {
        EnemyMoveLogic follower = Follower(Program.Make("enemy", Program.path[0]).transform);
        // Still there after 15.5 seconds of waiting and gone by 16.5.
        Run(15.5f);
        Assert.True(follower);
        Run(1f);
        Assert.False(follower);
    }

    [Fact]
    public void FollowerLeaves5sAfterTheEnd()
    {
        Transform enemy = Program.Make("enemy", Program.path[0]).transform;
        EnemyMoveLogic follower = Follower(enemy);
        // 36 units at 5 a second take 7.2 seconds, so by 7.4 it stands at the end, x 24; it is
        // removed between 12 and 12.4 seconds.
        Run(7.4f, () => enemy.position = follower.transform.position);
        Assert.Equal(24f, follower.transform.position.x, 1);
        Run(4.6f);
        Assert.True(follower);
        Run(0.4f);
        Assert.False(follower);
    }

    [Fact]
    public void OldMoverWalksThePathAndLeavesAtTheEnd()
    {
        Quiet();
        var mover = Program.Make("old", Program.path[0]).AddComponent<EnemyMoveLogic_Old>();
        Run(1f);
        // EnemyMoveLogic_Old walks about 4.5 to 5 units a second at height 0.2, is 1 to 4 units
        // from the end at 6.5 seconds and is gone a second later.
        Assert.InRange(mover.transform.position.x, 4.5f, 5f);
        Assert.Equal(0.2f, mover.transform.position.y, 3);
        Run(5.5f);
        Assert.True(mover);
        Assert.InRange(Vector3.Distance(mover.transform.position, Program.path[3]), 1f, 4f);
        Run(1f);
        Assert.False(mover);
    }

    [Fact]
    public void EnemyWalksToTheCoreAndGetsThrough()
    {
        GameLogic logic = Quiet();
        EnemyLogic_NoFollower enemy = Enemy(0, Program.path[0], 2f, true);
        Run(0.02f);
        Assert.Equal(30, enemy.myHealth);
        Run(1f);
        Assert.InRange(enemy.rigidbody.position.x, 5f, 12f);
        // Steps one at a time, at most 1000 times, until the core's trigger removes the enemy.
        for (int i = 0; i < 1000 && enemy; i++)
            Run(0.02f);
        Assert.False(enemy);
        // Fields of a destroyed component can still be read; only its bool turns false.
        Assert.Equal(3, enemy.myNextWP);
        Assert.Equal(1, logic.enemiesSucceded);
        Assert.Equal("danger", Voice.clip.name);
        Assert.True(Voice.isPlaying);
    }

    [Fact]
    public void TenthEnemyThroughPlaysGameOverAndEndsTheGame()
    {
        GameLogic logic = Quiet();
        logic.enemiesSucceded = 9;
        // Placed on the core, so the trigger on the first step counts it through.
        Enemy(0, Program.path[3]);
        Run(0.02f);
        Assert.Equal(10, logic.enemiesSucceded);
        Assert.Equal("gameover", Voice.clip.name);
        Assert.True(logic.gameOver);
    }

    [Fact]
    public void GameOverClearsTheField()
    {
        GameLogic logic = Quiet();
        EnemyLogic_NoFollower enemy = Enemy(0, Program.path[1]);
        var mover = Program.Make("old", Program.path[0]).AddComponent<EnemyMoveLogic_Old>();
        Run(0.1f);
        logic.gameOver = true;
        // One step after gameOver is set, every enemy and old mover is gone and so is the spawner,
        // which leaves numEnemySpawners at 1; only the enemy leaves an explosion.
        Run(0.02f);
        Assert.False(enemy);
        Assert.False(mover);
        Assert.Null(GameObject.Find("Spawn_20"));
        Assert.Equal(1, logic.numEnemySpawners);
        Assert.Equal(1, Count("explosion(Clone)"));
    }

    [Fact]
    public void DamageShowsTheBarAndAKillPaysTheBounty()
    {
        GameLogic logic = Quiet();
        EnemyLogic_NoFollower enemy = Enemy(0, Program.path[0]);
        Run(0.02f);
        // 5 damage takes an enemy with multiplier 1 to 10 health and bar level 6.
        enemy.ApplyDamage(5, Tower);
        Assert.Equal(10, enemy.myHealth);
        Assert.Equal(6, enemy.myHealthValue);
        Run(0.02f);
        var bar = Assert.Single(GUI.drawn);
        Vector3 screen = Camera.main.WorldToScreenPoint(enemy.transform.position);
        Assert.Same(enemy.myHealthImages[6], bar.image);
        // The bar sits 8 pixels left of and 4 above the enemy's screen point, with screen y
        // flipped for GUI.
        Assert.Equal(screen.x - 8, bar.rect.x, 0);
        Assert.Equal(Screen.height - screen.y - 4, bar.rect.y, 0);

        // The killing hit pays _myValue, credits the tower, shows "$20" on a money copy and makes
        // one explosion; the enemy is removed at the end of the next step.
        enemy.ApplyDamage(10, Tower);
        Assert.Equal(20, logic.money);
        Assert.Equal(1, logic.enemiesDestroyed);
        Assert.Equal(1, Tower._kills);
        var popup = Scene.All<TextMesh>().Single(t => t.name == "money(Clone)");
        Assert.Equal("$20", popup.text);
        Assert.Equal(1, Count("explosion(Clone)"));
        Run(0.02f);
        Assert.False(enemy);
    }

    [Fact]
    public void DamageRules()
    {
        GameLogic logic = Quiet();
        EnemyLogic_NoFollower strong = Enemy(0, Program.path[0], 2f);
        EnemyLogic_NoFollower other = Enemy(0, Program.path[1]);
        Run(0.02f);
        // 29 of 30 health taken leaves 1, which is bar level 0.
        strong.ApplyDamage(29, Tower);
        Assert.Equal(0, strong.myHealthValue);
        strong.ApplyDamage(5, Tower);
        // A hit on an enemy already killed pays nothing more: 40 is two kills of 20, and the
        // fighter's kill is not added to the tower's count.
        strong.ApplyDamage(5, Tower);
        other.ApplyDamageFromFighter(20);
        Assert.Equal(40, logic.money);
        Assert.Equal(2, logic.enemiesDestroyed);
        Assert.Equal(1, Tower._kills);
    }

    [Fact]
    public void TurretAimsAtTheNearestTowerAndFires()
    {
        Quiet();
        GameObject far = Program.Make("Far Tower", new Vector3(6, 0, -4));
        far.tag = "tower";
        far.AddComponent<Collider>();
        // The tank is 3 units from Tower and about 5.4 from Far Tower at (6, 0, -4), so it should
        // pick Tower.
        EnemyLogic_NoFollower tank = Enemy(1, new Vector3(8, 0, 1));
        EnemyLogic_NoFollower mech = Enemy(2, new Vector3(8, 0, 1));
        Run(0.1f);
        Assert.Same(Tower.transform, tank.myTarget);
        Run(1f);
        // One shell is fired within 1.1 seconds, and a second by 1.05 seconds later.
        Assert.Equal(1, Count("Enemy Projectile"));
        // The Mech's missile copy is named "Enemy Missle" and carries the tower as its target.
        var missile = Scene.All<MissileLogicEnemy>().Single(m => m.name == "Enemy Missle");
        Assert.Same(Tower.transform, missile.myTarget);
        Run(1.05f);
        Assert.Equal(2, Count("Enemy Projectile"));
    }

    [Fact]
    public void TargetBeyondTheRadiusIsDropped()
    {
        Quiet();
        EnemyLogic_NoFollower tank = Enemy(1, new Vector3(8, 0, 1));
        Run(0.1f);
        // With the tower 40 units away on both axes, the next step clears myTarget.
        Tower.transform.position = new Vector3(40, 0, 40);
        Run(0.02f);
        Assert.Null(tank.myTarget);
    }

    [Fact]
    public void SelectedEnemyShowsItsMarker()
    {
        GameLogic logic = Quiet();
        EnemyLogic_NoFollower enemy = Enemy(0, Program.path[0]);
        Run(0.02f);
        // The marker stays hidden until GameLogic.mySelectedItem is this enemy's transform.
        Assert.False(enemy.mySelection.active);
        logic.mySelectedItem = enemy.transform;
        Run(0.02f);
        Assert.True(enemy.mySelection.active);
    }

    [Fact]
    public void WaypointAdvanceStopsAtTheLastWaypoint()
    {
        Quiet();
        EnemyLogic_NoFollower enemy = Enemy(0, Program.path[0]);
        enemy.mySpeed = 0f;
        // Even standing still at path[0] for 30 seconds, the waypoint index ends at 3, the last of
        // four points, and goes no further.
        Run(30f);
        Assert.Equal(3, enemy.myNextWP);
    }
}
