/*
 * Marks one firing or cover spot and whether an enemy has reserved it.
 */
using UnityEngine;

public class ShootPos : MonoBehaviour
{
    public ShootPosType posType;
    [HideInInspector]
    public bool hasEnemy;

    public Vector3 GetPosition()
    {
        return transform.position;
    }
}
