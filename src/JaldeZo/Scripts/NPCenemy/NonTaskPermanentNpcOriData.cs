/*
 * Defines the row shape of the permanent-NPC table. ParseData fills the string and int columns,
 * and NonTaskPermanentNpcLoader derives the enum and bool fields from their string twins.
 */
using UnityEngine;

public class NonTaskPermanentNpcOriData
{
	public int ID;
	public string appear_scene;						//NPC出现的场景
	public GameScenes appearScene;
	public string appear_pos_type;					//NPC出现的地点
	public ScenePosType appearPosType;
	public string appear_when_tasking;				//正在做任务时，NPC是否出现
	public bool appearWhenTasking;
	public string animal_type;						//NPC所属类型（牛科、猪科…人类），名称，模型根据类型确定，名称随机
	public AnimalType animalType;
	public int animal_ID;			//NPC生物ID
    
	public NonTaskPermanentNpcOriData ()
    {
	}
}
