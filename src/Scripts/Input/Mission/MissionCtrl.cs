/*
 * Turns enemy IDs into live, configured enemies in the scene, as coroutines that must be started
 * with StartCoroutine. CommonComponentAdd walks a list of NPC IDs one at a time. For each ID it
 * takes a cached model or builds a new one, hands it to GeneratePolice, and then either gives the
 * rider a shadow or builds a horse, seats the rider on it and links the two. GenerateGameObject
 * routes a bone type to the matching character-generator coroutine. GeneEnemyObject takes a model
 * that already exists and prepares it as an enemy: layers, shaders, components, stats from the
 * matching data table, spawn position, factory registration and UI. Every nested step is awaited
 * with yield return, so the steps run in order, each after the one before has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class MissionCtrl : MonoInstance<MissionCtrl>
{
    /// <summary>
    /// Handles modelIDs strictly in sequence: each iteration waits for its model, weapons and horse
    /// to finish before the next ID starts. An empty list finishes at once and creates nothing.
    /// </summary>
    IEnumerator CommonComponentAdd(List<int> modelIDs, List<PoliceOriData> pDatas)
    {
        for(int i = 0; i < modelIDs.Count; i++)
        {
            //view
            PoliceOriData pOData = PoliceLoader.GetNPCenemyOriData(modelIDs[i]);
            // Only IDs whose animal type maps to ModelBonesType.NPC are built; any other mapping
            // falls to the default branch and that ID is skipped silently.
            ModelBonesType modelType = ModelTypeConvert.ConvertAnimal2ModelBoneType(pOData.animalType);
            switch (modelType)
            {
                case ModelBonesType.NPC:
                    GameObject model = null;
                    Player player = null;
                    // The config string is the key for both the enemy object cache and the
                    // character generator. Both branches must leave model assigned, because the
                    // shadow and horse steps below read it.
                    string config = CharacterGenerate.GetCommonCharacterConfig(pOData.animalType);
                    // When the cache already holds an object for this config, it is reused
                    // directly and no generation coroutine runs.
                    if (gameCtrl.m_pEnermyGC.GameObjectHas(config))
                    {
                        model = gameCtrl.m_pEnermyGC.GameObjectGet(config);

                        yield return StartCoroutine(GeneratePolice(model, modelType, modelIDs[i], pOData.animalType, ScenePosType.Null));
                    }
                    else
                    {
                        // The generator coroutine must finish before GetCommonCharacter is called,
                        // because that call fetches the character just built for this config. The
                        // yield makes the loop wait.
                        yield return StartCoroutine(GenerateGameObject(modelType, pOData.animalType, config));

                        model = gameCtrl.m_pCharacterGenerate.GetCommonCharacter(config, pOData.animalType);

                        yield return StartCoroutine(GeneratePolice(model, modelType, modelIDs[i], pOData.animalType, ScenePosType.Null));
                    }

                    // A negative horse_ID means the NPC is on foot. Only those NPCs get a ground
                    // shadow here; mounted riders get none.
                    if(pOData.horse_ID < 0)
                    {
                        player = model.GetComponent<Player>();

                        //添加阴影
                        if(ShadowObject == null)
                        {
                            // The shadow prefab is loaded once and kept in ShadowObject. Each
                            // later enemy only instantiates the cached prefab.
                            ShadowObject = Resources.Load("Prefabs/Shadow");
                        }
                        player.Shadow = Instantiate(ShadowObject) as GameObject;
                        player.Shadow.SetActiveRecursively(true);
                        // Parented to the player root at ShadowOffset, so the shadow moves with
                        // the character without any per-frame code.
                        player.Shadow.transform.parent = player.gameObject.transform;
                        player.Shadow.transform.localPosition = ShadowOffset;
                    }

                    //generate horse NPC
                    AnimalOriData aOData;

                    if (pOData.horse_ID >= 0)
                    {
                        // horse_ID selects a row in the animal table; its animalType chooses which
                        // horse model and config to use.
                        aOData = AnimalLoader.GetAnimalOriData(pOData.horse_ID);

                        // The Horse branch of GenerateGameObject ignores config, so an empty
                        // string is passed. The horse config is worked out only afterwards to
                        // fetch the generated object.
                        yield return StartCoroutine(GenerateGameObject(ModelBonesType.Horse, aOData.animalType, string.Empty));

                        GameObject horse = null;
                        config = CharacterGenerate.GetHorseConfig(aOData.animalType);
                        horse = gameCtrl.m_pCharacterGenerate.GetHorseGO(config);

                        //create parent
                        GameObject horseParent = new GameObject();
                        horseParent.name = "Horse";

                        horse.transform.parent = horseParent.transform;
                        horse.transform.localPosition = Vector3.zero;
                        horse.transform.localRotation = Quaternion.identity;

                        Player horsePlayer = AddAnimalComponent(horseParent, horse, aOData, ScenePosType.Null); 

                        // Turning off isTrigger makes the horse's head and body boxes solid
                        // colliders instead of trigger volumes.
                        horsePlayer.headBoxCollider.isTrigger = false;
                        horsePlayer.bodyBoxCollider.isTrigger = false;

                        // The horse is registered with the enemy factory like any other enemy. The
                        // rider was set up earlier through GeneratePolice.
                        gameCtrl.m_pEnemyFactory.RegisterPlayerBase(horsePlayer.m_player);

                        Player humanPlayer = model.GetComponent<Player>();
                        // The horse is placed where the rider currently stands and turned the same
                        // way, before the rider is reparented onto it.
                        horseParent.transform.position = humanPlayer.GetPosition();
                        horseParent.transform.rotation = humanPlayer.GetRotation();

                        // Both start idle, with no target, before the riding animations are
                        // applied.
                        humanPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                        horsePlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);

                        //禁用导航组件
                        if (humanPlayer.navMeshAgent != null)
                        {
                            // The rider's agent is switched off before reparenting. An enabled
                            // NavMeshAgent drives its own transform, which would fight the
                            // parent-child attachment. Agent-less riders are allowed here.
                            humanPlayer.navMeshAgent.enabled = false;
                        }
                        // Zero local position and rotation seat the rider exactly on the horse's
                        // hang point; from then on the rider follows the horse.
                        humanPlayer.transform.parent = horsePlayer.HumanHangParent;
                        humanPlayer.transform.localPosition = Vector3.zero;
                        humanPlayer.transform.localRotation = Quaternion.identity;
    
                        // Layer 1 is stopped first, so the looping ride-idle clips on rider and
                        // horse are not blended with whatever that layer was playing.
                        humanPlayer.animationCtrl.StopAnimationLayer1();
                        humanPlayer.animationCtrl.PlayAnimation(1f, 0f, AnimationType.horseRideIdle01, true);
    
                        horsePlayer.animationCtrl.StopAnimationLayer1();
                        horsePlayer.animationCtrl.PlayAnimation(1f, 0f, AnimationType.horseRideIdle01_horse, true);
    
                        //执行枪附着在脚上的操作
                        humanPlayer.MountGunToFoot();

                        //禁用导航组件
                        horsePlayer.navMeshAgent.enabled = false;

                        horsePlayer.SetPosition(humanPlayer.GetPosition());

                        horsePlayer.navMeshAgent.enabled = true;

                        // Only the yaw of the rider's rotation is copied, so the horse stays
                        // upright even if the rider is tilted.
                        horsePlayer.SetRotation(humanPlayer.GetRotation().eulerAngles.y);

                        // The links are set in both directions, each side pointing to the other,
                        // before any message is sent.
                        humanPlayer.m_player.SetMyHorseOrRider(horsePlayer);
                        horsePlayer.m_player.SetMyHorseOrRider(humanPlayer);

                        // A sender of -1 is passed. The horse gets BeingRide and the rider gets
                        // RideAttack, both sent after the pair is fully linked and placed.
                        MessageDispatcher.Instance.DispatchMsg(-1, horsePlayer.m_player.ID(), FSMMessageType.BeingRide);
                        MessageDispatcher.Instance.DispatchMsg(-1, humanPlayer.m_player.ID(), FSMMessageType.RideAttack);                
                    }
                    break;
                default:
                    break;
            }
        }

    }

    /// <summary>
    /// Maps a bone type to a generator coroutine and waits for it to finish. Horse uses
    /// GenerateHorse and ignores config; each other listed type builds from config with
    /// GenerateCommonCharacter. Any unlisted type ends immediately and generates nothing.
    /// </summary>
    IEnumerator GenerateGameObject(ModelBonesType modelBonesType, AnimalType animalType, string config)
    {
        switch (modelBonesType)
        {
            case ModelBonesType.Horse:
                yield return StartCoroutine(gameCtrl.m_pCharacterGenerate.GenerateHorse());
                break;
            case ModelBonesType.NPC:
                yield return StartCoroutine(gameCtrl.m_pCharacterGenerate.GenerateCommonCharacter(config));
                break;
            case ModelBonesType.Zombies:
                yield return StartCoroutine(gameCtrl.m_pCharacterGenerate.GenerateCommonCharacter(config));
                break;
            case ModelBonesType.Ogre:
                yield return StartCoroutine(gameCtrl.m_pCharacterGenerate.GenerateCommonCharacter(config));
                break;
            case ModelBonesType.OgreBoss:
                yield return StartCoroutine(gameCtrl.m_pCharacterGenerate.GenerateCommonCharacter(config));
                break;
            case ModelBonesType.Bear:
            case ModelBonesType.Cheetah:
            case ModelBonesType.Wolf:
            case ModelBonesType.Deer:
            case ModelBonesType.Fox:
                yield return StartCoroutine(gameCtrl.m_pCharacterGenerate.GenerateCommonCharacter(config));
                break;
            case ModelBonesType.Cowboy:
                yield return StartCoroutine(gameCtrl.m_pCharacterGenerate.GenerateCommonCharacter(config));
                break;
            case ModelBonesType.Lady:
                yield return StartCoroutine(gameCtrl.m_pCharacterGenerate.GenerateCommonCharacter(config));
                break;
            default:
                yield break;
        }
    }
    
    /// <summary>
    /// Turns an existing model into a working enemy. The ID is read against a different data table
    /// depending on modelBonesType. posType decides whether the enemy moves to a spawn point, and
    /// isMission decides whether it joins the mission or just wanders. The order matters:
    /// components exist before stats are set, and placement happens before registration and UI.
    /// </summary>
    IEnumerator GeneEnemyObject(ModelBonesType modelBonesType, int ID, AnimalType animalType, ScenePosType posType, GameObject enermy, bool isMission = false)
    {
        enermy.transform.parent = GameCtrl.GetInstance().m_pEnemyFactory.transform;
        // For legacy Animation, BasedOnRenderers stops animating the model while none of its
        // renderers are visible.
        if(enermy.animation != null)
        {
            enermy.animation.cullingType = AnimationCullingType.BasedOnRenderers;
        }

        // GetComponentsInChildren includes the root itself, so the root and its active children
        // are all moved onto the enemy layer; inactive children are not returned and keep their
        // layer.
        Transform[] trans = enermy.transform.GetComponentsInChildren<Transform>();
        for(int i = 0; i < trans.Length; i++)
        {
            Transform t = trans[i];
            t.gameObject.layer = GameCtrl.EnemyLayer;
        }
        //skin shader
        //渲染 //lightMap//lightProbe
        SkinnedMeshRenderer[] sms = enermy.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < sms.Length; i++)
        {
            SkinnedMeshRenderer sm = sms[i];
            // Each renderer gets a light-probed Diffuse shader or a flat Unlit texture shader,
            // depending on the system setting. The change goes through sharedMaterial, so it also
            // affects every other renderer that shares that material.
            if(GameSystemSetting.ShouldAIUseLightProbe())
            {
                sm.useLightProbes = true;
                sm.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");
            }else
            {
                sm.sharedMaterial.shader = Shader.Find("Unlit/Texture"); 
            }
            // Skinned bounds keep updating while off-screen, so culling does not use stale bounds
            // when the enemy moves into view.
            sm.updateWhenOffscreen = true;
        }
        // Player and AnimationCtrl are added only when missing, so a reused model keeps the
        // components it already has.
        Player player = enermy.GetComponent<Player>();
        if(player == null)
        {
            player = enermy.AddComponent<Player>();
        }
        
        if(enermy.GetComponent<AnimationCtrl>() == null)
        {
            enermy.AddComponent<AnimationCtrl>();
        }
        
        // The model is first parked at the ModelInitPos point. It stays there only when posType is
        // Null; otherwise it is moved to a spawn point below.
        player.SetPosition(ModelInitPos.GetInstance().transform.position);

        // A missing agent is added. Every enemy then gets the same 0.3 radius and low-quality
        // avoidance, and the agent is enabled.
        NavMeshAgent navMeshAgent = enermy.GetComponent<NavMeshAgent>();
        if (navMeshAgent == null)
        {
            navMeshAgent = enermy.AddComponent<NavMeshAgent>();
        }

        //设置navMeshAgent属性
        navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
        navMeshAgent.radius = 0.3f;
        navMeshAgent.enabled = true; 

        // Each stat branch follows the same sequence: InitPlayer, SetPlayerBones, InitAnmation,
        // then copying table values. Types without a branch skip all of this but still go through
        // region, placement, registration and UI below.
        switch(modelBonesType)
        {
            case ModelBonesType.Zombies:
            {
                EnemyZombiesOriData zOriData = EnemyZombiesLoader.GetZombiesEnemyOriData(ID);
            
                player.InitPlayer(PlayerBaseType.Zombies);
            
                player.SetPlayerBones(enermy.transform, modelBonesType);
            
                player.animationCtrl.InitAnmation(player, enermy, modelBonesType, animalType);

                // Current health starts equal to max health, for example max_blood 100 gives
                // 100/100, so every enemy spawns at full health.
                player.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood = zOriData.max_blood;
                player.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood = zOriData.max_blood;
                player.m_player.m_dPlayerBaseData.m_dProperty.baseType = PlayerBaseType.Zombies;
                player.m_player.m_dPlayerBaseData.m_dProperty.modelType = modelBonesType;
                player.m_player.m_dPlayerBaseData.m_dAIdata.ID = ID;
                // A negative item_drop means no drop, and the drop fields are left untouched.
                // must_pick becomes true only for the value 1; any other value gives false.
                if(zOriData.item_drop >= 0)
                {
                    player.m_player.m_dPlayerBaseData.m_dAIdata.mustPickDropItem = zOriData.must_pick == 1;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.hasDropItem = true;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.dropItemID = zOriData.item_drop;
                }
                player.m_player.m_dPlayerBaseData.m_dAIdata.scenePosType = posType;
                player.m_player.m_dPlayerBaseData.m_dAIdata.animalType = animalType;
                // The crawl flag is copied only in this zombie branch.
                player.m_player.m_dPlayerBaseData.m_dAIdata.zombiesIsCrawl = zOriData.isCrawl;
                player.m_player.m_dPlayerBaseData.m_dAIdata.canAttack = true;
                player.m_player.m_dPlayerBaseData.m_dAIdata.attack = zOriData.attack;
                player.m_player.m_dPlayerBaseData.m_dAIdata.attackWaitTime = zOriData.attack_wait_time;
            
                // Sprinting is disabled, but MaxSprintSpeed still mirrors run_speed. Acceleration
                // and deceleration are fixed at 5. SetMaxSpeed runs last so the steering data
                // takes the completed values.
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.CanSprint = false;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxSprintSpeed = zOriData.run_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = zOriData.run_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = zOriData.walk_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.NormalAcc = 5.0f;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.Dec = 5.0f;
                player.m_dPlayerData.steering.m_dSteerData.SetMaxSpeed(player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed);
                break;
            }
            case ModelBonesType.Cheetah:
            case ModelBonesType.Bear:
            case ModelBonesType.Wolf:
            case ModelBonesType.Deer:
            case ModelBonesType.Fox:
            {
                // Every animal bone type reads the same animal table. Unlike the other branches,
                // canAttack comes from the table instead of being forced to true.
                AnimalOriData aOriData = AnimalLoader.GetAnimalOriData(ID);
            
                player.InitPlayer(PlayerBaseType.Animal);
            
                player.SetPlayerBones(enermy.transform, modelBonesType);
            
                player.animationCtrl.InitAnmation(player, enermy, modelBonesType, animalType);

                player.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood = aOriData.max_blood;
                player.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood = aOriData.max_blood;
                player.m_player.m_dPlayerBaseData.m_dProperty.baseType = PlayerBaseType.Animal;
                player.m_player.m_dPlayerBaseData.m_dProperty.modelType = modelBonesType;
                player.m_player.m_dPlayerBaseData.m_dAIdata.ID = ID;
                if(aOriData.item_drop >= 0)
                {
                    player.m_player.m_dPlayerBaseData.m_dAIdata.mustPickDropItem = aOriData.must_pick == 1;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.hasDropItem = true;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.dropItemID = aOriData.item_drop;
                }
                player.m_player.m_dPlayerBaseData.m_dAIdata.scenePosType = posType;
                player.m_player.m_dPlayerBaseData.m_dAIdata.animalType = animalType;
                player.m_player.m_dPlayerBaseData.m_dAIdata.canAttack = aOriData.canAttack;
                player.m_player.m_dPlayerBaseData.m_dAIdata.attack = aOriData.attack;
                player.m_player.m_dPlayerBaseData.m_dAIdata.attackWaitTime = aOriData.attack_wait_time;
            
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.CanSprint = false;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxSprintSpeed = aOriData.run_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = aOriData.run_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = aOriData.walk_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.NormalAcc = 5.0f;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.Dec = 5.0f;
                player.m_dPlayerData.steering.m_dSteerData.SetMaxSpeed(player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed);
                break;
            }
            case ModelBonesType.Ogre:
            {
                // Ogre and OgreBoss both use PlayerBaseType.Ogre but read separate tables, so the
                // same ID can mean different rows in each.
                EnemyOgreOriData eOriData = EnemyOgreLoader.GetOgreOriData(ID);
            
                player.InitPlayer(PlayerBaseType.Ogre);
            
                player.SetPlayerBones(enermy.transform, modelBonesType);
            
                player.animationCtrl.InitAnmation(player, enermy, modelBonesType, animalType);

                player.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood = eOriData.max_blood;
                player.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood = eOriData.max_blood;
                player.m_player.m_dPlayerBaseData.m_dProperty.baseType = PlayerBaseType.Ogre;
                player.m_player.m_dPlayerBaseData.m_dProperty.modelType = modelBonesType;
                player.m_player.m_dPlayerBaseData.m_dAIdata.ID = ID;
                if(eOriData.item_drop >= 0)
                {
                    player.m_player.m_dPlayerBaseData.m_dAIdata.mustPickDropItem = eOriData.must_pick == 1;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.hasDropItem = true;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.dropItemID = eOriData.item_drop;
                }
                player.m_player.m_dPlayerBaseData.m_dAIdata.scenePosType = posType;
                player.m_player.m_dPlayerBaseData.m_dAIdata.animalType = animalType;
                player.m_player.m_dPlayerBaseData.m_dAIdata.canAttack = true;
                player.m_player.m_dPlayerBaseData.m_dAIdata.attack = eOriData.attack;
                player.m_player.m_dPlayerBaseData.m_dAIdata.attackWaitTime = eOriData.attack_wait_time;
            
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.CanSprint = false;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxSprintSpeed = eOriData.run_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = eOriData.run_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = eOriData.walk_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.NormalAcc = 5.0f;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.Dec = 5.0f;
                player.m_dPlayerData.steering.m_dSteerData.SetMaxSpeed(player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed);
                break;
            }
            case ModelBonesType.OgreBoss:
            {
                EnemyOgreBossOriData eOriData = EnemyOgreBossLoader.GetOgreBossOriData(ID);
            
                player.InitPlayer(PlayerBaseType.Ogre);
            
                player.SetPlayerBones(enermy.transform, modelBonesType);
            
                player.animationCtrl.InitAnmation(player, enermy, modelBonesType, animalType);

                player.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood = eOriData.max_blood;
                player.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood = eOriData.max_blood;
                player.m_player.m_dPlayerBaseData.m_dProperty.baseType = PlayerBaseType.Ogre;
                player.m_player.m_dPlayerBaseData.m_dProperty.modelType = modelBonesType;
                player.m_player.m_dPlayerBaseData.m_dAIdata.ID = ID;
                if(eOriData.item_drop >= 0)
                {
                    player.m_player.m_dPlayerBaseData.m_dAIdata.mustPickDropItem = eOriData.must_pick == 1;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.hasDropItem = true;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.dropItemID = eOriData.item_drop;
                }
                player.m_player.m_dPlayerBaseData.m_dAIdata.scenePosType = posType;
                player.m_player.m_dPlayerBaseData.m_dAIdata.animalType = animalType;
                player.m_player.m_dPlayerBaseData.m_dAIdata.canAttack = true;
                player.m_player.m_dPlayerBaseData.m_dAIdata.attack = eOriData.attack;
                player.m_player.m_dPlayerBaseData.m_dAIdata.attackWaitTime = eOriData.attack_wait_time;
            
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.CanSprint = false;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxSprintSpeed = eOriData.run_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = eOriData.run_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = eOriData.walk_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.NormalAcc = 5.0f;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.Dec = 5.0f;
                player.m_dPlayerData.steering.m_dSteerData.SetMaxSpeed(player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed);
                break;
            }
            case ModelBonesType.NPC:
            {
                EnemyNpcOriData nOriData = EnemyNpcLoader.GetNPCenemyOriData(ID);
            
                player.InitPlayer(PlayerBaseType.EnemyNPC);
            
                player.SetPlayerBones(enermy.transform, modelBonesType);
            
                player.animationCtrl.InitAnmation(player, enermy, modelBonesType, animalType);
                // Two looping idle clips start before the weapons are attached, so the NPC is
                // already animated while GenerateGun and GenerateKnife run.
                player.animationCtrl.PlayAnimation(1f, AnimationType.Idle_01, true);
                player.animationCtrl.PlayAnimation(1f, AnimationType.bothHandsIdle_01_ForTransition, true);
                //替换武器和替换刀
                //武器
                if (nOriData.isUsingGun)
                {
                    // A gun is generated only when isUsingGun is set, and a knife only when
                    // knife_ID is non-negative. Each is awaited before the stats are written.
                    yield return StartCoroutine(GenerateGun(nOriData.gun_ID, player));
                }

                //刀
                if (nOriData.knife_ID >= 0)
                {
                    yield return StartCoroutine(GenerateKnife(nOriData.knife_ID, player));
                }
                player.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood = nOriData.max_blood;
                player.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood = nOriData.max_blood;
                player.m_player.m_dPlayerBaseData.m_dProperty.baseType = PlayerBaseType.EnemyNPC;
                player.m_player.m_dPlayerBaseData.m_dAIdata.ID = ID;
                // gunID is stored even when isUsingGun is false.
                player.m_player.m_dPlayerBaseData.m_dAIdata.gunID = nOriData.gun_ID;
                player.m_player.m_dPlayerBaseData.m_dAIdata.scenePosType = posType;
                if(nOriData.item_drop >= 0)
                {
                    player.m_player.m_dPlayerBaseData.m_dAIdata.mustPickDropItem = nOriData.must_pick == 1;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.hasDropItem = true;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.dropItemID = nOriData.item_drop;
                }
                player.m_player.m_dPlayerBaseData.m_dProperty.modelType = modelBonesType;
                player.m_player.m_dPlayerBaseData.m_dAIdata.animalType = animalType;
                // Max and current bullet counts both start at bullet_num. shoot_time serves as the
                // attack wait time for NPCs.
                player.m_player.m_dPlayerBaseData.m_dAIdata.maxBulletNum = nOriData.bullet_num;
                player.m_player.m_dPlayerBaseData.m_dAIdata.currentBulletNum = nOriData.bullet_num;
                player.m_player.m_dPlayerBaseData.m_dAIdata.canAttack = true;
                player.m_player.m_dPlayerBaseData.m_dAIdata.attack = nOriData.attack;
                player.m_player.m_dPlayerBaseData.m_dAIdata.attackWaitTime = nOriData.shoot_time;
                player.m_player.m_dPlayerBaseData.m_dAIdata.HitRate = nOriData.hit_rate;
            
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.CanSprint = false;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxSprintSpeed = nOriData.run_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = nOriData.run_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = nOriData.walk_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.NormalAcc = 5.0f;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.Dec = 5.0f;
                player.m_dPlayerData.steering.m_dSteerData.SetMaxSpeed(player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed);
                break;
            }
            default:
                break;
        }
        
        // The collider region is applied to every enemy, including types that took the default
        // branch.
        GameRegion.SetColliderRegion(modelBonesType, player);
        
        // ScenePosType.Null keeps the ModelInitPos position. Any other value fetches a spawn point
        // and moves the enemy there with its agent toggled off, as with the horse above.
        if(posType != ScenePosType.Null)
        {
            Vector3 pos = EnemyPosCtrl.GetInstance().GetEnemyBurnPos(modelBonesType, posType);

            player.SetNavMesEnable(false);
            player.SetPosition(pos);
            player.SetNavMesEnable(true);
        }

        // One frame passes between placement and registration with the enemy factory.
        yield return null;

        gameCtrl.m_pEnemyFactory.RegisterPlayerBase(player.m_player);

        // Mission enemies are added to the mission entity, get a minimap marker and receive
        // ModelGenerate. All others receive only WalkRondom.
        if(isMission)
        {
            gameCtrl.m_MissionEntity.AddEnemy(player.m_player);
            UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.EnemyPos, player.Root));
            MessageDispatcher.Instance.DispatchMsg(-1, player.m_player.ID(), FSMMessageType.ModelGenerate);
        }else
        {
            MessageDispatcher.Instance.DispatchMsg(-1, player.m_player.ID(), FSMMessageType.WalkRondom);
        }

        // The health bar is anchored at the Neck transform and filled from the current and max
        // health set above, which start equal, so it shows full.
        UI_Manage.GetInstance().uiPlayingUIBloods.GenerateEnemyBlood(player.Neck);
        UI_Manage.GetInstance().uiPlayingUIBloods.SetCurrentBlood(player.Neck, player.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood, player.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood);
    }
}
