/*
 * A central table of config folder paths, material folders, sprite and prefab names, shop price
 * and amount rows, and Chinese player-facing text, held in public static fields. Lookup methods
 * turn DropGoodsType, AnimalType and BoxDropType values into entries of these arrays by fixed
 * indices, so reordering an array silently changes what they return. The daily bonus helpers also
 * call GoodsLoader, GunLoader and KnifeLoader to resolve an ID. The class derives from
 * MonoBehaviour but every member shown is static.
 */
using UnityEngine;

public class MyString : MonoBehaviour
{
	//数据文件夹地址：
	static public string GunsDir                    = "Configs/guns";
    static public string KnifesDir                  = "Configs/knifes";
	static public string BulletsDir					= "Configs/bullets";
	static public string BloodsDir					= "Configs/bloods";
	static public string MyPlayerDir				= "Configs/myplayer";
	static public string ClothesDir					= "Configs/clothes";
	static public string GoodsDir					= "Configs/goods";
	static public string DropItemDir				= "Configs/item_drop";
	static public string CollectableDir				= "Configs/collectable";
	static public string DailyBonusDir				= "Configs/daily_bonus";
	static public string LimitedOfferDir			= "Configs/limited_offer";
	static public string VipDailyBonusDir 			= "Configs/vip_daily_bonus";
	
	static public string MissionsMainDir			= "Configs/mission_main";
	static public string MissionBranchsDir			= "Configs/mission_branch";
	static public string DailyMissionsDir			= "Configs/daily_quest";
	
	static public string MissionArriveDesDir		= "Configs/mission_arrive_des";
	static public string MissionArriveSceneDir		= "Configs/mission_arrive_scene";
	static public string MissionSmallGameDir		= "Configs/mission_small_game";
	static public string MissionKillEnemyDir		= "Configs/mission_kill_enemy";
	static public string MissionFindGoodsDir		= "Configs/mission_find_goods";
	static public string MissionKillZombiesDir		= "Configs/mission_kill_zombies";
	static public string MissionFindNpcDir			= "Configs/mission_find_npc";
	static public string MissionBringBackDir		= "Configs/mission_bring_back";

	static public string NonTaskNpcDir				= "Configs/non_task_npc";
	static public string NonTaskAnimalsDir			= "Configs/non_task_animal";
	static public string NonTaskPermanentNpcDir		= "Configs/non_task_permanent_npc";
	static public string NonTaskNonPermanentNpcDir	= "Configs/non_task_non_permanent_npc";

	static public string BoxsDir					= "Configs/boxs";
	static public string BoxDropDir					= "Configs/box_drop";
	
	static public string PoliceDir					= "Configs/police";
	static public string EnemyNpcDir				= "Configs/enemy_npc";
	static public string EnemyOgreBossDir			= "Configs/enemy_ogreboss";
	static public string EnemyOgreDir				= "Configs/enemy_ogre";
	static public string EnemyZombiesDir			= "Configs/enemy_zombies";
	static public string AnimalDir					= "Configs/animal";
	static public string HorseDir					= "Configs/horse";
	
	static public string ShootGamesDir				= "Configs/game_shoot";
	static public string DrawGamesDir				= "Configs/game_draw";
	static public string RideGamesDir				= "Configs/game_ride";
	
	static public string AchievementsDir			= "Configs/achievement";
	
	
	//材质文件夹地址：
	static public string HorseMaterialDir		= "Materials/Horse/";
	static public string WolfMaterialDir		= "Materials/Wolf/";
	static public string FarmerMaterialDir		= "Materials/Farmer/";
	
