//场景中的特效
public enum Effects
{
    /// <summary>
    /// Each member's name is also the prefab name that GunParticalEffectsCtrl.PlayEffect loads from
    /// Prefabs/Effects, so renaming a member means renaming the prefab.
    /// </summary>
    GunHitBlood,
    SceneInOut_NoviceVillage_Door,
    SceneInOut_NoviceVillage_Transmit,
    SceneInOut_Bar_Door,
    SceneInOut_Canyon_Transmit,
    SceneInOut_Cell_Transmit,
    SceneInOut_Cemetery_Transmit,
    SceneInOut_Forest_Door,
    SceneInOut_Forest_Transmit,
    SceneInOut_Mine_Door,
    MissionMainEffect,
    MissionBranchEffect,
    DestinationEffect,
    HorseRideEffect,
}
