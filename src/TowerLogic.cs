/*
 * Counts the kills credited to this tower in _kills.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TowerLogic : MonoBehaviour
{
    public int _kills = 0;

    public void Main()
    {
    }
}