	//道具模型名称：
	static public string[] CowboyClothesName	= new string[]{"cowboy_head_01","cowboy_head_02","cowboy_head_03","cowboy_head_04","cowboy_head_05","cowboy_head_06","cowboy_head_07","cowboy_head_08",
															   "cowboy_body_01","cowboy_body_02","cowboy_body_03","cowboy_body_04","cowboy_body_05","cowboy_body_06","cowboy_body_07","cowboy_body_08",
															   "cowboy_pants_01","cowboy_pants_02","cowboy_pants_03","cowboy_pants_04","cowboy_pants_05","cowboy_pants_06","cowboy_pants_07","cowboy_pants_08"};
	static public string[] GunName			= new string[]{"gun01","gun02","gun03","gun04","gun05","gun06","gun07","gun08","gun09","gun10","gun11","gun12","gun13","gun14","gun15","gun16"};
	static public string[] KnifeName	= new string[]{"knife_01","knife_02","knife_03","knife_04","knife_05","knife_06","knife_07","knife_08"};
	
	/// <summary>
	/// Six entries, the same count as HorsesUIName.
	/// </summary>
	static public string[] HorseMaterialName	= new string[]{"horse_01","horse_02","horse_03","horse_04","horse_05","horse_06"};
	
	//ui名称：
    static public string[] ShopEquipButtonBack  = new string[] { "BT_Main_selectedwindow", "BT_Main_unselectedwindow" };
    static public string[] ShopEquipClothes     = new string[] { "UI_Shop_darkclothes", "UI_Shop_lightclothes" };
	/// <summary>
	/// Thirty entries: guns at indices 0–21, whose numbering skips 17, 20, 21 and 23, then knives
	/// at 22–29. GetDailyBounsName depends on the knife block starting at index 22.
	/// </summary>
	static public string[] UIShopWeaponName		= new string[]{"Gun_01","Gun_02","Gun_03","Gun_04","Gun_05","Gun_06","Gun_07","Gun_08","Gun_09","Gun_10",
															   "Gun_11","Gun_12","Gun_13","Gun_14","Gun_15","Gun_16","Gun_18","Gun_19","Gun_22","Gun_24",
															   "Gun_25","Gun_26","knige_01","knige_02","knige_03","knige_04","knige_05","knige_06","knige_07","knige_08"};
	/// <summary>
	/// Same contents as UIShopWeaponName but held in a separate array instance, so changing an
	/// element of one does not affect the other.
	/// </summary>
	static public string[] UIPlayingWeaponName			= new string[]{"Gun_01","Gun_02","Gun_03","Gun_04","Gun_05","Gun_06","Gun_07","Gun_08","Gun_09","Gun_10",
															   "Gun_11","Gun_12","Gun_13","Gun_14","Gun_15","Gun_16","Gun_18","Gun_19","Gun_22","Gun_24",
															   "Gun_25","Gun_26","knige_01","knige_02","knige_03","knige_04","knige_05","knige_06","knige_07","knige_08"};
    static public string[] BulletsBloodUIName = new string[] { "UI_Shop_revolverbulletICON", "UI_Shop_bloodvialxiaoICON", "UI_Shop_shotgunbulletICON", "UI_Shop_bloodvialdaICON", "UI_Shop_riflebulletICON" };
    static public string[] BoxsUIName = new string[] { "UI_Shop_ironchests", "UI_Shop_copperchests", "UI_Shop_silverchests", "UI_Shop_goldchests" };
    /// <summary>
    /// Twenty-four entries in three blocks of eight (UP, MIDDLE, DOWN). This mirrors the
    /// head/body/pants blocks of CowboyClothesName.
    /// </summary>
    static public string[] ClothesUIName = new string[] { "UI_Shop_clothesUP1","UI_Shop_clothesUP2","UI_Shop_clothesUP3","UI_Shop_clothesUP4","UI_Shop_clothesUP5","UI_Shop_clothesUP6","UI_Shop_clothesUP7","UI_Shop_clothesUP8",
														 "UI_Shop_clothesMIDDLE1","UI_Shop_clothesMIDDLE2","UI_Shop_clothesMIDDLE3","UI_Shop_clothesMIDDLE4","UI_Shop_clothesMIDDLE5","UI_Shop_clothesMIDDLE6","UI_Shop_clothesMIDDLE7","UI_Shop_clothesMIDDLE8",
														 "UI_Shop_clothesDOWN1","UI_Shop_clothesDOWN2","UI_Shop_clothesDOWN3","UI_Shop_clothesDOWN4","UI_Shop_clothesDOWN5","UI_Shop_clothesDOWN6","UI_Shop_clothesDOWN7","UI_Shop_clothesDOWN8"};
	static public string[] HorsesUIName = new string[] { "UI_Shop_horse1","UI_Shop_horse2","UI_Shop_horse3","UI_Shop_horse4","UI_Shop_horse5","UI_Shop_horse6"};

