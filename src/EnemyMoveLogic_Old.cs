/*
 * Moves an enemy straight toward each of GameLogic.wayPoints in turn in Update, recomputing the
 * unit direction at each waypoint and pinning its height to 0.2. It advances once within 1 unit,
 * destroys itself after the last waypoint, and removes itself when the game is over.
 */
using System;
using UnityEngine;

[System.Serializable]
public class EnemyMoveLogic_Old : MonoBehaviour
{
    public GameLogic GameLogic;
    public float mySpeed = 5;
    private Vector3 relativePos;
    int currentWP = 0;

    public void Start()
    {
        GameLogic = (GameLogic)GameObject.Find("_GameLogic").GetComponent("GameLogic");
        currentWP = 0;


        // The direction is normalised so each frame's step is mySpeed*dt, e.g. 0.1 units at speed
        // 5 and dt 0.02.
        relativePos = (Vector3)GameLogic.wayPoints[currentWP] - transform.position;
        relativePos.Normalize();
    }

    public void Update()
    {
        if (!GameLogic.gameOver)
        {
            if (transform)
            {
                if (Vector3.Distance(transform.position, (Vector3)GameLogic.wayPoints[currentWP]) > 1f)
                {
                    transform.Translate(relativePos * Time.deltaTime * mySpeed);

                    Vector3 pos = transform.position;
                    pos.y = 0.2f;
                    transform.position = pos;
                }
                else if (currentWP < GameLogic.wayPoints.Count - 1)
                {
                    currentWP++;
                    relativePos = (Vector3)GameLogic.wayPoints[currentWP] - transform.position;
                    relativePos.Normalize();
                }
                else
                    Destroy(gameObject);
            }
        }
        else
            KillMe();

    }

    public void KillMe()
    {
        Destroy(gameObject);
    }

    public void Main()
    {
    }

}
