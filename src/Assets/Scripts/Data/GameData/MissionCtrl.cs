/*
 * Runs the quest flow for the main and branch missions: accepting a mission, spawning its marker
 * NPC and effect at a scene position, tracking and navigating to it, checking mini-game and
 * scene-exit conditions, and advancing or finishing its steps. Progress lives in GameDataSave
 * (which mission is active, its ID, and MissionTypeCurrentIndex as the step cursor), and each
 * step's kind comes from missionTypes in the loaded mission data. AcceptMission resets the cursor
 * and calls ParseMission. FinishedSmallStage moves the cursor forward, and after the last step
 * MissionSuccessCalculate pays rewards and MissionSuccessClear marks completion. Navigation state
 * (ShouldNavMission, NavMissionType, NavMissionID) decides whether CheckMissionMainNav may guide
 * the player to the next main mission.
 */
using UnityEngine;
using System.Collections.Generic;



#region 任务控制类



public partial class MissionCtrl : MonoInstance<MissionCtrl>
{
	
	#region 小游戏
	/// <summary>
	/// Called when any mini-game is won; it completes the current step only if that step is a
	/// SmallGame whose configured mini-game type matches and whose threshold is met.
	/// </summary>
	public void WinOneSmallGame(MiniGameType gameType)
	{
		// The active main mission takes precedence; otherwise the branch mission's data is read.
		MissionBaseOriData missionBaseOriData = null;
		
		if(GameDataSave.ReceivedCurMissionMain)
		{
			missionBaseOriData = MissionMainLoader.GetMissionOriData(GameDataSave.MissionMainID);
		}
		else
		{
			missionBaseOriData = MissionBranchLoader.GetMissionBranchOriData(GameDataSave.MissionBranchID);
		}
		
		// Wins while the current step is not a mini-game leave all counters untouched.
		if(missionBaseOriData.missionTypes[GameDataSave.MissionTypeCurrentIndex] != MissionType.SmallGame)
		{
			
			return;
			
		}
		
		
		
		// The step's entry in mission_IDs selects the mini-game configuration whose finish_time is
		// the threshold.
		MissionSmallGameOriData missionSmallGameOriData = MissionSmallGameLoader.GetMissionSmallGameOriData(missionBaseOriData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
			
		switch(gameType)
		{
		case MiniGameType.TwentyOne:
					
				// The win counter is incremented before the configured type is compared. With
				// finish_time 3, the third win brings the count to 3 and finishes the step.
				m_dMissionData.CurWinSmallGameNum ++; 		
				if(missionSmallGameOriData.miniGameType == MiniGameType.TwentyOne &&  m_dMissionData.CurWinSmallGameNum >= missionSmallGameOriData.finish_time)
				{
					FinishedSmallStage();
					break;
				}
		
			break;
		case MiniGameType.Dart:
			// Dart uses a "no more than" test: with finish_time 5, finishing in 4 rounds completes
			// the step, while 6 rounds does not.
			if(missionSmallGameOriData.miniGameType == MiniGameType.Dart &&  m_dMissionData.DartFinishMinRound <= missionSmallGameOriData.finish_time)
			{
				FinishedSmallStage();
				break;
			}
			
			break;
		case MiniGameType.HorseRide:
			// HorseRide also passes when the stored value is at or below finish_time.
			if(missionSmallGameOriData.miniGameType == MiniGameType.HorseRide && m_dMissionData.HorseRideWinSilver <= missionSmallGameOriData.finish_time)
			{
				FinishedSmallStage();
				break;
			}
			
			break;
		case MiniGameType.ShootPractice:
			// ShootPractice passes only when the current round count is strictly above
			// finish_time, so 5 rounds against finish_time 5 is not enough.
			if(missionSmallGameOriData.miniGameType == MiniGameType.ShootPractice && m_dMissionData.ShootPracticeCurrentRounds > missionSmallGameOriData.finish_time)
			{
				FinishedSmallStage();
				break;
			}
			
			break;
		case MiniGameType.QuickDraw:
			// QuickDraw uses the same strict "greater than" test as ShootPractice.
			if(missionSmallGameOriData.miniGameType == MiniGameType.QuickDraw && m_dMissionData.QuickDrawCurrentRounds > missionSmallGameOriData.finish_time)
			{
				FinishedSmallStage();
				break;
			}
			break;
		}
		
	}
	#endregion
	///<summary>
	/// 玩家正式接受任务
	/// 初始化时间
	/// 根据序列
	/// 产生对应的物体
	///</summary>
	#region 接受任务数据
	public void AcceptMission(MissionUnlockType missitionType, int missionID)
	{
		// Any active tracking is cancelled first so the old navigation target and its hints do not
		// outlive the newly accepted mission.
		if(MissionCtrl.ShouldNavMission)
		{
			TrackMissionCancel();
		}
		// Per-mission special data is reset and its start time stamped, so timed special goals are
		// measured from acceptance.
		m_dMissionSpecialData.ClearData();
		m_dMissionSpecialData.SetMissionStartTimeSecond(MathfVec.GetNativeSeconds());
		// Both kinds of mission-position hints and the drawn minimap path are removed before the
		// new mission sets up its own.
		UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.MissionMainPos, null, true);
		UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.MissionBranchPos, null, true);
		MiniMapCtrl.Instance.ClearPath();
		
