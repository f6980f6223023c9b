/*
 * Names the Back, Retry and GiveUp buttons of a common window.
 */
using UnityEngine;

public enum CommonWindowButtons 
{
    Back,
    Retry,
    GiveUp
}
