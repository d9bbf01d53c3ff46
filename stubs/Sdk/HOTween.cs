// Stand-in for the HOTween tween library (Holoville.HOTween, Holoville.HOTween.Core): a small working
// replacement for the calls the game makes. HOTween.To(target, duration, parms) moves each named field or
// property of the target (Vector3, Vector2, float or Color) from its current value to the given one over
// `duration` seconds of scaled game time, one step per player-loop frame, with the chosen ease; Kill()
// stops it where it is.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
    public enum EaseType
    {
        Linear = 0,
        EaseOutElastic = 1,
    }

    /// <summary>What to tween and how: Prop(name, endValue) for each member, Ease(type).</summary>
    public class TweenParms
    {
        internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
        /// <summary>
        /// A TweenParms with no Ease call is linear here, while HOTween's default ease type is
        /// EaseOutQuad, so an unset ease moves evenly here instead of slowing toward the end.
        /// </summary>
        internal EaseType easeType = EaseType.Linear;

        public TweenParms Prop(string p_propName, object p_endVal)
        {
            props.Add(new KeyValuePair<string, object>(p_propName, p_endVal));
            return this;
        }

        public TweenParms Ease(EaseType p_easeType)
        {
            easeType = p_easeType;
            return this;
        }
    }

    public class Tweener : ABSTweenComponent
    {
        sealed class Track
        {
            public Func<object> get;
            public Action<object> set;
            public object from;
            public object to;
        }

        readonly object target;
        readonly float duration;
        readonly EaseType ease;
        readonly List<Track> tracks = new List<Track>();
        float elapsed;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            this.target = target;
            this.duration = duration;
            ease = parms.easeType;
            foreach (KeyValuePair<string, object> prop in parms.props)
                tracks.Add(MakeTrack(target, prop.Key, prop.Value));
        }

        internal void Start()
        {
            PlayerLoop.onFrame += Step;
        }

        internal override void Stop()
        {
            PlayerLoop.onFrame -= Step;
        }

        void Step()
        {
            if (target is UnityEngine.Object engineObject && engineObject == null)
            {
                Kill(); // the target was destroyed
                return;
            }
            elapsed += Time.deltaTime;
            bool complete = duration <= 0f || elapsed >= duration;
            float t = complete ? 1f : Evaluate(ease, elapsed / duration);
            foreach (Track track in tracks)
                track.set(complete ? track.to : Interpolate(track.from, track.to, t));
            if (complete) Kill();
        }

        static Track MakeTrack(object target, string name, object endValue)
        {
            Type type = target.GetType();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            PropertyInfo property = type.GetProperty(name, flags);
            var track = new Track();
            if (property != null && property.CanRead && property.CanWrite)
            {
                track.get = () => property.GetValue(target);
                track.set = v => property.SetValue(target, v);
            }
            else
            {
                FieldInfo field = type.GetField(name, flags);
                if (field == null)
                    throw new ArgumentException("HOTween: " + type.Name + " has no writable field or property named \"" + name + "\"");
                track.get = () => field.GetValue(target);
                track.set = v => field.SetValue(target, v);
            }
            track.from = track.get();
            track.to = endValue is float || endValue is Vector3 || endValue is Vector2 || endValue is Color
                ? endValue
                : System.Convert.ChangeType(endValue, track.from.GetType());
            return track;
        }

        /// <summary>
        /// Only float, Vector3, Vector2 and Color can move here, and any other member type throws,
        /// while HOTween also tweens types such as int, Quaternion, Rect and string.
        /// </summary>
        static object Interpolate(object from, object to, float t)
        {
            switch (from)
            {
                case float a:
                    return a + ((float)to - a) * t;
                case Vector3 a:
                    {
                        Vector3 b = (Vector3)to;
                        return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
                    }
                case Vector2 a:
                    {
                        Vector2 b = (Vector2)to;
                        return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
                    }
                case Color a:
                    {
                        Color b = (Color)to;
                        return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
                    }
                default:
                    throw new NotSupportedException("HOTween: cannot tween a " + from.GetType().Name);
            }
        }

        /// <summary>Eased progress for t in [0, 1] (Robert Penner's equations).</summary>
        static float Evaluate(EaseType ease, float t)
        {
            if (ease == EaseType.EaseOutElastic)
            {
                if (t <= 0f) return 0f;
                if (t >= 1f) return 1f;
                const float period = 0.3f;
                const float shift = period / 4f;
                return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - shift) * (2 * Math.PI) / period) + 1);
            }
            return t;
        }
    }

    public static class HOTween
    {
        /// <summary>Starts moving the target's named members to their end values over duration seconds.</summary>
        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            var tweener = new Tweener(p_target, p_duration, p_parms);
            tweener.Start();
            return tweener;
        }
    }
}

namespace Holoville.HOTween.Core
{
    /// <summary>Base of tweens: Kill() stops one where it is.</summary>
    public abstract class ABSTweenComponent
    {
        bool killed;

        public void Kill()
        {
            if (killed) return;
            killed = true;
            Stop();
        }

        internal abstract void Stop();
    }
}
