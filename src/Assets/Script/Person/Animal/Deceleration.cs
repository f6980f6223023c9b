/*
 * Values start at 1, so an unset field holds unnamed 0.
 */
using UnityEngine;
//减速
public enum Deceleration{
	slow=1,
	normal=2,
	fast=3
}
