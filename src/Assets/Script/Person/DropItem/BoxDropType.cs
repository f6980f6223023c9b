/*
 * Drop item categories; Null is 0, so unset values read as Null.
 */
using UnityEngine;

public enum BoxDropType  {
    Null = 0,
    Clothes,
    Guns,
    Knifes,
    Goods,
    Horse
}