	//货币名称：
	static public string CommonGemName 	= "UI_Main_diamond";
	static public string CommonGoldName = "UI_Main_goldcoin";
    static public string[] StoreGem = new string[] { "UI_Pay_darkgemstone", "UI_Pay_lightgemstone" };
    static public string[] StoreGold = new string[] { "UI_Pay_darkgold", "UI_Pay_lightgold" };
	//宝石、金币商店物品名称：
	static public string[] StoreGemListName	= new string[]{"UI_Pay_gemstone1","UI_Pay_gemstone2","UI_Pay_gemstone3","UI_Pay_gemstone4","UI_Pay_gemstone5","UI_Pay_gemstone6"};
	static public string[] StoreGoldListName	= new string[]{"UI_Pay_gold1","UI_Pay_gold2","UI_Pay_gold3","UI_Pay_gold4","UI_Pay_gold5","UI_Pay_gold6"};
	/// <summary>
	/// Index 0 is a watch-an-ad label instead of a price. From index 1 the rows read, for example,
	/// "12元" with StoreGemGet[1] = 130.
	/// </summary>
	static public string[] StoreGemCost			= new string[]{"看广告领取", "12元", "24元","48元","96元","168元"};
	static public int[] StoreGemGet			= new int[]{50,130,300,650,1700,3500};
	/// <summary>
	/// Every gold row has a price; for example, index 0 pairs "6元" with StoreGoldGet[0] = 5000.
	/// </summary>
	static public string[] StoreGoldCost		= new string[]{"6元","12元","24元","48元","96元","168元"};
	static public int[] StoreGoldGet			= new int[]{5000,13000,30000,65000,170000,350000};


	//预制体部分名称：
	static public string CollectableBottlePrefab= "Prefabs/DJ_shouJi";
	static public string DropItemPrefab			= "Prefabs/DropGoods0";
	
	
	//地图掉落物品ui：
	static public string[] DropItemUIName	= new string[]{"xuePingXiao","xuePingDa","Bullet_2","Bullet_3","Bullet_1","AniSkin_1_Deer","AniSkin_4_Chee","AniSkin_5_Bear"
		                                                  ,"AniSkin_2_Wolf","AniSkin_3_Fox","GunP_1","GunP_2","GunP_3","GunP_4","Bottle","M_Coins","M_Gem"};
	/// <summary>
	/// Holds the same four names as DropItemUIName indices 10–13, but as a separate array.
	/// </summary>
	static public string[] DropGunTypeName 				= new string[]{"GunP_1","GunP_2","GunP_3","GunP_4"};
	
	//游戏界面部分UI：
	static public string[] PlayingBuyBlood     = new string[]{"ICON_youXiXiaoXue","ICON_youXiDaXue"};
	static public string[] MinBulletsUI		   = new string[]{"ICON_youXiZiDan_1","ICON_youXiZiDan_2","ICON_youXiZiDan_3"};
	
