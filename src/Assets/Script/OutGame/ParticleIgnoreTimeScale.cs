/*
 * Plays the child particle systems on real time so they run while Time.timeScale is 0, then
 * deactivates the object once the requested life time has passed; Play must be called to start
 * each run.
 */
using UnityEngine;

//界面上的粒子特效（开箱、武器升级）：界面打开时游戏时间是暂停的，所以按真实时间播放，播完自己关掉
public class ParticleIgnoreTimeScale : MonoBehaviour
{
    private float lifeTime;
    private float playedTime;
    private float lastRealTime;
    private bool isPlaying;

    public void Play(float _lifeTime)
    {
        lifeTime = _lifeTime;
        playedTime = 0f;
        lastRealTime = Time.realtimeSinceStartup;
        isPlaying = true;
        gameObject.SetActiveRecursively(true);
    }

    void Update()
    {
        if (!isPlaying)
        {
            return;
        }
        // Each frame advances every active child system by the real-time delta; a lifeTime of 0 or
        // less ends after the first frame.
        float deltaRealTime = Time.realtimeSinceStartup - lastRealTime;
        playedTime += deltaRealTime;
        lastRealTime = Time.realtimeSinceStartup;
        foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
        {
            ps.Simulate(deltaRealTime, false, false);
        }
        if (playedTime >= lifeTime)
        {
            isPlaying = false;
            gameObject.SetActiveRecursively(false);
        }
    }
}
