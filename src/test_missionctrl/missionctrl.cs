/*
 * Builds and wires up scene characters for missions and the tutorial, all as coroutines that must
 * be started with StartCoroutine. FinishMission stops the mission timer, waits, then asks the UI
 * manager to show the success window. FindAnimal builds a tutorial enemy: it reuses or loads a
 * model, then sets layers, shaders, components, stats and spawn position, adds a shadow, registers
 * with the enemy factory and sends a tutorial FSM message. GenerateModel builds a mission or town
 * character from NPC or horse tables and files it by mission role. Both builders share the lazily
 * loaded ShadowObject prefab and gameCtrl.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Description：任务控制器，管功任务逻辑。
/// </summary>
public partial class MissionCtrl : MonoInstance<MissionCtrl>
{
    private IEnumerator FinishMission(float waitTime)
    {
        // The countdown is hidden at once, before the wait, so the timer cannot keep running while
        // the success window is still pending.
        UI_Manage.GetInstance().uiPlayingUICreator.DisableMissitonTimeRegulator();

        // WaitForSeconds counts scaled time, so a paused or slowed game delays the success window
        // by the same factor.
        yield return new WaitForSeconds(waitTime);

        // Opens the success window over the playing UI, with Main as the unlock type and 0 as the
        // last parameter.
        UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show, new UIMissionRelatePara(MissionRelateWindows.MissionSuccess, UIWindows.PlayingUI, MissionUnlockType.Main, 0));
    }

    private IEnumerator FindAnimal()
    {
        // Picks the enemy data row for the tutorial enemy from the list of known enemy NPC kind
        // IDs.
        List<int> npcIDs = EnemyNpcLoader.GetNPCenemyKindIDs();
        // The fixed ID 36 is used only while it is below the list count. Otherwise the last
        // entry's value is used as the ID (not as an index). For example, with 10 IDs the ID
        // becomes npcIDs[9].
        int objectID = 36;
        if (objectID >= npcIDs.Count)
            objectID = npcIDs[npcIDs.Count - 1];

        ModelBonesType npcType = ModelBonesType.NPC;
        ScenePosType scenePosType = ScenePosType.NV_TutorialEnemyBurnPos1;
        EnemyNpcOriData oriData = EnemyNpcLoader.GetNPCenemyOriData(objectID);
        GameObject playerGO = null;
        // The config string is the cache key for the model, both in the enemy cache and in the
        // character generator.
        string shooterConfig = CharacterGenerate.GetCommonCharacterConfig(oriData.animalType);

        // A model already held by the enemy cache is reused. Otherwise it is generated first and
        // then fetched from the character generator by the same config.
        if (gameCtrl.m_pEnermyGC.GameObjectHas(shooterConfig))
        {
            playerGO = gameCtrl.m_pEnermyGC.GameObjectGet(shooterConfig);
        }
        else
        {
            yield return StartCoroutine(GenerateGameObject(ModelBonesType.NPC, oriData.animalType, shooterConfig));//不能使用是否独占，保证模型加载全部完成才加载为当前要设置的model
            playerGO = gameCtrl.m_pCharacterGenerate.GetCommonCharacter(shooterConfig, oriData.animalType);
        }
        playerGO.transform.parent = gameCtrl.m_pEnemyFactory.transform;

        // With the legacy Animation component, BasedOnRenderers stops animating while none of the
        // model's renderers are visible.
        if (playerGO.animation != null)
        {
            playerGO.animation.cullingType = AnimationCullingType.BasedOnRenderers;
        }

        // GetComponentsInChildren includes the root, so the whole hierarchy moves to the enemy
        // layer, which is what hit tests and collisions see.
        Transform[] ts = playerGO.transform.GetComponentsInChildren<Transform>();
        for (int i = 0; i < ts.Length; i++)
        {
            Transform t = ts[i];
            t.gameObject.layer = GameCtrl.EnemyLayer;
        }


        // Changing sharedMaterial's shader affects every renderer that shares that material, not
        // only this enemy.
        SkinnedMeshRenderer[] smrs = playerGO.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < smrs.Length; i++)
        {
            SkinnedMeshRenderer smr = smrs[i];
            // Follows the player light-probe setting here, while GenerateModel uses the AI
            // setting.
            if (GameSystemSetting.ShouldPlayerUseLightProbe())
            {
                smr.useLightProbes = true;
                smr.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");
            }
            else
            {
                smr.sharedMaterial.shader = Shader.Find("Unlit/Texture");
            }
            // Keeps skinned bounds updated while off-screen, so culling does not use stale bounds
            // after an animation moves the mesh.
            smr.updateWhenOffscreen = true;
        }

        // Player and AnimationCtrl are reused if present and added if not, so a cached model that
        // already has them is not given duplicates. Both must exist before the InitPlayer and
        // InitAnmation calls below.
        TutorialEnemyPlayer = playerGO.GetComponent<Player>();
        if (TutorialEnemyPlayer == null)
        {
            TutorialEnemyPlayer = playerGO.AddComponent<Player>();
        }
        if (playerGO.GetComponent<AnimationCtrl>() == null)
        {
            playerGO.AddComponent<AnimationCtrl>();
        }
        // A temporary position. The character is moved to the tutorial spawn point further down.
        TutorialEnemyPlayer.SetPosition(ModelInitPos.GetInstance().transform.position);

        NavMeshAgent agent = playerGO.GetComponent<NavMeshAgent>();
        if (agent == null)
        {
            agent = playerGO.AddComponent<NavMeshAgent>();
        }
        // No obstacle avoidance and a 0.3 radius keep the tutorial enemy from being pushed around
        // by other agents.
        agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
        agent.radius = 0.3f;
        agent.enabled = true;

        // npcType is fixed to NPC above, so this switch always runs the NPC branch.
        switch (npcType)
        {
            case ModelBonesType.NPC:
                {
                    // Reads the same row as oriData, because objectID has not changed.
                    EnemyNpcOriData npcOriData = EnemyNpcLoader.GetNPCenemyOriData(objectID);

                    // InitPlayer runs before SetPlayerBones and InitAnmation, and the m_player
                    // data written below is filled only after InitPlayer.
                    TutorialEnemyPlayer.InitPlayer(PlayerBaseType.EnemyNPC);
                    TutorialEnemyPlayer.SetPlayerBones(playerGO.transform, npcType);
                    TutorialEnemyPlayer.animationCtrl.InitAnmation(TutorialEnemyPlayer, playerGO, npcType, oriData.animalType);
                    TutorialEnemyPlayer.animationCtrl.PlayAnimation(1.0f, AnimationType.Idle_01, true);
                    // Two looping idles are started, a full-body one and a two-hands transition
                    // layer.
                    TutorialEnemyPlayer.animationCtrl.PlayAnimation(1.0f, AnimationType.bothHandsIdle_01_ForTransition, true);

                    if (npcOriData.isUsingGun)
                    {
                        // Waits for the gun to be built and attached before the stats are written.
                        yield return StartCoroutine(GenerateGun(npcOriData.gun_ID, TutorialEnemyPlayer));
                    }

                    // Current blood starts equal to max blood, so the enemy spawns at full health.
                    TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood = npcOriData.max_blood;
                    TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood = npcOriData.max_blood;
                    TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dProperty.baseType = PlayerBaseType.EnemyNPC;
                    TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dAIdata.ID = objectID;
                    TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dAIdata.gunID = npcOriData.gun_ID;
                    TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dAIdata.scenePosType = scenePosType;
                    // A negative item_drop means no drop and leaves the drop fields untouched.
                    // must_pick equal to 1 makes the drop mandatory.
                    if (npcOriData.item_drop >= 0)
                    {
                        TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dAIdata.mustPickDropItem = npcOriData.must_pick == 1;
                        TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dAIdata.hasDropItem = true;
                        TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dAIdata.dropItemID = npcOriData.item_drop;
                    }
                    TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dProperty.modelType = npcType;
                    TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dAIdata.animalType = npcOriData.animalType;
                    TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dAIdata.maxBulletNum = npcOriData.bullet_num;
                    TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dAIdata.currentBulletNum = npcOriData.bullet_num;
                    TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dAIdata.canAttack = true;
                    TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dAIdata.attack = npcOriData.attack;
                    TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dAIdata.attackWaitTime = npcOriData.shoot_time;
                    TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dAIdata.HitRate = npcOriData.hit_rate;
                    // Sprinting is off, and the sprint cap is set to run_speed so both caps agree.
                    TutorialEnemyPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.CanSprint = false;
                    TutorialEnemyPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxSprintSpeed = npcOriData.run_speed;
                    TutorialEnemyPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = npcOriData.run_speed;
                    TutorialEnemyPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = npcOriData.walk_speed;
                    TutorialEnemyPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.NormalAcc = 5.0f;
                    TutorialEnemyPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.Dec = 5.0f;
                    // Called after every speed field is set, so steering receives the final caps
                    // and the acceleration of 5.
                    TutorialEnemyPlayer.m_dPlayerData.steering.m_dSteerData.SetMaxSpeed(TutorialEnemyPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed);
                }
                break;
        }


        // Sets up the collider region for the NPC bone layout so hits on this enemy can be told
        // apart by body region.
        GameRegion.SetColliderRegion(npcType, TutorialEnemyPlayer);

        if (scenePosType != ScenePosType.Null)
        {
            // Moves the enemy to the tutorial spawn point.
            Vector3 npcPos = ScenePosCtrl.GetInstance().GetScenePos(scenePosType).position;
            // The nav agent is switched off around the move so it does not keep the character at
            // its old navmesh spot.
            TutorialEnemyPlayer.SetNavMesEnable(false);
            TutorialEnemyPlayer.SetPosition(npcPos);
            TutorialEnemyPlayer.SetNavMesEnable(true);
        }

        // Waits one frame before adding the shadow.
        yield return null;
        // The shadow prefab is loaded from Resources once and reused by every later spawn in this
        // controller.
        if (ShadowObject == null)
        {
            ShadowObject = Resources.Load("Prefabs/Shadow");
        }
        TutorialEnemyPlayer.Shadow = Instantiate(ShadowObject) as GameObject;
        TutorialEnemyPlayer.Shadow.SetActiveRecursively(true);
        TutorialEnemyPlayer.Shadow.transform.parent = TutorialEnemyPlayer.gameObject.transform;
        // The shadow is parented to the character and kept at the shared ShadowOffset.
        TutorialEnemyPlayer.Shadow.transform.localPosition = ShadowOffset;

        // Registers with the enemy factory before the FSM message below, which addresses the enemy
        // by its player ID.
        GameCtrl.GetInstance().m_pEnemyFactory.RegisterPlayerBase(TutorialEnemyPlayer.m_player);

        // Sender -1, and the tutorial state message starts the enemy's tutorial behaviour.
        MessageDispatcher.Instance.
        DispatchMsg(-1, TutorialEnemyPlayer.m_player.ID() ,FSMMessageType.Npc_Tutorial);

        // The blood bar is keyed by the Neck transform and starts at current over max, which here
        // is full.
        UI_Manage.GetInstance().uiPlayingUIBloods.GenerateEnemyBlood(TutorialEnemyPlayer.Neck);
        UI_Manage.GetInstance().uiPlayingUIBloods.SetCurrentBlood(
            TutorialEnemyPlayer.Neck,
            TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood,
            TutorialEnemyPlayer.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood);
    }

    /// <summary>
    /// 按创建规则加载NPC
    /// </summary>
    /// <param name="animalType">Animal type.</param>
    /// <param name="npcID">Npc ID.</param>
    /// <param name="scenePosType">Scene position type.</param>
    /// <param name="setMissionTarget">If set to <c>true</c> set mission target.</param>
    /// <param name="missionID">Mission ID.</param>
    /// <param name="missionNpcType">Mission npc type.</param>
    private IEnumerator GenerateModel(AnimalType animalType, int npcID, ScenePosType scenePosType,
        bool setMissionTarget, int missionID, MissionNpcType missionNpcType)
    {
        //使用已经配置好的流程生成模型,用协程加载模型
        string npcConfig = string.Empty;
        // The generator singleton builds the model, and the instance held by gameCtrl hands it out
        // afterwards.
        CharacterGenerate charGenerate = CharacterGenerate.GetInstance();
        GameObject playerGO = null;
        
        // The bone type chosen from the animal type decides which data table and loader path are
        // used.
        ModelBonesType modelBoneType = ModelTypeConvert.ConvertAnimal2ModelBoneType(animalType);
        switch (modelBoneType)
        {
            case ModelBonesType.Cowboy:
            case ModelBonesType.NPC:
            case ModelBonesType.Lady:
            {
                NonTaskNpcOriData npcOriData = NonTaskNpcLoader.GetNPCenemyOriData(npcID);
                // For human types, animalType is replaced by the table's value, so animation setup
                // and the permanent-NPC message switch below use the table's type, not the
                // caller's.
                animalType = npcOriData.animalType;
                npcConfig = CharacterGenerate.GetCommonCharacterConfig(npcOriData.animalType);
                yield return StartCoroutine(charGenerate.GenerateCommonCharacter(npcConfig));
                playerGO = gameCtrl.m_pCharacterGenerate.GetCommonCharacter(npcConfig, npcOriData.animalType);
            }
                break;
            case ModelBonesType.Horse:
            {
                npcConfig = CharacterGenerate.GetHorseConfig(animalType);
                // The horse is generated with an empty config and then fetched by its horse config
                // string.
                yield return StartCoroutine(GenerateGameObject(ModelBonesType.Horse, animalType, string.Empty));
                playerGO = gameCtrl.m_pCharacterGenerate.GetHorseGO(npcConfig);
            }
                break;
        }

        //设置属性，动作
        SkinnedMeshRenderer[] smrs = playerGO.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < smrs.Length; i++)
        {
            SkinnedMeshRenderer smr = smrs[i];
            // Uses the AI light-probe setting, unlike the tutorial enemy.
            if (GameSystemSetting.ShouldAIUseLightProbe())
            {
                smr.useLightProbes = true;
                smr.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");
            }
            else
            {
                smr.sharedMaterial.shader = Shader.Find("Unlit/Texture");
            }
            smr.updateWhenOffscreen = true;
        }

        //设置出生点
        Transform posTransform = ScenePosCtrl.GetInstance().GetScenePos(scenePosType);
        // A missing spawn point is only logged. The model is still parented and kept at whatever
        // position it already has.
        if (posTransform == null)
        {
            Debug.Log("Mission pos: " + scenePosType.ToString() + " can not find");
        }
        gameCtrl.m_pEnemyFactory.SetEnemyParent(playerGO.transform, false);
        if (posTransform != null)
        {
            playerGO.transform.position = posTransform.position;
            playerGO.transform.localRotation = posTransform.rotation;
        }
        // Scale is reset to one after parenting under the enemy factory.
        playerGO.transform.localScale = Vector3.one;
        AnimationCtrl animationCtrl = playerGO.GetComponent<AnimationCtrl>();
        if (animationCtrl == null)
            animationCtrl = playerGO.AddComponent<AnimationCtrl>();

        //设置player控制
        Player player = playerGO.GetComponent<Player>();
        if (player == null)
            player = playerGO.AddComponent<Player>();

        NavMeshAgent agent = playerGO.GetComponent<NavMeshAgent>();
        if (agent == null)
            agent = playerGO.AddComponent<NavMeshAgent>();
		// Mission characters use low-quality avoidance, unlike the tutorial enemy, which uses
		// none.
		agent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
		agent.radius = 0.3f;
        agent.enabled = true;

        //初始化属性的界面原始数据
        player.InitPlayer(PlayerBaseType.MissionPerson);
        // The AI ID stores missionID, not npcID, so later lookups by this ID match the mission.
        player.m_player.m_dPlayerBaseData.m_dAIdata.ID = missionID;
        player.m_player.m_dPlayerBaseData.m_dAIdata.scenePosType = scenePosType;
        player.m_player.m_dPlayerBaseData.m_dAIdata.animalType = animalType;
        player.m_player.m_dPlayerBaseData.m_dProperty.modelType = modelBoneType;
        // Bones are set before InitAnmation, the same order FindAnimal uses.
        player.SetPlayerBones(playerGO.transform, modelBoneType);
        player.animationCtrl.InitAnmation(player, playerGO, modelBoneType, animalType);

        //阴影
        if (ShadowObject == null)
        {
            // Shares the prefab cache with FindAnimal. Here no frame is waited before the shadow
            // is created.
            ShadowObject = Resources.Load("Prefabs/Shadow");
        }
        player.Shadow = Instantiate(ShadowObject) as GameObject;
        player.Shadow.SetActiveRecursively(true);
        player.Shadow.transform.parent = playerGO.transform;
        player.Shadow.transform.localPosition = ShadowOffset;

        // Human types take blood and speeds from the non-task NPC table with acceleration 5.
        // Horses take only speeds from the animal table with acceleration 8, and their blood
        // fields are not set here.
        switch (modelBoneType)
        {
            case ModelBonesType.Cowboy:
            case ModelBonesType.NPC:
            case ModelBonesType.Lady:
            {
                NonTaskNpcOriData npcOriData = NonTaskNpcLoader.GetNPCenemyOriData(npcID);

                // Blood starts full.
                player.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood = npcOriData.max_blood;
                player.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood = npcOriData.max_blood;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.CanSprint = false;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxSprintSpeed = npcOriData.run_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = npcOriData.run_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = npcOriData.walk_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.NormalAcc = 5.0f;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.Dec = 5.0f;
                player.m_dPlayerData.steering.m_dSteerData.SetMaxSpeed(player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed);
            }
                break;
            case ModelBonesType.Horse:
            {
                // Horse rows are looked up by the same npcID in the animal table.
                AnimalOriData npcOriData = AnimalLoader.GetAnimalOriData(npcID);
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.CanSprint = false;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxSprintSpeed = npcOriData.run_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = npcOriData.run_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = npcOriData.walk_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.NormalAcc = 8.0f;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.Dec = 8.0f;
                player.m_dPlayerData.steering.m_dSteerData.SetMaxSpeed(player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed);
            }
                break;
        }

        //从场景中销毁Mod
        DestroyNPCPlayer(scenePosType);

        // Registered before any FSM message is sent to its ID.
        gameCtrl.m_pEnemyFactory.RegisterPlayerBase(player.m_player);

        // The mission role decides where the character is stored, which layer it gets and which
        // FSM message it receives.
        switch (missionNpcType)
        {
            case MissionNpcType.MainMissionNPC:
            {
                // Main-mission characters are stored by missionID, sent Idle and moved to the
                // mission-player layer.
                missionMainPlayer.Add(missionID, player);
                MessageDispatcher.Instance.
                DispatchMsg(-1, player.m_player.ID(),
                    FSMMessageType.Idle);
                Transform[] ts = player.transform.GetComponentsInChildren<Transform>();
                for (int i = 0; i < ts.Length; i++)
                {
                    Transform t = ts[i];
                    t.gameObject.layer = GameCtrl.missionPlayerLayer;
                }
                break;
            }
            case MissionNpcType.BranchMissionNPC:
            {
                // Branch-mission characters get the same setup, stored in the branch collection.
                missionBranchPlayers.Add(missionID, player);
                MessageDispatcher.Instance.
                DispatchMsg(-1, player.m_player.ID(),
                    FSMMessageType.Idle);
                Transform[] ts = player.transform.GetComponentsInChildren<Transform>();
                for (int i = 0; i < ts.Length; i++)
                {
                    Transform t = ts[i];
                    t.gameObject.layer = GameCtrl.missionPlayerLayer;
                }
                break;
            }
            case MissionNpcType.PermanentNPC:
            {
                // Permanent town NPCs go into a list and receive a role message chosen by
                // animalType. Animal types not listed below get no message.
                nonTaskPerNpcPlayers.Add(player);

                Transform[] ts = player.transform.GetComponentsInChildren<Transform>();
                for (int i = 0; i < ts.Length; i++)
                {
                    Transform t = ts[i];
                    t.gameObject.layer = GameCtrl.missionPlayerLayer;
                }

                switch (animalType)
                {
                    case AnimalType.Sheriff:
                    {
                        MessageDispatcher.Instance.
                        DispatchMsg(-1, player.m_player.ID(),
                                      FSMMessageType.Mission_NpcSheriff);
                    }
                        break;
                    case AnimalType.Groom:
                    {
                        MessageDispatcher.Instance.
                        DispatchMsg(-1, player.m_player.ID(),
                                      FSMMessageType.Mission_NpcGroom);
                    }
                        break;
                    case AnimalType.Blacksmith:
                    {
                        MessageDispatcher.Instance.
                        DispatchMsg(-1, player.m_player.ID(),
                                      FSMMessageType.Mission_NpcBlacksmith);
                    }
                        break;
                    case AnimalType.Shopowner:
                    {
                        MessageDispatcher.Instance.
                        DispatchMsg(-1, player.m_player.ID(),
                                      FSMMessageType.Mission_NpcShopowner);
                    }
                        break;
                    // Both Pro types share the dancer behaviour.
                    case AnimalType.Pro01:
                    case AnimalType.Pro02:
                    {
                        MessageDispatcher.Instance.
                        DispatchMsg(-1, player.m_player.ID(),
                                      FSMMessageType.Mission_NpcDancer);
                    }
                        break;
                    // Both Bid types share the waiter behaviour.
                    case AnimalType.Bid01:
                    case AnimalType.Bid02:
                    {
                        MessageDispatcher.Instance.
                        DispatchMsg(-1, player.m_player.ID(),
                                      FSMMessageType.Mission_NpcWaiter);
                    }
                        break;
                    case AnimalType.BountyHunter:
                    {
                        MessageDispatcher.Instance.
                        DispatchMsg(-1, player.m_player.ID(),
                                      FSMMessageType.Mission_NpcBountyHunter);
                    }
                        break;
                    // All six horse types share one horse behaviour.
                    case AnimalType.Horse1:
                    case AnimalType.Horse2:
                    case AnimalType.Horse3:
                    case AnimalType.Horse4:
                    case AnimalType.Horse5:
                    case AnimalType.Horse6:
                    {
                        MessageDispatcher.Instance.
                        DispatchMsg(-1, player.m_player.ID(),
                                      FSMMessageType.Mission_NpcHorse);
                    }
                        break;
                }
            }
                break;
            case MissionNpcType.NonPermanentNPC:
            {
                // Non-permanent characters are not stored or relayered here. They only receive the
                // ModelGenerate message.
                MessageDispatcher.Instance.
                DispatchMsg(-1, player.m_player.ID(),
                            FSMMessageType.ModelGenerate);
            }
                break;
        }

        if (setMissionTarget)
        {
            // Makes this character the mission's target.
            gameCtrl.m_MissionEntity.SetMissionPlayer(player);
        }

        //击杀任务人物
        if (IsInMissionKillAllPeople() && (modelBoneType != ModelBonesType.Horse))
        {
            // Gives it hit regions like the tutorial enemy's.
            GameRegion.SetColliderRegion(modelBoneType, player);

            Transform[] ts = player.transform.GetComponentsInChildren<Transform>();
            for (int i = 0; i < ts.Length; i++)
            {
                Transform t = ts[i];                    
                t.gameObject.layer = GameCtrl.EnemyLayer;
            }

            // Adds a minimap enemy marker that follows the character's Root transform.
            UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.EnemyPos, player.Root));
            // Adds a blood bar keyed by the Neck transform, filled from the blood values set
            // earlier. For horses these would be unset, which is why horses are excluded.
            UI_Manage.GetInstance().uiPlayingUIBloods.GenerateEnemyBlood(player.Neck);
            UI_Manage.GetInstance().uiPlayingUIBloods.SetCurrentBlood(
            player.Neck,
            player.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood,
            player.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood);
        }
    }
}
