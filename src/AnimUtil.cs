using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers over the legacy Animation component. Every method accepts a null animation and then
/// does nothing, since callers pass GetComponent results straight in. A clip name that the
/// animation does not hold is skipped the same way.
/// </summary>
public static class AnimUtil
{
    /// <summary>
    /// Rewinds every clip to its start; with sample the pose is applied at once.
    /// </summary>
    public static void SetPositionToBegin(Animation anim, bool sample = false)
    {
        SetPositionAll(anim, 0f, sample);
    }

    /// <summary>
    /// Moves every clip to its end; with sample the pose is applied at once.
    /// </summary>
    public static void SetPositionToEnd(Animation anim, bool sample = false)
    {
        SetPositionAll(anim, 1f, sample);
    }

    /// <summary>
    /// Plays the default clip forward at speed; with rewind it starts from the beginning.
    /// </summary>
    public static void PlayAnimForward(Animation anim, float speed = 1f, bool rewind = false)
    {
        if (anim == null || anim.clip == null)
            return;

        PlayAnimForward(anim, anim.clip.name, speed, rewind, false);
    }

    /// <summary>
    /// Plays the named clip forward at speed; with rewind it starts from the beginning, with
    /// queued it waits for the clips that are playing to end.
    /// </summary>
    public static void PlayAnimForward(Animation anim, string clipName, float speed = 1f, bool rewind = false, bool queued = false)
    {
        AnimationState state = GetState(anim, clipName);
        if (state == null)
            return;

        state.speed = Mathf.Abs(speed);
        if (rewind)
        {
            state.normalizedTime = 0f;
        }

        if (queued)
        {
            anim.PlayQueued(clipName);
        }
        else
        {
            anim.CrossFade(clipName, 0f);
        }
    }

    public static void SetAnimSpeed(Animation anim, string clipName, float speed)
    {
        AnimationState state = GetState(anim, clipName);
        if (state != null)
        {
            state.speed = speed;
        }
    }

    /// <summary>
    /// Sets the speed of every clip.
    /// </summary>
    public static void SetAnimSpeed(Animation anim, float speed)
    {
        if (anim == null)
            return;

        foreach (AnimationState state in anim)
        {
            state.speed = speed;
        }
    }

    /// <summary>
    /// Moves the named clip to position (0 start, 1 end).
    /// </summary>
    public static void SetPosition01(Animation anim, string clipName, float position)
    {
        AnimationState state = GetState(anim, clipName);
        if (state != null)
        {
            state.normalizedTime = position;
        }
    }

    /// <summary>
    /// Position of the named clip: normalized (0 start, 1 end) or in seconds. A missing clip gives
    /// 0.
    /// </summary>
    public static float GetPosition(Animation anim, string clipName, bool normalized)
    {
        AnimationState state = GetState(anim, clipName);
        if (state == null)
            return 0f;

        return normalized ? state.normalizedTime : state.time;
    }

    /// <summary>
    /// Names of the clips that are playing now.
    /// </summary>
    public static List<string> GetPlayingClipNames(Animation anim)
    {
        List<string> names = new List<string>();
        if (anim == null)
            return names;

        foreach (AnimationState state in anim)
        {
            if (state.enabled && state.clip != null)
            {
                names.Add(state.clip.name);
            }
        }
        return names;
    }

    /// <summary>
    /// Plays the default clip on unscaled time, for when the time scale is 0 and the animation
    /// would not advance by itself. onDone runs once the clip has reached its end.
    /// </summary>
    public static void TimeScaleZeroPlay(MonoBehaviour owner, Animation anim, Action onDone)
    {
        if (owner == null || anim == null || anim.clip == null)
        {
            if (onDone != null) onDone();
            return;
        }

        owner.StartCoroutine(UnscaledPlay(anim, anim.clip.name, onDone));
    }

    private static IEnumerator UnscaledPlay(Animation anim, string clipName, Action onDone)
    {
        AnimationState state = GetState(anim, clipName);
        if (state != null)
        {
            float length = state.length;
            float elapsed = 0f;
            state.enabled = true;
            while (anim != null && elapsed < length)
            {
                state.normalizedTime = elapsed / length;
                anim.Sample();
                yield return null;
                elapsed += Time.unscaledDeltaTime;
            }

            if (anim != null)
            {
                state.normalizedTime = 1f;
                anim.Sample();
                state.enabled = false;
            }
        }

        if (onDone != null) onDone();
    }

    private static void SetPositionAll(Animation anim, float position, bool sample)
    {
        if (anim == null)
            return;

        foreach (AnimationState state in anim)
        {
            state.normalizedTime = position;
        }

        if (sample)
        {
            anim.Sample();
        }
    }

    private static AnimationState GetState(Animation anim, string clipName)
    {
        if (anim == null || string.IsNullOrEmpty(clipName))
            return null;

        return anim[clipName];
    }
}
