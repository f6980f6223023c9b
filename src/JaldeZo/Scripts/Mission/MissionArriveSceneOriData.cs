/*
 * Static arrive-at-scene row; the loader parses gameScene from scene.
 */
using UnityEngine;

public class MissionArriveSceneOriData
{
	public int ID;
	public string scene;				// 要到达的场景
	public GameScenes gameScene;
}
