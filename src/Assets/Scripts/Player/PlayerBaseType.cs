//人物实体的种类：Player.InitPlayer按它建立驱动人物的状态机实体
public enum PlayerBaseType
{
	/// <summary>
	/// Cowboy and EnemyNPC both get an EnemyNPC entity.
	/// </summary>
	Cowboy,
	Horse,
	NonPermanentNpc,
	EnemyNPC,
	Zombies,
	Animal,
	Ogre,
	MissionPerson,
}
