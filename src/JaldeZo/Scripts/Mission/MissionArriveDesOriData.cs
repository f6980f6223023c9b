/*
 * Static arrive-at-destination row; the loader fills the enum fields.
 */
using UnityEngine;

public class MissionArriveDesOriData
{
	public int ID;
	public string scene;				// 目的地场景
	public GameScenes gameScene;
	public string destination;			// 目的地点
	public ScenePosType scenePosType;
}
