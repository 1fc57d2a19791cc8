// The example plays the engine's part: it builds the scenes in code, as the editor's scene would
// hold them, and runs the frame loop of the stand-in (stubs/UnityEngine) at 50 steps a second.
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the scenes in code and drives them with Scene.Step; the tests call Make, Wave and Builder
/// to get the same scenes.
/// </summary>
public static class Program
{
    /// <summary>
    /// The four corners of the route are 12 units apart, 36 units in all; path[0] is the spawn
    /// point and path[3] the core, and Wave copies every point into both of GameLogic's lists.
    /// </summary>
    public static readonly Vector3[] path = { new Vector3(0, 0, 0), new Vector3(12, 0, 0), new Vector3(12, 0, 12), new Vector3(24, 0, 12) };

    public static GameObject Make(string name, Vector3 at, Transform parent = null, bool active = true)
    {
        // An object made with active false is neither found nor stepped, whatever its parent's
        // state, since Scene.Active requires the object and all its parents to be active.
        var g = new GameObject(name) { active = active };
        g.transform.position = at;
        // Parent is set after position, and the parent setter keeps the world place, so at is a
        // world position; the tank's turret, made at (0, 0.5, 0) under a prefab at the origin,
        // keeps that as its offset and moves with every copy.
        g.transform.parent = parent;
        return g;
    }

    // A prefab is kept inactive: it is neither found nor stepped until a copy is made.
    static GameObject Prefab(string name) => Make(name, new Vector3(), null, false);

    public static GameLogic Wave(int wave, int enemies)
    {
        // Each call adds to the static scene without clearing it, so callers run Scene.Reset first
        // when a scene must start empty.
        Make("Main Camera", new Vector3(12, 30, 6)).AddComponent<Camera>();
        Make("GameManager", new Vector3()).AddComponent<GameManager>();
        GameLogic logic = Make("_GameLogic", new Vector3()).AddComponent<GameLogic>();
        foreach (Vector3 p in path)
        {
            logic.wayPoints.Add(p);
            logic.newWayPoints.Add(p);
        }
        logic.waveNum = wave;
        logic.enemyCounter = enemies;
        // With these values the tests expect the first follower between 0.9 and 1.1 seconds and
        // its enemy by 2.3 seconds.
        logic.nextEnemyCounter = 1f;
        logic.nextEnemyTime = 1.5f;
        logic.numEnemySpawners = 1;

        GameObject voice = Make("_VoiceOver", new Vector3());
        voice.AddComponent<AudioSource>();
        // playVO picks a clip by name, so these names must match the ones the game asks for: the
        // tests hear "danger" for an enemy through and "gameover" for the tenth.
        voice.AddComponent<voiceOvers>().myClips = new[] { new AudioClip { name = "danger" }, new AudioClip { name = "gameover" } };

        // The name carries the wave number: the tests show the countdown is set only when it
        // matches the wave, and Main waits for Spawn_20 to vanish.
        GameObject spawn = Make("Spawn_" + wave, path[0]);
        spawn.AddComponent<AudioSource>();
        EnemySpawnLogic spawner = spawn.AddComponent<EnemySpawnLogic>();
        spawner.spawnZap = Make("zap", path[0], spawn.transform);
        spawner.enemyFollow = Prefab("EnemyFollow");
        spawner.enemyFollow.AddComponent<EnemyMoveLogic>();

        // These prefabs stay shared: enemy copies keep pointing at them, since Instantiate only
        // remaps references inside the copied hierarchy.
        GameObject explosion = Prefab("explosion");
        GameObject money = Prefab("money");
        money.AddComponent<TextMesh>();
        GameObject shell = Prefab("shell");
        // Projectiles get a 0.2 radius in place of the default 0.5.
        shell.AddComponent<Collider>().radius = 0.2f;
        GameObject missile = Prefab("missileEnemy");
        missile.AddComponent<Collider>().radius = 0.2f;
        missile.AddComponent<MissileLogicEnemy>();

        // Builds one inactive enemy prefab per kind: the Mech fires the missile prefab and the
        // rest the shell, and only the Tank gets a turret, with a muzzle one unit ahead of it to
        // shoot from.
        GameObject Enemy(string kind, string name)
        {
            GameObject g = Prefab(name);
            g.AddComponent<Rigidbody>();
            g.AddComponent<Collider>();
            EnemyLogic_NoFollower e = g.AddComponent<EnemyLogic_NoFollower>();
            e._name = kind;
            e.mySpeed = 1.5f;
            e._rate = 1f;
            e.myExplosion = explosion.transform;
            e.myMoney = money.transform;
            // Ten health bar textures, one per bar level; the tests find level 6 drawn as
            // myHealthImages[6].
            e.myHealthImages = Enumerable.Range(0, 10).Select(i => new Texture2D()).ToArray();
            e.mySelection = Make("selection", new Vector3(), g.transform);
            e.myShootFrom = g.transform;
            e.myProjectile = kind == "Enemy Mech" ? missile.transform : shell.transform;
            if (kind == "Enemy Tank")
            {
                e.myTurret = Make("turret", new Vector3(0, 0.5f, 0), g.transform).transform;
                e.myShootFrom = Make("muzzle", new Vector3(0, 0.5f, 1), e.myTurret).transform;
            }
            return g;
        }
        string[] kinds = { "Enemy Drone", "Enemy Tank", "Enemy Mech", "Enemy Walker", "Enemy Crawler" };
        // Two arrays of the same five kinds; the tests show the " Low" set is used when
        // GameManager.opt_low_spec is set, and that above wave 150 the fifth kind, the Crawler, is
        // taken.
        spawner.enemyObjects = kinds.Select(k => Enemy(k, k)).ToArray();
        spawner.enemyObjectsLow = kinds.Select(k => Enemy(k, k + " Low")).ToArray();

        // The core is a trigger because contacts are only reported for pairs with a trigger; with
        // an enemy's default radius of 0.5, it is reached within 1.5 units of path[3].
        Collider core = Make("CPU", path[3]).AddComponent<Collider>();
        core.isTrigger = true;
        core.radius = 1f;
        // Tagged "tower" so enemy turrets can find it; at (8, 0, 4) it is 3 units from a tank at
        // (8, 0, 1).
        GameObject tower = Make("Tower", new Vector3(8, 0, 4));
        tower.tag = "tower";
        tower.AddComponent<Collider>();
        tower.AddComponent<TowerLogic>();
        return logic;
    }

