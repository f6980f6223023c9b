/*
 * Plays legacy Animation clips on this GameObject, either normally or with time scale ignored.
 * When time scale is ignored, a coroutine advances the clip's normalized time from real elapsed
 * time each frame and samples it, so the pose keeps moving while Time.timeScale is 0. Play stores
 * the clip name in a top or down slot, cancels any running sequence and starts the coroutine. A
 * finished non-looping top clip hands over to the stored down clip. ReverseNonTimeScale drives a
 * clip from its end back to its start in the same real-time way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class AnimationIgnoreTimescale : MonoBehaviour
{
    /// <summary>
    /// Name of the clip for the first stage of a two-stage sequence; the coroutine clears it once
    /// it switches to animationDown.
    /// </summary>
    public string animationTop = string.Empty;
    /// <summary>
    /// Name of the clip that follows a finished top clip. It stays set across later calls, so to
    /// chain two clips call Play for the down clip first and then for the top clip; the second call
    /// replaces the coroutine but keeps this name.
    /// </summary>
    public string animationDown = string.Empty;

    public bool IsPlaying(string name)
    {
        return animation.IsPlaying(name);
    }

    public void Play(string clipName, bool useTimeScale, bool isTop)
    {
        // Without an Animation component, no name is recorded and no coroutine starts.
        if (animation != null)
        {
            if (isTop)
            {
                animationTop = clipName;
            }
            else
            {
                animationDown = clipName;
            }

            // Only one sequence runs at a time, so a new call cancels the previous coroutine,
            // including one still waiting to switch to the down clip.
            StopAllCoroutines();
            StartCoroutine(Play(animation, clipName, useTimeScale, isTop));
        }
    }

    IEnumerator Play(Animation animation, string clipName, bool useTimeScale, bool isTop)
    {
        // With time scale honoured, the clip is only started and the Animation component advances
        // it with scaled time.
        if (useTimeScale)
        {
            animation.Play(clipName);
        }
        else
        {
            var state = animation[clipName];

            bool isPlaying = true;
            float progressTime = 0.0f;
            float timeAtLastFrame = 0.0f;
            float timeAtCurrentFrame = 0.0f;
            float deltaTime = 0.0f;

            animation.Play(clipName);
            // Real time keeps advancing when Time.timeScale is 0, unlike Time.deltaTime.
            timeAtLastFrame = Time.realtimeSinceStartup;

            while (isPlaying == true)
            {
                timeAtCurrentFrame = Time.realtimeSinceStartup;
                deltaTime = timeAtCurrentFrame - timeAtLastFrame;
                timeAtLastFrame = timeAtCurrentFrame;

                progressTime += deltaTime;
                // Maps elapsed seconds to the 0..1 clip position, e.g. 0.5 s into a 2 s clip gives
                // 0.25; Sample applies that pose at once.
                state.normalizedTime = progressTime / state.length;
                animation.Sample();

                if (progressTime >= state.length)
                {
                    // A finished non-looping clip hands over to the down clip only when this run
                    // started as a top clip and a down clip name is stored.
                    if (state.wrapMode != WrapMode.Loop)
                    {
                        if (isTop && animationDown != string.Empty)
                        {
                            // Clearing isTop makes the down clip end the sequence when it
                            // finishes, instead of switching again.
                            isTop = false;
                            animationTop = string.Empty;
                            state = animation[animationDown];

                            progressTime = 0.0f;
                            timeAtLastFrame = 0.0f;
                            timeAtCurrentFrame = 0.0f;
                            deltaTime = 0.0f;

                            animation.Play(animationDown);
                            timeAtLastFrame = Time.realtimeSinceStartup;
                        }
                        else
                        {
                            isPlaying = false;
                        }
                    }
                    else
                    {
                        // A looping clip restarts from zero, and any time beyond the clip length
                        // is dropped.
                        progressTime = 0.0f;
                    }
                }

                yield return new WaitForEndOfFrame();
            }

            yield return null;
            // After one more frame the component is stopped, so the last clip does not keep
            // playing.
            animation.Stop();
        }
    }

    /// <summary>
    /// Plays a clip backward in real time. Each frame it sets normalized time to 1 minus
    /// elapsed/length, samples that pose and stops the component, so only the sampled pose is
    /// shown; e.g. 0.5 s into a 2 s clip shows position 0.75.
    /// </summary>
    IEnumerator ReverseNonTimeScale(Animation animation, AnimationClip _clip)
    {
        {
            var state = animation[_clip.name];

            bool isPlaying = true;
            float progressTime = 0.0f;
            float timeAtLastFrame = 0.0f;
            float timeAtCurrentFrame = 0.0f;
            float deltaTime = 0.0f;

            animation.clip = _clip;
            Debug.Log(animation.clip.name);
            timeAtLastFrame = Time.realtimeSinceStartup;

            while (isPlaying == true)
            {
                timeAtCurrentFrame = Time.realtimeSinceStartup;
                deltaTime = timeAtCurrentFrame - timeAtLastFrame;
                timeAtLastFrame = timeAtCurrentFrame;

                progressTime += deltaTime;
                animation.Play();
                state.normalizedTime = 1 - progressTime / state.length;
                animation.Sample();
                animation.Stop();

                if (progressTime >= _clip.length)
                {
                    // At the end the state is reset to the start of the clip.
                    state.normalizedTime = 0.0f;
                    isPlaying = false;
                }

                yield return new WaitForEndOfFrame();
            }
            yield return null;
        }
    }
}