		switch(missitionType)
		{
		case MissionUnlockType.Main:
			// The step cursor is reset to 0 before ParseMission, which reads the current step from
			// it.
			GameDataSave.MissionMainID = missionID;
			GameDataSave.ReceivedCurMissionMain = true;
			GameDataSave.MissionTypeCurrentIndex = 0;
			ParseMission(false);
			// An analytics event is sent with the accepted mission ID.
			AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.main_quest_accp, missionID);
			break;
		case MissionUnlockType.Branch:
			GameDataSave.ReceivedCurMissionBranch = true;
			GameDataSave.MissionBranchID = missionID;
			GameDataSave.MissionTypeCurrentIndex = 0;
			ParseMission(false);
			AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.side_quest_accp, missionID);
			break;
		}
		// The game-control state machine is told a mission was accepted, then main-mission
		// navigation is re-evaluated.
		MessageDispatcher.Instance.DispatchMsg(-1,GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.GameAcceptedMission);
		CheckMissionMainNav();
		
	}
	#endregion
	
	
	#region 指定情节 产生NPC
	
	/// <summary>
	/// Places the pickup marker for a mission: its looping effect, minimap hint and NPC model at
	/// the mission's receive position. Calling it again for a mission that already has a marker
	/// does nothing.
	/// </summary>
	public void GenerateAppointMissionNPC(MissionUnlockType missitionType, int missionID)
	{
		MissionBaseOriData missionData = null;
		switch(missitionType)
		{
		case MissionUnlockType.Main:
			missionData = MissionMainLoader.GetMissionOriData(missionID);
			// The effect map acts as the "already spawned" record, so repeated tracking calls do
			// not stack duplicate effects or NPCs.
			if(missionMainEffect.ContainsKey(missionID) == true)
			{
				return;
			}
			// Anything already occupying this scene position, whether NPCs or another mission's
			// marker, is removed first, so only one marker exists per position.
			DestroyNPCPlayer(missionData.missionRecPosType);
		    DestroyNpcEffct(missionData.missionRecPosType);
			AllMissionPoss.Add(missionData.missionRecPosType);
			listEffects.Add(Effects.MissionMainEffect);
 			
			Transform main = ScenePosCtrl.GetInstance().GetScenePos(missionData.missionRecPosType);
			
			// The effect carries a ColliderMissionParam with the mission type and ID, which ties
			// the marker to this mission. The -1.0f duration is passed as given.
			GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.MissionMainEffect,new EffectParam(main.position, Vector3.zero,-1.0f, null,missionData.missionRecPosType,true),new ColliderMissionParam(MissionUnlockType.Main, missionData.ID));
			// Recording the position here lets DestroyNpcEffct find the marker later by position,
			// and lets CheckMissionMainNav test whether the marker exists.
			missionMainEffect.Add(missionID, missionData.missionRecPosType);
			UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.MissionMainPos, main.position, missionID));
			// The NPC model is spawned by a coroutine, so it may appear a frame or more after this
			// method returns.
			StartCoroutine(GenerateModel(NonTaskNpcLoader.GetNPCenemyOriData(missionData.mission_animal_ID).animalType, missionData.mission_animal_ID, missionData.missionRecPosType, false, missionID, MissionNpcType.MainMissionNPC));
			break;
		case MissionUnlockType.Branch:
			missionData = MissionBranchLoader.GetMissionBranchOriData(missionID);
			if(missionBranchEffect.ContainsKey(missionID) == true)
			{
				return;
			}
			DestroyNPCPlayer(missionData.missionRecPosType);	
			DestroyNpcEffct(missionData.missionRecPosType);
			AllMissionPoss.Add(missionData.missionRecPosType);
			listEffects.Add(Effects.MissionBranchEffect);
	
			Transform branch = ScenePosCtrl.GetInstance().GetScenePos(missionData.missionRecPosType);
			
			GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.MissionBranchEffect,new EffectParam(branch.position, Vector3.zero,-1.0f, null,missionData.missionRecPosType,true),new ColliderMissionParam(MissionUnlockType.Branch, missionData.ID));
			missionBranchEffect.Add(missionID, missionData.missionRecPosType);
			
			UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.MissionBranchPos, branch.position, missionID));
			StartCoroutine(GenerateModel(NonTaskNpcLoader.GetNPCenemyOriData(missionData.mission_animal_ID).animalType, missionData.mission_animal_ID, missionData.missionRecPosType, false, missionID, MissionNpcType.BranchMissionNPC));
			break;
		}
	}
	#endregion
	/// <summary>
	/// 
	/// 清除正常NPC与任务NPC；
	/// 
	/// </summary>
	#region 销毁NPC相关
	public void DestroyNPCPlayer(ScenePosType scenePosType)
	{
		
		// Gathers every main-mission, branch-mission and non-task NPC standing at the given scene
		// position, removes each from its collection, then deletes it.
		List<Player> players = new List<Player>();
		List<int> removeKeys = new List<int>();
		//先销毁 主线的 
		foreach(int key in missionMainPlayer.Keys)
		{
			// Matching keys are gathered first and removed after the loop, because a Dictionary
			// cannot be modified while it is being enumerated.
			if(missionMainPlayer[key].m_player.m_dPlayerBaseData.m_dAIdata.scenePosType == scenePosType)
			{
				players.Add(missionMainPlayer[key]);
				removeKeys.Add(key);
			}
		}
		for(int i = 0; i < removeKeys.Count; i ++)
		{
		   missionMainPlayer.Remove(removeKeys[i]);
		}
		removeKeys.Clear();
		// removeKeys is cleared before it is reused for the branch-mission map.
		foreach(int key in missionBranchPlayers.Keys)
		{
			if(missionBranchPlayers[key].m_player.m_dPlayerBaseData.m_dAIdata.scenePosType == scenePosType)
			{
				players.Add(missionBranchPlayers[key]);
				removeKeys.Add(key);
			}
		}
		for(int i = 0; i < removeKeys.Count; i ++)
		{
		   missionBranchPlayers.Remove(removeKeys[i]);
		}
		removeKeys.Clear();
        //销毁正常NPC
		List<Player> tmp = new List<Player>();
		// The same collect-then-remove pattern is used for the list of non-task NPCs.
		foreach(Player player  in nonTaskPerNpcPlayers)
		{
			if(player.m_player.m_dPlayerBaseData.m_dAIdata.scenePosType == scenePosType)
			{
				players.Add(player);
				tmp.Add(player);
			}
		}
		for(int i = 0; i < tmp.Count; i++)
		{
			nonTaskPerNpcPlayers.Remove(tmp[i]);
		}
		
		for(int i = 0; i < players.Count; i++)
		{
			// The mission entity's current target player is cleared before deletion so it does not
			// keep a reference to a destroyed object.
			if(gameCtrl.m_MissionEntity.m_dMissiondata.m_dMissionPlayer == players[i])
			{
				gameCtrl.m_MissionEntity.SetMissionPlayer(null);
			}
			// Each player is removed from the enemy factory first, then its GameObject is
			// destroyed.
			gameCtrl.m_pEnemyFactory.DeletePlayerBase(players[i].m_player);
			GameObject.Destroy(players[i].gameObject);
		}
		
		
	}
	///<summary>
	/// 销毁任务持续特效
	///</summary>
	private void DestroyNpcEffct(ScenePosType scenePosType)
	{
		// Collects the main and branch markers recorded at this position, as parallel lists of
		// type and ID, then tears each one down.
		List<MissionUnlockType> missionTypes = new List<MissionUnlockType>();
		List<int> missionIDs = new List<int>();
		foreach(int key  in missionMainEffect.Keys)
		{
			if(missionMainEffect[key] == scenePosType)
			{
				missionTypes.Add(MissionUnlockType.Main);
				missionIDs.Add(key);
			}
		}
		foreach(int key in missionBranchEffect.Keys)
		{
			if(missionBranchEffect[key] == scenePosType)
			{
				missionTypes.Add(MissionUnlockType.Branch);
				missionIDs.Add(key);
			}
		}
		for(int i = 0; i < missionTypes.Count; i++)
		{
			// DestroyMissionEffect already removes the map entry; the Remove calls that follow
			// find nothing and act only on the minimap hint.
			DestroyMissionEffect(missionTypes[i], missionIDs[i]);
			switch(missionTypes[i])
			{
			case MissionUnlockType.Main:
				missionMainEffect.Remove(missionIDs[i]);
				UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyMissionHint(MiniMapHintsType.MissionMainPos, missionIDs[i]);
			
				break;
			case MissionUnlockType.Branch:
				missionBranchEffect.Remove(missionIDs[i]);
				UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyMissionHint(MiniMapHintsType.MissionBranchPos, missionIDs[i]);
				break;
			}
			// The position is dropped from AllMissionPoss once any marker at it is destroyed. If
			// no marker matched, the loop never runs and the position stays listed.
			if(AllMissionPoss.Contains(scenePosType) == true)
			{
				AllMissionPoss.Remove(scenePosType);
			}
		}
		
	}
	///<summary>
	/// 支线与主线的 提示效果
	///</summary>
	private void DestroyMissionEffect(MissionUnlockType missionType, int missionID)
	{
		// Removes a marker's effect and hides the follow UI only when the ID is present in the
		// matching map; an absent ID leaves everything unchanged.
		switch(missionType)
		{
		case MissionUnlockType.Main:
			if(missionMainEffect.ContainsKey(missionID) == true)
			{
				missionMainEffect.Remove(missionID);
				GunParticalEffectsCtrl.GetInstance().DeleteEffect(Effects.MissionMainEffect, missionID);
				UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(false);
			}
			break;
		case MissionUnlockType.Branch:
			if(missionBranchEffect.ContainsKey(missionID) == true)
			{
				missionBranchEffect.Remove(missionID);
				GunParticalEffectsCtrl.GetInstance().DeleteEffect(Effects.MissionBranchEffect, missionID);
				UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(false);
			}
			break;
		}
		
	}
	
	#region 查找当前任务寻路
		
	/// <summary>
	/// 寻路到目标场景门口
	/// </summary>
	/// <param name="desScene"></param>
	private void NavToMissionScene(GameScenes desScene)
	{
		// The target scene is stored on the mission entity before its state machine is told to run
		// to that scene, and the run state uses that value.
		GameCtrl.GetInstance().m_MissionEntity.SetTargetScene(desScene);
		MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_RunToScene);
	}
	private void NavToDesPosition(ScenePosType posType)
	{
		// A position type with no transform in the current scene results in no navigation.
		Transform t = ScenePosCtrl.GetInstance().GetScenePos(posType);
		if(t == null)
		{
			return;
		}
		
		NavToDesPosition(t.position);
	}
	private void NavToDesPosition(Vector3 position)
	{
		// As with the scene route, the target must be set before the Mission_RunToDes message is
		// sent.
		GameCtrl.GetInstance().m_MissionEntity.SetTargetPos(position);
		MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_RunToDes);
	}
	/// <summary>
	/// 任务指示是否被其他任务覆盖
	/// </summary>
	public bool IsMissionMainBeCoverd()
	{	
		// Returns true when the next main mission's receive scene is the current scene but its
		// marker has not been spawned.
		int MissionID = 0;
		
		// The next mission ID is the index of the last finished kind plus one. If kinds at indices
		// 0, 1 and 2 are finished, MissionID becomes 3. The IDs are compared by list position, not
		// by their values.
		List<int> ids = MissionMainLoader.GetMissionKindIDs();
		for(int i=0;i<ids.Count;++i)
		{
			if(MissionMainLoader.GetMissionMainRealData(ids[i]).hasFinished)
			{
				MissionID = i+1;
			}
		}
		// If the last kind is finished, MissionID equals the count, so there is no next mission
		// and the result is false.
		if(MissionID>=ids.Count)
		{
			return false;
		}
		
		MissionMainOriData missionData = MissionMainLoader.GetMissionOriData(MissionID);
		
		if(missionData.missionReceiveScene != GameSceneCtrl.GetCurrentScene())
		{
			return false;
		}
		
		//主线
		if(missionMainEffect.ContainsKey(MissionID) == true)
		{
			return false;
		}		
		
		return true;
	}
	/// <summary>
	/// 检测是哪一条主线。
	/// </summary>
	public void CheckMissionMainNav()
	{
		// While a mission is being tracked explicitly, automatic main-mission guidance is skipped
		// entirely, and that includes clearing the door hints.
		if(ShouldNavMission)
		{
			return;
		}
		
		SceneInOutPosCtrl.GetInstance().DestroyMissionHints();
		
		// Guidance is also suppressed while a mission is in progress or a replay is pending.
		if(IsInMission())
		{
			return;
		}
		
		if(GameDataSave.ShouldReplayMission)
		{
			return;
		}
		
		int MissionID = 0;
		
		// Same "last finished index plus one" calculation as IsMissionMainBeCoverd. With 10 kinds
		// all finished, MissionID is 10 and the method returns.
		List<int> ids = MissionMainLoader.GetMissionKindIDs();
		for(int i=0;i<ids.Count;++i)
		{
			if(MissionMainLoader.GetMissionMainRealData(ids[i]).hasFinished)
			{
				MissionID = i+1;
			}
		}
		if(MissionID>=ids.Count)
		{
			return;
		}
		
		MissionMainOriData missionData = MissionMainLoader.GetMissionOriData(MissionID);
		if(missionData.missionReceiveScene == GameSceneCtrl.GetCurrentScene())
		{
			// In the receive scene, the player is steered only once GenerateAppointMissionNPC has
			// placed the marker; otherwise nothing happens.
			if(missionMainEffect.ContainsKey(MissionID) == false)
			{
				return;
			}
			NavToDesPosition(missionData.missionRecPosType);
			
		}
		else
		{
			// In any other scene, door hints are created and the player is routed toward the
			// receive scene.
			SceneInOutPosCtrl.GetInstance().CreateMissionHints(missionData.missionReceiveScene, MissionUnlockType.Main);
			NavToMissionScene(missionData.missionReceiveScene);
		}
	}
	/// <summary>
	/// 进场景的检测
	/// </summary>
	public void CheckShouldNavMission()
	{
		// Meant for scene entry: re-running TrackMission with the stored target lets it spawn the
		// marker once the player reaches the receive scene.
		if(ShouldNavMission)
		{
			TrackMission(NavMissionType, NavMissionID);
			return;
		}
	}
	
	/// <summary>
	/// 指定任务类型寻路，大地图
	/// </summary>
	public void TrackMission(MissionUnlockType missitionType, int missionID)
	{
		// The target is stored before navigating so CheckShouldNavMission can resume it after a
		// scene change, and so CheckMissionMainNav stays suppressed.
		ShouldNavMission = true;
		NavMissionType = missitionType;
		NavMissionID = missionID;
		
		MissionBaseOriData missionData = null;
		switch(missitionType)
		{
		case MissionUnlockType.Main:
			missionData = MissionMainLoader.GetMissionOriData(missionID);
			break;
		case MissionUnlockType.Branch:
			missionData = MissionBranchLoader.GetMissionBranchOriData(missionID);
			break;
		}
		// In the receive scene the marker is spawned and the player is steered to it; elsewhere
		// the player is guided to that scene's door.
		if(missionData.missionReceiveScene == GameSceneCtrl.GetCurrentScene())
		{
			GenerateAppointMissionNPC(missitionType, missionID);
			NavToDesPosition(missionData.missionRecPosType);
			
		}
		else
		{			
			SceneInOutPosCtrl.GetInstance().CreateMissionHints(missionData.missionReceiveScene, missitionType);
			NavToMissionScene(missionData.missionReceiveScene);
		}
		UI_Manage.GetInstance().uiReplayMissionCreator.UpdateState();
	}
	/// <summary>
	/// 取消任务寻路
	/// </summary>
	public void TrackMissionCancel()
	{
		// The flag must be cleared before CheckMissionMainNav, which returns immediately while
		// tracking is on.
		ShouldNavMission = false;
		MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_Idle);
		CheckMissionMainNav();
		UI_Manage.GetInstance().uiReplayMissionCreator.UpdateState();
	}
	#endregion
	
	//当前任务要求已经达成，可以退出场景
	public bool GameSceneExit(GameScenes scene)
	{
		// Returns true, after opening the give-up window, when leaving to the given scene would
		// abandon the current step; false lets the exit proceed.
		MissionBaseOriData missionData = null;
		MissionType missionType = GetCurMissionType(ref missionData);
		switch(missionType)
		{
			case MissionType.ArriveDes:
				// For arrival steps, only main mission ID 11 blocks the exit.
				if(GameDataSave.ReceivedCurMissionMain == true && GameDataSave.MissionMainID == 11)
				{
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show,new UIMissionRelatePara(MissionRelateWindows.MissionGiveUp, UIWindows.PlayingUI, MissionUnlockType.Main, 0));
					return true;
				}
				break;
			case MissionType.KillAllPeople:
				// A kill-everyone step blocks leaving only from NoviceVillage.
				if(GameSceneCtrl.GetCurrentScene() == GameScenes.NoviceVillage)
				{
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show,new UIMissionRelatePara(MissionRelateWindows.MissionGiveUp, UIWindows.PlayingUI, MissionUnlockType.Main, 0));
					return true;
				}
				break;
			case MissionType.FindHorse:
				// Find, kill and mini-game steps block the exit only when the player is in the
				// scene where that step takes place.
				MissionFindGoodsOriData findGoodsOriData = MissionFindGoodsLoader.GetMissionFindGoodsOriData(missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
				if(findGoodsOriData.gameScene == GameSceneCtrl.GetCurrentScene())
				{
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show,new UIMissionRelatePara(MissionRelateWindows.MissionGiveUp, UIWindows.PlayingUI, MissionUnlockType.Main, 0));
					return true;
				}
				break;
			case MissionType.KillEnemy:
				MissionKillEnemyOriData killEnemyOriData = MissionKillEnemyLoader.GetMissionKillEnemyOriData(missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
				if(killEnemyOriData.gameScene == GameSceneCtrl.GetCurrentScene())
				{
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show,new UIMissionRelatePara(MissionRelateWindows.MissionGiveUp, UIWindows.PlayingUI, MissionUnlockType.Main, 0));
					return true;
				}
				break;
			case MissionType.SmallGame:
				MissionSmallGameOriData missionSmallGameOriData = MissionSmallGameLoader.GetMissionSmallGameOriData(missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
				if(missionSmallGameOriData.gameScene == GameSceneCtrl.GetCurrentScene())
				{
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show,new UIMissionRelatePara(MissionRelateWindows.MissionGiveUp, UIWindows.PlayingUI, MissionUnlockType.Main, 0));
					return true;
				}
				break;
			case MissionType.RideHorseBack:
				// A ride-back step blocks the exit when the player is not mounted, unless the
				// current scene is Bar.
				if( GameCtrl.GetInstance().GetIsOnHorse() == false && GameSceneCtrl.GetCurrentScene() != GameScenes.Bar)
				{
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show,new UIMissionRelatePara(MissionRelateWindows.MissionGiveUp, UIWindows.PlayingUI, MissionUnlockType.Main, 0));
					return true;
				}
				break;
			case MissionType.BringNpcBack:
				MissionBringBackOriData missionBringBackOriData = MissionBringBackLoader.GetMissionBringBackOriData(missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
				// If the escort has enemies, leaving their scene while the mission entity still
				// counts enemies left blocks the exit.
				if(missionBringBackOriData.hasEnemy == true)
				{
					MissionKillEnemyOriData missionKillEnemyOriData = MissionKillEnemyLoader.GetMissionKillEnemyOriData(missionBringBackOriData.kill_enemy_id);
					if(missionKillEnemyOriData.gameScene == GameSceneCtrl.GetCurrentScene() && GameCtrl.GetInstance().m_MissionEntity.GetEnemyLeft() > 0)
					{
						UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show,new UIMissionRelatePara(MissionRelateWindows.MissionGiveUp, UIWindows.PlayingUI, MissionUnlockType.Main, 0));
						return true;
					}
				}
				
				// GetNextScene gives the scene the route toward the escort destination passes
				// through next. Exiting to any other scene counts as abandoning the escort.
				GameScenes Cityscene = GameSceneCtrl.GetNextScene(GameSceneCtrl.GetCurrentScene(), missionBringBackOriData.gameScene);
				if(Cityscene != scene)
				{
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show,new UIMissionRelatePara(MissionRelateWindows.MissionGiveUp, UIWindows.PlayingUI, MissionUnlockType.Main, 0));
					return true;
				}
				break;
			case MissionType.FindNpc:
				MissionFindGoodsOriData missionFindGoodsOriData = MissionFindGoodsLoader.GetMissionFindGoodsOriData(missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
				if(missionFindGoodsOriData.gameScene == GameSceneCtrl.GetCurrentScene())
				{
					
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show,new UIMissionRelatePara(MissionRelateWindows.MissionGiveUp, UIWindows.PlayingUI, MissionUnlockType.Main, 0));
					return true;
				}
				break;
		}
		return false;
	}
	
	
	#endregion
	
	#region 子线任务通关
	///<summary>
	///子线任务通关   
	///刷出下一个任务
	///</summary>
	
	public void FinishedSmallStage()
	{
		//解除封锁。
		RecoverNonNpcAndPolice();
		
		// The mission entity goes idle before the next step starts, so any run-to state from the
		// finished step is dropped.
		MessageDispatcher.Instance.DispatchMsg(-1,GameCtrl.GetInstance().m_MissionEntity.ID(),FSMMessageType.Mission_Idle);
		
		int missionID = 0;
		MissionBaseOriData missionBaseOriData = null;
		if(GameDataSave.ReceivedCurMissionMain == true)
		{
			missionID = GameDataSave.ReadMissionMainID();
			missionBaseOriData = MissionMainLoader.GetMissionOriData(missionID);
		}
		else
		{
			missionID = GameDataSave.ReadMissionBranchID();
			missionBaseOriData = MissionBranchLoader.GetMissionBranchOriData(missionID);
		}
		if(missionBaseOriData == null)
		{
			return;
		}
		
		// A cursor already past the last step means there is nothing left to finish, so the method
		// returns.
		if(GameDataSave.MissionTypeCurrentIndex >= missionBaseOriData.missionTypes.Count)
		{
			return;
		}
		// waitTime is the delay before FinishMission runs when this was the last step: 0.2s for
		// arrival steps, 1.0s for mini-games, 0.1s for booty return, and 1.5s for everything else,
		// including KillEnemy.
		float waitTime = 1.5f;
		switch(missionBaseOriData.missionTypes[GameDataSave.MissionTypeCurrentIndex])
		{
		case MissionType.ArriveDes:
		case MissionType.ArriveScene:
			waitTime = 0.2f;
			// Arrival steps also clear their destination hint, path and effect, and re-enable the
			// horse-ride effect when a mini-game controller exists.
			UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, null, true);
			MiniMapCtrl.Instance.ClearPath();
			GunParticalEffectsCtrl.GetInstance().DeleteEffect(Effects.DestinationEffect, 0);
			if(MiniGameCtrl.GetInstance() != null)
			{
				MiniGameCtrl.GetInstance().EnableEffect(Effects.HorseRideEffect);
			}
			break;
		case MissionType.KillEnemy:
			
			break;
		case MissionType.SmallGame:
			waitTime = 1.0f;
			break;
		case MissionType.BringBootyBack:
			waitTime = 0.1f;
			break;
		}
		GameDataSave.MissionTypeCurrentIndex ++;
		
		// Once the cursor passes the last step the mission is complete; otherwise ParseMission
		// sets up the step now under the cursor.
		if(GameDataSave.MissionTypeCurrentIndex >= missionBaseOriData.missionTypes.Count)
		{
			// Main mission 11 pays out and clears at once and sends GameFinish, instead of using
			// the delayed FinishMission coroutine.
			if(GameDataSave.ReceivedCurMissionMain == true && missionID == 11)
			{
				UI_Manage.GetInstance().uiPlayingUICreator.DisableMissitonTimeRegulator();
				MissionSuccessCalculate();
				MissionSuccessClear();
				MessageDispatcher.Instance.DispatchMsg(-1,GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.GameFinish);
			}
			else
			{
				StartCoroutine("FinishMission", waitTime);
			}
		}
		else
		{
			ParseMission(false);
		}
		
	}
	/// <summary>
	/// Pays the mission's rewards. A branch mission is chosen whenever ReceivedCurMissionBranch is
	/// set; otherwise the main mission ID is used.
	/// </summary>
	public void MissionSuccessCalculate()
	{
		MissionUnlockType missitionType = MissionUnlockType.Main;
		int missionID = GameDataSave.MissionMainID;
		
		if(GameDataSave.ReceivedCurMissionBranch)
		{
			missitionType = MissionUnlockType.Branch;
			missionID = GameDataSave.MissionBranchID;
			AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.side_quest_win, missionID);
		}
		else
		{
			AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.main_quest_win, missionID);
		}
		
		
		
		// Despite its name, replayGoodids also holds first-clear rewards; finishedGoodids holds
		// special-goal rewards.
		List<int> replayGoodids = new List<int>();
		List<int> replayGoodnums = new List<int>();
		
		List<int> finishedGoodids = new List<int>();
		List<int> finishedGoodnums = new List<int>();
		
		
		switch(missitionType)
		{
		case MissionUnlockType.Main:
			MissionMainOriData missionMainOriData = MissionMainLoader.GetMissionOriData(missionID);
			MissionMainRealData missionMainRealData = MissionMainLoader.GetMissionMainRealData(missionID);
			// A mission already marked finished pays the replay rewards (up to two); a first clear
			// pays reward_ID1 to reward_ID3. Zero or negative IDs are skipped.
			if(missionMainRealData.hasFinished)
			{
				if(missionMainOriData.replay_ID1 > 0)
				{
					replayGoodids.Add(missionMainOriData.replay_ID1);
					replayGoodnums.Add(missionMainOriData.replay_num1);
				}
				if(missionMainOriData.replay_ID2 > 0)
				{
					replayGoodids.Add(missionMainOriData.replay_ID2);
					replayGoodnums.Add(missionMainOriData.replay_num2);
				}
			}
			else
			{
				if(missionMainOriData.reward_ID1 > 0)
				{
					replayGoodids.Add(missionMainOriData.reward_ID1);
					replayGoodnums.Add(missionMainOriData.reward_num1);
				}
				if(missionMainOriData.reward_ID2 > 0)
				{
					replayGoodids.Add(missionMainOriData.reward_ID2);
					replayGoodnums.Add(missionMainOriData.reward_num2);
				}
				if(missionMainOriData.reward_ID3 > 0)
				{
					replayGoodids.Add(missionMainOriData.reward_ID3);
					replayGoodnums.Add(missionMainOriData.reward_num3);
				}
			}
			// A special goal pays once, only when not yet flagged and its check passes. A slot of
			// type None is flagged done immediately.
			if(missionMainOriData.specialMission01 != MissionSpecialType.None)
			{
				if(missionMainRealData.hasFinishedSpecial1 == false 
					&& CheckSpecialFinished(missionMainOriData.specialMission01, missionMainOriData.special_01_para, false))
				{
					finishedGoodids.Add(missionMainOriData.special_ID1);
					finishedGoodnums.Add(missionMainOriData.special_num1);
					missionMainRealData.hasFinishedSpecial1 = true;
				}
			}
			else
			{
				missionMainRealData.hasFinishedSpecial1 = true;
			}
			
			if(missionMainOriData.specialMission02 != MissionSpecialType.None)
			{
				if(missionMainRealData.hasFinishedSpecial2 == false 
					&& CheckSpecialFinished(missionMainOriData.specialMission02, missionMainOriData.special_02_para, false))
				{
					finishedGoodids.Add(missionMainOriData.special_ID2);
					finishedGoodnums.Add(missionMainOriData.special_num2);
					missionMainRealData.hasFinishedSpecial2 = true;
				}
			}
			else
			{
				missionMainRealData.hasFinishedSpecial2 = true;
			}
			break;
			
			
			
		case MissionUnlockType.Branch:
			// The branch path mirrors the main one, reading branch data and flags.
			MissionBranchOriData missionBranchOriData = MissionBranchLoader.GetMissionBranchOriData(missionID);
			MissionBranchRealData missionBranchRealData = MissionBranchLoader.GetMissionBranchRealData(missionID);
			if(missionBranchRealData.hasFinished)
			{
				if(missionBranchOriData.replay_ID1 > 0)
				{
					replayGoodids.Add(missionBranchOriData.replay_ID1);
					replayGoodnums.Add(missionBranchOriData.replay_num1);
				}
				if(missionBranchOriData.replay_ID2 > 0)
				{
					replayGoodids.Add(missionBranchOriData.replay_ID2);
					replayGoodnums.Add(missionBranchOriData.replay_num2);
				}
			}
			else
			{
				if(missionBranchOriData.reward_ID1 > 0)
				{
					replayGoodids.Add(missionBranchOriData.reward_ID1);
					replayGoodnums.Add(missionBranchOriData.reward_num1);
				}
				if(missionBranchOriData.reward_ID2 > 0)
				{
					replayGoodids.Add(missionBranchOriData.reward_ID2);
					replayGoodnums.Add(missionBranchOriData.reward_num2);
				}
				if(missionBranchOriData.reward_ID3 > 0)
				{
					replayGoodids.Add(missionBranchOriData.reward_ID3);
					replayGoodnums.Add(missionBranchOriData.reward_num3);
				}
			}
			if(missionBranchOriData.specialMission01 != MissionSpecialType.None)
			{
				if(missionBranchRealData.hasFinishedSpecial1 == false
					&& GetInstance().CheckSpecialFinished(missionBranchOriData.specialMission01, missionBranchOriData.special_01_para, false))
				{
					finishedGoodids.Add(missionBranchOriData.special_ID1);
					finishedGoodnums.Add(missionBranchOriData.special_num1);
					missionBranchRealData.hasFinishedSpecial1 = true;
				}
			}
			else
			{
				missionBranchRealData.hasFinishedSpecial1 = true;
			}
			
			if(missionBranchOriData.specialMission02 != MissionSpecialType.None)
			{
				if(missionBranchRealData.hasFinishedSpecial2 == false 
					&& GetInstance().CheckSpecialFinished(missionBranchOriData.specialMission02, missionBranchOriData.special_02_para, false))
				{
					finishedGoodids.Add(missionBranchOriData.special_ID2);
					finishedGoodnums.Add(missionBranchOriData.special_num2);
					missionBranchRealData.hasFinishedSpecial2 = true;
				}
			}
			else
			{
				missionBranchRealData.hasFinishedSpecial2 = true;
			}
			break;
		
		}
		for(int i = 0; i < replayGoodids.Count; i ++)
		{
			
			// Gold rewards are scaled by the player's extra-gold property before they are added.
			// With moreGold 0.25 and amount 100, the amount becomes 100 + 25 = 125.
			DropGoodsType dropGoodsType = GoodsLoader.GetGoodsOriData(replayGoodids[i]).dropGoodsType;
			if(dropGoodsType == DropGoodsType.Gold && GameCtrl.GetInstance() != null)
			{
				float moreGold = GameCtrl.GetInstance().m_pCtrlPlayer.m_dMyCtrlPlayerData.m_dPropertyAdd.GetMoreGold;
				if(moreGold > float.Epsilon)
				{
					// The bonus is truncated by the int cast, so 0.25 × 3 adds nothing.
					replayGoodnums[i] += (int)(moreGold*replayGoodnums[i]);
				}
			}
			AddPlayerGoods(dropGoodsType, replayGoodnums[i]);
		}
		
		// Special rewards go through the same gold scaling as the regular rewards.
		for(int i = 0; i < finishedGoodids.Count; i ++)
		{
			DropGoodsType dropGoodsType = GoodsLoader.GetGoodsOriData(finishedGoodids[i]).dropGoodsType;
			if(dropGoodsType == DropGoodsType.Gold  && GameCtrl.GetInstance() != null)
			{
				float moreGold = GameCtrl.GetInstance().m_pCtrlPlayer.m_dMyCtrlPlayerData.m_dPropertyAdd.GetMoreGold;
				if(moreGold > float.Epsilon)
				{
					finishedGoodnums[i] += (int)(moreGold*finishedGoodnums[i]);
				}
			}
			AddPlayerGoods(dropGoodsType, finishedGoodnums[i]);
		}
	}
	///<summary>
	///重置情节相关内容
	///</summary>
	public void MissionSuccessClear()
	{
		// Marks the active mission finished, removes its marker, and resets the per-mission save
		// state.
		if(GameDataSave.ReceivedCurMissionMain)
		{
			MissionMainLoader.GetMissionMainRealData(GameDataSave.MissionMainID).hasFinished = true;
			DestroyMissionEffect(MissionUnlockType.Main, GameDataSave.MissionMainID);
			// The saved main ID is advanced to the last finished index plus one, then capped at
			// count minus one. With 10 kinds all finished, 10 is reduced to 9.
			List<int> ids = MissionMainLoader.GetMissionKindIDs();
			for(int i = 0; i < ids.Count; i ++)
			{
				if(MissionMainLoader.GetMissionMainRealData(ids[i]).hasFinished)
				{
					GameDataSave.MissionMainID = i+1;
				}
			}
			
		
			GameDataSave.MissionMainID = Mathf.Min(GameDataSave.MissionMainID,MissionMainLoader.GetMissionKindIDs().Count-1);
			
			// The daily-mission counter for main completions is incremented.
			DailyMissionLoader.GetDailyMissionRealtimeData().FinishMainMissionNum ++;
			//大地图执行任务会有 动作变大
			UI_Manage.GetInstance().uiPlayingUICreator.CheckButtonMissionScale();
		}
		else
		{
			MissionBranchLoader.GetMissionBranchRealData(GameDataSave.MissionBranchID).hasFinished = true;
			DestroyMissionEffect(MissionUnlockType.Branch, GameDataSave.MissionBranchID);
			DailyMissionLoader.GetDailyMissionRealtimeData().FinishSideMissionNum ++;
		}
		
		// The cursor and both "received" flags are cleared before the UI refresh and navigation
		// check, so IsInMission no longer blocks guidance.
		GameDataSave.MissionTypeCurrentIndex = 0;
		GameDataSave.ReceivedCurMissionMain = false;
		GameDataSave.ReceivedCurMissionBranch = false;
		UI_Manage.GetInstance().uiPlayingUICreator.UpdateMissionDescribeState();
		CheckMissionMainNav();
	}
	#endregion
	public void InitNextMission()
	{
		// Both main and branch mission state are initialised before navigation is re-evaluated, so
		// the check sees the fresh state.
		InitMissionMain(false);
		InitMissionBranch(false);
		CheckMissionMainNav();
	}
}
#endregion
