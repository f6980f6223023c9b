using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class MissionCtrl : MonoInstance<MissionCtrl>
{
	public void MissionFailedClear()
	{
		RecoverNonNpcAndPolice();
		MissionBaseOriData curMissionBaseOriData = null;
		MissionType curMissionType = GetCurMissionType(ref curMissionBaseOriData);
		switch (curMissionType)
		{
		case MissionType.KillEnemy:
				UI_Manage.GetInstance().uiPlayingUICreator.DisableMissitonTimeRegulator();

				List<PlayerBase> missionEnemyPlayerBases =
					GameCtrl.GetInstance().m_MissionEntity.m_dMissiondata.enemyList;
				for (int i = 0; i < missionEnemyPlayerBases.Count; i++)
				{
					ClearEnemy(missionEnemyPlayerBases[i].m_dPlayer);
                    if (missionEnemyPlayerBases[i].m_dPlayer.m_player.m_dMyHorseOrPlayer != null)
                    {
                        ClearEnemy(missionEnemyPlayerBases[i].m_dPlayer.m_player.m_dMyHorseOrPlayer);
                    }
				}
				GameCtrl.GetInstance().m_MissionEntity.m_dMissiondata.enemyList.Clear();
				
				for (int i = 0; i < dropItems.Count; i++)
				{
			        if ( dropItems[i] != null )
			        {
					    Object.Destroy(dropItems[i]);
				    }
				}
                UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.DropItem, null, true);
				dropItems.Clear();
				GameCtrl.GetInstance().m_MissionEntity.m_dMissiondata.m_dDropThingsList.Clear();
				StopCoroutine("WaitToParseNextMission");
				
				break;
				
		case MissionType.ArriveDes:
				UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, null, true);
				MiniMapCtrl.Instance.ClearPath();
				
				GunParticalEffectsCtrl.GetInstance().DeleteEffect(Effects.DestinationEffect);
				// 小游戏中显示的特效enable掉
				if (MiniGameCtrl.GetInstance() != null)
				{
					MiniGameCtrl.GetInstance().EnableEffect(Effects.HorseRideEffect);
				}
				break;
				
		case MissionType.ArriveScene:
				UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, null, true);
				MiniMapCtrl.Instance.ClearPath();
			
				break;
				
		case MissionType.KillAllPeople:
			
				for (int i = 0; i < nonTaskPerNpcPlayers.Count; i++)
				{
					UI_Manage.GetInstance().uiPlayingUIBloods.DestroyBloodPrefab(nonTaskPerNpcPlayers[i].Neck);
					UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.EnemyPos, nonTaskPerNpcPlayers[i].Root);
                    if (nonTaskPerNpcPlayers[i].headBoxCollider != null)
                    {
                        Object.Destroy(nonTaskPerNpcPlayers[i].headBoxCollider);
                        nonTaskPerNpcPlayers[i].headBoxCollider = null;
                    }
                    if (nonTaskPerNpcPlayers[i].bodyBoxCollider != null)
                    {
                        Object.Destroy(nonTaskPerNpcPlayers[i].bodyBoxCollider);
                        nonTaskPerNpcPlayers[i].bodyBoxCollider = null;
                    }
                    Transform[] transforms = nonTaskPerNpcPlayers[i].transform.GetComponentsInChildren<Transform>();
                    for (int j = 0, length = transforms.Length; j < length; j++)
                    {
                        transforms[j].gameObject.layer = GameCtrl.DefaultLayer;
                    }
				}
					
				for (int i = 0; i < nonTaskNonPerNpcPlayers.Count; i++)
				{
					UI_Manage.GetInstance().uiPlayingUIBloods.DestroyBloodPrefab(nonTaskNonPerNpcPlayers[i].Neck);
					UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.EnemyPos, nonTaskNonPerNpcPlayers[i].Root);
				}
				
				break;

		case MissionType.SmallGame:
				m_dMissionData.ClearSmallGame();

				// 小游戏中显示的特效enable掉
				if (MiniGameCtrl.GetInstance() != null)
				{
					MiniGameCtrl.GetInstance().EnableEffect(Effects.HorseRideEffect);
				}
			
				break;
				
		case MissionType.FindHorse:
                // 找到马，需要特殊处理
                if (GameCtrl.GetInstance().m_MissionEntity.GetTargetPlayer() == gameCtrl.m_pCtrlPlayer.myHorse)
                {
                    
                    MyPlayerRealtimeData myPlayerDynData =
							MyPlayerLoader.GetMyPlayerRealtimeData();
						HorseOriData curHorseOriData = HorseLoader.GetHorseOriDataID(myPlayerDynData.horse_ID);
						
						gameCtrl.m_pCharacterGenerate.ChangeHorseMaterial(GameCtrl.GetInstance().myHorse.Root.gameObject,
							CharacterGenerate.GetHorseConfig(curHorseOriData.src_index), null); 
						
						// 修改马属性
						gameCtrl.SetHorseParam(myPlayerDynData.horse_ID);    

						UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, null, true);
						MiniMapCtrl.Instance.ClearPath();
						
						MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_pCtrlPlayer.ID(),
							FSMMessageType.Mission_Giveuped);
		
						MissionFindGoodsOriData myMissionFindGoodsOriData =
							MissionFindGoodsLoader.GetMissionFindGoodsOriData(curMissionBaseOriData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
							
						if (myMissionFindGoodsOriData.gameScene == GameSceneCtrl.GetCurrentScene())
						{
							MyCtrlPlayer curCtrlPlayer = GameCtrl.GetInstance().m_pCtrlPlayer;
							curCtrlPlayer.SetPlayerOffHorse();
							GameCtrl.GetInstance().SetIsOnHorse(false);
							
							curCtrlPlayer.ctrlPlayer.MountGunToFoot();
                            
                            curCtrlPlayer.ctrlPlayer.animationCtrl.StopAnimationLayer1();
							curCtrlPlayer.ctrlPlayer.animationCtrl.PlayAnimation(1f, 0f, AnimationType.Idle_01,true);
						
							curCtrlPlayer.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl);
							
							curCtrlPlayer.myHorse.animationCtrl.StopAnimationLayer1();
                            GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithoutHorse, 1);
				        }                    
                }
                else
                {
                    ClearEnemy(GameCtrl.GetInstance().m_MissionEntity.GetTargetPlayer());
                }
				break;
				
		case MissionType.RideHorseBack:
			
						MyPlayerRealtimeData myPlayerDynData2 =
							MyPlayerLoader.GetMyPlayerRealtimeData();
						HorseOriData curHorseOriData2 = HorseLoader.GetHorseOriDataID(myPlayerDynData2.horse_ID);
						gameCtrl.m_pCharacterGenerate.ChangeHorseMaterial(GameCtrl.GetInstance().myHorse.Root.gameObject,
							CharacterGenerate.GetHorseConfig(curHorseOriData2.src_index), null); 
						
						// 修改马属性
						gameCtrl.SetHorseParam(myPlayerDynData2.horse_ID);    

						UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, null, true);
						MiniMapCtrl.Instance.ClearPath();
						
						MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_pCtrlPlayer.ID(),
							FSMMessageType.Mission_Giveuped);
							
				break;
				
		case MissionType.FindNpc:
		case MissionType.BringNpcBack:
				StopCoroutine("WaitToParseNextMission");
			
				UI_Manage.GetInstance().uiPlayingUICreator.DisableMissitonTimeRegulator();
								
				List<PlayerBase> missionEnemyPlayerBases2 =
					GameCtrl.GetInstance().m_MissionEntity.m_dMissiondata.enemyList;
				for (int i = 0; i < missionEnemyPlayerBases2.Count; i++)
				{
					ClearEnemy(missionEnemyPlayerBases2[i].m_dPlayer);
                    if (missionEnemyPlayerBases2[i].m_dPlayer.m_player.m_dMyHorseOrPlayer != null)
                    {
                        ClearEnemy(missionEnemyPlayerBases2[i].m_dPlayer.m_player.m_dMyHorseOrPlayer);
                    }
				}
				GameCtrl.GetInstance().m_MissionEntity.m_dMissiondata.enemyList.Clear();
				
				for (int i = 0; i < dropItems.Count; i++)
				{
			        if ( dropItems[i] != null )
			        {
				        Object.Destroy(dropItems[i]);
			        }
				}
				dropItems.Clear();

				
				MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_Giveuped);

				ClearEnemy(GameCtrl.GetInstance().m_MissionEntity.GetTargetPlayer());
				GameCtrl.GetInstance().m_MissionEntity.SetTargetPlayer(null);
			

				UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, null, true);
				MiniMapCtrl.Instance.ClearPath();
			
				break;
				
		case MissionType.FindGoods:
				StopCoroutine("WaitToParseNextMission");
			
				UI_Manage.GetInstance().uiPlayingUICreator.DisableMissitonTimeRegulator();
			
				List<PlayerBase> missionEnemyPlayerBases3 =
					GameCtrl.GetInstance().m_MissionEntity.m_dMissiondata.enemyList;
				for (int i = 0; i < missionEnemyPlayerBases3.Count; i++)
				{
					ClearEnemy(missionEnemyPlayerBases3[i].m_dPlayer);
				}
				GameCtrl.GetInstance().m_MissionEntity.m_dMissiondata.enemyList.Clear();
				
				MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_Giveuped);
				GameObject targetGameObject = GameCtrl.GetInstance().m_MissionEntity.GetTargetGameObject();
			    if ( targetGameObject != null )
			    {
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, targetGameObject.transform, true);
				    Destroy(targetGameObject);
				    GameCtrl.GetInstance().m_MissionEntity.SetTargetGameObject(null);
			    }

				MiniMapCtrl.Instance.ClearPath();
				break;
				
		case MissionType.BringBootyBack:
				UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, null, true);
				MiniMapCtrl.Instance.ClearPath();
				break;
				
				
		}
		
		if (GameDataSave.ReceivedCurMissionMain)
		{
			List<int> curStageMainIDs = MissionMainLoader.GetMissionKindIDs();
			for (int i = 0; i < curStageMainIDs.Count; i++)
			{
				if (MissionMainLoader.GetMissionMainRealData(curStageMainIDs[i]).hasFinished)
				{
					GameDataSave.MissionMainID = i + 1;
				}
			}
		}
		
		StopCoroutine("FinishMission");

		GameDataSave.MissionMainID = Mathf.Min(GameDataSave.MissionMainID,
			MissionMainLoader.GetMissionKindIDs().Count - 1);

		GameDataSave.ReceivedCurMissionMain = false;
		GameDataSave.ReceivedCurMissionBranch = false;
			
		MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_Idle);

        UI_Manage.GetInstance().uiPlayingUICreator.UpdateMissionDescribeState();
		
		CheckMissionMainNav();
	}
	