    public static LevelBuilderLogic Builder()
    {
        Make("Main Camera", new Vector3(10, 30, 0)).AddComponent<Camera>();
        LevelBuilderLogic builder = Make("_LevelBuilderLogic", new Vector3()).AddComponent<LevelBuilderLogic>();
        Make("_LevelBuilderGUI", new Vector3()).AddComponent<LevelBuilderGUI>();
        // Makes joins 1 to 3 at (5, 0, 1), (10, 0, 2) and (15, 0, 3), each with a selection child
        // and a WaypointHelp that sets the help text on hover.
        for (int n = 1; n <= 3; n++)
        {
            GameObject join = Make("join" + n, new Vector3(n * 5, 0, n));
            Waypoint waypoint = join.AddComponent<Waypoint>();
            waypoint.myNum = n;
            waypoint.mySelection = Make("selection", join.transform.position, join.transform).transform;
            join.AddComponent<WaypointHelp>();
        }
        mapElement element = Make("element", new Vector3(10, 0, 5)).AddComponent<mapElement>();
        element.mySelectionGood = Make("good", new Vector3(10, 0, 5), element.transform).transform;
        element.mySelectionBad = Make("bad", new Vector3(10, 0, 5), element.transform).transform;
        return builder;
    }

    public static void Main()
    {
        Console.WriteLine("== Wave 20 ==");
        GameLogic logic = Wave(20, 11);
        var voice = (AudioSource)GameObject.Find("_VoiceOver").GetComponent(typeof(AudioSource));
        // 50 steps of 0.02 seconds make one second, so this runs at most 9000 steps, three minutes
        // of game time.
        for (int step = 1; step <= 50 * 180; step++)
        {
            Scene.Step(0.02f);
            if (voice.isPlaying)
            {
                Console.WriteLine($"  voice: {voice.clip.name}");
                // Play leaves isPlaying set, so clearing it here prints each voice line once.
                voice.isPlaying = false;
            }
            int alive = Scene.All<EnemyLogic_NoFollower>().Count;
            if (step % 50 == 0)
                Console.WriteLine($"t={step / 50,3}s  enemies {alive}  through {logic.enemiesSucceded}  money {logic.money}  countdown {logic.enemyNumCountdown}");
            // Ends once the spawner has removed itself and no enemy is left; Find ignores
            // destroyed objects.
            if (!GameObject.Find("Spawn_20") && alive == 0)
                break;
        }
        Console.WriteLine(logic.gameOver ? "Game over: the field is cleared." : "The wave ended without game over.");

        Console.WriteLine("== Level builder ==");
        // Reset drops the wave's objects, so the Find calls below cannot return them.
        Scene.Reset();
        LevelBuilderLogic builder = Builder();
        // One step runs every Start and fills GUI.drawn from the OnGUI pass.
        Scene.Step(0.02f);
        foreach (var d in GUI.drawn)
            Console.WriteLine($"label {d.text} at ({d.rect.x}, {d.rect.y})");
        Console.WriteLine($"element markers shown: {GameObject.Find("good") != null}, {GameObject.Find("bad") != null}");
        var help = (WaypointHelp)GameObject.Find("join1").GetComponent("WaypointHelp");
        help.OnMouseOver();
        Console.WriteLine($"hover, nothing held: {builder.helpTextMessage}");
        // Holding an item changes what hovering a join says.
        builder.myNewItem = GameObject.Find("element").transform;
        help.OnMouseOver();
        Console.WriteLine($"hover, holding an item: {builder.helpTextMessage}");
    }
}
