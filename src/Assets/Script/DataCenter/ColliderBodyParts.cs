/*
 * Names three collider body regions: head, body and neck.
 */
using UnityEngine;

public enum ColliderBodyParts
{
	Head,
	Body,
	Neck
}
