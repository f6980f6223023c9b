/*
 * An animal agent driven by a state machine, with AnimalStates.GlobalPlayerState as its global
 * state. The state objects are singletons shared by all animals. Because of that, each animal
 * keeps its own attack step, die step, wander centre and danger position in these fields. The
 * per-model helpers supply attack range, bite timing and sounds to the Attack and Die states.
 */
using UnityEngine;

//野外的动物：猎豹、熊、狼会扑咬主角，鹿、狐狸等被打到就跑开
public class Animal : FSMPlayerBase<Animal>
{
    //State
    public EnemyAttackSteps m_sCurAttackStates = EnemyAttackSteps.GoToTarget;
    /// <summary>
    /// This is the per-animal step of the Die state. The shared Die singleton reads and writes it
    /// through GetStep and SetStep.
    /// </summary>
    public EnemyDieSteps m_sCurrentDieStates = EnemyDieSteps.Dead;

    //游荡的中心
    public Vector3 destination;
    //危险来的方向
    public Vector3 dangerPos;

    //构造函数
    public Animal(PlayerBaseType type, Player player, State<Animal> initState) :
    base(type, player)
    {
        // initState is the first state, and GlobalPlayerState is installed as the global state.
        InitFSM(initState, AnimalStates.GlobalPlayerState.Instance);
    }

    //扑咬的距离
    public float GetAttackRange()
    {
        // A bear reaches 2.5, a wolf 1.8 and every other model 2. The Attack state stops at half
        // of this.
        switch (m_dPlayerBaseData.m_dProperty.modelType)
        {
            case ModelBonesType.Bear:
                return 2.5f;
            case ModelBonesType.Wolf:
                return 1.8f;
            default:
                return 2f;
        }
    }

    //扑咬动作中咬到的时刻(占动作时间的比例)
    public float GetAttackHitPoint()
    {
        // This is the fraction of the attack animation at which the bite lands. Models without
        // their own AnimationCtrl value use 0.4.
        switch (m_dPlayerBaseData.m_dProperty.modelType)
        {
            case ModelBonesType.Bear:
                return AnimationCtrl.bearAttackHit;
            case ModelBonesType.Wolf:
                return AnimationCtrl.wolfAttackHit;
            case ModelBonesType.Cheetah:
                return AnimationCtrl.cheetahAttackHit;
            default:
                return 0.4f;
        }
    }

    public bool IsInAttackRange(float offset)
    {
        // The range is compared squared. For example, a wolf with offset 0.2 has a range of 2.0,
        // so it is in range up to a squared horizontal distance of 4.
        float range = GetAttackRange() + offset;
        return EnemyAI.DistanceSqToMyPlayer(this) <= range * range;
    }

    //扑咬的声音
    public void AudioAttack()
    {
        // Only bear, wolf and cheetah have attack sounds; other models attack in silence.
        switch (m_dPlayerBaseData.m_dProperty.modelType)
        {
            case ModelBonesType.Bear:
                AudioController.GetInstance().PlaySound(AudioName.animal_bear_atk, 1.0f);
                break;
            case ModelBonesType.Wolf:
                AudioController.GetInstance().PlaySound(AudioName.animal_wolf_atk, 1.0f);
                break;
            case ModelBonesType.Cheetah:
                AudioController.GetInstance().PlaySound(AudioName.animal_jaguar_atk, 1.0f);
                break;
        }
    }

    //死亡的声音
    public void AudioDie()
    {
        // Only bear, wolf, cheetah and deer play a death sound.
        switch (m_dPlayerBaseData.m_dProperty.modelType)
        {
            case ModelBonesType.Bear:
                AudioController.GetInstance().PlaySound(AudioName.animal_bear_die, 1.0f);
                break;
            case ModelBonesType.Wolf:
                AudioController.GetInstance().PlaySound(AudioName.animal_wolf_die, 1.0f);
                break;
            case ModelBonesType.Cheetah:
                AudioController.GetInstance().PlaySound(AudioName.animal_jaguar_die, 1.0f);
                break;
            case ModelBonesType.Deer:
                AudioController.GetInstance().PlaySound(AudioName.animal_deer_die, 1.0f);
                break;
        }
    }
}
