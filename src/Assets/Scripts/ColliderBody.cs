/*
 * Links a collider's object to its Player and its body part.
 */
using UnityEngine;

public class ColliderBody : MonoBehaviour
{
	public Player player;
	public ColliderBodyParts part = ColliderBodyParts.Body;
}
