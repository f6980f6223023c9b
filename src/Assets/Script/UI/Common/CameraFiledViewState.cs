/*
 * Even values are steady view states; odd values are transitions between them.
 */
using UnityEngine;

public enum CameraFieldViewState
{
	Sprint = 0,
	SprintToNormal = 1,	
	Normal = 2,
	NormalToSprint = 3
}
