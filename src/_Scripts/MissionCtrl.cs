using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class MissionCtrl : MonoInstance<MissionCtrl>
{
#if MISSIONCTRL_VARIANT
    IEnumerator GenerateNonPermanentNpc(List<ModelBonesType> modelTypes, List<int> modelIDs)
    {
        List<GameObject> objs = new List<GameObject>();
        for (int i = 0; i < modelTypes.Count; i++)
        {
            var model = ModelsLoader.GetModelOriData(modelIDs[i]);
            var modelType = ModelTypeConvert.ConvertModel2ModelBoneType(modelTypes[i]);
            if (modelType != ModelBonesType.Horse)
            {
                var modelPath = model.New_Path + "Model _" + model.modelName + ".stream";
                var obj = CommonFunction.InstantiateObject(modelPath);
                objs.Add(obj);
            }
            else
            {
                var hasEquipment = MissionDataLoader.GetMissionOriData(GameDataSave.CurrentMissionID).findHorseHasEquipment == 1;
#if UNITY_EDITOR
                if (MissionDataLoader.GetMissionOriData(GameDataSave.CurrentMissionID).findHorseNoEquipment != (MissionDataLoader.GetMissionOriData(GameDataSave.CurrentMissionID).findHorseHasEquipment == 1 ? 0 : 1))
                {
                    Debug.LogError(string.Format("MissionID [{0}]: NoEquipment={1} HasEquipment={2}", GameDataSave.CurrentMissionID,
                                                                                                      MissionDataLoader.GetMissionOriData(GameDataSave.CurrentMissionID).findHorseNoEquipment,
                                                                                                      MissionDataLoader.GetMissionOriData(GameDataSave.CurrentMissionID).findHorseHasEquipment));
                }
#endif
                var horseModel = hasEquipment ? "Models/UnitPrefabs/Animals/horse_dressing_windBringBackMission" : "Models/UnitPrefabs/Animals/horse";
                objs.Add((GameObject)Object.Instantiate(Resources.Load(horseModel)));
            }
            StartCoroutine(AddNonPermanentNpcComponent(objs[i], modelType, ModelTypeConvert.ConvertModel2Animal(modelTypes[i]), model.ID, ScenePosType.None));
        }
        yield return null;
    }

    IEnumerator GeneratePoliceModel(List<int> modelIDs)
    {
        List<GameObject> objs = new List<GameObject>();
        for (int i = 0; i < modelIDs.Count; i++)
        {
            var model = ModelsLoader.GetModelOriData(modelIDs[i]);
            var modelType = ModelTypeConvert.ConvertModel2ModelBoneType(model.modelType);
            var modelPath = model.New_Path + "Model _" + model.modelName + ".stream";
            var obj = (GameObject)Object.Instantiate(Resources.Load(modelPath));
            objs.Add(obj);
            StartCoroutine(AddPoliceComponent(objs[i], modelType, ModelTypeConvert.ConvertModel2Animal(model.modelType), model.ID, ScenePosType.None));
        }
        yield return null;
    }

    IEnumerator GenerateGameObject(ModelBonesType modelBonesType, AnimalType animalType, string config)
    {
        var prefabPath = AnimalsLoader.GetAnimalOriData(animalType).New_Path + AnimalsLoader.GetAnimalOriData(animalType).New_Name + "_Anim.stream";
        var enermyPrent = CommonFunction.InstantiateObject(prefabPath);
        if ((Object)enermyPrent.animation != (Object)null)
        {
            enermyPrent.animation.cullingType = AnimationCullingType.BasedOnRenderers;
        }
        foreach (Transform t in enermyPrent.transform.GetComponentsInChildren<Transform>())
            t.gameObject.layer = GameCtrl.AnimalLayer;

        foreach (Renderer r in enermyPrent.transform.GetComponentsInChildren<Renderer>())
        {
            if ((Object)r is SkinnedMeshRenderer)
            {
                if (GameSystemSetting.ShouldAIUseLightProbe())
                {
                    r.useLightProbes = true;
                    r.sharedMaterial.shader = Shader.Find(Common.AnimalShaderType);
                }
                else
                    r.sharedMaterial.shader = Shader.Find("Unlit/Texture");
            }

            var smr = r as SkinnedMeshRenderer;
            if (smr != null)
                smr.updateWhenOffscreen = true;
        }

        yield return null;
    }

    IEnumerator AddEnemyComponent(GameObject enermy, ModelBonesType modelBonesType, AnimalType animalType, int ID, ScenePosType posType, bool isMission)
    {
        var player = enermy.GetComponent<Player>();
        player.InitPlayer(ModelTypeConvert.ConvertModelBone2PlayerType(modelBonesType));
        player.SetPlayerBones(enermy.transform, modelBonesType);
        if (enermy.GetComponent<AnimationCtrl>() == null)
            enermy.AddComponent<AnimationCtrl>();
        player.animationCtrl.InitAnmation(player, enermy, modelBonesType, animalType);
        player.animationCtrl.PlayAnimation(1, AnimationType.Idle_01, true);
        player.animationCtrl.PlayAnimation(1, AnimationType.bothHandsIdle_01_ForTransition, true);

        if (modelBonesType == ModelBonesType.Horse)
        {
            player.PlayAnimation(AnimationType.Horse_Stand_01);
        }

        var animalOriData = AnimalsLoader.GetAnimalOriData(animalType);
        player.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood = animalOriData.max_blood;
        player.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood = animalOriData.max_blood;
        player.m_player.m_dPlayerBaseData.m_dProperty.baseType = ModelTypeConvert.ConvertModelBone2PlayerType(modelBonesType);
        player.m_player.m_dPlayerBaseData.m_dAIdata.ID = ID;
        if (animalOriData.item_drop >= 0)
        {
            player.m_player.m_dPlayerBaseData.m_dAIdata.mustPickDropItem = animalOriData.must_pick == 1;
            player.m_player.m_dPlayerBaseData.m_dAIdata.hasDropItem = true;
            player.m_player.m_dPlayerBaseData.m_dAIdata.dropItemID = animalOriData.item_drop;
        }
        player.m_player.m_dPlayerBaseData.m_dAIdata.scenePosType = posType;
        player.m_player.m_dPlayerBaseData.m_dProperty.modelType = modelBonesType;
        player.m_player.m_dPlayerBaseData.m_dAIdata.animalType = animalType;
        player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = animalOriData.walk_speed;
        player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = animalOriData.run_speed;
        switch (modelBonesType)
        {
            case ModelBonesType.Horse:
            case ModelBonesType.Cowboy:
                {
                    Transform t = null;
                    if (posType != ScenePosType.None)
                    {
                        t = ScenePosCtrl.GetInstance().GetScenePos(posType);
                    }
                    if (t != null)
                    {
                        player.SetNavMesEnable(false);
                        player.SetPosition(t.position);
                        player.SetRotation(t.eulerAngles.y);
                        player.SetNavMesEnable(true);
                    }
                    else
                    {
                        player.SetNavMesEnable(false);
                        player.SetPosition(ModelInitPos.GetInstance().transform.position);
                        player.SetRotation(ModelInitPos.GetInstance().transform.eulerAngles.y);
                        player.SetNavMesEnable(true);
                    }
                    GameRegion.SetColliderRegion(modelBonesType, player);
                    break;
                }
            case ModelBonesType.Zombies:
                break;
        }
        if (ShadowObject == null)
        {
            ShadowObject = Resources.Load("Prefabs/Shadow");
        }
		player.Shadow = (GameObject)Instantiate(ShadowObject);
		player.Shadow.SetActiveRecursively(true);
		player.Shadow.transform.parent = player.gameObject.transform;
        player.Shadow.transform.localPosition = ShadowOffset;
        yield return null;
    }

    IEnumerator AddNonPermanentNpcComponent(GameObject enermy, ModelBonesType modelBonesType, AnimalType animalType, int ID, ScenePosType posType)
    {
        var player = enermy.GetComponent<Player>();
        player.InitPlayer(ModelTypeConvert.ConvertModelBone2PlayerType(modelBonesType));
        player.SetPlayerBones(enermy.transform, modelBonesType);
        if (enermy.GetComponent<AnimationCtrl>() == null)
            enermy.AddComponent<AnimationCtrl>();
        player.animationCtrl.InitAnmation(player, enermy, modelBonesType, animalType);
        player.animationCtrl.PlayAnimation(1, AnimationType.Idle_01, true);
        player.animationCtrl.PlayAnimation(1, AnimationType.bothHandsIdle_01_ForTransition, true);
        if (modelBonesType == ModelBonesType.Horse)
        {
            player.PlayAnimation(AnimationType.Horse_Stand_01);
        }

        var animalOriData = AnimalsLoader.GetAnimalOriData(animalType);
        player.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood = animalOriData.max_blood;
        player.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood = animalOriData.max_blood;
        player.m_player.m_dPlayerBaseData.m_dProperty.baseType = ModelTypeConvert.ConvertModelBone2PlayerType(modelBonesType);
        player.m_player.m_dPlayerBaseData.m_dAIdata.ID = ID;
        if (animalOriData.item_drop >= 0)
        {
            player.m_player.m_dPlayerBaseData.m_dAIdata.mustPickDropItem = animalOriData.must_pick == 1;
            player.m_player.m_dPlayerBaseData.m_dAIdata.hasDropItem = true;
            player.m_player.m_dPlayerBaseData.m_dAIdata.dropItemID = animalOriData.item_drop;
        }
        player.m_player.m_dPlayerBaseData.m_dAIdata.scenePosType = posType;
        player.m_player.m_dPlayerBaseData.m_dProperty.modelType = modelBonesType;
        player.m_player.m_dPlayerBaseData.m_dAIdata.animalType = animalType;
        player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = animalOriData.walk_speed;
        player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = animalOriData.run_speed;
        switch (modelBonesType)
        {
            case ModelBonesType.Horse:
            case ModelBonesType.Cowboy:
                {
                    Transform t = null;
                    if (posType != ScenePosType.None)
                    {
                        t = ScenePosCtrl.GetInstance().GetScenePos(posType);
                    }
                    if (t != null)
                    {
                        player.SetNavMesEnable(false);
                        player.SetPosition(t.position);
                        player.SetRotation(t.eulerAngles.y);
                        player.SetNavMesEnable(true);
                    }
                    else
                    {
                        player.SetNavMesEnable(false);
                        player.SetPosition(ModelInitPos.GetInstance().transform.position);
                        player.SetRotation(ModelInitPos.GetInstance().transform.eulerAngles.y);
                        player.SetNavMesEnable(true);
                    }
                    GameRegion.SetColliderRegion(modelBonesType, player);
                    break;
                }
            case ModelBonesType.Zombies:
                break;
        }
        if (ShadowObject == null)
        {
            ShadowObject = Resources.Load("Prefabs/Shadow");
        }
        player.Shadow = (GameObject)Instantiate(ShadowObject);
        player.Shadow.SetActiveRecursively(true);
        player.Shadow.transform.parent = player.gameObject.transform;
        player.Shadow.transform.localPosition = ShadowOffset;
        yield return null;
    }

    IEnumerator AddPoliceComponent(GameObject enermy, ModelBonesType modelBonesType, AnimalType animalType, int ID, ScenePosType posType)
    {
        var player = enermy.GetComponent<Player>();
        player.InitPlayer(ModelTypeConvert.ConvertModelBone2PlayerType(modelBonesType));
        player.SetPlayerBones(enermy.transform, modelBonesType);
        if (enermy.GetComponent<AnimationCtrl>() == null)
            enermy.AddComponent<AnimationCtrl>();
        player.animationCtrl.InitAnmation(player, enermy, modelBonesType, animalType);
        player.animationCtrl.PlayAnimation(1, AnimationType.Idle_01, true);
        player.animationCtrl.PlayAnimation(1, AnimationType.bothHandsIdle_01_ForTransition, true);
        var animalOriData = AnimalsLoader.GetAnimalOriData(animalType);
        player.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood = animalOriData.max_blood;
        player.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood = animalOriData.max_blood;
        player.m_player.m_dPlayerBaseData.m_dProperty.baseType = ModelTypeConvert.ConvertModelBone2PlayerType(modelBonesType);
        player.m_player.m_dPlayerBaseData.m_dAIdata.ID = ID;
        if (animalOriData.item_drop >= 0)
        {
            player.m_player.m_dPlayerBaseData.m_dAIdata.mustPickDropItem = animalOriData.must_pick == 1;
            player.m_player.m_dPlayerBaseData.m_dAIdata.hasDropItem = true;
            player.m_player.m_dPlayerBaseData.m_dAIdata.dropItemID = animalOriData.item_drop;
        }
        player.m_player.m_dPlayerBaseData.m_dAIdata.scenePosType = posType;
        player.m_player.m_dPlayerBaseData.m_dProperty.modelType = modelBonesType;
        player.m_player.m_dPlayerBaseData.m_dAIdata.animalType = animalType;
        player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = animalOriData.walk_speed;
        player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = animalOriData.run_speed;
        switch (modelBonesType)
        {
            case ModelBonesType.Horse:
            case ModelBonesType.Cowboy:
                {
                    Transform t = null;
                    if (posType != ScenePosType.None)
                    {
                        t = ScenePosCtrl.GetInstance().GetScenePos(posType);
                    }
                    if (t != null)
                    {
                        player.SetNavMesEnable(false);
                        player.SetPosition(t.position);
                        player.SetRotation(t.eulerAngles.y);
                        player.SetNavMesEnable(true);
                    }
                    else
                    {
                        player.SetNavMesEnable(false);
                        player.SetPosition(ModelInitPos.GetInstance().transform.position);
                        player.SetRotation(ModelInitPos.GetInstance().transform.eulerAngles.y);
                        player.SetNavMesEnable(true);
                    }
                    GameRegion.SetColliderRegion(modelBonesType, player);
                    break;
                }
            case ModelBonesType.Zombies:
                break;
        }
        if (ShadowObject == null)
        {
            ShadowObject = Resources.Load("Prefabs/Shadow");
        }
        player.Shadow = (GameObject)Instantiate(ShadowObject);
        player.Shadow.SetActiveRecursively(true);
        player.Shadow.transform.parent = player.gameObject.transform;
        player.Shadow.transform.localPosition = ShadowOffset;
        yield return null;
    }
#endif

	public Player AddAnimalComponent(GameObject Parent, GameObject animalObject, AnimalOriData animalOriData, ScenePosType posType)
	{	
		ModelBonesType modelBonesType = ModelTypeConvert.ConvertAnimal2ModelBoneType(animalOriData.animalType);
		GameCtrl.GetInstance().m_pEnemyFactory.SetEnemyParent(Parent.transform,false);

		if (animalObject.animation != null)
		{
			animalObject.animation.cullingType = AnimationCullingType.BasedOnRenderers;
		}

        foreach (Transform t in Parent.transform.GetComponentsInChildren<Transform>())
            t.gameObject.layer = GameCtrl.AnimalLayer;

        foreach (Renderer r in Parent.transform.GetComponentsInChildren<Renderer>())
		{
            if ((Object)r is SkinnedMeshRenderer)
			{
				if(GameSystemSetting.ShouldAIUseLightProbe())
				{
					r.useLightProbes = true;
					r.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");
				}
				else
					r.sharedMaterial.shader = Shader.Find("Unlit/Texture");
			}

            var smr = r as SkinnedMeshRenderer;
		    if (smr != null)
		        smr.updateWhenOffscreen = true;
		}

		Player player = Parent.GetComponent<Player>();
		if(player == null)
		{
			player = Parent.AddComponent<Player>();
		}
		if(Parent.GetComponent<AnimationCtrl>() == null)
			Parent.AddComponent<AnimationCtrl>();
		player.SetPosition(ModelInitPos.GetInstance().transform.position);
		NavMeshAgent nav = Parent.GetComponent<NavMeshAgent>();
		if(nav == null)
		{
			nav = Parent.AddComponent<NavMeshAgent>();
		}
		nav.radius = 0.3f;
		nav.enabled = true;
		switch(modelBonesType)
		{
		case ModelBonesType.Horse:
            player.InitPlayer(PlayerBaseType.Horse);
            player.SetPlayerBones(animalObject.transform, modelBonesType);
			player.animationCtrl.InitAnmation(player,animalObject,modelBonesType,animalOriData.animalType);
			player.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood = animalOriData.max_blood;
			player.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood = animalOriData.max_blood;
			player.m_player.m_dPlayerBaseData.m_dProperty.baseType = PlayerBaseType.Horse;

			player.m_player.m_dPlayerBaseData.m_dAIdata.ID = animalOriData.ID;
			if(animalOriData.item_drop >= 0)
			{
				player.m_player.m_dPlayerBaseData.m_dAIdata.mustPickDropItem = animalOriData.must_pick == 1;
				player.m_player.m_dPlayerBaseData.m_dAIdata.hasDropItem = true;
				player.m_player.m_dPlayerBaseData.m_dAIdata.dropItemID = animalOriData.item_drop;
			}
			player.m_player.m_dPlayerBaseData.m_dAIdata.scenePosType = posType;
			player.m_player.m_dPlayerBaseData.m_dProperty.modelType = modelBonesType;
			player.m_player.m_dPlayerBaseData.m_dAIdata.animalType = animalOriData.animalType;
			player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = animalOriData.walk_speed;
            player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = animalOriData.run_speed;

			Transform t = null;
			if(posType != ScenePosType.Null)
			{
				t = ScenePosCtrl.GetInstance().GetScenePos(posType);
			}
			if(t != null)
			{
				player.SetNavMesEnable(false);
				player.SetPosition(t.position);
				player.SetRotation(t.eulerAngles.y);
				player.SetNavMesEnable(true);
			}
			else
			{
				player.SetNavMesEnable(false);
				player.SetPosition(ModelInitPos.GetInstance().transform.position);
				player.SetRotation(ModelInitPos.GetInstance().transform.eulerAngles.y);
				player.SetNavMesEnable(true);
			}
			GameRegion.SetColliderRegion(modelBonesType,player);
			break;
		case ModelBonesType.Zombies:
			break;
		case ModelBonesType.NPC:
		case ModelBonesType.Cowboy:
            player.InitPlayer(PlayerBaseType.Cowboy);
            player.SetPlayerBones(animalObject.transform, modelBonesType);
            player.animationCtrl.InitAnmation(player, animalObject, modelBonesType, animalOriData.animalType);  
            player.animationCtrl.PlayAnimation(1, AnimationType.Idle_01, true);
            player.animationCtrl.PlayAnimation(1, AnimationType.bothHandsIdle_01_ForTransition, true);

			player.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood = animalOriData.max_blood;
			player.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood = animalOriData.max_blood;
			player.m_player.m_dPlayerBaseData.m_dProperty.baseType = PlayerBaseType.Cowboy;
			player.m_player.m_dPlayerBaseData.m_dAIdata.ID = animalOriData.ID;
			if(animalOriData.item_drop >= 0)
			{
				player.m_player.m_dPlayerBaseData.m_dAIdata.mustPickDropItem = animalOriData.must_pick == 1;
				player.m_player.m_dPlayerBaseData.m_dAIdata.hasDropItem = true;
				player.m_player.m_dPlayerBaseData.m_dAIdata.dropItemID = animalOriData.item_drop;
			}
			player.m_player.m_dPlayerBaseData.m_dAIdata.scenePosType = posType;
			player.m_player.m_dPlayerBaseData.m_dProperty.modelType = modelBonesType;
			player.m_player.m_dPlayerBaseData.m_dAIdata.animalType = animalOriData.animalType;
			player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = animalOriData.walk_speed;
            player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = animalOriData.run_speed;

			Transform t1 = null;
			if(posType != ScenePosType.Null)
			{
				t1 = ScenePosCtrl.GetInstance().GetScenePos(posType);
			}
			if(t1 != null)
			{
				player.SetNavMesEnable(false);
				player.SetPosition(t1.position);
				player.SetRotation(t1.eulerAngles.y);
				player.SetNavMesEnable(true);
			}
			else
			{
				player.SetNavMesEnable(false);
				player.SetPosition(ModelInitPos.GetInstance().transform.position);
				player.SetRotation(ModelInitPos.GetInstance().transform.eulerAngles.y);
				player.SetNavMesEnable(true);
			}
			GameRegion.SetColliderRegion(modelBonesType,player);
			break;
		}
		if(ShadowObject == null)
		{
			ShadowObject = Resources.Load("Prefabs/Shadow");
		}
		player.Shadow = Instantiate(ShadowObject) as GameObject;
		player.Shadow.SetActiveRecursively(true);
		player.Shadow.transform.parent = player.gameObject.transform;
        player.Shadow.transform.localPosition = ShadowOffset;
		return player;
		
	}
#if MISSIONCTRL_VARIANT
	IEnumerator GenerateGun(int gun_ID, Player player)
	{
        var paths = Loader.GetPakAndSharePaths();
		GunOriData dataGun = GunsLoader.GetGunOriData(gun_ID);
        string usePath = paths.pakPath;
        if (!CommonFunction.CheckPakFileExist(usePath))
            usePath = paths.sharePath;

		player.SetAnimationCallBack(player.animationCtrl.SetCallBack);

		GameObject gunObject = (GameObject)Resources.Load(usePath + dataGun.gunModel_Path);
		player.GetShootKned(GunOriData.GetGunTypeName(gun_ID, dataGun.gunType), gunObject);

		yield return 0;
	}

	IEnumerator GenerateKnife(int knife_ID, Player player)
	{
		GunOriData dataGun = GunsLoader.GetKnifeOriData(knife_ID);

        var paths = Loader.GetPakAndSharePaths();
        string usePath = paths.pakPath;
        if (!CommonFunction.CheckPakFileExist(usePath))
            usePath = paths.sharePath;
		player.SetAnimationCallBack(player.animationCtrl.SetCallBack);
		player.GetShootKned(GunOriData.GetGunTypeName(knife_ID, dataGun.gunType), 
			                (GameObject)Resources.Load(usePath + dataGun.gunModel_Path));
		
		yield return 0;
	}
	IEnumerator ChangeHorseClothes(AnimalType animalType)
	{
		if (!AnimalsLoader.IsEquipableHorse(animalType))
			yield break;

		var paths = Loader.GetPakAndSharePaths();
		string str = paths.pakPath;
		if (!CommonFunction.CheckPakFileExist(str))
			str = paths.sharePath;
		AnimalOriData animalOriData = AnimalsLoader.GetAnimalOriData(animalType);
		GameSaddle gameSaddle = player.m_player.m_dPlayerBaseData as GameSaddle;
		gameSaddle.aFCCtrl.ClearAnimal();
		string s1 = str + "" + animalOriData.New_Path + "" + animalOriData.New_Name + "_01" + ".FK";
		gameSaddle.aFCCtrl.LoadAnimal(s1);
		foreach (SaddleOriData saddleOriData1 in SaddlesLoader.GetAllSaddleOriData())
		{
			if (animalOriData.animalType == saddleOriData1.relative_horse)
			{
				foreach (ChangeAnimalType changeAnimalType in saddleOriData1.ChangeAnimalTypeList)
				{
					float num = Random.Range(0.0f, (float)saddleOriData1.ChangeAnimalTypeList.Count);
					if (changeAnimalType.appear_prob > 10000.0 * (double)num - 10000.0 && (double)changeAnimalType.appear_prob <= 10000.0 * (double)num)
					{
						string animalModel = changeAnimalType.animalModel;
						if (!AnimalsLoader.ExitAnimalOriData(animalModel))
							Debug.Log("NO animal..." + animalModel);
						AnimalType animalType1 = (AnimalType)System.Enum.Parse(typeof(AnimalType), ModelsLoader.GetModelOriData(animalModel).animalType);
						if (animalType1 != animalOriData.animalType)
						{
							gameSaddle.aFCCtrl.ClearAnimal();
							string s2 = str + "" + AnimalsLoader.GetAnimalOriData(AnimalOriData.GetAnimalTypeName(animalType1)).FK_Path;
							gameSaddle.aFCCtrl.LoadAnimal(s2);
							switch (animalType1)
							{
								case AnimalType.bear_really:
								case AnimalType.fox_really:
								case AnimalType.deer_really:
								case AnimalType.wolf_really:
								case AnimalType.cheetah_really:
								case AnimalType.Cow_really:
									foreach (Renderer renderer in this.player.m_player.model.transform.GetComponentsInChildren<Renderer>())
									{
										renderer.useLightProbes = true;
										renderer.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");

										var skinnedMeshRenderer = renderer as SkinnedMeshRenderer;
										if (skinnedMeshRenderer != null)
											skinnedMeshRenderer.updateWhenOffscreen = true;
									}
									break;
								default:
									foreach (Renderer renderer in this.player.m_player.model.transform.GetComponentsInChildren<Renderer>())
									{
										renderer.useLightProbes = true;
										renderer.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");

										var skinnedMeshRenderer = renderer as SkinnedMeshRenderer;
										if (skinnedMeshRenderer != null)
											skinnedMeshRenderer.updateWhenOffscreen = true;
									}
									break;
							}
							player.m_player.m_dPlayerBaseData.m_dProperty.baseType = ModelTypeConvert.ConvertModelBone2PlayerType(ModelTypeConvert.ConvertModel2ModelBoneType(changeAnimalType.animalModel));
						}
					}
				}
				break;
			}
		}
		yield return null;
	}
#endif
	public Player GetMissionPlayer(MissionUnlockType missionType, int missionID)
	{
		switch (missionType)
		{
			case MissionUnlockType.Main:
				if (missionMainPlayer.ContainsKey(missionID))
				{
					return missionMainPlayer[missionID];
				}
				break;
			case MissionUnlockType.Branch:
				if (missionBranchPlayers.ContainsKey(missionID))
				{
					return missionBranchPlayers[missionID];
				}
				break;
		}
		return null;
	}
	public void PlayerEnterMissionRegion(MissionUnlockType missionType, int missionID)
	{
		var player = GetMissionPlayer(missionType, missionID);
		if (player != null) MessageDispatcher.Instance.DispatchMsg(-1, player.m_player.ID(), FSMMessageType.EnterMissionArea);
	}
	public void PlayerExitMissionRegion(MissionUnlockType missionType, int missionID)
	{
		var player = GetMissionPlayer(missionType, missionID);
		if (player != null) MessageDispatcher.Instance.DispatchMsg(-1, player.m_player.ID(), FSMMessageType.ExitMissionArea);
	}
	public void AddDropItems(GameObject dropItem)
	{
		dropItems.Add(dropItem);
	}

	public bool GetDropGoods(int dropItemID, ref int DropGoodsID, ref int DropGoodsNum)
	{
		if(dropItemID < 0)
			return false;
		var dropItem = DropItemLoader.GetDropItemOriData(dropItemID);
		int itemID = -1;
		int num = 0;
		float rate = Random.Range(0.0f, 1f);
		if(dropItem.item1_id >= 0)
		{
			if(rate <= dropItem.item1_prob)
			{
				itemID = dropItem.item1_id;
				num = Random.Range(dropItem.item1_min, dropItem.item1_max + 1);
			}
		}
		if(itemID < 0 && dropItem.item2_id >= 0)
		{	
			if(rate <= dropItem.item1_prob + dropItem.item2_prob)
			{
				itemID = dropItem.item2_id;
				num = Random.Range(dropItem.item2_min, dropItem.item2_max + 1);
			}
		}
		if(itemID < 0 && dropItem.item3_id >= 0)
		{
			if(rate <= dropItem.item1_prob + dropItem.item2_prob + dropItem.item3_prob)
			{
				itemID = dropItem.item3_id;
				num = Random.Range(dropItem.item3_min, dropItem.item3_max + 1);
			}
		}
		if(itemID >= 0)
		{
			DropGoodsID = itemID;
			DropGoodsNum = num;
			return true;
		}
		return false;
	}

	public void PlayerNearDropItem(GameObject skinObject, ColliderType collideType)
	{
		if(dropItems.Contains(skinObject))
		{
			dropItems.Remove(skinObject);
		}
		DropItemCtrl dropItemCtrl = skinObject.GetComponent<DropItemCtrl>();
		if(dropItemCtrl.GoodIDs < 0)
		{
			Destroy(skinObject);
			return;
		}
		GoodsOriData goodsOriData = GoodsLoader.GetGoodsOriData(dropItemCtrl.GoodIDs);
		AddPlayerGoods(goodsOriData.dropGoodsType, dropItemCtrl.GoodNum);
		switch (goodsOriData.dropGoodsType)
		{
			case DropGoodsType.BloodVial:
			case DropGoodsType.BigBloodVial:
			case DropGoodsType.PistolAmmo:
			case DropGoodsType.ShotgunAmmo:
			case DropGoodsType.RifleAmmo:
			case DropGoodsType.DeerSkin:
			case DropGoodsType.CheetahSkin:
			case DropGoodsType.BearSkin:
			case DropGoodsType.WolfSkin:
			case DropGoodsType.FoxSkin:
			case DropGoodsType.GunPart1:
			case DropGoodsType.GunPart2:
			case DropGoodsType.GunPart3:
			case DropGoodsType.GunPart4:
			case DropGoodsType.Gold:
			case DropGoodsType.Diamond:
				MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(),FSMMessageType.Mission_PickedSkin,dropItemCtrl);
				break;
			default:
				break;
		}
		UI_Manage.GetInstance().ui_PlayingUIDropList.GenerateDropItem(goodsOriData.dropGoodsType,dropItemCtrl.GoodNum);
		Destroy(skinObject);
	}
	public static void AddPlayerGoods(DropGoodsType goodTypes, int number)
	{
		switch(goodTypes)
		{
			case DropGoodsType.BloodVial:
				GameDataSave.MinBloodCurNum += number;
				GameDataSave.MinBloodCurNum = Mathf.Clamp(GameDataSave.MinBloodCurNum,0,GameDataSave.MinBloodMaxNum);
				UI_Manage.GetInstance().uiPlayingUICreator.CheckBloodHints();
				break;
			case DropGoodsType.BigBloodVial:
				GameDataSave.MaxBloodCurNum += number;
				GameDataSave.MaxBloodCurNum = Mathf.Clamp(GameDataSave.MaxBloodCurNum,0,GameDataSave.MaxBloodMaxNum);
				UI_Manage.GetInstance().uiPlayingUICreator.CheckBloodHints();
				break;
			case DropGoodsType.PistolAmmo:
				GameDataSave.PistolBullet += number;
				GameDataSave.PistolBullet = Mathf.Clamp(GameDataSave.PistolBullet,0,GameDataSave.PistolBulletMax);
				if(GameCtrl.GetInstance() != null)
				{
					GameCtrl.GetInstance().myPlayer.UpdateBullets();
				}
				UI_Manage.GetInstance().uiPlayingUICreator.CheckShootAndReloadButton();
				break;
			case DropGoodsType.ShotgunAmmo:
				GameDataSave.ShotgunBullet += number;
				GameDataSave.ShotgunBullet = Mathf.Clamp(GameDataSave.ShotgunBullet,0,GameDataSave.ShotgunBulletMax);
				if(GameCtrl.GetInstance() != null)
				{
					GameCtrl.GetInstance().myPlayer.UpdateBullets();
				}
				UI_Manage.GetInstance().uiPlayingUICreator.CheckShootAndReloadButton();
				break;
			case DropGoodsType.RifleAmmo:
				GameDataSave.RilfeBullet += number;
				GameDataSave.RilfeBullet = Mathf.Clamp(GameDataSave.RilfeBullet,0,GameDataSave.RilfeBulletMax);
				if(GameCtrl.GetInstance() != null)
				{
					GameCtrl.GetInstance().myPlayer.UpdateBullets();
				}
				UI_Manage.GetInstance().uiPlayingUICreator.CheckShootAndReloadButton();
				break;
			case DropGoodsType.DeerSkin:
				GameDataSave.AniSkinDeer                += number;
				GameDataSave.AniSkinDeer                = Mathf.Max(GameDataSave.AniSkinDeer, 0);
				break;
			case DropGoodsType.CheetahSkin:
				GameDataSave.AniSkinCheetah             += number;
				GameDataSave.AniSkinCheetah             = Mathf.Max(GameDataSave.AniSkinCheetah, 0);
				break;
			case DropGoodsType.BearSkin:
				GameDataSave.AniSkinBeer                += number;
				GameDataSave.AniSkinBeer                = Mathf.Max(GameDataSave.AniSkinBeer, 0);
				break;
			case DropGoodsType.WolfSkin:
				GameDataSave.AniSkinWolf                += number;
				GameDataSave.AniSkinWolf                = Mathf.Max(GameDataSave.AniSkinWolf, 0);
				break;
			case DropGoodsType.FoxSkin:
				GameDataSave.AniSkinFox                 += number;
				GameDataSave.AniSkinFox                 = Mathf.Max(GameDataSave.AniSkinFox, 0);
				break;
			case DropGoodsType.GunPart1:
				GameDataSave.GunPart1                   += number;
				GameDataSave.GunPart1                   = Mathf.Max(GameDataSave.GunPart1, 0);
				break;
			case DropGoodsType.GunPart2:
				GameDataSave.GunPart2                   += number;
				GameDataSave.GunPart2                   = Mathf.Max(GameDataSave.GunPart2, 0);
				break;
			case DropGoodsType.GunPart3:
				GameDataSave.GunPart3                   += number;
				GameDataSave.GunPart3                   = Mathf.Max(GameDataSave.GunPart3, 0);
				break;
			case DropGoodsType.GunPart4:
				GameDataSave.GunPart4                   += number;
				GameDataSave.GunPart4                   = Mathf.Max(GameDataSave.GunPart4, 0);
				break;
			case DropGoodsType.WHISKY:
				AchievementLoader.GetAchievementRealtimeData().collect_whisky_num++;
				GameDataSave.CollectableBottle                += number;
				GameDataSave.CollectableBottle                = Mathf.Max(GameDataSave.CollectableBottle, 0);
				break;
			case DropGoodsType.Gold:
                AudioController.GetInstance().PlaySound( AudioName.get_golds, 1.0f);
				GameDataSave.AddGold(number);
				GameDataSave.Gold = Mathf.Max(GameDataSave.Gold,0);
				UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
				break;
			case DropGoodsType.Diamond:
                AudioController.GetInstance().PlaySound( AudioName.get_diamonds, 1.0f);
				GameDataSave.AddGem(number);
				GameDataSave.Gem = Mathf.Max(GameDataSave.Gem,0);
				UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
				break;
		}
	}
	public bool IsMissionKillingEnemyOrAnimal()
	{
		MissionBaseOriData missionData = null;
		MissionType missionType = GetCurMissionType(ref missionData);
		switch(missionType)
		{
			case MissionType.ArriveDes:
				return false;
			case MissionType.ArriveScene:
				return false;
			case MissionType.KillEnemy:
				return true;
			case MissionType.KillAllPeople:
				return false;
			case MissionType.SmallGame:
				return false;
			case MissionType.FindHorse:
				return false;
			case MissionType.RideHorseBack:
				return false;
			case MissionType.FindNpc:
				MissionFindGoodsOriData findNpcOriData = MissionFindGoodsLoader.GetMissionFindGoodsOriData(missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
				if(findNpcOriData.gameScene == GameSceneCtrl.GetCurrentScene())
				{
					if(findNpcOriData.hasEnemy)
						return true;
					else
						return false;
				}
				return false;
			case MissionType.FindGoods:
				MissionFindGoodsOriData findGoodsOriData = MissionFindGoodsLoader.GetMissionFindGoodsOriData(missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
				if(findGoodsOriData.gameScene == GameSceneCtrl.GetCurrentScene())
				{
					if(findGoodsOriData.hasEnemy)
						return true;
					else
						return false;
				}
				return false;
			case MissionType.BringBootyBack:
				return false;
			case MissionType.BringNpcBack:
				MissionBringBackOriData missionBringBackData = MissionBringBackLoader.GetMissionBringBackOriData(missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
				if(missionBringBackData.hasEnemy)
				{
					MissionKillEnemyOriData missionKillEnemyOriData = MissionKillEnemyLoader.GetMissionKillEnemyOriData(missionBringBackData.kill_enemy_id);
					if(missionKillEnemyOriData.gameScene == GameSceneCtrl.GetCurrentScene())
					{
						return true;
					}
				}
				return false;
		}
		return false;
	}
	private IEnumerator ClearMissionStepCtrler(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
	}
	private IEnumerator NextMissionStepCtrler(float waitTime, int nextIndex)
	{
		yield return new WaitForSeconds(waitTime);
		if(nextIndex > GameDataSave.MissionTypeCurrentIndex)
		{
			GameDataSave.MissionTypeCurrentIndex++;
			ParseMission(false);
		}
	}

	public void HideNonNpcAndPolice(Player player)
	{
		if (player == null)
			return;

		var registerdPlayer = player.m_player;
		gameCtrl.m_pEnemyFactory.DeletePlayerBase(registerdPlayer);
		player.SetActive(false);
	}

	public void HideNonNpcAndPolice()
    {
        for (int i = 0; i < this.nonTaskNonPerNpcPlayers.Count; i++)
        {
			var registerdPlayer = nonTaskNonPerNpcPlayers[i].m_player;
			this.gameCtrl.m_pEnemyFactory.DeletePlayerBase(registerdPlayer);
			this.nonTaskNonPerNpcPlayers[i].SetActive(false);
        }
        for (int i = 0; i < this.policePlayers.Count; i++)
        {
			var registerdPlayer = policePlayers[i].m_player;
			this.gameCtrl.m_pEnemyFactory.DeletePlayerBase(registerdPlayer);
            this.policePlayers[i].SetActive(false);
        }
		for (int i = 0; i < this.noneMissionAnimalPlayers.Count; i++)
		{
			var registerdPlayer = noneMissionAnimalPlayers[i].m_player;
			this.gameCtrl.m_pEnemyFactory.DeletePlayerBase(registerdPlayer);
			this.noneMissionAnimalPlayers[i].SetActive(false);
		}
    }

	/// <summary>
	/// 恢复游戏中非任务npc和警察的显示
	/// </summary>
	public void RecoverNonNpcAndPolice()
	{
		if (GameCtrl.GetInstance().m_pEnemyFactory.GetIsHidingPLayer())
			return;

        for (int i = 0; i < this.nonTaskNonPerNpcPlayers.Count; i++)
        {
            if (!this.gameCtrl.m_pEnemyFactory.ContainPlayerBase(this.nonTaskNonPerNpcPlayers[i].m_player))
            {
                this.gameCtrl.m_pEnemyFactory.RegisterPlayerBase(this.nonTaskNonPerNpcPlayers[i].m_player);
                this.nonTaskNonPerNpcPlayers[i].SetActive(true);
            }
        }
        for (int i = 0; i < this.policePlayers.Count; i++)
        {
            if (!this.gameCtrl.m_pEnemyFactory.ContainPlayerBase(this.policePlayers[i].m_player))
            {
                this.gameCtrl.m_pEnemyFactory.RegisterPlayerBase(this.policePlayers[i].m_player);
                this.policePlayers[i].SetActive(true);
            }
        }
		for (int i = 0; i < this.noneMissionAnimalPlayers.Count; i++)
		{
			if (!this.gameCtrl.m_pEnemyFactory.ContainPlayerBase(this.noneMissionAnimalPlayers[i].m_player))
			{
				this.gameCtrl.m_pEnemyFactory.RegisterPlayerBase(this.noneMissionAnimalPlayers[i].m_player);
				this.noneMissionAnimalPlayers[i].SetActive(true);
			}
		}
    }

    public void DisableEffect()
    {
        for (int i = 0; i < this.listEffects.Count; i++)
        {
            GunParticalEffectsCtrl.GetInstance().HideEffect(this.listEffects[i]);
        }
    }
    public void EnableEffect()
    {
        for (int i = 0; i < this.listEffects.Count; i++)
        {
            GunParticalEffectsCtrl.GetInstance().RecoverEffect(this.listEffects[i]);
        }
    }

    public void ReadGameData()
    {
        if (GameDataSave.HasSavedSpecialMissionData)
        {
            string str = string.Empty;
            GameDataSave.ReadSpecialMissionData(ref str);
            m_dMissionSpecialData = LitJson.JsonMapper.ToObject<MissionSpecialData>(str);
        }
        else
        {
            m_dMissionSpecialData = new MissionSpecialData();
        }
    }

    public void SaveGameData()
    {
        string str = LitJson.JsonMapper.ToJson(m_dMissionSpecialData);
        GameDataSave.SaveSpecialMissionData(ref str);
        GameDataSave.HasSavedSpecialMissionData = true;
    }
 
    /// <summary>
    /// 检查特殊过关条件是否达成
    /// </summary>
    public bool CheckSpecialFinished(MissionSpecialType specialMissionType, int para, bool isFailed = false)
    {
        switch (specialMissionType)
        {
            case MissionSpecialType.HitRate:
                if (m_dMissionSpecialData.HitSumNum <= 0)
                    return true;
                return ((float)m_dMissionSpecialData.HitNum / m_dMissionSpecialData.HitSumNum) >= (float)para / 100f;
            case MissionSpecialType.Headshot:
                return m_dMissionSpecialData.HeadShotNum >= para;
            case MissionSpecialType.FinishLessThanRound:
                return m_dMissionSpecialData.FinishRoundNum <= para;
            case MissionSpecialType.GainCoin:
                return m_dMissionSpecialData.GainCoinNum >= para;
            case MissionSpecialType.GainGoldMedal:
                return m_dMissionSpecialData.WinRanking == 1;
            case MissionSpecialType.MaxCombineNum:
                return m_dMissionSpecialData.MaxComboNum >= para;
            case MissionSpecialType.FinishMissionOneTime:
                return m_dMissionSpecialData.FinishRoundNum <= 1;
            case MissionSpecialType.FinishMissionInTime:
                if (isFailed) return false;
                return MathfVec.GetNativeSeconds() - this.m_dMissionSpecialData.StartMissionTimeSeconds <= para;
            case MissionSpecialType.OnlyUsePistolGun:
                return m_dMissionSpecialData.HasUsePistolGun && !m_dMissionSpecialData.HasUseKinife && !m_dMissionSpecialData.HasUseRilfe && !m_dMissionSpecialData.HasUseShotgun;
            case MissionSpecialType.KinfeKillEnemy:
                return m_dMissionSpecialData.KnifeKillEnmiesNum >= para;
            case MissionSpecialType.NoUseBlood:
                return !m_dMissionSpecialData.HasUsedBlood;
            case MissionSpecialType.KillEnemyOneShoot:
                return m_dMissionSpecialData.KillEnemyOneShoot;
            case MissionSpecialType.KillAllEnemyOnHorse:
                return m_dMissionSpecialData.KillEnemyNotOnHorseNum <= 0;
            case MissionSpecialType.OnlyUseShotgun:
                return !m_dMissionSpecialData.HasUsePistolGun && !m_dMissionSpecialData.HasUseKinife && !m_dMissionSpecialData.HasUseRilfe && m_dMissionSpecialData.HasUseShotgun;
            case MissionSpecialType.NoBeHurt:
                return !m_dMissionSpecialData.hasBeHurt;
            default:
                return false;
        }
    }
}
