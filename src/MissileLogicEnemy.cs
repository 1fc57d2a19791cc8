/*
 * Carries the tower that a fired enemy missile is aimed at.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MissileLogicEnemy : MonoBehaviour
{
    public Transform myTarget;

    public void Main()
    {
    }
}