////////////////////////	
	public void RetryMission()
	{
		bool isMissionMain = GameDataSave.ReceivedCurMissionMain;
		bool isMissionBranch = GameDataSave.ReceivedCurMissionBranch;
		// 重试包含到当前任务最开始，但是开字段条件不变
		int curMissionMainID = GameDataSave.MissionMainID;
		int curMissionBranchID = GameDataSave.MissionBranchID;

		// 统计mission retry
		if (isMissionMain)
		{
			AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.main_quest_retry, curMissionMainID);
		}
		else
		{
			AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.side_quest_retry, curMissionBranchID);
		}
		
		MissionBaseOriData curMissionBaseOriData = null;
		MissionType curMissionType = GetCurMissionType(ref curMissionBaseOriData);
		
		
		if (curMissionBaseOriData != null)
		{
			// 判断出现问题的任务，重置死CheckPoint
			if (GameDataSave.MissionTypeCurrentIndex >= curMissionBaseOriData.missionTypes.Count)
			{
				GameDataSave.MissionTypeCurrentIndex = curMissionBaseOriData.missionTypes.Count - 1;
			}
		}
		
		// curMissionType 可能要重置
		curMissionType =
			GetCurMissionType(ref curMissionBaseOriData);
		
		int newMissionIndex = GameDataSave.MissionTypeCurrentIndex;
		switch (curMissionType)
		{
			case MissionType.KillEnemy:
				for (int i = GameDataSave.MissionTypeCurrentIndex; i >= 0; i--)
				{
					if (curMissionBaseOriData.missionTypes[i] == MissionType.KillEnemy)
					{
						if (i == 0)
						{
							newMissionIndex = 0; 
						}
					}
					else
					{
						newMissionIndex = i;
						break;
					}
				}
				m_dMissionSpecialData.KnifeKillEnmiesNum = 0;
				break;

			case MissionType.ArriveDes:
				break;

			case MissionType.ArriveScene:
				break;

			case MissionType.KillAllPeople:
				break;
				
			case MissionType.SmallGame:
				newMissionIndex = 0; 
				break;
				
			case MissionType.FindHorse:
				newMissionIndex = 0; 
				break;
				
			case MissionType.RideHorseBack:
				newMissionIndex = 0; 
				break;
				
			case MissionType.FindNpc:
				break;

			case MissionType.FindGoods:
				break;
				
			case MissionType.BringBootyBack:
				break;

			case MissionType.BringNpcBack:// 由于任务本身是累加条件，因此失败后重试要减2，而不是原本的1
				newMissionIndex = Mathf.Max(0, GameDataSave.MissionTypeCurrentIndex - 2);
				break;
		}
		
		MissionFailedClear() ;
		
		// 恢复任务ID
		GameDataSave.ReceivedCurMissionMain = isMissionMain;
		GameDataSave.ReceivedCurMissionBranch = isMissionBranch;
		GameDataSave.MissionTypeCurrentIndex = newMissionIndex;
		GameDataSave.MissionMainID = curMissionMainID;
		GameDataSave.MissionBranchID = curMissionBranchID;
		
		// 恢复Player属性
		RecoverPlayerState();
		
		ParseMission(false);
	}
	
	public void ReplayMission(MissionUnlockType missionType, int ID)
	{
		GameDataSave.ShouldReplayMission = true;
		GameDataSave.IsReplayMissionMain = missionType == MissionUnlockType.Main;
		GameDataSave.ReplayMissionID = ID;
		
		// 失败后的场景切换，重开任务是第一个任务的开始场景，因此切换条件和直接开始任务时的判定一样
		MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().gameCtrlEntity.ID(),
			FSMMessageType.GameReady2ReplayMission);

		CheckMissionMainNav();

		if (GameDataSave.IsReplayMissionMain)
		{
			AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.main_quest_replay, GameDataSave.ReplayMissionID);
		}
		else
		{
			AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.side_quest_replay, GameDataSave.ReplayMissionID);
		}
	}
	
