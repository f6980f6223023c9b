/*
 * Declares a window type enum whose only member is NULL.
 */
using UnityEngine;

public enum CommonWindowType  {
    NULL
}
