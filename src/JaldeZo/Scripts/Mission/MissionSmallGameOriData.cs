/*
 * Holds one mini-game row: ParseData fills the header-named columns, and MissionSmallGameLoader
 * derives gameScene and miniGameType from their strings.
 */
using UnityEngine;

public class MissionSmallGameOriData
{
	public int ID;									//ID
	public string name;								//名称
	public string scene;							//场景
	public GameScenes gameScene;
	public string mini_game_type;					//小游戏类型
	public MiniGameType miniGameType;
	
	public int finish_time;							//任务完成时间（秒）
	public float other_para;
}
