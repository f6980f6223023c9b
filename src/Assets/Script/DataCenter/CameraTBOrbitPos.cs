/// <summary>
/// Camera t B orbit position.
/// 相机运动的关键点
/// </summary>
using UnityEngine;

public enum CameraTBOrbitPos
{
	/// <summary>
	/// Null is 0; the other members count up from 1 in listed order.
	/// </summary>
	Null = 0,
	
	MiniGame_ShootPractice,
	MiniGame_QuickDraw,
	MiniGame_HorseRide,
	MiniGame_Dart,
	MiniGame_TwentyOne,
	
	RunWithoutHorse,
	RunWithoutHorse2On,
	RunWithoutHorse2Die,
	
	RunWithHorse,
	RunWithHorse2Off,
	RunWithHorse2Die,
	
	PlayWakeUpAni,
	PlayWalkToTownAni,
	PlayWalkOutTownAni
}
