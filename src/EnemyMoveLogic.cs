/*
 * Moves a pacer object along GameLogic.wayPoints in a Start coroutine, interpolating each segment
 * at mySpeed units per second, and pauses while the linked enemy (myFollower) is more than 5 units
 * away. EnemySpawnLogic sets mySpeed and myFollower. The pacer removes itself after 15 s stuck,
 * when its follower is gone after the second segment, or 5 s after the last waypoint.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

[System.Serializable]
public class EnemyMoveLogic : MonoBehaviour
{
    public GameLogic GameLogic;
    public float mySpeed = 5;
    public Transform myFollower;
    private Vector3 relativePos;
    public int currentWP = 0;

    private float myStuckTimer = 0f;

    public IEnumerator Start()
    {
        GameLogic = (GameLogic)GameObject.Find("_GameLogic").GetComponent("GameLogic");
        currentWP = 0;

        for (int i = 0; i < GameLogic.wayPoints.Count - 1; i++)
        {
            currentWP = i;
            float max = Vector3.Distance((Vector3)GameLogic.wayPoints[i], (Vector3)GameLogic.wayPoints[i + 1]);

            // mu steps by mySpeed*dt/length: a 10-unit segment at speed 5 with dt 0.02 advances
            // 0.01 per frame, taking 2 s.
            for (float mu = 0; mu < 1; mu += mySpeed * Time.deltaTime / max)
            {
                myStuckTimer = 0f;
                while (myFollower && Vector3.Distance(transform.position, myFollower.position) > 5)
                {
                    myStuckTimer += Time.deltaTime;
                    if (myStuckTimer > 15f)
                        Destroy(gameObject);
                    yield return null;
                }

                transform.position = Vector3.Lerp((Vector3)GameLogic.wayPoints[i], (Vector3)GameLogic.wayPoints[i + 1], mu);
                yield return null;
            }

            if (!myFollower && i > 1)
                Destroy(gameObject);
        }

        yield return new WaitForSeconds(5);
        Destroy(gameObject);
    }

    public void KillMe()
    {
        Destroy(gameObject);
    }

    public void Main()
    {
    }

}
