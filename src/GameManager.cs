/*
 * Keeps game options in static fields; Start stores the running instance in instance, and can_sfx
 * returns opt_sfx.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public static bool wanttoquit = false;
    public static bool opt_low_spec = false;
    public static bool opt_sfx = true;

    public void Start()
    {
        instance = this;
    }

    public bool can_sfx()
    {
        return opt_sfx;
    }

    public void Main()
    {
    }
}
