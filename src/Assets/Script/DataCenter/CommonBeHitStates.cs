/*
 * Orders the stages of a be-hit reaction, with NULL as zero.
 */
using UnityEngine;

public enum CommonBeHitStates
{
    NULL,
    PlayingBeHitAni,//update函数中，播放beHit动作
    AfterAniWaiting,//update函数中，播放beHit动画执行完后，切换状态持续时间
    FinishBeHit
}
