using UnityEngine;

/// <summary>
/// Values are explicit and contiguous from 0 to 50: Cowboy and Horse members take 1–15, NPCs 16–33,
/// zombies and ogres 34–42, enemy animals 43–50. C# accepts a repeated value without error, so a
/// new member needs an unused number to stay distinct.
/// </summary>
public enum AnimalType {
	/// <summary>
	/// Null is 0, so an unset field of this type reads as Null.
	/// </summary>
	Null       = 0,   //空对象
    //animals
	Cowboy     = 1,   //牛仔等级1- 牛仔等级8
	Cowboy1    = 2,   //0-200
	Cowboy2    = 3,   //300-1000
	Cowboy3    = 4,   //2300-8500
	Cowboy4    = 5,   //30200-90000
	Cowboy5    = 6,   //120000-370000
	Cowboy6    = 7,   //800000-1600000
	Cowboy7    = 8,   //2000000-12000000
	Cowboy8    = 9,   //18000000 - 23000000
	Horse1     = 10,  //马匹等级1- 马匹等级6
	Horse2     = 11,
	Horse3     = 12,
	Horse4     = 13,
	Horse5     = 14,
	Horse6     = 15,
	
	Groom      = 16,  //Npc 侍者
	Shopowner  = 17,  //Npc 资源回收者
	Sheriff    = 18,  //Npc 警长
	Blacksmith = 19,  //Npc 铁匠
	Villager01 = 20,  //Npc 村民1
	Villager02 = 21,  //Npc 村民2
	Liar       = 22,  //Npc 骗子
	Dandy      = 23,  //Npc 纨绔子弟
	Gambler    = 24,  //Npc 赌徒
	BountyHunter =25, //Npc 赏金猎人
	Robber     = 26,  //Npc 强盗
	Farmer01   = 27,  //Npc 农夫1
	Farmer02   = 28,  //Npc 农夫2
	Farmer03   = 29,  //Npc 农夫3
	Pro01      = 30,  //Npc 妓女1
	Pro02      = 31,  //Npc 妓女2
	Bid01      = 32,  //Npc 富人1
	Bid02      = 33,  //Npc 富人2
	
	Zombies01  = 34,  //Enemy Zombies 丧尸
	Zombies02  = 35,
	Zombies03  = 36,
	Zombies04  = 37,
	Zombies05  = 38,
	Zombies06  = 39,
	Zombies07  = 40, 
	Ogre       = 41,  //食人恶魔
	OgreBoss   = 42,  //食人恶魔首领
	
	Cheetah    = 43,  //Enemy Animal 猎豹
	Bear       = 44,  //Enemy Animal 熊
	Wolf01     = 45,  //Enemy Animal 狼
	Wolf02     = 46,  //Enemy Animal 狼
	Wolf03     = 47,  //Enemy Animal 狼
	Deer       = 48,  //Enemy Animal 鹿
	Eagle      = 49,  //Enemy Animal 鹰
	Fox        = 50,  //Enemy Animal 狐狸
}

/// <summary>
/// Values are implicit: Null is 0 and every later member is one more than the one before it, so
/// inserting or removing a member shifts all that follow.
/// </summary>
public enum AnimationType
{
	Null=0,
	
	beHit,//beHit
	die01,//dead
	die02,
	die03,
	
	Idle_01,//idle
	
	walk,//walk
	
	walk_back,//back walking
	
	run,//running
	run_b,//back running
	run_r,//run right front
	run_h,//run left front
	
	talk,//talking
	
	bothHandsIdle_01_ForTransition,//修正站立方向所用
	
	//***< single hand gun playing animations >***//
	rightHandsPullOut_01,//右手拔枪
	rightHandsPullIn_01,//右手回枪
	rightHandIdle_02,// right hand idle 
	rightHandShoot,//right hand shoot
	rightHandReload,//right hand reload
	//***< double hands gun playing animations >***//
	bothHandsPullOut_01,//双手拔枪
	bothHandsPullIn_01,//双手回枪
	bothHandsIdle_02,//both hands idle
	bothHandsShootFront,//back back shoot
	bothHandsReload,//bottom hands reload
	//***< shotgun playing animations>***//
	rifePullgun_01,// take  
	rifePullIngun_01,// take in
	
	rifeIdle_01,// idle
	rifeIdle_02,// idle 2
	
	rifeShootFront_R,// shotting hand fire
	rifeShootFront_S,// shotting  not fire
	
	rifeReload_R,//reload
	
	//**-knife-**//
	knifeAttack,//knife attack w: for knife
	knifeTakeIdle,//use knife idle

