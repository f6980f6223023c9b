/*
 * Coroutines that turn a loaded character model into a working field enemy or police unit, load
 * and attach its weapons, and bring the player's horse back. The two spawn coroutines follow the
 * same path. They parent the model under the enemy factory, put it on the enemy layer and pick
 * shaders by the light-probe setting. They then make sure it has Player, AnimationCtrl and
 * NavMeshAgent components, copy stats from a loaded data record and place the unit. After waiting
 * one frame, they register it, build its blood bar and dispatch ModelGenerate. Every method here
 * yields, so each must run through StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public partial class MissionCtrl : MonoInstance<MissionCtrl>
{
    #region 野外生成怪物
    /// <summary>
    /// 生成野外怪物
    /// </summary>
    /// <param name="enermy"></param>
    /// <param name="modelBonesType"></param>
    /// <param name="ID"></param>
    /// <param name="animalType"></param>
    /// <param name="posType"></param>
    /// <returns></returns>
    public IEnumerator GenerateNonTaskNonPermanentEnemy(GameObject enermy, ModelBonesType modelBonesType, int ID, AnimalType animalType, ScenePosType posType)
    {
        // Parenting under the enemy factory keeps every spawned unit under that one object.
        enermy.transform.parent = GameCtrl.GetInstance().m_pEnemyFactory.transform;
        if (enermy.animation != null)
        {
            // With BasedOnRenderers, Unity stops animating the model while none of its renderers
            // are visible.
            enermy.animation.cullingType = AnimationCullingType.BasedOnRenderers;
        }

        //set model layer 
        Transform[] tfs = enermy.transform.GetComponentsInChildren<Transform>();
        for (int i = 0; i < tfs.Length; i++)
        {
            Transform tf = tfs[i];
            tf.gameObject.layer = GameCtrl.EnemyLayer;
        }
        SkinnedMeshRenderer[] rendererers = enermy.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < rendererers.Length; i++)
        {
            SkinnedMeshRenderer rename = rendererers[i];
            // With light probes on, the lit Mobile/Diffuse shader is used; otherwise
            // Unlit/Texture. Because sharedMaterial is changed, every object using that material
            // asset gets the new shader, not just this model.
            if (GameSystemSetting.ShouldAIUseLightProbe())
            {
                rename.useLightProbes = true;
                rename.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");
            }
            else
            {
                rename.sharedMaterial.shader = Shader.Find("Unlit/Texture");
            }
            // Skinned mesh bounds keep updating while the model is off screen.
            rename.updateWhenOffscreen = true;
        }
        // Existing Player, AnimationCtrl and NavMeshAgent components are reused and only added
        // when missing, so a prepared model does not get duplicates.
        Player player = enermy.GetComponent<Player>();
        if (player == null)
        {
            player = enermy.AddComponent<Player>();
        }

        if (enermy.GetComponent<AnimationCtrl>() == null)
        {
            enermy.AddComponent<AnimationCtrl>();
        }

        // Parks the model at the shared init spot for now; the real spawn point is set after the
        // stats are loaded.
        player.SetPosition(ModelInitPos.GetInstance().transform.position);
        NavMeshAgent nav = enermy.GetComponent<NavMeshAgent>();
        if (nav == null)
        {
            nav = enermy.AddComponent<NavMeshAgent>();
        }
        // Every spawned unit gets low-quality avoidance and a 0.3 agent radius, whatever its data
        // says.
        nav.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
        nav.radius = 0.3f;

        nav.enabled = true;
        #region from data
        // Only NPC and Lady bone types load data. Any other type skips stats entirely but is still
        // listed, placed, registered and given a blood bar below.
        switch (modelBonesType)
        {
            case ModelBonesType.NPC:
            case ModelBonesType.Lady:
                NonTaskNpcOriData oridata = NonTaskNpcLoader.GetNPCenemyOriData(ID);
                // The base type written into the property block below replaces this with EnemyNPC.
                player.InitPlayer(PlayerBaseType.NonPermanentNpc);
                player.SetPlayerBones(enermy.transform, modelBonesType);
                player.animationCtrl.InitAnmation(player, enermy, modelBonesType, animalType);
                // A negative gun_ID means the unit spawns unarmed. Otherwise this waits until the
                // gun is loaded and mounted before any stats are written.
                if (oridata.gun_ID >= 0)
                {
                    yield return StartCoroutine(GenerateGun(oridata.gun_ID, player));
                }

                player.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood = oridata.max_blood;
                // Health starts full: current blood equals max blood.
                player.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood = oridata.max_blood;
                player.m_player.m_dPlayerBaseData.m_dProperty.baseType = PlayerBaseType.EnemyNPC;
                player.m_player.m_dPlayerBaseData.m_dAIdata.ID = ID;
                player.m_player.m_dPlayerBaseData.m_dAIdata.gunID = oridata.gun_ID;
                // A negative item_drop leaves the drop fields untouched. must_pick is a flag where
                // only 1 means a mandatory pickup; any other value gives false.
                if (oridata.item_drop >= 0)
                {
                    player.m_player.m_dPlayerBaseData.m_dAIdata.mustPickDropItem = oridata.must_pick == 1;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.hasDropItem = true;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.dropItemID = oridata.item_drop;
                }

                player.m_player.m_dPlayerBaseData.m_dAIdata.scenePosType = posType;
                player.m_player.m_dPlayerBaseData.m_dProperty.modelType = modelBonesType;
                player.m_player.m_dPlayerBaseData.m_dAIdata.animalType = animalType;
                player.m_player.m_dPlayerBaseData.m_dAIdata.maxBulletNum = oridata.bullet_num;
                // The magazine starts full, at bullet_num.
                player.m_player.m_dPlayerBaseData.m_dAIdata.currentBulletNum = oridata.bullet_num;
                player.m_player.m_dPlayerBaseData.m_dAIdata.canAttack = true;//other state will change it
                player.m_player.m_dPlayerBaseData.m_dAIdata.attack = oridata.attack;
                player.m_player.m_dPlayerBaseData.m_dAIdata.attackWaitTime = oridata.shoot_time;
                player.m_player.m_dPlayerBaseData.m_dAIdata.HitRate = oridata.hit_rate;
                // Sprinting is off, and the sprint cap equals run_speed, so sprint and run limits
                // agree.
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.CanSprint = false;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxSprintSpeed = oridata.run_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = oridata.run_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = oridata.walk_speed;
                // Acceleration and deceleration are fixed at 5 for every unit, not read from the
                // data.
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.NormalAcc = 5;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.Dec = 5;
                // The steering speed limit is copied from the move parameters, so it must come
                // after all of them are set.
                player.m_dPlayerData.steering.m_dSteerData.SetMaxSpeed(player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed);
                break;
            default:
                break;
        }
        #endregion
        GameRegion.SetColliderRegion(modelBonesType, player);
        // The unit goes into the field-enemy list before it is placed, whatever its bone type.
        nonTaskNonPerNpcPlayers.Add(player);
        // With a scene position type, EnemyPosCtrl supplies the spawn point. With Null, the unit
        // stays at the init spot and also takes its yaw.
        if (posType != ScenePosType.Null)
        {
            Vector3 pos = EnemyPosCtrl.GetInstance().GetEnemyBurnPos(modelBonesType, posType);
            // The agent is off during the teleport and on again afterwards, since an enabled
            // NavMeshAgent drives the transform position itself.
            player.SetNavMesEnable(false);
            player.SetPosition(pos);
            player.SetNavMesEnable(true);
        }
        else
        {
            player.SetNavMesEnable(false);
            player.SetPosition(ModelInitPos.GetInstance().transform.position);
            player.SetRotation(ModelInitPos.GetInstance().transform.eulerAngles.y);
            player.SetNavMesEnable(true);
        }

        // Waits one frame after placement before registering the unit and building its UI.
        yield return null;
        gameCtrl.m_pEnemyFactory.RegisterPlayerBase(player.m_player);
        //set blood
        UI_Manage.GetInstance().uiPlayingUIBloods.GenerateEnemyBlood(player.Neck);
        // A minimap enemy marker is only created during a kill-all-people mission.
        if (IsInMissionKillAllPeople())
        {
            UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.EnemyPos, player.Root));
        }
        // ModelGenerate goes to the unit's own ID with -1 as the sender.
        MessageDispatcher.Instance.DispatchMsg(-1, player.m_player.ID(), FSMMessageType.ModelGenerate);
        // During enemy- or animal-killing missions, the new unit is passed to HideNonNpcAndPolice
        // straight after spawning.
        if (IsMissionKillingEnemyOrAnimal())
        {
            HideNonNpcAndPolice(player);
        }
    }
    #endregion

    #region 生成警察
    /// <summary>
    /// 生成警察
    /// </summary>
    /// <param name="enermy"></param>
    /// <param name="modelBonesType"></param>
    /// <param name="ID"></param>
    /// <param name="animalType"></param>
    /// <param name="posType"></param>
    /// <returns></returns>
    IEnumerator GeneratePolice(GameObject enermy, ModelBonesType modelBonesType, int ID, AnimalType animalType, ScenePosType posType)
    {
        // Setup is the same as for a field enemy. The differences are in which loader is used,
        // which bone types are allowed, where the unit is placed and the blood bar.
        enermy.transform.parent = GameCtrl.GetInstance().m_pEnemyFactory.transform;
        if (enermy.animation != null)
        {
            enermy.animation.cullingType = AnimationCullingType.BasedOnRenderers;
        }
        //set model layer 
        Transform[] tfs = enermy.transform.GetComponentsInChildren<Transform>();
        for (int i = 0; i < tfs.Length; i++)
        {
            Transform tf = tfs[i];
            tf.gameObject.layer = GameCtrl.EnemyLayer;
        }
        SkinnedMeshRenderer[] rendererers = enermy.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < rendererers.Length; i++)
        {
            SkinnedMeshRenderer rename = rendererers[i];
            if (GameSystemSetting.ShouldAIUseLightProbe())
            {
                rename.useLightProbes = true;
                rename.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");
            }
            else
            {
                rename.sharedMaterial.shader = Shader.Find("Unlit/Texture");
            }
            rename.updateWhenOffscreen = true;
        }
        Player player = enermy.GetComponent<Player>();
        if (player == null)
        {
            player = enermy.AddComponent<Player>();
        }

        if (enermy.GetComponent<AnimationCtrl>() == null)
        {
            enermy.AddComponent<AnimationCtrl>();
        }
        player.SetPosition(ModelInitPos.GetInstance().transform.position);
        NavMeshAgent nav = enermy.GetComponent<NavMeshAgent>();
        if (nav == null)
        {
            nav = enermy.AddComponent<NavMeshAgent>();
        }
        nav.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
        nav.radius = 0.3f;

        nav.enabled = true;
        #region from data
        switch (modelBonesType)
        {
            case ModelBonesType.NPC:
                // Police stats come from PoliceLoader, and only the NPC bone type is handled; Lady
                // and other types get no stats.
                PoliceOriData oridata = PoliceLoader.GetNPCenemyOriData(ID);
                player.InitPlayer(PlayerBaseType.EnemyNPC);
                player.SetPlayerBones(enermy.transform, modelBonesType);
                player.animationCtrl.InitAnmation(player, enermy, modelBonesType, animalType);

                // The idle clips start before the gun coroutine yields, so the unit is already
                // animated while its weapon loads.
                player.animationCtrl.PlayAnimation(1, AnimationType.Idle_01, true);
                player.animationCtrl.PlayAnimation(1, AnimationType.bothHandsIdle_01_ForTransition, true);
                if (oridata.gun_ID >= 0)
                {
                    yield return StartCoroutine(GenerateGun(oridata.gun_ID, player));
                }

                player.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood = oridata.max_blood;
                player.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood = oridata.max_blood;
                player.m_player.m_dPlayerBaseData.m_dProperty.baseType = PlayerBaseType.EnemyNPC;
                player.m_player.m_dPlayerBaseData.m_dAIdata.ID = ID;
                player.m_player.m_dPlayerBaseData.m_dAIdata.gunID = oridata.gun_ID;
                if (oridata.item_drop >= 0)
                {
                    player.m_player.m_dPlayerBaseData.m_dAIdata.mustPickDropItem = oridata.must_pick == 1;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.hasDropItem = true;
                    player.m_player.m_dPlayerBaseData.m_dAIdata.dropItemID = oridata.item_drop;
                }

                player.m_player.m_dPlayerBaseData.m_dAIdata.scenePosType = posType;
                player.m_player.m_dPlayerBaseData.m_dProperty.modelType = modelBonesType;
                player.m_player.m_dPlayerBaseData.m_dAIdata.animalType = animalType;
                player.m_player.m_dPlayerBaseData.m_dAIdata.maxBulletNum = oridata.bullet_num;
                player.m_player.m_dPlayerBaseData.m_dAIdata.currentBulletNum = oridata.bullet_num;
                player.m_player.m_dPlayerBaseData.m_dAIdata.canAttack = true;//other state will change it
                player.m_player.m_dPlayerBaseData.m_dAIdata.attack = oridata.attack;
                player.m_player.m_dPlayerBaseData.m_dAIdata.attackWaitTime = oridata.shoot_time;
                player.m_player.m_dPlayerBaseData.m_dAIdata.HitRate = oridata.hit_rate;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.CanSprint = false;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxSprintSpeed = oridata.run_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = oridata.run_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = oridata.walk_speed;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.NormalAcc = 5;
                player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.Dec = 5;
                player.m_dPlayerData.steering.m_dSteerData.SetMaxSpeed(player.m_dPlayerData.m_dMoveParam.m_dMaxSpeed);
                break;
            default:
                break;
        }
        #endregion
        GameRegion.SetColliderRegion(modelBonesType, player);
        // Police go into their own policePlayers list, not the field-enemy list.
        policePlayers.Add(player);
        if (posType != ScenePosType.Null)
        {
            Vector3 pos = EnemyPosCtrl.GetInstance().GetEnemyBurnPos(modelBonesType, posType);
            player.SetNavMesEnable(false);
            player.SetPosition(pos);
            player.SetNavMesEnable(true);
        }
        else
        {
            #region police position
            // With no scene position type, the police spawn near the controlled player instead.
            Vector3 playerPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
            Vector3 policePos = Vector3.zero;
            bool bFindNavPos = false;

            // Up to 4 random points are tried. The first one that SampleNavMesh accepts within 5
            // units ends the loop, with the point written into policePos through ref.
            for (int i = 0; i < 4; i++)
            {
                // Both x and z are drawn from 0 to 1, so the direction only points into the +x/+z
                // quarter. For example, with (0.6, 0, 0.8), which is already unit length, and a
                // distance of 20, the sample lands at player + (12, 0, 16). If both values come
                // out 0, normalized gives a zero vector and the sample is at the player's own
                // position.
                Vector3 rDir = new UnityEngine.Vector3(UnityEngine.Random.Range(0.0f, 1.0f), 0, UnityEngine.Random.Range(0.0f, 1.0f));
                Vector3 SamplePos = rDir.normalized * UnityEngine.Random.Range(15.0f, 30.0f) + playerPos;
                if (MathfVec.SampleNavMesh(SamplePos, GameCtrl.NavMeshAllMask, ref policePos, 5.0f))
                {
                    bFindNavPos = true;
                    break;
                }
            }
            if (!bFindNavPos)
            {
                // After four misses, EnemyPosCtrl picks the point using the player position and
                // the 100 and 900 arguments.
                policePos = EnemyPosCtrl.GetInstance().GetPoliceBurnPos(playerPos, 100.0f, 900.0f);
            }
            player.SetNavMesEnable(false);
            player.SetPosition(policePos);
            player.SetNavMesEnable(true);
            #endregion
        }

        yield return null;
        gameCtrl.m_pEnemyFactory.RegisterPlayerBase(player.m_player);
        //set blood
        UI_Manage.GetInstance().uiPlayingUIBloods.GenerateEnemyBlood(player.Neck);
        // Unlike the field enemy, the bar's value is also set here from current and max blood. For
        // the NPC type these are equal after loading.
        UI_Manage.GetInstance().uiPlayingUIBloods.SetCurrentBlood(player.Neck, player.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood, player.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood);
        MessageDispatcher.Instance.DispatchMsg(-1, player.m_player.ID(), FSMMessageType.ModelGenerate);
    }
    #endregion

    #region 武器刀
    /// <summary>
    /// 关卡出生点生成武器
    /// </summary>
    /// <param name="gun_ID"></param>
    /// <param name="player"></param>
    /// <returns></returns>
    IEnumerator GenerateGun(int gun_ID, Player player)
    {
        // The gun record's gun_src_index selects the asset name from MyString.GunName, and that
        // name is used both to generate and to fetch the object.
        GunOriData gunData = GunLoader.GetGunOriData(gun_ID);
        string gunName = MyString.GunName[gunData.gun_src_index];
        // Waits until CharacterGenerate has produced the gun before looking it up by name.
        yield return StartCoroutine(gameCtrl.m_pCharacterGenerate.GenerateGuns(gunName));

        GameObject gunGo = gameCtrl.m_pCharacterGenerate.GetGunGO(gunName);
        // Only the gun's root object is moved to the enemy layer; its children keep their layers.
        gunGo.layer = GameCtrl.EnemyLayer;
        if (GameSystemSetting.ShouldAIUseLightProbe())
        {
            gunGo.renderer.useLightProbes = true;
            gunGo.renderer.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");
        }
        else
        {
            gunGo.renderer.sharedMaterial.shader = Shader.Find("Unlit/Texture");
        }

        // The same gun_type value sets the player's current gun type and chooses which slot gets
        // the object.
        player.SetCurrentGunType((GunType)gunData.gun_type);
        switch ((GunType)gunData.gun_type)
        {
            case GunType.RightGun:
                player.gunR = gunGo;
                // A right-hand gun is mounted here and then again by the call after the switch.
                player.MountGunToFoot();
                break;
            case GunType.DoubleGun:
                player.gunR = gunGo;
                // Dual guns get a second object cloned from the first, so each hand holds its own
                // instance.
                player.gunL = Instantiate(gunGo) as GameObject;
                break;
            case GunType.LongGunShotgun:
            case GunType.LongGunRilfe:
                // Long guns go into the middle slot. Any other gun type fills no slot, but
                // MountGunToFoot still runs.
                player.gunM = gunGo;
                break;
        }

        player.MountGunToFoot();
    }
    /// <summary>
    /// 生成刀
    /// </summary>
    /// <param name="knife_ID"></param>
    /// <param name="player"></param>
    /// <returns></returns>
    IEnumerator GenerateKnife(int knife_ID, Player player)
    {
        // Follows the same load, wait, fetch and shader steps as the gun, but the knife goes into
        // the knife slot and is mounted to the right hand.
        KnifeOriData knifeData = KnifeLoader.GetKnifeOriData(knife_ID);
        string knifeName = MyString.KnifeName[knifeData.knife_src_index];
        yield return StartCoroutine(gameCtrl.m_pCharacterGenerate.GenerateKnifes(knifeName));

        GameObject gunGo = gameCtrl.m_pCharacterGenerate.GetKnifeGO(knifeName);
        if (GameSystemSetting.ShouldAIUseLightProbe())
        {
            gunGo.renderer.useLightProbes = true;
            gunGo.renderer.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");
        }
        else
        {
            gunGo.renderer.sharedMaterial.shader = Shader.Find("Unlit/Texture");
        }

        gunGo.layer = GameCtrl.EnemyLayer;
        player.knife = gunGo;
        player.MountKnifeToRightHand();
    }
    #endregion

    /// <summary>
    /// 只是将神马换回来（各个状态都有可能，救人的时候，取物品的时候）
    /// </summary>
    /// <returns></returns>
    public IEnumerator BringHorseBack(AnimalType animalType)
    {
        #region bring horse back
        Player playerHorse = GameCtrl.GetInstance().myHorse;
        // Polls once per frame until the horse's Root exists.
        while (playerHorse.Root == null)
        {
            yield return null;
        }
        // The horse's body, head and move colliders are moved to the default layer when present;
        // any that are null are skipped.
        if (playerHorse.bodyBoxCollider != null)
        {
            playerHorse.bodyBoxCollider.gameObject.layer = GameCtrl.DefaultLayer;
        }
        if (playerHorse.headBoxCollider != null)
        {
            playerHorse.headBoxCollider.gameObject.layer = GameCtrl.DefaultLayer;
        }
        if (playerHorse.MoveCollider != null)
        {
            playerHorse.MoveCollider.gameObject.layer = GameCtrl.DefaultLayer;
        }

        // Position and rotation are saved before SetPlayerOnHorse and restored afterwards, so
        // mounting leaves the horse where it stood. Only the yaw angle is restored.
        Vector3 pos = playerHorse.GetPosition();
        Quaternion rot = playerHorse.GetRotation();
        GameCtrl.GetInstance().SetPlayerOnHorse();
        playerHorse.SetPosition(pos);
        playerHorse.SetRotation(rot.eulerAngles.y);

        //因为找骑的神马，要检查成女主或男主，为了保证跟任务需要的神马一样，要重新找
        gameCtrl.m_pCharacterGenerate.ChangeHorseMaterial(GameCtrl.GetInstance().myHorse.Root.gameObject, CharacterGenerate.GetHorseConfig(animalType));
        #endregion
        // The mission entity is told the horse is back only after it has been remounted and its
        // material has been reset.
        MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_BringHorseBack);
    }
}
