/*
 * Spawns mission characters and enemy encounters. For each entry it looks up a data record by ID.
 * It then gets a model in one of two ways: it reuses an object from the enemy cache, keyed by
 * config name, or it waits for GenerateGameObject and fetches the result from the character
 * generator. It wraps the model into a Player and registers it with the enemy factory. The two
 * private mission coroutines build one NPC or horse, set it as the mission entity's target and
 * send state messages. GenerateAnimal and GenerateNonPermanentNPC walk parallel type and ID lists,
 * mounting NPCs that have a horse ID and giving other characters a shadow from the shared
 * ShadowObject prefab.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**!@brief
 * 任务控制器
 */
public partial class MissionCtrl:MonoInstance<MissionCtrl>
{
    /**!@brief 主任务交接NPC
    */
    private IEnumerator GenerateSaveNpcMainMissionNPC(MissionFindGoodsOriData findAnimalOriData,ScenePosType scenePosType)
    {
        // The record is read by goods_ID through AnimalLoader. Its animalType picks both the
        // branch below and the model config used to build the character.
        AnimalOriData mm = AnimalLoader.GetAnimalOriData(findAnimalOriData.goods_ID);
        GameObject modelGo = null;
        GameObject parentGo = null;
        Player playerPlayer = null;
        string m_nNPCConfigName = string.Empty;
        // Only the Horse, NPC and Cowboy bone types are handled. Any other converted type leaves
        // the switch, and the coroutine ends without spawning anything.
        switch(ModelTypeConvert.ConvertAnimal2ModelBoneType(mm.animalType))
        {
            //骑马的NPC
            case ModelBonesType.Horse:
            {
                // Yielding on StartCoroutine makes this coroutine wait until the horse model has
                // been generated, so GetHorseGO below can find it. The horse path passes an empty
                // config name and resolves the name from the animal type afterwards.
                yield return StartCoroutine(GenerateGameObject(ModelBonesType.Horse, mm.animalType, string.Empty));  

                modelGo = null;
                m_nNPCConfigName = CharacterGenerate.GetHorseConfig(mm.animalType);
                modelGo = gameCtrl.m_pCharacterGenerate.GetHorseGO(m_nNPCConfigName);

                // An empty root object holds the model at zero local offset and identity rotation,
                // so the root's transform stands for the model's placement.
                parentGo = new GameObject();
                parentGo.name = "Horse";

                modelGo.transform.parent = parentGo.transform;
                modelGo.transform.localPosition = Vector3.zero;
                modelGo.transform.localRotation = Quaternion.identity;

                // AddAnimalComponent turns the root and model into a Player for this record and
                // scene position. Both of its box colliders are then switched from trigger to
                // solid.
                playerPlayer = AddAnimalComponent(parentGo, modelGo, mm,scenePosType);
                playerPlayer.headBoxCollider.isTrigger = false;
                playerPlayer.bodyBoxCollider.isTrigger = false;  

                // GetComponentsInChildren includes the root itself, so the root and every child
                // part of the model are moved to DefaultLayer.
                Transform[] transArr = parentGo.transform.GetComponentsInChildren<Transform>();
                for(int i = 0;i < transArr.Length;++i)
                {
                    Transform trans = transArr[i];
                    trans.gameObject.layer = GameCtrl.DefaultLayer;
                }

                // 状态
                MessageDispatcher.Instance.DispatchMsg(-1,playerPlayer.m_player.ID(),FSMMessageType.Idle);

                // The horse becomes the mission entity's target and is registered with the enemy
                // factory before Mission_FindHorse is dispatched to the mission entity.
                GameCtrl.GetInstance().m_MissionEntity.SetTargetPlayer(playerPlayer);

                //将生成的怪物加入管理缓存
                gameCtrl.m_pEnemyFactory.RegisterPlayerBase(playerPlayer.m_player);

                // This horse path creates no shadow and no mini-map hint, unlike the person branch
                // below.
                MessageDispatcher.Instance.DispatchMsg(-1,GameCtrl.GetInstance().m_MissionEntity.ID(),FSMMessageType.Mission_FindHorse);
            }
            break;

            //人
            case ModelBonesType.NPC:
            // NPC and Cowboy share one branch. The model is generated with the Cowboy bone type in
            // both cases, and the config name is resolved first so GenerateGameObject builds that
            // exact config.
            case ModelBonesType.Cowboy: 
            {
                modelGo = null;
                m_nNPCConfigName = CharacterGenerate.GetCommonCharacterConfig(mm.animalType);
                yield return StartCoroutine(GenerateGameObject(ModelBonesType.Cowboy, mm.animalType, m_nNPCConfigName));  
                
                parentGo = new GameObject();
                parentGo.name = "Npc";

                // The model is fetched by the same config name that was just generated. Unlike the
                // horse branch, the root here is created after the wait rather than before the
                // lookup.
                modelGo = gameCtrl.m_pCharacterGenerate.GetCommonCharacter(m_nNPCConfigName, mm.animalType);
                modelGo.transform.parent = parentGo.transform;
                modelGo.transform.localPosition = Vector3.zero;
                modelGo.transform.localRotation = Quaternion.identity;

                playerPlayer = AddAnimalComponent(parentGo, modelGo, mm,scenePosType);
                playerPlayer.headBoxCollider.isTrigger = false;
                playerPlayer.bodyBoxCollider.isTrigger = false;
                
                // 敌人影子特效
                if(ShadowObject == null)
                {
                    // The shadow prefab is loaded from Resources only when ShadowObject is still
                    // null. After that it stays on the controller and is reused by every
                    // shadow-adding branch in these methods.
                    ShadowObject = Resources.Load("Prefabs/Shadow");
                }
                // Each character gets its own shadow instance, parented to the Player's object at
                // ShadowOffset so it moves with the character.
                playerPlayer.Shadow = Instantiate(ShadowObject) as GameObject;
                playerPlayer.Shadow.SetActiveRecursively(true);
                playerPlayer.Shadow.transform.parent = playerPlayer.gameObject.transform;
                playerPlayer.Shadow.transform.localPosition = ShadowOffset;

                Transform[] transArr = parentGo.transform.GetComponentsInChildren<Transform>();
                for(int i = 0;i < transArr.Length;++i)
                {
                    Transform trans = transArr[i];
                    trans.gameObject.layer = GameCtrl.DefaultLayer;
                }

                // 状态
                MessageDispatcher.Instance.DispatchMsg(-1,playerPlayer.m_player.ID(),FSMMessageType.Idle);
                // The sequence is the same as in the horse branch: Idle message, then mission
                // target, then factory registration.
                GameCtrl.GetInstance().m_MissionEntity.SetTargetPlayer(playerPlayer);

                //将生成的怪物加入管理缓存
                gameCtrl.m_pEnemyFactory.RegisterPlayerBase(playerPlayer.m_player);

                // An ArrivePos mini-map hint is anchored to the NPC's Root. Only this person
                // branch adds one.
                UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.ArrivePos,playerPlayer.Root));
    
                // 转任务状态
                MessageDispatcher.Instance.DispatchMsg(-1,GameCtrl.GetInstance().m_MissionEntity.ID(),FSMMessageType.Mission_SaveNpc);
            }
            break;
        }
    }

    /**!@brief 生成副任务NPC 跟随主角
    */
    private IEnumerator GenerateFindGoodsSubMissionNPC(MissionFindGoodsOriData findAnimalOriData,ScenePosType scenePosType)
    {
        // Only NPC and Cowboy types are handled here. Any other animal type leaves the switch
        // without spawning or registering anything.
        AnimalOriData mm = AnimalLoader.GetAnimalOriData(findAnimalOriData.goods_ID);
        GameObject modelGo = null;
        GameObject cowboyGo = new GameObject();
        Player cowboyPlayer = null;
        string m_nNPCConfigName = string.Empty;
        
        switch(ModelTypeConvert.ConvertAnimal2ModelBoneType(mm.animalType))
        {
            // NPC
            case ModelBonesType.NPC:
            case ModelBonesType.Cowboy:
            {
                modelGo = null;
                m_nNPCConfigName = CharacterGenerate.GetCommonCharacterConfig(mm.animalType);
                // Generation matches the main-mission person branch: the Cowboy bone type with a
                // config resolved beforehand, then the model fetched by that name into a fresh
                // root named Cowboy.
                yield return StartCoroutine(GenerateGameObject(ModelBonesType.Cowboy, mm.animalType, m_nNPCConfigName));  
                
                cowboyGo = new GameObject();
                cowboyGo.name = "Cowboy";

                modelGo = gameCtrl.m_pCharacterGenerate.GetCommonCharacter(m_nNPCConfigName, mm.animalType);
                modelGo.transform.parent = cowboyGo.transform;
                modelGo.transform.localPosition = Vector3.zero;
                modelGo.transform.localRotation = Quaternion.identity;

                // The follower gets a Player and solid colliders in the same way as the
                // main-mission NPC, but it is given no shadow.
                cowboyPlayer = AddAnimalComponent(cowboyGo, modelGo, mm,scenePosType);
                cowboyPlayer.headBoxCollider.isTrigger = false;
                cowboyPlayer.bodyBoxCollider.isTrigger = false;
                
                // 位置
                Vector3 playerBackward = GameCtrl.GetInstance().myPlayer.Heading();
                
                // The follower is placed beside the player. Heading() is rotated 90 degrees about
                // the Y axis, and one unit of that direction is added to m_pCtrlPlayer's position.
                // For example, with the controlled player at (10, 0, 5) and a turned unit
                // direction d, the raw spot is (10, 0, 5) + d.
                Vector3 playerLeftDir = MathfVec.TurnVec3WithAngle(playerBackward, 90, RotatePlane.Y);            
                Vector3 goodsPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition() + playerLeftDir * 1f;
                // goodsPos is passed by ref, so SampleNavMesh can replace it with a point sampled
                // on the navmesh under NavMeshAllMask before SetPosition uses it.
                MathfVec.SampleNavMesh(ref goodsPos,GameCtrl.NavMeshAllMask);

                // The nav mesh is switched off only for the SetPosition call and switched back on
                // right after. The mounting code in the other methods uses the same pattern with
                // navMeshAgent.enabled.
                cowboyPlayer.SetNavMesEnable(false);
                cowboyPlayer.SetPosition(goodsPos);
                cowboyPlayer.SetNavMesEnable(true);
                                
                Transform[] transArr = cowboyGo.transform.GetComponentsInChildren<Transform>();
                for(int i = 0;i < transArr.Length;++i)
                {
                    Transform trans = transArr[i];
                    trans.gameObject.layer = GameCtrl.DefaultLayer;
                }

                // The idle pose is started directly. FollowPlayerToDest then puts the NPC's state
                // machine into its waiting-to-follow state.
                cowboyPlayer.PlayIdle();

                // 待机接受跟随指令状态
                MessageDispatcher.Instance.DispatchMsg(-1,cowboyPlayer.m_player.ID(),FSMMessageType.FollowPlayerToDest);
                // The follower becomes the mission target and is registered. Unlike the
                // main-mission coroutine, no mission-state message is sent here.
                GameCtrl.GetInstance().m_MissionEntity.SetTargetPlayer(cowboyPlayer);

                //将生成的怪物加入管理缓存
                gameCtrl.m_pEnemyFactory.RegisterPlayerBase(cowboyPlayer.m_player);
            }
            break;
        }
    }

    /** 
	 * 生成角色GameObject
     * @param modelTypes：模型类型
     * @param modelIDs：模型ID
     * @param posType：出现类型
     * @param isMission：是否是任务
	 * @return null
	 */
    public IEnumerator GenerateAnimal(List<ModelBonesType> modelTypes,List<int> modelIDs,ScenePosType posType,bool isMission)
    {
        //最多同屏出现多少个人
        int maxEmemyNumber = GameSystemSetting.GetMaxEnemyNumer();
        // num indexes modelTypes and modelIDs in parallel, so modelIDs must hold at least as many
        // entries as are processed. The loop stops at whichever is smaller, the list size or the
        // setting. With 5 types and a cap of 3, entries 0 to 2 are spawned and entries 3 and 4 are
        // never read.
        int num = 0;
        
        while(num < modelTypes.Count && num < maxEmemyNumber)
        {
            //生成的怪物模型
            switch(modelTypes[num])
            {
                //NPC 普通
                case ModelBonesType.NPC:
                {
                    //创建出来的人
                    GameObject modelPersonalGo = null;
                    // modelPersonalPlayer stays null until a branch after spawning reads it from
                    // modelPersonalGo with GetComponent.
                    Player modelPersonalPlayer = null;

                    //找到对应的npc数据
                    EnemyNpcOriData npcAnimalOriData = EnemyNpcLoader.GetNPCenemyOriData(modelIDs[num]); 

                    //查找人物
                    string npcConfig = CharacterGenerate.GetCommonCharacterConfig(npcAnimalOriData.animalType);
                    // This is a cache check keyed by config name. On a hit, the object is taken
                    // from m_pEnermyGC and generation is skipped. On a miss, the coroutine waits
                    // for GenerateGameObject and then fetches the model from the character
                    // generator. Both paths then wait for GeneEnemyObject with the same arguments,
                    // so the object is set up before the code below reads its Player.
                    if(gameCtrl.m_pEnermyGC.GameObjectHas(npcConfig))
                    {
                        //从缓存里面拿怪物的模型
                        modelPersonalGo = gameCtrl.m_pEnermyGC.GameObjectGet(npcConfig);
                        yield return StartCoroutine(GeneEnemyObject(ModelBonesType.NPC, modelIDs[num], npcAnimalOriData.animalType, posType, modelPersonalGo, isMission));
                    }
                    else
                    {                    
                        yield return StartCoroutine(GenerateGameObject(ModelBonesType.NPC, npcAnimalOriData.animalType, npcConfig));  

                        modelPersonalGo = gameCtrl.m_pCharacterGenerate.GetCommonCharacter(npcConfig, npcAnimalOriData.animalType);
                        yield return StartCoroutine(GeneEnemyObject(ModelBonesType.NPC, modelIDs[num], npcAnimalOriData.animalType, posType, modelPersonalGo, isMission));
                    }

                    // A horse_ID of zero or more means the NPC rides, and the horse comes from
                    // AnimalLoader. Negative IDs take the else branch, which gives the NPC a
                    // shadow instead. A rider gets no shadow of its own.
                    if(npcAnimalOriData.horse_ID >= 0)
                    {
                        AnimalOriData mm = AnimalLoader.GetAnimalOriData(npcAnimalOriData.horse_ID);
                        // The horse model is generated fresh from its animal type each time. No
                        // cache lookup is made for horses.
                        yield return StartCoroutine(GenerateGameObject(ModelBonesType.Horse, mm.animalType, string.Empty));  
                                                
                        //创建马
                        GameObject modelHorseGo = null;

                        string m_nHorseConfigName = CharacterGenerate.GetHorseConfig(mm.animalType);
                        modelHorseGo = gameCtrl.m_pCharacterGenerate.GetHorseGO(m_nHorseConfigName);

                        GameObject horseGo = new GameObject();
                        horseGo.name = "Horse";

                        modelHorseGo.transform.parent = horseGo.transform;
                        modelHorseGo.transform.localPosition = Vector3.zero;
                        modelHorseGo.transform.localRotation = Quaternion.identity;

                        // The horse is a separate Player with solid colliders, registered with the
                        // enemy factory like any other spawned enemy.
                        Player horsePlayer = AddAnimalComponent(horseGo, modelHorseGo, mm,posType);
                        horsePlayer.headBoxCollider.isTrigger = false;
                        horsePlayer.bodyBoxCollider.isTrigger = false;

                        //将生成的怪物加入管理缓存
                        gameCtrl.m_pEnemyFactory.RegisterPlayerBase(horsePlayer.m_player);

                        //组建
                        modelPersonalPlayer = modelPersonalGo.GetComponent<Player>();
                        
                        // The horse root takes the rider's current position and rotation, so the
                        // pair appears where GeneEnemyObject left the NPC.
                        horseGo.transform.position = modelPersonalPlayer.GetPosition();
                        horseGo.transform.rotation = modelPersonalPlayer.GetRotation();

                        // Both rider and horse are put into the Idle move state before mounting.
                        modelPersonalPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle,null);
                        horsePlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle,null);

                        // The rider's agent, when present, is turned off before the rider is
                        // parented under the horse's HumanHangParent. An enabled NavMeshAgent
                        // would keep positioning the rider on its own instead of letting it follow
                        // the horse.
                        if(modelPersonalPlayer.navMeshAgent != null)
                        {
                            modelPersonalPlayer.navMeshAgent.enabled = false;
                        }
                        // Zero local position and identity rotation seat the rider exactly on the
                        // horse's hang point.
                        modelPersonalPlayer.transform.parent = horsePlayer.HumanHangParent;
                        modelPersonalPlayer.transform.localPosition = Vector3.zero;
                        modelPersonalPlayer.transform.localRotation = Quaternion.identity;
                        
                        // Layer 1 animation is stopped on both models before the matching rider
                        // and horse ride-idle clips are started, so the two animations begin
                        // together.
                        modelPersonalPlayer.animationCtrl.StopAnimationLayer1();
                        modelPersonalPlayer.animationCtrl.PlayAnimation(1,0,AnimationType.horseRideIdle01,true);

                        horsePlayer.animationCtrl.StopAnimationLayer1();
                        horsePlayer.animationCtrl.PlayAnimation(1,0,AnimationType.horseRideIdle01_horse,true);    
                        
                        modelPersonalPlayer.MountGunToFoot();
       
                        // The horse's agent is turned off for the move and turned back on at the
                        // rider's spot. Only the Y Euler angle of the rider's rotation is passed
                        // on as the horse's heading.
                        horsePlayer.navMeshAgent.enabled = false;
                        horsePlayer.SetPosition(modelPersonalPlayer.GetPosition());
                        horsePlayer.navMeshAgent.enabled = true;
                        horsePlayer.SetRotation(modelPersonalPlayer.GetRotation().eulerAngles.y);

                        // The link is set in both directions, so each Player can reach its
                        // partner.
                        modelPersonalPlayer.m_player.SetMyHorseOrRider(horsePlayer);
                        horsePlayer.m_player.SetMyHorseOrRider(modelPersonalPlayer);

                        // The horse's state machine is told it is being ridden, and the rider is
                        // switched to RideAttack.
                        MessageDispatcher.Instance.DispatchMsg(-1,horsePlayer.m_player.ID(),FSMMessageType.BeingRide);
                        MessageDispatcher.Instance.DispatchMsg(-1,modelPersonalPlayer.m_player.ID(),FSMMessageType.RideAttack);                    
                    }
                    else
                    {
                        // NPC影子
                        modelPersonalPlayer = modelPersonalGo.GetComponent<Player>();
                        // A foot NPC gets a shadow from the shared prefab, attached in the same
                        // way as in the mission branches.
                        if(ShadowObject == null)
                        {
                            ShadowObject = Resources.Load("Prefabs/Shadow");
                        }
                        modelPersonalPlayer.Shadow = Instantiate(ShadowObject) as GameObject;
                        modelPersonalPlayer.Shadow.SetActiveRecursively(true);
                        modelPersonalPlayer.Shadow.transform.parent = modelPersonalPlayer.gameObject.transform;
                        modelPersonalPlayer.Shadow.transform.localPosition = ShadowOffset;
                    }
                }
                break;

                //NPC 普通 僵尸
                case ModelBonesType.Zombies:
                {
                    //找到对应的npc数据
                    EnemyZombiesOriData zombiesAnimalOriData = EnemyZombiesLoader.GetZombiesEnemyOriData(modelIDs[num]);

                    //创建出来的人
                    GameObject modelPersonalGo = null;
                    Player modelPersonalPlayer = null; 

                    // Zombies follow the same cache-or-generate path using EnemyZombiesLoader
                    // data. They never mount a horse, and every zombie gets a shadow.
                    string npcConfig = CharacterGenerate.GetCommonCharacterConfig(zombiesAnimalOriData.animalType);
                    if(gameCtrl.m_pEnermyGC.GameObjectHas(npcConfig))
                    {
                        modelPersonalGo = gameCtrl.m_pEnermyGC.GameObjectGet(npcConfig);
                        yield return StartCoroutine(GeneEnemyObject(ModelBonesType.Zombies, modelIDs[num], zombiesAnimalOriData.animalType, posType, modelPersonalGo, isMission));
                    }
                    else
                    {
                        yield return StartCoroutine(GenerateGameObject(ModelBonesType.Zombies, zombiesAnimalOriData.animalType, npcConfig));  

                        modelPersonalGo = gameCtrl.m_pCharacterGenerate.GetCommonCharacter(npcConfig, zombiesAnimalOriData.animalType);
                        yield return StartCoroutine(GeneEnemyObject(ModelBonesType.Zombies, modelIDs[num], zombiesAnimalOriData.animalType, posType, modelPersonalGo, isMission));
                    }

                    modelPersonalPlayer = modelPersonalGo.GetComponent<Player>();
                    if(ShadowObject == null)
                    {
                        ShadowObject = Resources.Load("Prefabs/Shadow");
                    }
                    modelPersonalPlayer.Shadow = Instantiate(ShadowObject) as GameObject;
                    modelPersonalPlayer.Shadow.SetActiveRecursively(true);
                    modelPersonalPlayer.Shadow.transform.parent = modelPersonalPlayer.gameObject.transform;
                    modelPersonalPlayer.Shadow.transform.localPosition = ShadowOffset;
                }
                break;

                //NPC 普通 豹子
                case ModelBonesType.Cheetah:
                //NPC 普通 熊
                case ModelBonesType.Bear:
                //NPC 普通 狼
                case ModelBonesType.Wolf:
                //NPC 普通 鹿
                case ModelBonesType.Deer:
                //NPC 普通 狐狸
                case ModelBonesType.Fox:
                {
                    //找到对应的npc数据
                    AnimalOriData m_animalOriData = AnimalLoader.GetAnimalOriData(modelIDs[num]);
                
                    //创建出来的人
                    GameObject modelPersonalGo = null;
                    Player modelPersonalPlayer = null; 
                    
                    // The five animal types share one branch. That is why modelTypes[num] itself
                    // is passed on instead of a fixed bone type, and why the record comes from
                    // AnimalLoader rather than an enemy loader.
                    string npcConfig = CharacterGenerate.GetCommonCharacterConfig(m_animalOriData.animalType);
                    if(gameCtrl.m_pEnermyGC.GameObjectHas(npcConfig))
                    {
                        modelPersonalGo = gameCtrl.m_pEnermyGC.GameObjectGet(npcConfig);
                        yield return StartCoroutine(GeneEnemyObject(modelTypes[num], modelIDs[num], m_animalOriData.animalType, posType, modelPersonalGo, isMission));
                    }
                    else
                    {
                        yield return StartCoroutine(GenerateGameObject(modelTypes[num], m_animalOriData.animalType, npcConfig));  
                      
                        modelPersonalGo = gameCtrl.m_pCharacterGenerate.GetCommonCharacter(npcConfig, m_animalOriData.animalType);
                        yield return StartCoroutine(GeneEnemyObject(modelTypes[num], modelIDs[num], m_animalOriData.animalType, posType, modelPersonalGo, isMission));
                    }
                    
                    modelPersonalPlayer = modelPersonalGo.GetComponent<Player>();
                    // Only animals spawned outside a mission are added to
                    // noneMissionAnimalPlayers. No other branch keeps such a list.
                    if(!isMission)
                    {
                        noneMissionAnimalPlayers.Add(modelPersonalPlayer);
                    }

                    // Animals get a shadow whether or not they are mission spawns.
                    if(ShadowObject == null)
                    {
                        ShadowObject = Resources.Load("Prefabs/Shadow");
                    }
                    modelPersonalPlayer.Shadow = Instantiate(ShadowObject) as GameObject;
                    modelPersonalPlayer.Shadow.SetActiveRecursively(true);
                    modelPersonalPlayer.Shadow.transform.parent = modelPersonalPlayer.gameObject.transform;
                    modelPersonalPlayer.Shadow.transform.localPosition = ShadowOffset;
                }
                break;

                //NPC 普通 龙
                case ModelBonesType.Ogre:
                {
                    //找到对应的npc数据
                    EnemyOgreOriData ogreAnimalOriData = EnemyOgreLoader.GetOgreOriData(modelIDs[num]);

                    //创建出来的人
                    GameObject modelPersonalGo = null;
                    Player modelPersonalPlayer = null; 
                    
                    // Ogre entries use EnemyOgreLoader data with the same cache-or-generate steps,
                    // followed by a shadow.
                    string npcConfig = CharacterGenerate.GetCommonCharacterConfig(ogreAnimalOriData.animalType);
                    if(gameCtrl.m_pEnermyGC.GameObjectHas(npcConfig))
                    {
                        modelPersonalGo = gameCtrl.m_pEnermyGC.GameObjectGet(npcConfig);
                        yield return StartCoroutine(GeneEnemyObject(ModelBonesType.Ogre, modelIDs[num], ogreAnimalOriData.animalType, posType, modelPersonalGo, isMission));
                    }
                    else
                    {
                        yield return StartCoroutine(GenerateGameObject(ModelBonesType.Ogre, ogreAnimalOriData.animalType, npcConfig));          
                        
                        modelPersonalGo = gameCtrl.m_pCharacterGenerate.GetCommonCharacter(npcConfig, ogreAnimalOriData.animalType);
                        yield return StartCoroutine(GeneEnemyObject(ModelBonesType.Ogre, modelIDs[num], ogreAnimalOriData.animalType, posType, modelPersonalGo, isMission));
                    }
                    
                    modelPersonalPlayer = modelPersonalGo.GetComponent<Player>();
                    if(ShadowObject == null)
                    {
                        ShadowObject = Resources.Load("Prefabs/Shadow");
                    }
                    modelPersonalPlayer.Shadow = Instantiate(ShadowObject) as GameObject;
                    modelPersonalPlayer.Shadow.SetActiveRecursively(true);
                    modelPersonalPlayer.Shadow.transform.parent = modelPersonalPlayer.gameObject.transform;
                    modelPersonalPlayer.Shadow.transform.localPosition = ShadowOffset;                  
                }
                break;
                
                //NPC 普通 魔鬼
                case ModelBonesType.OgreBoss:
                {
                    //找到对应的npc数据
                    EnemyOgreBossOriData ogreBossAnimalOriData = EnemyOgreBossLoader.GetOgreBossOriData(modelIDs[num]);

                    //创建出来的人
                    GameObject modelPersonalGo = null;
                    Player modelPersonalPlayer = null; 
                    
                    // OgreBoss entries work in the same way, with data read through
                    // EnemyOgreBossLoader.
                    string npcConfig = CharacterGenerate.GetCommonCharacterConfig(ogreBossAnimalOriData.animalType);
                    if(gameCtrl.m_pEnermyGC.GameObjectHas(npcConfig))
                    {
                        modelPersonalGo = gameCtrl.m_pEnermyGC.GameObjectGet(npcConfig);
                        yield return StartCoroutine(GeneEnemyObject(ModelBonesType.OgreBoss, modelIDs[num], ogreBossAnimalOriData.animalType, posType, modelPersonalGo, isMission));
                    }
                    else
                    {
                        yield return StartCoroutine(GenerateGameObject(ModelBonesType.OgreBoss, ogreBossAnimalOriData.animalType, npcConfig));         
                        
                        modelPersonalGo = gameCtrl.m_pCharacterGenerate.GetCommonCharacter(npcConfig, ogreBossAnimalOriData.animalType);
                        yield return StartCoroutine(GeneEnemyObject(ModelBonesType.OgreBoss, modelIDs[num], ogreBossAnimalOriData.animalType, posType, modelPersonalGo, isMission));
                    }
                    
                    modelPersonalPlayer = modelPersonalGo.GetComponent<Player>();
                    if(ShadowObject == null)
                    {
                        ShadowObject = Resources.Load("Prefabs/Shadow");
                    }
                    modelPersonalPlayer.Shadow = Instantiate(ShadowObject) as GameObject;
                    modelPersonalPlayer.Shadow.SetActiveRecursively(true);
                    modelPersonalPlayer.Shadow.transform.parent = modelPersonalPlayer.gameObject.transform;
                    modelPersonalPlayer.Shadow.transform.localPosition = ShadowOffset;        
                }
                break;
            }

            // num advances for every entry, including types no case handles. An unhandled entry,
            // such as Horse or Lady here, still counts toward maxEmemyNumber.
            num++;
        } 
    }
    
    /** 
	 * 生成非固定的NPC
     * @param modelTypes：模型类型
     * @param modelIDs：模型ID
	 * @return null
	 */
    public IEnumerator GenerateNonPermanentNPC(List<ModelBonesType> modelTypes,List<int> modelIDs)
    {
        // Unlike GenerateAnimal, there is no cap from GameSystemSetting. Every entry in modelTypes
        // is visited, so modelIDs must be at least as long.
        int num = 0;
        
        while(num < modelTypes.Count)
        {
            //生成的怪物模型
            switch(modelTypes[num])
            {
                //NPC 普通
                case ModelBonesType.NPC:
                // Lady shares the NPC branch. Data comes from NonTaskNpcLoader, and
                // GenerateNonTaskNonPermanentEnemy sets up the object with ScenePosType.Null
                // rather than a position type from the caller.
                case ModelBonesType.Lady:
                {
                    //找到对应的npc数据
                    NonTaskNpcOriData npcAnimalOriData = NonTaskNpcLoader.GetNPCenemyOriData(modelIDs[num]); 

                    //创建出来的人
                    GameObject modelPersonalGo = null;
                    Player modelPersonalPlayer = null;
                    
                    string npcConfig = CharacterGenerate.GetCommonCharacterConfig(npcAnimalOriData.animalType);
                    if(gameCtrl.m_pEnermyGC.GameObjectHas(npcConfig))
                    {
                        //从缓存里面拿怪物的模型
                        modelPersonalGo = gameCtrl.m_pEnermyGC.GameObjectGet(npcConfig);
                        // On a cache hit the pooled object is handed straight to
                        // GenerateNonTaskNonPermanentEnemy, and the coroutine waits for it to
                        // finish.
                        yield return StartCoroutine(GenerateNonTaskNonPermanentEnemy(modelPersonalGo, modelTypes[num], modelIDs[num], npcAnimalOriData.animalType,ScenePosType.Null));
                    }
                    else
                    {                    
                        // On a cache miss the model is generated with modelTypes[num], so a Lady
                        // entry is built with the Lady bone type.
                        yield return StartCoroutine(GenerateGameObject(modelTypes[num], npcAnimalOriData.animalType, npcConfig));  
                                            
                        modelPersonalGo = gameCtrl.m_pCharacterGenerate.GetCommonCharacter(npcConfig, npcAnimalOriData.animalType);
                        yield return StartCoroutine(GenerateNonTaskNonPermanentEnemy(modelPersonalGo, modelTypes[num], modelIDs[num], npcAnimalOriData.animalType,ScenePosType.Null));
                    }
                    
                    // The mounting sequence matches GenerateAnimal: the horse is built and
                    // registered, the rider is seated under HumanHangParent with its agent off,
                    // the paired ride-idle clips are started, and the two-way links are set.
                    if(npcAnimalOriData.horse_ID >= 0)
                    {
                        AnimalOriData mm = AnimalLoader.GetAnimalOriData(npcAnimalOriData.horse_ID);
                        yield return StartCoroutine(GenerateGameObject(ModelBonesType.Horse, mm.animalType, string.Empty));  
                        
                        //创建马
                        GameObject modelHorseGo = null;
                        
                        string m_nHorseConfigName = CharacterGenerate.GetHorseConfig(mm.animalType);
                        modelHorseGo = gameCtrl.m_pCharacterGenerate.GetHorseGO(m_nHorseConfigName);
                        
                        GameObject horseGo = new GameObject();
                        horseGo.name = "Horse";
                        
                        modelHorseGo.transform.parent = horseGo.transform;
                        modelHorseGo.transform.localPosition = Vector3.zero;
                        modelHorseGo.transform.localRotation = Quaternion.identity;
                        
                        // The horse also gets ScenePosType.Null, so rider and horse share the same
                        // position type.
                        Player horsePlayer = AddAnimalComponent(horseGo, modelHorseGo, mm,ScenePosType.Null);
                        horsePlayer.headBoxCollider.isTrigger = false;
                        horsePlayer.bodyBoxCollider.isTrigger = false;

                        //将生成的怪物加入管理缓存
                        gameCtrl.m_pEnemyFactory.RegisterPlayerBase(horsePlayer.m_player);
                        
                        //组建
                        modelPersonalPlayer = modelPersonalGo.GetComponent<Player>();
                        
                        horseGo.transform.position = modelPersonalPlayer.GetPosition();
                        horseGo.transform.rotation = modelPersonalPlayer.GetRotation();
                        
                        modelPersonalPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle,null);
                        horsePlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle,null);
                        
                        if(modelPersonalPlayer.navMeshAgent != null)
                        {
                            modelPersonalPlayer.navMeshAgent.enabled = false;
                        }
                        modelPersonalPlayer.transform.parent = horsePlayer.HumanHangParent;
                        modelPersonalPlayer.transform.localPosition = Vector3.zero;
                        modelPersonalPlayer.transform.localRotation = Quaternion.identity;
                        
                        modelPersonalPlayer.animationCtrl.StopAnimationLayer1();
                        modelPersonalPlayer.animationCtrl.PlayAnimation(1,0,AnimationType.horseRideIdle01,true);
                        
                        horsePlayer.animationCtrl.StopAnimationLayer1();
                        horsePlayer.animationCtrl.PlayAnimation(1,0,AnimationType.horseRideIdle01_horse,true);    
                        
                        modelPersonalPlayer.MountGunToFoot();

                        // The horse's agent is toggled off and on around SetPosition here as well,
                        // so it is re-enabled at the rider's position.
                        horsePlayer.navMeshAgent.enabled = false;
                        horsePlayer.SetPosition(modelPersonalPlayer.GetPosition());
                        horsePlayer.navMeshAgent.enabled = true;
                        horsePlayer.SetRotation(modelPersonalPlayer.GetRotation().eulerAngles.y);
                        
                        modelPersonalPlayer.m_player.SetMyHorseOrRider(horsePlayer);
                        horsePlayer.m_player.SetMyHorseOrRider(modelPersonalPlayer);
                        
                        // The state machines get the same BeingRide and RideAttack messages as in
                        // GenerateAnimal.
                        MessageDispatcher.Instance.DispatchMsg(-1,horsePlayer.m_player.ID(),FSMMessageType.BeingRide);
                        MessageDispatcher.Instance.DispatchMsg(-1,modelPersonalPlayer.m_player.ID(),FSMMessageType.RideAttack);                    
                    }
                    else
                    {
                        // NPC影子
                        modelPersonalPlayer = modelPersonalGo.GetComponent<Player>();
                        // A foot non-task NPC gets a shadow from the shared prefab, as in the
                        // other branches.
                        if(ShadowObject == null)
                        {
                            ShadowObject = Resources.Load("Prefabs/Shadow");
                        }
                        modelPersonalPlayer.Shadow = Instantiate(ShadowObject) as GameObject;
                        modelPersonalPlayer.Shadow.SetActiveRecursively(true);
                        modelPersonalPlayer.Shadow.transform.parent = modelPersonalPlayer.gameObject.transform;
                        modelPersonalPlayer.Shadow.transform.localPosition = ShadowOffset;
                    }
                }
                break;                
            }
            
            // Entries whose type is neither NPC nor Lady are passed over without generating
            // anything.
            num++;
        }  
    }
}
