/*
 * Controls the global time scale through one shared instance, clamping every assignment to between
 * 0.05 and 10. StartRigidity tweens the scale from 1 to a given value, and on completion tweens it
 * back to 1 with triple the speed and half the time limit.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;

using System;
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    public static TimeManager instance = null;

    [HideInInspector]
    float fminTimeScale = 0.05f;

    [HideInInspector]
    float fmaxTimeScale = 10f;

    void Awake()
    {
        if (null == instance)
        {
            instance = this;
        }
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    public float timeScale
    {
        get
        {
            return Time.timeScale;
        }
        set
        {
            // E.g. setting 0 yields 0.05 and setting 20 yields 10, so the scale never reaches a
            // full stop.
            float scale = Mathf.Clamp(value, fminTimeScale, fmaxTimeScale);

            Time.timeScale = scale;
        }
    }

    void TimeScaleFx(float numFrom, float numTo, float speed, float maxTime, EaseType easeType, Action action = null)
    {
        EANumberTween numberTween = EANumberTween.Start(numFrom, numTo, speed, maxTime, easeType);

        var fixedTime = Time.fixedUnscaledTime;

        numberTween.onUpdate = (e) =>
        {
            timeScale = e.number;
        };

        numberTween.onComplete = (e) =>
        {
            if (null != action)
                action();
        };
    }

    public void StartRigidity(float fxvalue, float dTime = 1f, EaseType easeType = EaseType.EaseOutElastic)
    {
        // Both values grow with dTime; e.g. dTime 1 gives a 0.3 limit and speed 6 going in, then
        // 0.15 and 18 coming back.
        float fxMaxTime = 0.3f * dTime;
        float fxSpeed = 6.0f * dTime;

        TimeScaleFx(1, fxvalue, fxSpeed, fxMaxTime, easeType, () =>
        {
            TimeScaleFx(fxvalue, 1, fxSpeed * 3, fxMaxTime / 2, easeType);
        });
    }
}
