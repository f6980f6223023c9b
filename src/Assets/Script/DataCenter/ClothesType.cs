/*
 * Names the three clothing slots: head, body and pants.
 */
using UnityEngine;

public enum ClothesType
{
	Head,
	Body,
	Pants
}
