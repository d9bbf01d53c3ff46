using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Counts a number from one value to another over frames, on unscaled time (so it also runs while
/// Time.timeScale is changed, e.g. by TimeManager). The count takes |to - from| / speed seconds but
/// never more than maxTime (a speed of 0 or less takes maxTime). onUpdate gets each frame's number,
/// the last one exactly "to"; onComplete follows it. The callbacks are set after Start returns and
/// the first update comes on the next frame. Extra Start arguments are handed back in Event.parms.
/// Progress is linear: an ease type passed as an extra argument is only handed back.
/// </summary>
public class EANumberTween
{
    public class Event
    {
        public float number;
        public object[] parms;
    }

    /// <summary>
    /// Runs the count coroutines; one kept for the whole game.
    /// </summary>
    internal class Runner : MonoBehaviour
    {
    }

    private static Runner s_runner;

    public Action<Event> onUpdate;
    public Action<Event> onComplete;

    private float _from;
    private float _to;
    private float _duration;
    private object[] _parms;
    private Coroutine _coroutine;

    public static EANumberTween Start(float from, float to, float speed = 1f, float maxTime = 1f, params object[] parms)
    {
        EANumberTween tween = new EANumberTween();
        tween._from = from;
        tween._to = to;
        tween._parms = parms ?? new object[0];

        float duration = speed > 0f ? Math.Abs(to - from) / speed : maxTime;
        tween._duration = Math.Max(0f, Math.Min(duration, maxTime));

        tween._coroutine = GetRunner().StartCoroutine(tween._Run());
        return tween;
    }

    /// <summary>
    /// Stops the count where it is; neither onUpdate nor onComplete is called again.
    /// </summary>
    public void Pause()
    {
        if (_coroutine != null && s_runner != null)
        {
            s_runner.StopCoroutine(_coroutine);
        }
        _coroutine = null;
    }

    private static Runner GetRunner()
    {
        if (s_runner == null)
        {
            GameObject go = new GameObject("_EANumberTween");
            UnityEngine.Object.DontDestroyOnLoad(go);
            s_runner = go.AddComponent<Runner>();
        }
        return s_runner;
    }

    private IEnumerator _Run()
    {
        float elapsed = 0f;
        bool done = false;
        while (!done)
        {
            yield return null;

            elapsed += Time.unscaledDeltaTime;
            done = elapsed >= _duration;

            float number = done ? _to : _from + (_to - _from) * (elapsed / _duration);
            Raise(onUpdate, number);
        }

        _coroutine = null;
        Raise(onComplete, _to);
    }

    private void Raise(Action<Event> action, float number)
    {
        if (action != null)
        {
            Event e = new Event();
            e.number = number;
            e.parms = _parms;
            action(e);
        }
    }
}
