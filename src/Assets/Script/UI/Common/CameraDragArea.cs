/*
 * Drag area enum whose only member, Fullscreen, has value 0.
 */
using UnityEngine;

public enum CameraDragArea 
{
    Fullscreen
}