	//特殊任务UI：
	static public string SpecMisFinishedUIname     = "icon_etComplete";
	static public string SpecMisNotFinishedUIname  = "icon_etFailed";
	static public string SpecMisNoHaveUIname       = "icon_etNonu";
	
	
	//游戏死亡界面提示语
	static public string[] PlayerDieDescribe1	= new string[]{
"休息一下，你会慢慢恢复生命.",
"单击“原地复活”，您将立即完全恢复.",
"你口袋里的枪，不仅仅是装饰，你知道我的意思吗",
"穿防护值高的衣服可以更好地保护你。",
"看看商店里那些闪光的枪，选一把合适的去报仇。",
"当你拔枪，就去击败敌人.",
"人不能违背自己的来本性.",
"要想成为一个真正的男人，需要的不仅仅是宽大的肩膀。",
"当人们死亡的时候是最恐惧的时候.",
"你应该去学习如何仿佛不存在一样生活.",
"当一个人口袋里有了钱，他开始欣赏和平.",
"有时候死亡比活着更有用.",
"在生命毫无价值的地方，死亡有时也有价值.",
"一个被抓的人不值得尊重，是吧？",
"有两种人，一种是持枪的，另一种是挖洞的.",
"当你必须开枪的时候，开枪。别说话。",
"很少有问题是靠一点点汗水和努力解决不了的",
"当你遇到困难时，重新开始总是很好的.",
"任何人都不想在背后被偷袭。",
"我们一起开始，我们一起结束."

	};
	
	/// <summary>
	/// The first five entries are empty strings. The rest wrap their text in [i]…[/i] tags that are
	/// kept inside the string itself.
	/// </summary>
	static public string[] PlayerDieDescribe2	= new string[]{
		"",
		"",
		"",
		"",
		"",
		"[i]--我亲爱的克莱门汀[/i]",
		"[i]--谢恩[/i]",
		"[i]--正午[/i]",
		"[i]--西部往事[/i]",
		"[i]--西部往事[/i]",
		"[i]--荒野大镖客[/i]",
		"[i]--荒野大镖客[/i]",
		"[i]--黄昏双镖客[/i]",
		"[i]--黄昏双镖客[/i]",
		"[i]--黄金三镖客[/i]",
		"[i]--黄金三镖客[/i]",
		"[i]--苍白骑士[/i]",
		"[i]--苍白骑士[/i]",
		"[i]--不可饶恕[/i]",
		"[i]--日落黄沙[/i]"
		                                                   
	};
	
	//成就icon
	static public string[] AchievementIcon	= new string[]{"Icon_A01","Icon_A02","Icon_A03","Icon_A04","Icon_A05","Icon_A06","Icon_A07","Icon_A08","Icon_A09","Icon_A10","Icon_A11",
	                                                       "Icon_A12","Icon_A13","Icon_A14","Icon_A15","Icon_A16","Icon_A17","Icon_A18","Icon_A19","Icon_A20","Icon_A21",
	                                                       "Icon_A22","Icon_A23","Icon_A24","Icon_A25","Icon_A26","Icon_A27","Icon_A28"};
	
	static public string[] ClothesSuitIcon	= new string[]{"ClothIcon_1","ClothIcon_2","ClothIcon_3","ClothIcon_4","ClothIcon_5","ClothIcon_6","ClothIcon_7"};
	