/////////////////////////
	
	public void ClearEnemy(Player player)
	{
		if (player == null)
		{
			return;
		}
		UI_Manage.GetInstance().uiPlayingUIBloods.DestroyBloodPrefab(player.Neck);
        UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.EnemyPos, player.Root);

		GameCtrl.GetInstance().m_pEnermyGC.EnemyGC(player);
	}
	
	// 当前场景是任务场景
	public static bool IsInMission()
	{
		return GameDataSave.ReceivedCurMissionBranch || GameDataSave.ReceivedCurMissionMain;
	}
	
	public bool IsInMissionKillAllPeople()
	{
		MissionBaseOriData curMissionBaseOriData = null;
		MissionType curMissionType = GetCurMissionType(ref curMissionBaseOriData);
		if (curMissionType == MissionType.KillAllPeople && GameSceneCtrl.GetCurrentScene() == GameScenes.NoviceVillage)
		{
			return true;
		}
		return false;
	}
	
	public static void SavePlayerState()
	{
		GameDataSave.MissionSaveBlood = MyPlayerLoader.GetMyPlayerRealtimeData().current_blood;
		GameDataSave.MissionSavePistolBullet = GameDataSave.PistolBullet;
		GameDataSave.MissionSaveRilfeBullet = GameDataSave.RilfeBullet;
		GameDataSave.MissionSaveShotgunBullet = GameDataSave.ShotgunBullet;
	}
	
	public static void RecoverPlayerState()
	{
		int tempBlood = Mathf.Max(MyPlayerLoader.GetMyPlayerRealtimeData().current_blood
			, GameDataSave.MissionSaveBlood);
		
		MyPlayerLoader.GetMyPlayerRealtimeData().current_blood = Mathf.Max(1, tempBlood);
        UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateBlood();
		UI_Manage.GetInstance().uiPlayingUICreator.CheckBloodHints();
		
		GameDataSave.PistolBullet = Mathf.Max(GameDataSave.PistolBullet, GameDataSave.MissionSavePistolBullet);
		GameDataSave.RilfeBullet = Mathf.Max(GameDataSave.RilfeBullet, GameDataSave.MissionSaveRilfeBullet);
		GameDataSave.ShotgunBullet = Mathf.Max(GameDataSave.ShotgunBullet, GameDataSave.MissionSaveShotgunBullet);
        UI_Manage.GetInstance().uiPlayingUICreator.CheckShootAndReloadButton();
        GameCtrl.GetInstance().myPlayer.UpdateBullets();
	}
	
	
	public void InitNoTaskingAnimal()
	{
		int animalMaxNum = GameSystemSetting.GetAnimalMaxNum();
		bool isInMission = IsInMission();
		List<int> noTaskAnimals =
			NonTaskAnimalLoader.GetNonTaskAnimalKindIDs();
		for (int i = 0; i < noTaskAnimals.Count; i++)
		{
			NonTaskAnimalOriData animalOriData =
				NonTaskAnimalLoader.GetNonTaskAnimalOriData(noTaskAnimals[i]);

			// 看是否时任务场景下可用的
			if (animalOriData.appearWhenTasking == false && isInMission)
			{
				continue;
			}
			if (animalOriData.appearScene != GameSceneCtrl.GetCurrentScene())
			{
				continue;
			}
			if (MathfVec.IsTimeValid(animalOriData.earliest_time_hour
					, animalOriData.latest_time_hour) == false)
			{
				continue;
			}
			
			int appearNum = Random.Range(animalOriData.min_num, animalOriData.max_num + 1);
			appearNum = Mathf.Min(appearNum, animalMaxNum);
			// 填入每个敌人所使用的ModelType，然后开始载入模型
			List<ModelBonesType> animalModelINTypeTemps = new List<ModelBonesType>();
			List<int> animalIDTemps = new List<int>();
			for (int j = 0; j < appearNum; ++j)
			{
				animalModelINTypeTemps.Add(ModelTypeConvert.ConvertAnimal2ModelBoneType(
					AnimalLoader.GetAnimalOriData(animalOriData.animal_IDs[j]).animalType));
					
				animalIDTemps.Add(animalOriData.animal_IDs[j]);
			}
			
			StartCoroutine(GenerateAnimal(animalModelINTypeTemps, animalIDTemps, animalOriData.appearPosType, false));
		}
	}
	
	public void InitNoTaskingNpc()
	{
		if (GameSystemSetting.ShouldShowPermanentNPC() == false)
		{
			return;
		}
		bool isInMission = IsInMission();
		List<int> noTaskPermanentNpcIDs =
			NonTaskPermanentNpcLoader.GetNonTaskPermanentNpcKindIDs();
		for (int i = 0; i < noTaskPermanentNpcIDs.Count; i++)
		{
			NonTaskPermanentNpcOriData permanentNpcOriData =
				NonTaskPermanentNpcLoader.GetNonTaskPermanentNpcOriData(noTaskPermanentNpcIDs[i]);

			// 看是否时任务场景下可用的
			if (permanentNpcOriData.appearWhenTasking == false && isInMission)
			{
				continue;
			}
			if (permanentNpcOriData.appearScene != GameSceneCtrl.GetCurrentScene())
			{
				continue;
			}
			if (AllMissionPoss.Contains(permanentNpcOriData.appearPosType) == true)
			{
				continue;
			}
			
			// 沙丘戏院的另一个出现地方客栈躺尸要跳过
			if (permanentNpcOriData.appearPosType == ScenePosType.NV_StableGroom &&
				AllMissionPoss.Contains(ScenePosType.NV_StableMission) == true)
			{
				continue;
			}

			AllMissionPoss.Add(permanentNpcOriData.appearPosType);
			StartCoroutine(GenerateModel(permanentNpcOriData.animalType, permanentNpcOriData.animal_ID, permanentNpcOriData.appearPosType, false,
				permanentNpcOriData.animal_ID, MissionNpcType.PermanentNPC));
		}
	}
	
	// 必出现的NPCenemy出现方式，可出现的NPC根据min,max随机出现（但要控制最大数目），
	// 哪些NPC出现是随机的，也要控制NPCenemy各自的出现概率
	// 必出和可出不能重复
	public void InitNoPermanentNpc()
	{
		int noPermanentNpcMaxNum = GameSystemSetting.NoPermanentNpcMaxNumber();

		// 填入每个Npc使用的ModelType，然后开始载入模型
		bool isInMission = IsInMission();
		List<int> noPermanentNpcIDs =
			NonTaskNonPermanentNpcLoader.GetNPCenemyKindIDs();
		for (int i = 0; i < noPermanentNpcIDs.Count; i++)
		{
			NonTaskNonPermanentNpcOriData nonPermanentNpcOriData =
				NonTaskNonPermanentNpcLoader.GetNPCenemyOriData(noPermanentNpcIDs[i]);

			// 看是否时任务场景下可用的
			if (nonPermanentNpcOriData.appearWhenTasking == false && isInMission)
			{
				continue;
			}
			if (nonPermanentNpcOriData.appearScene != GameSceneCtrl.GetCurrentScene())
			{
				continue;
			}

			// 填入每个敌人所使用的ModelType，然后开始载入模型
			List<ModelBonesType> NoPermanentNpcModelBoneTypeTemps = new List<ModelBonesType>();
			List<int> NoPermanentNpcIDTemps = new List<int>();

			// 加入必选项
			if (nonPermanentNpcOriData.npc_must_IDs.Count > 0 && nonPermanentNpcOriData.npc_must_IDs[0] >= 0)
			{
				NoPermanentNpcIDTemps.AddRange(nonPermanentNpcOriData.npc_must_IDs);
			}

			// 根据min,max处理候选项
        	int appearNum = Random.Range(nonPermanentNpcOriData.min_num, nonPermanentNpcOriData.max_num + 1);
			appearNum = Mathf.Min(appearNum, noPermanentNpcMaxNum);
            
			List<int> NoPermanentNpcShouldAppear = new List<int>(nonPermanentNpcOriData.npc_optional_IDs);
			
			while (NoPermanentNpcShouldAppear.Count > 0 && NoPermanentNpcShouldAppear.Count < appearNum)
			{
				NoPermanentNpcIDTemps.AddRange(NoPermanentNpcShouldAppear);
				appearNum -= NoPermanentNpcShouldAppear.Count;
			}
			while (appearNum > 0)
			{
				if (NoPermanentNpcShouldAppear.Count > 0)
				{
					int randomIndex =
						Random.Range(0, NoPermanentNpcShouldAppear.Count);
					NoPermanentNpcIDTemps.Add(NoPermanentNpcShouldAppear[randomIndex]);
					NoPermanentNpcShouldAppear.RemoveAt(randomIndex);
				}
				appearNum--;
			}
			
			// 增加没有外观上区别的NPC
			for (int j = 0; j < NoPermanentNpcIDTemps.Count; j++)
			{
				NoPermanentNpcModelBoneTypeTemps.Add(ModelTypeConvert.ConvertAnimal2ModelBoneType(
					NonTaskNpcLoader.GetNPCenemyOriData(NoPermanentNpcIDTemps[j]).animalType));
			}

			StartCoroutine(GenerateNonPermanentNPC(NoPermanentNpcModelBoneTypeTemps, NoPermanentNpcIDTemps));
		}
	}
	
	// 获取非任务临时NPC
	public Player GetNonTaskPerNpc(ModelBonesType modelType)
	{
		for (int i = 0; i < nonTaskPerNpcPlayers.Count; i++)
		{
			if (nonTaskPerNpcPlayers[i].m_player.m_dPlayerBaseData.m_dProperty.modelType == modelType)
			{
				return nonTaskPerNpcPlayers[i];
			}
		}
		return null;
	}
	
	// 玩家对NPC造成威胁
	public void PlayerAttackedNpc(Vector3 playerPos)
	{
		for (int i = 0; i < nonTaskNonPerNpcPlayers.Count; i++)
		{
			MessageDispatcher.Instance.DispatchMsg(-1,
						nonTaskNonPerNpcPlayers[i].m_player.ID(),
						FSMMessageType.PlayerAttackNpc, playerPos);	
		}
	}
	
	public void KilledAI(Player player)
	{
		if (nonTaskNonPerNpcPlayers.Contains(player))
		{
			nonTaskNonPerNpcPlayers.Remove(player);
			GeneratePolice();
			if (IsInMissionKillAllPeople())
			{
				MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(),
					FSMMessageType.Mission_KilledOneEnemy);
			}
		}
		else if (nonTaskPerNpcPlayers.Contains(player))
		{
			nonTaskPerNpcPlayers.Remove(player);
			if (IsInMissionKillAllPeople())
			{
				MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(),
					FSMMessageType.Mission_KilledOneEnemy);
			}
		}
		else if (noneMissionAnimalPlayers.Contains(player))
		{
			noneMissionAnimalPlayers.Remove(player);
		}
		
		if (policePlayers.Contains(player))
		{
			policePlayers.Remove(player);
		}
	}
	
	public void GeneratePolice()
	{
		if (IsInMissionKillAllPeople())
		{
			return;
		}
		if (IsInMission())
		{
			return;
		}
		if (policePlayers.Count >= MAX_POLICE_NUM)
		{
			return;
		}
	
		EnemyPosCtrl.GetInstance().ClearHasEnemy();

		int ret = Mathf.Min(Random.Range(1, 3), MAX_POLICE_NUM - policePlayers.Count);

		List<int> policeIDTemps = new List<int>();
		List<int> policeIDs = PoliceLoader.GetNPCenemyKindIDs();
		for (int i = 0; i < ret; ++i)
		{
			// 根据半死次数随机出不同等级的警察，最初出初级1~3的警察，然后2~5，然后4~7，然后6~9
			switch (CurPoliceLevel)
			{
			case 0:
				policeIDTemps.Add(policeIDs[Random.Range(0, 3)]);
				break;
			case 1:
				policeIDTemps.Add(policeIDs[Random.Range(2, 5)]);
				break;
			case 2:
				policeIDTemps.Add(policeIDs[Random.Range(4, 7)]);
				break;
			default:
				policeIDTemps.Add(policeIDs[Random.Range(6, 9)]);
				break;
			}
		}
		CurPoliceLevel++;
		
		StartCoroutine(CommonComponentAdd(policeIDTemps, null));
	}

	// 收集品生成
	public void InitCollectableBox()
	{
		MissionBaseOriData curMissionBaseOriData = null;
		MissionType curMissionType = GetInstance().GetCurMissionType(ref curMissionBaseOriData);

		switch (curMissionType)
		{
			case MissionType.FindGoods:
				return;
		}

		int maxShowCollectableBox =
			GameSystemSetting.GetMaxShowCollectableBox();
		
		GameObject collectableParentObject = new GameObject();
		collectableParentObject.name = "CollectableBox";
		collectableParentObject.transform.parent = transform;
		collectableParentObject.transform.localPosition = Vector3.zero;
		collectableParentObject.transform.localRotation = Quaternion.identity;			

		List<int> boxKindIDs =
			CollectableLoader.GetCollectableKindIDs();
		GameScenes curGameScene = GameSceneCtrl.GetCurrentScene();
		
		Object boxPrefab = null;
		
		if (maxShowCollectableBox > 0)
		{	
			boxPrefab = Resources.Load(MyString.CollectableBottlePrefab);
		}
		
		for (int i = 0, iActiveCount = 0; i < boxKindIDs.Count && iActiveCount < maxShowCollectableBox; i++)
		{
			CollectableRealtimeData boxRealTimeData =
				CollectableLoader.GetCollectableRealtimeData(boxKindIDs[i]);

			// 判断：1收集物已销毁；2收集品不隐藏；3收集品所属场景等于当前场景
			if (boxRealTimeData.destroy == true)
			{
				continue;
			}
			
			CollectableOriData boxOriData =
				CollectableLoader.GetCollectableOriData(boxKindIDs[i]);
			
			if (boxOriData.hidden == 1)
			{
				continue;
			}
			if (boxOriData.gameScene != curGameScene)
			{
				continue;
			}
			
			iActiveCount++;
			
			GameObject boxInstance = Instantiate(boxPrefab) as GameObject;
			boxInstance.transform.parent = collectableParentObject.transform;
			boxInstance.transform.position = new Vector3(boxOriData.Pos_X, boxOriData.Pos_Y, boxOriData.Pos_Z);
			
			ColliderCollectable boxColliderCollectable =
				boxInstance.GetComponent<ColliderCollectable>();
			boxColliderCollectable.ID = boxKindIDs[i];
		}
	}
	
	public void DestroyAllNonTaskBox()
	{
		Transform child = transform.FindChild("CollectableBox");
		if (child != null)
		{
			Destroy(child.gameObject);
		}
	}

	public void GenerateTutorialEnemy()
	{
		StartCoroutine(FindAnimal());
	}

