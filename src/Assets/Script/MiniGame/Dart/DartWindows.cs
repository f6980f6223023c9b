/*
 * Three dart window stages in order: ready, shooting, game over.
 */
using UnityEngine;

public enum DartWindows 
{
    Ready2Enter,
    Shooting,
    GameOver
}
