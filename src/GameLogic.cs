using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class GameLogic : MonoBehaviour
{
    // The path as Vector3 positions: movers walk wayPoints, enemies newWayPoints.
    public ArrayList wayPoints = new ArrayList();
    public ArrayList newWayPoints = new ArrayList();
    public bool gameOver = false;
    public Transform mySelectedItem;
    public int enemiesDestroyed = 0;
    public int money = 0;
    public int enemiesSucceded = 0;
    public int enemyCounter = 0;
    public int waveNum = 0;
    public float enemyArmourMultiplier = 1f;
    public float nextEnemyCounter = 0f;
    public float nextEnemyTime = 0f;
    public int numEnemySpawners = 0;
    public int enemyNumCountdown = 0;
    public int enemyNum = 0;

    public void Update()
    {
        // The tenth enemy through, the one that plays "gameover", ends the game.
        if (enemiesSucceded >= 10)
            gameOver = true;
    }

    public void Main()
    {
    }
}