#if MISSIONCTRL_VARIANT
	IEnumerator GenerateTutorialEnemyModel()
	{
		List<ModelBonesType> animalModelINTypes = new List<ModelBonesType>();
		animalModelINTypes.Add(ModelBonesType.TutorialBad01);

		yield return StartCoroutine(
			m_pCharacterGenerate.GenerateConfigEnemyTutorial(animalModelINTypes,
				new CharacterGenerate.DelegateOnInitEnemy(EnemyMonster.GetInstance().InitEnemyParam)));

        GameObject enemyWrapper = new GameObject();
        enemyWrapper.name = "EnemyWrapper";
        enemyWrapper.tag = "Generated";
        enemyWrapper.transform.parent = transform;

		int appearCount = 0;
		foreach (Player player in GameCtrl.GetInstance().m_pEnermyGC.enemyQueue.Values)
		{
			if (player.m_player.m_dPlayerBaseData.m_dProperty.modelType == ModelBonesType.TutorialBad01)
			{
				player.transform.position = new Vector3(878.68f, 33.2f, 296.24f);
			}
			appearCount++;
		}
	}
	
	IEnumerator GenerateMissionPerson(int npcID, ScenePosType scenePosType, bool setMissionTarget, int missionID, MissionNpcType missionNpcType, AnimalType animalType)
	{
		List<ModelBonesType> animalModelINTypes = new List<ModelBonesType>();
		animalModelINTypes.Add(ModelTypeConvert.ConvertAnimal2ModelBoneType(animalType));

		yield return StartCoroutine(
			m_pCharacterGenerate.GenerateMissionEnemy(animalModelINTypes,
				new CharacterGenerate.DelegateOnInitEnemy(AIPlayer.GetInstance().InitAIParam)));
		foreach (Player player in GameCtrl.GetInstance().m_pEnermyGC.enemyQueue.Values)
		{
			nonTaskPerNpcPlayers.Add(player);
            player.StopTask();
			player.myGun.transform.parent = null;
			AIPlayer.GetInstance().ResetIdle2OrdinaryNPC(player);
            player.animationCtrl.PlayIdleAnimation();
			player.m_player.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl);
			player.myGun.Visible = false;

			player.InitScenePos(scenePosType);
			
			UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(
				new MiniMapHintsParam(MiniMapHintsType.ArrivePos, player.Root));
			
			
			
			Transform[] children = player.transform.GetComponentsInChildren<Transform>();
			for (int i = 0; i < children.Length; i++)
			{
				children[i].gameObject.layer = GameCtrl.ItemLayer;
			}
			
			// 修改碰撞组建中的gameobject
			Collider [] colliders = 
				player.GetComponentsInChildren<Collider>();
			for (int i = 0; i < colliders.Length; i++)
			{
				if (colliders[i] == player.headBoxCollider
					|| colliders[i] == player.bodyBoxCollider)
				{
					colliders[i].gameObject.layer = GameCtrl.HitLayer;
				}
			}
			
			MissionNPC missionNPC = new MissionNPC();
			if (setMissionTarget)
			{
				missionNPC.Init(missionID, npcID, missionNpcType);
				player.SetMissionNPC(missionNPC);
			}
		}
	}
	
	IEnumerator GenerateMissionFindAnimals(MissionFindGoodsOriData findAnimalOriData, ScenePosType scenePosType)
	{
		List<ModelBonesType> animalModelINTypes = new List<ModelBonesType>();
		animalModelINTypes.Add(ModelTypeConvert.ConvertAnimal2ModelBoneType(findAnimalOriData.animalType));

		yield return StartCoroutine(
			m_pCharacterGenerate.GenerateMissionEnemy(animalModelINTypes,
				new CharacterGenerate.DelegateOnInitEnemy(AIPlayer.GetInstance().InitAIParam)));
				
		foreach (Player player in GameCtrl.GetInstance().m_pEnermyGC.enemyQueue.Values)
		{
			noneMissionAnimalPlayers.Add(player);
            player.StopTask();
			player.myGun.transform.parent = null;
            player.SetCurRunSpeed(AIAttributes.Idle2WanderSpeed);
			AIPlayer.GetInstance().ResetIdle2OrdinaryNPC(player);
            player.animationCtrl.PlayIdleAnimation();
			player.m_player.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl);
			player.myGun.Visible = false;

			player.InitScenePos(scenePosType);
			
			UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(
				new MiniMapHintsParam(MiniMapHintsType.ArrivePos, player.Root));
				
			if (findAnimalOriData.animalType == AnimalType.Badger && player.m_dMyHorseOrPlayer != null)
			{
				player.m_dMyHorseOrPlayer.transform.GetChild(0).localPosition = new Vector3(0f, 0.35f, 0f);
			}
			
			Transform[] children = player.transform.GetComponentsInChildren<Transform>();
			for (int i = 0; i < children.Length; i++)
			{
				children[i].gameObject.layer = GameCtrl.ItemLayer;
			}
			
			// 修改碰撞组建中的gameobject
			Collider [] colliders = 
				player.GetComponentsInChildren<Collider>();
			for (int i = 0; i < colliders.Length; i++)
			{
				if (colliders[i] == player.headBoxCollider
					|| colliders[i] == player.bodyBoxCollider)
				{
					colliders[i].gameObject.layer = GameCtrl.HitLayer;
				}
			}
		}
	}
	
	
	IEnumerator GenerateMissionBringBackAnimals(MissionFindGoodsOriData findAnimalOriData, ScenePosType scenePosType)
	{
		List<ModelBonesType> animalModelINTypes = new List<ModelBonesType>();
		animalModelINTypes.Add(ModelTypeConvert.ConvertAnimal2ModelBoneType(findAnimalOriData.animalType));

		yield return StartCoroutine(
			m_pCharacterGenerate.GenerateMissionEnemy(animalModelINTypes,
				new CharacterGenerate.DelegateOnInitEnemy(AIPlayer.GetInstance().InitAIParam)));
				
		foreach (Player player in GameCtrl.GetInstance().m_pEnermyGC.enemyQueue.Values)
		{
			noneMissionAnimalPlayers.Add(player);
            player.StopTask();
			player.myGun.transform.parent = null;
			player.SetCurRunSpeed(AIAttributes.Idle2WanderSpeed);
			AIPlayer.GetInstance().ResetIdle2OrdinaryNPC(player);
            player.animationCtrl.PlayIdleAnimation();
			player.m_player.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl);
			player.myGun.Visible = false;

			player.InitScenePos(scenePosType);
			
			if (findAnimalOriData.animalType == AnimalType.Badger && player.m_dMyHorseOrPlayer != null)
			{
				player.m_dMyHorseOrPlayer.transform.GetChild(0).localPosition = new Vector3(0f, 0.35f, 0f);
			}
			
			Transform[] children = player.transform.GetComponentsInChildren<Transform>();
			for (int i = 0; i < children.Length; i++)
			{
				children[i].gameObject.layer = GameCtrl.ItemLayer;
			}
			
			// 修改碰撞组建中的gameobject
			Collider [] colliders = 
				player.GetComponentsInChildren<Collider>();
			for (int i = 0; i < colliders.Length; i++)
			{
				if (colliders[i] == player.headBoxCollider
					|| colliders[i] == player.bodyBoxCollider)
				{
					colliders[i].gameObject.layer = GameCtrl.HitLayer;
				}
			}
		}
	}