	//掉落物品的名称
	static public string GetDropItemUIName(DropGoodsType goodType)
	{
		switch(goodType)
		{
		case DropGoodsType.BloodVial:					return DropItemUIName[0];
		case DropGoodsType.BigBloodVial:				return DropItemUIName[1];
		case DropGoodsType.PistolAmmo:					return DropItemUIName[2];
		case DropGoodsType.ShotgunAmmo:					return DropItemUIName[3];
		case DropGoodsType.RifleAmmo:					return DropItemUIName[4];
		case DropGoodsType.DeerSkin:					return DropItemUIName[5];
		case DropGoodsType.CheetahSkin:					return DropItemUIName[6];
		case DropGoodsType.BearSkin:					return DropItemUIName[7];
		case DropGoodsType.WolfSkin:					return DropItemUIName[8];
		case DropGoodsType.FoxSkin:						return DropItemUIName[9];
		case DropGoodsType.GunPart1:					return DropItemUIName[10];
		case DropGoodsType.GunPart2:					return DropItemUIName[11];
		case DropGoodsType.GunPart3:					return DropItemUIName[12];
		case DropGoodsType.GunPart4:					return DropItemUIName[13];
		case DropGoodsType.WHISKY:						return DropItemUIName[14];
		case DropGoodsType.Gold:						return DropItemUIName[15];
		case DropGoodsType.Diamond:						return DropItemUIName[16];
		
		}
		return string.Empty;
	}
	
	
	//人物名称：
	static private string[] UICharacterName	= new string[]{"弗兰克","克里斯","夏娃","罗斯","布朗迪","史密斯","赫克托","昆汀", "查克", "诺里斯","威廉",};
	
	//人物描述：
	static private string[] UICharacterDescribe	= new string[]{"镇上的治安官，一个勇敢正直的人.",
																 "镇上唯一一家酒吧的老板，一个有经验的人，有着不光彩的历史.",
	                                                             "B酒吧里美丽的年轻舞女，看上去总是天真无邪，但没人知道她在想什么.",
	                                                             "这里的马夫，似乎总是很快乐。在这个残酷的世界里，也许那是一份礼物.",
		                                                         "曾经是职业枪手，现在是退休的赏金猎人.",
		                                                         "城里能干的铁匠，一开始就在这里，那时这里几乎只是一片沙漠.",
		                                                         "一个不起眼的人，自称\"游骑兵\".",
	                                                             "他周游世界做生意，聪明机智.",
		                                                         "新来的外国牛仔。作为一个牛仔，他看起来完全是个新手.",
		                                                         "查克的弟弟，力量不足，连枪都不会开.",
		                                                         "一个外来着，试图找到这个世界的秘密."};
	
	//人物语录：
	static private string[] UICharacterWords	= new string[]{"当你有麻烦的时候我会照顾你的.",
		                                                     "前面是酒，后面是扑克.",
		                                                     "哦，你好，欢迎来到...这里...",
		                                                     "我不知道，可能是因为我记性不好y.",
		                                                     "当你必须开枪的时候，开枪，不要说话.",
		                                                     "我是史密斯，我是史密斯，我是史密斯.",
		                                                     "你说\"说话\"是什么意思，你是谁？滚出去!",
			                                                 "有一次我看了电影，一些愚蠢的人跑，骑，射击。我退休后要看一整天。",
		                                                     "他是我弟弟，我必须保护他，不管需要什么.",
		                                                     "报价?什么报价?",
		                                                     "整个世界都是一个故事。除了最后一页外，我每一页都读过。我要找出结局。我想知道这一切意味着什么."};
	
	//人物名称：
	static public string GetUICharacterName(AnimalType type)
	{
		switch(type)
		{
		case AnimalType.Cowboy7:						return UICharacterName[4];
		case AnimalType.Groom:							return UICharacterName[3];
		case AnimalType.Pro02:							return UICharacterName[2];
		case AnimalType.Shopowner:						return UICharacterName[1];
		case AnimalType.Sheriff:						return UICharacterName[0];
		case AnimalType.Cowboy2:						return UICharacterName[9];
		case AnimalType.Cowboy3:						return UICharacterName[10];
		case AnimalType.Cowboy5:						return UICharacterName[8];
		case AnimalType.Blacksmith:						return UICharacterName[5];
		case AnimalType.Villager01:						return UICharacterName[7];
		case AnimalType.Liar:							return UICharacterName[6];
		}
		return string.Empty;
	}
	
