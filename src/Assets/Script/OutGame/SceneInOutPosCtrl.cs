/*
 * Manages this scene's entry and exit points, looked up by type with the first match in the list
 * winning. On arrival, GetSceneInOutPlayerPos and GetSceneInOutCameraPos pick a pose from the
 * scene last fought in: the saved pose when that is the current scene, otherwise the portal
 * leading back to it. InitSceneInOutPos plays an effect at each point and records it in
 * listEffects, which DisableEffect and EnableEffect walk to hide and restore the effects.
 * CreateMissionHints destroys any previous MissionHintsEffect before making a new one, so at most
 * one hint object exists.
 */
using UnityEngine;
using System.Collections.Generic;

//场景中进出的位置
public class SceneInOutPosCtrl : MonoInstance<SceneInOutPosCtrl> {
	public List<SceneInOutPos> sceneInOutList;
	/// <summary>
	/// The hint object under a portal. DestroyMissionHints only deactivates it, and the next
	/// CreateMissionHints destroys it.
	/// </summary>
	GameObject MissionHintsEffect;//传送门的任务效果
	/// <summary>
	/// Effect ids played by InitSceneInOutPos, kept so they can be hidden and restored together;
	/// the list stays empty on very bad phones.
	/// </summary>
	List<Effects> listEffects = new List<Effects>();
	
	public static SceneInOutPosCtrl GetInstance()
	{
		return instance;
	}
	
	//创建即将可执行任务的提示
	public void CreateMissionHints(GameScenes gameScene, MissionUnlockType missionType)
	{
		DestroyMissionHints();
		
		//如果是在当前场景，则不显示
		if(GameSceneCtrl.GetCurrentScene() == gameScene)
		{
			return;
		}
		
		SceneInOutPos missionPos = null;
		// The hint goes on the portal to whichever scene GetNextScene returns for the current and
		// target scenes, not on a portal picked from the target directly.
		GameScenes nextScene = GameSceneCtrl.GetNextScene(GameSceneCtrl.GetCurrentScene(), gameScene);
		Vector3 pos = Vector3.zero;
		// There are two placements under the portal: 1.5 up at scale 1, or 2 up at scale 2. Each
		// case below picks one per destination.
		Vector3 defaultPos1 = new Vector3(0, 1.5f, 0.1f);
		Vector3 defaultPos2 = new Vector3(0, 2.0f, 0.1f);
		Vector3 scale = Vector3.one;
		Vector3 defaultScale1 = Vector3.one;;
		Vector3 defaultScale2 = new Vector3(2, 2, 2);
		switch(nextScene)
		{
		case GameScenes.Bar:
			missionPos = GetSceneInOutPos(SceneInOutType.ToBar);
			pos = defaultPos1;
			scale = defaultScale1;
			break;
		// The novice village exit in the Bar gets the low, small placement; in every other scene
		// it gets the high, doubled one.
		case GameScenes.NoviceVillage:
			if(GameSceneCtrl.GetCurrentScene() == GameScenes.Bar)
			{
				missionPos = GetSceneInOutPos(SceneInOutType.ToNoviceVillage);
				pos = defaultPos1;
				scale = defaultScale1;
			}
			else
			{
				missionPos = GetSceneInOutPos(SceneInOutType.ToNoviceVillage);
				pos = defaultPos2;
				scale = defaultScale2;
			}
			break;
		case GameScenes.Cell:
			missionPos = GetSceneInOutPos(SceneInOutType.ToCell);
			pos = defaultPos2;
			scale = defaultScale2;
			break;
		case GameScenes.Canyon:
			missionPos = GetSceneInOutPos(SceneInOutType.ToCanyon);
			pos = defaultPos2;
			scale = defaultScale2;
			break;
		// Falls back from ToForest to ToForest1 and then to ToForest2, switching to the low, small
		// placement once a fallback is used.
		case GameScenes.Forest:
			missionPos = GetSceneInOutPos(SceneInOutType.ToForest);
			pos = defaultPos2;
			scale = defaultScale2;
			if(missionPos == null)
			{
				missionPos = GetSceneInOutPos(SceneInOutType.ToForest1);
				pos = defaultPos1;
				scale = defaultScale1;
			}
			if(missionPos == null)
			{
				missionPos = GetSceneInOutPos(SceneInOutType.ToForest2);
				pos = defaultPos1;
				scale = defaultScale1;
			}
			break;
		case GameScenes.Mine:
			missionPos = GetSceneInOutPos(SceneInOutType.ToMine);
			pos = defaultPos1;
			scale = defaultScale1;
			break;
		case GameScenes.Cemetery:
			missionPos = GetSceneInOutPos(SceneInOutType.ToCemetery);
			pos = defaultPos2;
			scale = defaultScale2;
			break;
		}
		
		//如果此位置为空，则返回
		if(missionPos == null)
		{
			return;
		}
		
		//如果原来的任务还存在，则删掉
		if(MissionHintsEffect != null)
		{
			GameObject.Destroy(MissionHintsEffect);
		}
		
		switch(missionType)
		{
		case MissionUnlockType.Main:
			MissionHintsEffect = GameObject.Instantiate(Resources.Load("Prefabs/MissionMainEffect")) as GameObject;
			break;
		case MissionUnlockType.Branch:
			MissionHintsEffect = GameObject.Instantiate(Resources.Load("Prefabs/MissionSideEffect")) as GameObject;
			break;
		}
		
		// Parenting to TransmitEffect before setting the local values makes offset and scale
		// relative to the portal anchor, so the hint moves with it.
		MissionHintsEffect.transform.parent = missionPos.TransmitEffect;
		MissionHintsEffect.transform.localRotation = Quaternion.identity;
		MissionHintsEffect.transform.localPosition = pos;
		MissionHintsEffect.transform.localScale = scale;
		MissionHintsEffect.SetActiveRecursively(true);
	}
	
