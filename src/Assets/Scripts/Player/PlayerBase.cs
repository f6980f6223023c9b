/*
 * Holds the data that a character's state machines share: kind, model type and health, AI table
 * settings, several time regulators, an optional sub state machine and quick-draw side-move flags.
 * PlayerBase owns this data and links both ways with its Player, because its constructor records
 * the kind and stores itself in the player's m_player. MyUpdate and RecoverPreviousState are empty
 * virtual hooks here.
 */
using UnityEngine;

//人物的属性：种类、模型、血量
public class PlayerProperty
{
	public PlayerBaseType baseType;
	public ModelBonesType modelType = ModelBonesType.Null;
	public int m_dMaxBlood;
	public int m_dCurrentBlood;
}

//AI人物的配置：来自敌人、动物、NPC的数据表
public class AIData
{
	public int ID = -1;
	public AnimalType animalType = AnimalType.Null;
	public ScenePosType scenePosType = ScenePosType.Null;	//出生的场景位置
	public bool hasDropItem;			//死后是否掉落物品
	public bool mustPickDropItem;
	public int dropItemID = -1;
	public bool canAttack;
	public int attack;					//攻击力
	public float attackWaitTime;		//两次攻击的间隔
	public float HitRate;				//开枪的命中率
	public int maxBulletNum;			//弹夹容量
	public int currentBulletNum;		//弹夹里的子弹
	public int gunID = -1;
	public bool zombiesIsCrawl;			//爬行的僵尸
}

//实体状态机共用的数据
public class PlayerBaseData
{
	public PlayerProperty m_dProperty = new PlayerProperty();
	public AIData m_dAIdata = new AIData();

	public FlexibleTimeRegulator m_tTimeRegulator = new FlexibleTimeRegulator();
	public FlexibleTimeRegulator m_tTimeRegulator2 = new FlexibleTimeRegulator();
	public FlexibleTimeRegulator m_tTimeRegulator3 = new FlexibleTimeRegulator();
	public FlexibleTimeRegulatorFirstTime m_tFirstTimeRegulator = new FlexibleTimeRegulatorFirstTime();

	//子状态机(被击中等)
	public StateMachine<PlayerBase> m_dSubMathchine;

	//快速开枪的对手正在左右移动
	public bool isMoving;
	/// <summary>
	/// Player.RecoverQdMoveLeftRightParent clears isMoving but leaves this flag as it is.
	/// </summary>
	public bool isMoveLeft;
}

//人物实体：驱动一个Player(场景里的人物)的状态机实体，可以收发消息
public class PlayerBase : BaseEntity
{
	public Player m_dPlayer;
	public PlayerBaseData m_dPlayerBaseData = new PlayerBaseData();
	//人物骑的马，或马背上的人
	public Player m_dMyHorseOrPlayer;

	public PlayerBase(PlayerBaseType type, Player player)
	{
		m_dPlayer = player;
		m_dPlayerBaseData.m_dProperty.baseType = type;
		// With a null player only m_dPlayer is set, and it stays null.
		if (player != null)
		{
			player.m_player = this;
		}
	}

	//每帧更新
	public virtual void MyUpdate()
	{
	}

	//回到上一个状态
	public virtual void RecoverPreviousState()
	{
	}

	public void SetMyHorseOrRider(Player player)
	{
		m_dMyHorseOrPlayer = player;
	}
}