	//人物描述：
	static public string GetUICharacterDescribe(AnimalType type)
	{
		switch(type)
		{
		case AnimalType.Cowboy7:						return UICharacterDescribe[4];
		case AnimalType.Groom:							return UICharacterDescribe[3];
		case AnimalType.Pro02:							return UICharacterDescribe[2];
		case AnimalType.Shopowner:						return UICharacterDescribe[1];
		case AnimalType.Sheriff:						return UICharacterDescribe[0];
		case AnimalType.Cowboy2:						return UICharacterDescribe[9];
		case AnimalType.Cowboy3:						return UICharacterDescribe[10];
		case AnimalType.Cowboy5:						return UICharacterDescribe[8];
		case AnimalType.Blacksmith:						return UICharacterDescribe[5];
		case AnimalType.Villager01:						return UICharacterDescribe[7];
		case AnimalType.Liar:							return UICharacterDescribe[6];
		}
		return string.Empty;
	}
	
	//人物语录：
	static public string GetUICharacterWords(AnimalType type)
	{
		switch(type)
		{
		case AnimalType.Cowboy7:						return UICharacterWords[4];
		case AnimalType.Groom:							return UICharacterWords[3];
		case AnimalType.Pro02:							return UICharacterWords[2];
		case AnimalType.Shopowner:						return UICharacterWords[1];
		case AnimalType.Sheriff:						return UICharacterWords[0];
		case AnimalType.Cowboy2:						return UICharacterWords[9];
		case AnimalType.Cowboy3:						return UICharacterWords[10];
		case AnimalType.Cowboy5:						return UICharacterWords[8];
		case AnimalType.Blacksmith:						return UICharacterWords[5];
		case AnimalType.Villager01:						return UICharacterWords[7];
		case AnimalType.Liar:							return UICharacterWords[6];
		}
		return string.Empty;
	}
	
	//每日礼物icon
	static public string GetDailyBounsName(BoxDropType dropType, int ID)
	{
		switch(dropType)
		{
		case BoxDropType.Guns:							return "Icon_Day7";
		case BoxDropType.Knifes:						return UIShopWeaponName[22 + ID];
		case BoxDropType.Goods:
		{
			DropGoodsType dropGoodType = GoodsLoader.GetGoodsOriData(ID).dropGoodsType;
			switch(dropGoodType)
			{
			// Gold and diamond goods show the store pack icons rather than the drop icons. Every
			// other goods type falls back to GetDropItemUIName, which returns string.Empty for a
			// type it does not list.
			case DropGoodsType.Gold:				return "UI_Pay_gold2";
			case DropGoodsType.Diamond:				return "UI_Pay_gemstone2";
			default:								return GetDropItemUIName(dropGoodType);
			}
		}
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Builds the label shown with a daily bonus entry. For guns and knives it returns the loaded
	/// item's name and ignores num. For goods it formats num, and any other BoxDropType returns
	/// string.Empty.
	/// </summary>
	static public string GetDailyBounsNum(BoxDropType dropType, int ID, int num)
	{
		switch(dropType)
		{
		case BoxDropType.Guns:							return GunLoader.GetGunOriData(ID).name;
		case BoxDropType.Knifes:						return KnifeLoader.GetKnifeOriData(ID).name;
		case BoxDropType.Goods:
		{
			DropGoodsType dropGoodType = GoodsLoader.GetGoodsOriData(ID).dropGoodsType;
			switch(dropGoodType)
			{
			// Gold and diamonds show the bare amount, so num 500 gives "500". Other goods get an
			// "x" prefix, so num 3 gives "x3".
			case DropGoodsType.Gold:				return num.ToString();
			case DropGoodsType.Diamond:				return num.ToString();
			default:								return "x" + num.ToString(); 
			}
		}
		}
		return string.Empty;
	}
	
	//网络连接提示
    static public string NeedNetwork		    = "需要网络连接!";
    static public string NotSupport				= "抱歉，您的设备上商店不可用。";
	static public string PackageIsFull			= "对不起，你的包裹满了!";
	static public string LTOtrade				= "特价商品：你已经拥有的商品已经换成了黄金或钻石.";
}