	//***< playing horse animations >***//
	horseRideIdle01,
	horseRush,
	horseRun,
	horseWalk,
	horseFallOff,
	horseFallDie,
	
	horseRideIdle02,
	horseTakeOn_left,
	horseTakeOff_left,
	horseTakeOn_right,
	horseTakeOff_right,
	horseTakeOn_back,
	horseBeHit,
	horseSpeedDown,
	horseTurnLeft,
	horseTurnRight,
	
	horseTurnLeft_idle,
	horseTurnRight_idle,
	horseIdleForTransition,
	
	wakeUp,
	CoatShow,
	idle02,//随机摆动
	
	//***< single hand gun playing animations front used to run game >***//
	rightHandsPullOut_02,//右手拔枪
	rightHandsPullIn_02,//右手回枪
	rightHandsPullOut_02_r,//右手拔枪 back to front
	rightHandsPullIn_02_r,//右手回枪 back to front
	rightHandIdle_02_game,// right hand idle 
	rightHandShoot_game,//right hand shoot
	//***< double hands gun playing animations front used to run game >***//
	bothHandsPullOut_02,//双手拔枪
	bothHandsPullIn_02,//双手回枪
	bothHandsPullOut_02_r,//双手拔枪
	bothHandsPullIn_02_r,//双手回枪
	//***< shotgun playing animations front used to run game >***//
	rifePullgun_02,// take
	rifePullIngun_02,// take in
	rifePullgun_02_r,// take back to front
	rifePullIngun_02_r,// take in back to front

	duelIdle01,
	duelShoot,
	duelFailed,
	duelWin,
	
	duelMove_L,
	duelMove_R,
	
	//some npcs
	look_L,
	look_R,
	shock,//受到其他对象触发的惯性后退
	avoid,//躲避
	
	NPC_Blacksmith_show,
	NPC_Groom_show,
	NPC_Sheriff_show,
	NPC_Shopowner_show,
	
	sittingIdle01,
	sittingIdle02,
	sittingIdle03,
	
	show,
	
	//for horse
	IdleForTransition_horse,
	IdleForTransitionHead_horse,
	
	horseRideIdle01_horse,
	horseRideIdle02_horse,
	horseTakeOff_left_horse,
	horseTakeOn_left_horse,
	horseTakeOff_right_horse,
	horseTakeOn_right_horse,
	//***horse end takeon
	horseTakeOn_back_horse,
	horseBeHit_horse,
	horseSpeedDown_horse,
	horseTurnLeft_horse,
	horseTurnRight_horse,
	
	horseTurnLeft_horse_idle,
	horseTurnRight_horse_idle,
	
	horseTurnLeftHead_horse,
	horseTurnRightHead_horse,
	
	horseRun_horse,
	horseRush_horse,
	horseWalk_horse,
	horseFallOff_horse,
	
	horseGroom_show,
	
	attack,//for bid1
	attackIdle,//for bid1
	
	/// <summary>
	/// idle01 is a separate member from Idle_01 and idle02.
	/// </summary>
	idle01,//for bid1 ["idle"]
	attackCrawl,//爬行攻击 for bid1
	beHitCrawl,//CrawlingHit hit by player ["beHit"]
	crawl,//爬行 //for bid1 ["walk"]
	crawlIdle,//walkCrawl 爬行静立 0 for bid1
	dieCrawl,//DieCrawalingHead //for bid1
	/// <summary>
	/// die is separate from die01, die02 and die03.
	/// </summary>
	die,//队里 for animal
	fly,//鹰飞翔
	//---- enemy npc Start -----/
	behit_bid,//beHit
	
	behit_pro01,//npc pro01 beHit
	behit_pro02,
	
	dance_pro01,
	dance_pro02,
	
	die_bid,
	
	die_pro01,//npc pro01 die
	die_pro02,
	
	idle01_bid,
	
	idle01_pro01,
	idle01_pro02,
	
	idle01_bid_ForTrasition,
	idle01_pro01_ForTrasition,
	idle01_pro02_ForTrasition,
	
	idle02_bid,
	
	idle02_pro01,
	idle02_pro02,
	
	run_bid,
	
	run_pro01,//npc pro01 run
	run_pro02,
	
	talk_bid,
	
	talk_pro01,//npc pro01 talk
	talk_pro02,
	
	walk_bid,
	
	walk_pro01,//npc pro01 walk
	walk_pro02,
	
	shock_bid,
	
	shock_pro01,//npc pro01 shock
	shock_pro02,//npc pro02 shock
	//---- enemy npc End -----/
}
