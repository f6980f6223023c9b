/*
 * Chest tiers in order, from Wooden at 0 up to Gold at 3.
 */
using UnityEngine;

public enum BoxType  {
    Wooden,
    Bronze,
    Silver,
    Gold
}