	//销毁新任务的提示
	public void DestroyMissionHints()
	{
		if(MissionHintsEffect != null)
		{
			MissionHintsEffect.SetActiveRecursively(false);
		}
	}
	
	//进入场景初始化特效
	public void InitSceneInOutPos()
	{
		// Very bad phones skip all portal effects, leaving listEffects empty, so DisableEffect and
		// EnableEffect do nothing.
		if(GameSystemSetting.IsVeryBadPhone())
		{
			return;
		}
		
		List<SceneInOutPos> listAll = GetInstance().sceneInOutList;
		for(int i = 0; i < listAll.Count; i ++)
		{
			SceneInOutType type = listAll[i].type;
			// Types with no case here, such as PlayerBurn, get no effect and are not recorded.
			switch(type)
			{
			case SceneInOutType.ToBar:
				listEffects.Add(Effects.SceneInOut_Bar_Door);
				// Each call places the effect at the world position and Euler angles of
				// TransmitEffect; the other EffectParam arguments are the same for every type.
				GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.SceneInOut_Bar_Door,
																new EffectParam(listAll[i].TransmitEffect.position,
												                                listAll[i].TransmitEffect.eulerAngles,
																				-1,
																				null,
												                                ScenePosType.Null,
																				true),
																null);
				break;
			case SceneInOutType.ToCanyon:
				listEffects.Add(Effects.SceneInOut_Canyon_Transmit);
				GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.SceneInOut_Canyon_Transmit,
																new EffectParam(listAll[i].TransmitEffect.position,
												                                listAll[i].TransmitEffect.eulerAngles,
																				-1,
																				null,
												                                ScenePosType.Null,
																				true),
																null);
				break;
			case SceneInOutType.ToCell:
				listEffects.Add(Effects.SceneInOut_Cell_Transmit);
				GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.SceneInOut_Cell_Transmit,
																new EffectParam(listAll[i].TransmitEffect.position,
												                                listAll[i].TransmitEffect.eulerAngles,
																				-1,
																				null,
												                                ScenePosType.Null,
																				true),
																null);
				break;
			case SceneInOutType.ToCemetery:
				listEffects.Add(Effects.SceneInOut_Cemetery_Transmit);
				GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.SceneInOut_Cemetery_Transmit,
																new EffectParam(listAll[i].TransmitEffect.position,
												                                listAll[i].TransmitEffect.eulerAngles,
																				-1,
																				null,
												                                ScenePosType.Null,
																				true),
																null);
				break;
			// All three forest types share one choice: a door effect when the current scene is the
			// Mine, and a transmit effect anywhere else.
			case SceneInOutType.ToForest:
			case SceneInOutType.ToForest1:
			case SceneInOutType.ToForest2:	
				if(GameSceneCtrl.GetCurrentScene() == GameScenes.Mine)
				{
					listEffects.Add(Effects.SceneInOut_Forest_Door);
					GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.SceneInOut_Forest_Door,
																	new EffectParam(listAll[i].TransmitEffect.position,
													                                listAll[i].TransmitEffect.eulerAngles,
																					-1,
																					null,
													                                ScenePosType.Null,
																					true),
																	null);
				}
				else
				{
					listEffects.Add(Effects.SceneInOut_Forest_Transmit);
					GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.SceneInOut_Forest_Transmit,
																	new EffectParam(listAll[i].TransmitEffect.position,
													                                listAll[i].TransmitEffect.eulerAngles,
																					-1,
																					null,
													                                ScenePosType.Null,
																					true),
																	null);
				}
				break;
			case SceneInOutType.ToMine:
				listEffects.Add(Effects.SceneInOut_Mine_Door);
				GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.SceneInOut_Mine_Door,
																new EffectParam(listAll[i].TransmitEffect.position,
												                                listAll[i].TransmitEffect.eulerAngles,
																				-1,
																				null,
												                                ScenePosType.Null,
																				true),
																null);
				break;
			case SceneInOutType.ToNoviceVillage:
				//从哥布林要塞回到新手村，并非过场动画，应该显示为大门
				if(GameSceneCtrl.GetCurrentScene() == GameScenes.Bar)
				{
					listEffects.Add(Effects.SceneInOut_NoviceVillage_Door);
					GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.SceneInOut_NoviceVillage_Door,
																	new EffectParam(listAll[i].TransmitEffect.position,
													                                listAll[i].TransmitEffect.eulerAngles,
																					-1,
																					null,
													                                ScenePosType.Null,
																					true),
																	null);
				}
				else
				{
					listEffects.Add(Effects.SceneInOut_NoviceVillage_Transmit);
					GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.SceneInOut_NoviceVillage_Transmit,
																	new EffectParam(listAll[i].TransmitEffect.position,
													                                listAll[i].TransmitEffect.eulerAngles,
																					-1,
																					null,
													                                ScenePosType.Null,
																					true),
																	null);
				}
				break;
			}
		}
	}
	
	//获取用于传送的特定场所
	public SceneInOutPos GetSceneInOutPos(SceneInOutType type)
	{
		// Linear search that returns the first entry of that type, or null if there is none; later
		// duplicates are never returned.
		for(int i = 0; i < sceneInOutList.Count; i ++)
		{
			if(sceneInOutList[i].type == type)
			{
				return sceneInOutList[i];
			}
		}
		return null;
	}
	
	//获取传送位置的人物初始位置与方向
	public void GetSceneInOutPlayerPos(ref Vector3 position, ref Quaternion rotation)
	{
		// Writes only through the ref parameters, so a lastFightingScene with no case leaves the
		// caller's values unchanged.
		SceneInOutPos sceneInOutPos = null;
		
		//如果上次所在的场景就是当前场景，则从上次保存信息中读取
		if(GameSceneCtrl.lastFightingScene == GameSceneCtrl.GetCurrentScene())
		{
			position = GameDataSave.ReadCurrentPlayerPosition();
			rotation = Quaternion.Euler(GameDataSave.ReadCurrentPlayerRotation());
			return;
		}
		
		// Otherwise the player appears at this scene's portal back to the scene last fought in;
		// for example, coming from the Canyon, the ToCanyon entry's transform gives the pose.
		switch(GameSceneCtrl.lastFightingScene)
		{
		case GameScenes.Null:
			//如果还没有被杀死过，仍要读小黑屋的位置
			if(!GameDataSave.PlayerHasBurn)
			{
				//先读取小黑屋的位置，查看是否有设定这个位置
				sceneInOutPos = GetSceneInOutPos(SceneInOutType.PlayerBurn);
				
				//如果没有配备，则使用默认值
				if(sceneInOutPos == null)
				{
					position = ModelInitPos.GetInstance().transform.position;
					rotation = ModelInitPos.GetInstance().transform.rotation;
				}
				//如果有配备，则用此值作为初始化位置
				else
				{
					position = sceneInOutPos.transform.position;
					rotation = sceneInOutPos.transform.rotation;
				}
			}
			else
			{
				position = GameDataSave.ReadCurrentPlayerPosition();
				rotation = Quaternion.Euler(GameDataSave.ReadCurrentPlayerRotation());
			}
			break;
		// From here on, each case expects its entry to be in sceneInOutList, because the result is
		// used without a null check.
		case GameScenes.Bar:
			sceneInOutPos = GetSceneInOutPos(SceneInOutType.ToBar);
			position = sceneInOutPos.transform.position;
			rotation = sceneInOutPos.transform.rotation;
			break;
		case GameScenes.Canyon:
			sceneInOutPos = GetSceneInOutPos(SceneInOutType.ToCanyon);
			position = sceneInOutPos.transform.position;
			rotation = sceneInOutPos.transform.rotation;
			break;
		case GameScenes.Cell:
			sceneInOutPos = GetSceneInOutPos(SceneInOutType.ToCell);
			position = sceneInOutPos.transform.position;
			rotation = sceneInOutPos.transform.rotation;
			break;
		case GameScenes.Forest:
			// Falls back to ToForest1 when the scene has no ToForest entry; ToForest2 is not tried
			// here.
			sceneInOutPos = GetSceneInOutPos(SceneInOutType.ToForest);
			if(sceneInOutPos == null)
			{
				sceneInOutPos = GetSceneInOutPos(SceneInOutType.ToForest1);
			}
			position = sceneInOutPos.transform.position;
			rotation = sceneInOutPos.transform.rotation;
			break;
		case GameScenes.NoviceVillage:
			sceneInOutPos = GetSceneInOutPos(SceneInOutType.ToNoviceVillage);
			position = sceneInOutPos.transform.position;
			rotation = sceneInOutPos.transform.rotation;
			break;
		case GameScenes.Mine:
			sceneInOutPos = GetSceneInOutPos(SceneInOutType.ToMine);
			position = sceneInOutPos.transform.position;
			rotation = sceneInOutPos.transform.rotation;
			break;
		case GameScenes.Cemetery:
			sceneInOutPos = GetSceneInOutPos(SceneInOutType.ToCemetery);
			position = sceneInOutPos.transform.position;
			rotation = sceneInOutPos.transform.rotation;
			break;
		}
	}
	
	//获取传送位置的相机初始位置与方向
	public void GetSceneInOutCameraPos(ref Vector3 position, ref Quaternion rotation)
	{
		// Follows GetSceneInOutPlayerPos but reads each portal's CameraInitPos. The saved-pose
		// cases return the saved player pose itself, and the Forest case uses the entry's own
		// transform.
		SceneInOutPos sceneInOutPos = null;
		
		if(GameSceneCtrl.lastFightingScene == GameSceneCtrl.GetCurrentScene())
		{
			position = GameDataSave.ReadCurrentPlayerPosition();
			rotation = Quaternion.Euler(GameDataSave.ReadCurrentPlayerRotation());
			return;
		}
		
		switch(GameSceneCtrl.lastFightingScene)
		{
		case GameScenes.Null:
			//如果还没有被杀死过，仍要读小黑屋的位置
			if(!GameDataSave.PlayerHasBurn)
			{
				//先读取小黑屋的位置，查看是否有设定这个位置
				sceneInOutPos = GetSceneInOutPos(SceneInOutType.PlayerBurn);
			}
			else
			{
				position = GameDataSave.ReadCurrentPlayerPosition();
				rotation = Quaternion.Euler(GameDataSave.ReadCurrentPlayerRotation());
				return;
			}
			break;
		case GameScenes.Bar:
			sceneInOutPos = GetSceneInOutPos(SceneInOutType.ToBar);
			position = sceneInOutPos.CameraInitPos.position;
			rotation = sceneInOutPos.CameraInitPos.rotation;
			break;
		case GameScenes.Canyon:
			sceneInOutPos = GetSceneInOutPos(SceneInOutType.ToCanyon);
			position = sceneInOutPos.CameraInitPos.position;
			rotation = sceneInOutPos.CameraInitPos.rotation;
			break;
		case GameScenes.Cell:
			sceneInOutPos = GetSceneInOutPos(SceneInOutType.ToCell);
			position = sceneInOutPos.CameraInitPos.position;
			rotation = sceneInOutPos.CameraInitPos.rotation;
			break;
		case GameScenes.Forest:
			sceneInOutPos = GetSceneInOutPos(SceneInOutType.ToForest);
			if(sceneInOutPos == null)
			{
				sceneInOutPos = GetSceneInOutPos(SceneInOutType.ToForest1);
			}
			position = sceneInOutPos.transform.position;
			rotation = sceneInOutPos.transform.rotation;
			break;
		case GameScenes.NoviceVillage:
			sceneInOutPos = GetSceneInOutPos(SceneInOutType.ToNoviceVillage);
			position = sceneInOutPos.CameraInitPos.position;
			rotation = sceneInOutPos.CameraInitPos.rotation;
			break;
		case GameScenes.Mine:
			sceneInOutPos = GetSceneInOutPos(SceneInOutType.ToMine);
			position = sceneInOutPos.CameraInitPos.position;
			rotation = sceneInOutPos.CameraInitPos.rotation;
			break;
		case GameScenes.Cemetery:
			sceneInOutPos = GetSceneInOutPos(SceneInOutType.ToCemetery);
			position = sceneInOutPos.CameraInitPos.position;
			rotation = sceneInOutPos.CameraInitPos.rotation;
			break;
		}
	}
	
	//玩家死亡的时候，将城市中的传送效果藏起来
	public void DisableEffect()
	{
		// Hides every recorded effect through GunParticalEffectsCtrl; EnableEffect walks the same
		// list to restore them.
		for(int i = 0; i < listEffects.Count; i ++)
		{
			GunParticalEffectsCtrl.GetInstance().HideEffect(listEffects[i]);
		}
	}
	
	//重生的时候，重新加载其中效果
	public void EnableEffect()
	{
		for(int i = 0; i < listEffects.Count; i ++)
		{
			GunParticalEffectsCtrl.GetInstance().RecoverEffect(listEffects[i]);
		}
	}
}
