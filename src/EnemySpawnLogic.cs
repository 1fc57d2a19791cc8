/*
 * Runs one spawner: Start copies wave settings from GameLogic, FixedUpdate counts down
 * nextEnemyTime between spawns, and each spawn runs SpawnEnemy as a coroutine. SpawnEnemy creates
 * a pacer with EnemyMoveLogic first, then the enemy itself after a 1.2 s zap effect, and links the
 * two both ways. Once its count runs out, the spawner decrements GameLogic.numEnemySpawners and
 * destroys itself.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

[System.Serializable]
public class EnemySpawnLogic : MonoBehaviour
{
    public GameLogic GameLogic;
    public GameObject enemyFollow;

    public GameObject[] enemyObjects;
    public GameObject[] enemyObjectsLow;
    public GameObject spawnZap;
    private GameObject itemToSpawn;

    private int enemyWave = 0;
    private Quaternion lookdir;
    private int enemyCounter = 10;
    private int waveNum = 0;
    private float armourMultiply = 0f;
    private float nextEnemyCounter = 0f;
    private float nextEnemyTime = 0f;
    private int mySpawnNumber = 0;

    public void Start()
    {
        GameLogic = (GameLogic)GameObject.Find("_GameLogic").GetComponent("GameLogic");

        spawnZap.active = false;
        enemyCounter = GameLogic.enemyCounter + 1;
        waveNum = GameLogic.waveNum;
        armourMultiply = GameLogic.enemyArmourMultiplier;
        nextEnemyCounter = GameLogic.nextEnemyCounter;
        nextEnemyTime = GameLogic.nextEnemyTime;
        mySpawnNumber = GameLogic.numEnemySpawners;
        // Needs two waypoints to aim along the first segment; otherwise spawns face the default
        // direction.
        if (GameLogic.wayPoints.Count > 1)
            lookdir = Quaternion.LookRotation((Vector3)GameLogic.wayPoints[1] - (Vector3)GameLogic.wayPoints[0]);
        else
            lookdir = Quaternion.identity;
    }

    public void FixedUpdate()
    {
        if (!GameLogic.gameOver)
        {
            if (enemyCounter > 0)
            {
                nextEnemyCounter -= Time.deltaTime;
                if (nextEnemyCounter < 0f)
                {
                    // The countdown restarts at nextEnemyTime, so only the first spawn waits for
                    // the GameLogic.nextEnemyCounter value copied in Start.
                    nextEnemyCounter = nextEnemyTime;

                    StartCoroutine_Auto(SpawnEnemy());

                    enemyCounter--;
                    // Only the spawner named after the current wave reports its remaining count to
                    // GameLogic.
                    if (name == "Spawn_" + GameLogic.waveNum)
                        GameLogic.enemyNumCountdown = enemyCounter;
                }
            }
            else
            {
                // Destroying the spawner also stops any SpawnEnemy coroutine still inside its
                // waits, since coroutines end with their object.
                GameLogic.numEnemySpawners--;
                Destroy(gameObject);
            }

        }
        else if (!GameManager.wanttoquit)
            Destroy(gameObject);
    }

    public IEnumerator SpawnEnemy()
    {
        // Integer Range excludes the maximum, so the roll is 0 to 74 before waveNum is added: a
        // roll of 40 on wave 30 gives 70, which picks index 1. Index 4 needs more than 150, first
        // possible on wave 77; on wave 0 only indices 0 and 1 occur.
        int myRand = UnityEngine.Random.Range(0, 75);
        myRand += waveNum;
        if (!GameManager.opt_low_spec)
        {
            if (myRand > 150) itemToSpawn = enemyObjects[4];
            else if (myRand > 100) itemToSpawn = enemyObjects[3];
            else if (myRand > 75) itemToSpawn = enemyObjects[2];
            else if (myRand > 50) itemToSpawn = enemyObjects[1];
            else itemToSpawn = enemyObjects[0];
        }
        else
        {
            if (myRand > 150) itemToSpawn = enemyObjectsLow[4];
            else if (myRand > 100) itemToSpawn = enemyObjectsLow[3];
            else if (myRand > 75) itemToSpawn = enemyObjectsLow[2];
            else if (myRand > 50) itemToSpawn = enemyObjectsLow[1];
            else itemToSpawn = enemyObjectsLow[0];
        }
        GameObject tempFollow = (GameObject)Instantiate(enemyFollow, transform.position, Quaternion.identity);
        tempFollow.transform.name = "EnemyFollow";
        EnemyMoveLogic tempMoveLogic = (EnemyMoveLogic)tempFollow.GetComponent("EnemyMoveLogic");
        // Pacer speed grows by 0.05 per wave, capped at wave 250: wave 20 adds 1.0, and the cap
        // adds 12.5.
        if (waveNum < 251)
            tempMoveLogic.mySpeed = tempMoveLogic.mySpeed + 0.05f * waveNum;
        else
            tempMoveLogic.mySpeed = tempMoveLogic.mySpeed + 0.05f * 250;

        yield return new WaitForSeconds(1f);

        spawnZap.active = true;
        if (GameManager.instance.can_sfx())
            audio.Play();
        yield return new WaitForSeconds(0.2f);


        // itemToSpawn is a shared field read after the waits, so a SpawnEnemy started in the
        // meantime changes the prefab this one instantiates.
        GameObject tempEnemy = (GameObject)Instantiate(itemToSpawn, transform.position, lookdir);
        tempEnemy.transform.name = itemToSpawn.name + "-" + this.GameLogic.enemyNum;


        EnemyLogic_NoFollower tempEnemyLogic = (EnemyLogic_NoFollower)tempEnemy.GetComponent("EnemyLogic_NoFollower");

        // Two-way link: EnemyMoveLogic waits for this enemy. The enemy's value and health
        // multiplier are set here, before its Start runs, since Unity calls Start before the
        // object's first update.
        tempEnemyLogic.target = tempFollow.transform;
        tempMoveLogic.myFollower = tempEnemy.transform;
        tempEnemyLogic.myHealthMultiplier = armourMultiply;
        tempEnemyLogic._myValue = waveNum;


        spawnZap.active = false;
    }

    public void Main()
    {
    }

}
