/*
 * Links a hit collider to its ShootTarget and the body part it covers.
 */
using UnityEngine;

public class ShootTargetCollider : MonoBehaviour
{
    public ShootTarget shootTarget;
    public ColliderBodyParts part;
}