#endif
	
	
	void GenerateCollectableBottle(CollectableOriData boxOriData)
	{
		GameObject collectableParentObject = new GameObject();
		collectableParentObject.name = "CollectableBoxForTask";
		collectableParentObject.transform.parent = transform;
		collectableParentObject.transform.localPosition = Vector3.zero;
		collectableParentObject.transform.localRotation = Quaternion.identity;
			
		Object boxPrefab = Resources.Load(MyString.CollectableBottlePrefab);
			
		GameObject boxInstance = Instantiate(boxPrefab) as GameObject;
		boxInstance.transform.parent = collectableParentObject.transform;
		boxInstance.transform.position = new Vector3(boxOriData.Pos_X, boxOriData.Pos_Y, boxOriData.Pos_Z);
			
		ColliderCollectable boxColliderCollectable =
			boxInstance.GetComponent<ColliderCollectable>();
		boxColliderCollectable.ID = boxOriData.ID;

		GameCtrl.GetInstance().m_MissionEntity.SetTargetGameObject(boxInstance);
		UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(
			new MiniMapHintsParam(MiniMapHintsType.ArrivePos, boxInstance.transform));
	}

#if MISSIONCTRL_VARIANT
	IEnumerator GenerateEnemyModel(List<ModelBonesType> modelTypes, List<int> modelIDs, ScenePosType posType, bool isMission)
	{
		yield return StartCoroutine(
			m_pCharacterGenerate.GenerateMissionEnemy(modelTypes,
				new CharacterGenerate.DelegateOnInitEnemy(AIPlayer.GetInstance().InitAIParam)));

		foreach (Player player in GameCtrl.GetInstance().m_pEnermyGC.enemyQueue.Values)
		{
			noneMissionAnimalPlayers.Add(player);
            player.StopTask();
			player.myGun.transform.parent = null;
			player.m_player.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl);
			player.myGun.Visible = false;

			player.InitScenePos(posType);
			
			if (isMission == false)
			{
				AIPlayer.GetInstance().ResetIdle2MissionFindNpc(player);
                player.animationCtrl.PlayIdleAnimation();
			}
			
			Transform[] children = player.transform.GetComponentsInChildren<Transform>();
			for (int i = 0; i < children.Length; i++)
			{
				children[i].gameObject.layer = GameCtrl.ItemLayer;
			}
			
			// 修改碰撞组建中的gameobject
			Collider [] colliders = 
				player.GetComponentsInChildren<Collider>();
			for (int i = 0; i < colliders.Length; i++)
			{
				if (colliders[i] == player.headBoxCollider
					|| colliders[i] == player.bodyBoxCollider)
				{
					colliders[i].gameObject.layer = GameCtrl.HitLayer;
				}
			}
		}
	}
#endif
}
