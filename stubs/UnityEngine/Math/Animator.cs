// Stand-in for the Unity engine: Animator (Mecanim), AnimatorStateInfo, RuntimeAnimatorController, AnimationCurve,
// Keyframe. There is no state machine here: Play(state) makes that state current and its time runs with the player
// loop; a state has no clip (length 0), so it reaches normalizedTime 1 on the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        internal RuntimeAnimatorController() { }
    }

    public struct AnimatorStateInfo
    {
        private readonly string _stateName;
        private readonly float _normalizedTime;
        private readonly float _length;

        internal AnimatorStateInfo(string stateName, float normalizedTime, float length)
        {
            _stateName = stateName;
            _normalizedTime = normalizedTime;
            _length = length;
        }

        public float normalizedTime => _normalizedTime;
        public float length => _length;

        // Matches the state name alone or the full path "Layer.State" on the base layer.
        public bool IsName(string name)
        {
            if (_stateName == null || name == null) return false;
            return name == _stateName || name == "Base Layer." + _stateName;
        }
    }

    public class Animator : Behaviour
    {
        private static readonly List<Animator> s_live = new List<Animator>();
        private static bool s_hooked;

        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        private string _stateName;
        private float _normalizedTime;

        public Animator()
        {
            speed = 1f;
        }

        public float speed { get; set; }

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);

        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (stateName != _stateName || !float.IsNegativeInfinity(normalizedTime))
                _normalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            _stateName = stateName;
            lock (s_live)
            {
                if (!s_hooked)
                {
                    s_hooked = true;
                    PlayerLoop.onFrame += Tick;
                }
                if (!s_live.Exists(x => ReferenceEquals(x, this))) s_live.Add(this);
            }
        }

        /// <summary>
        /// layerIndex is ignored and the length is always 0. Unity reports the state on the given
        /// layer with its clip's length.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo(_stateName, _normalizedTime, 0f);

        /// <summary>
        /// Parameters are only stored and no transition ever reads them, whereas in Unity they
        /// drive the controller's transitions.
        /// </summary>
        public void SetBool(string name, bool value) => _parameters[name] = value;
        public void SetInteger(string name, int value) => _parameters[name] = value;
        public void SetTrigger(string name) => _parameters[name] = true;

        // Advances the current state by deltaTime (the state has no clip, so it finishes).
        public void Update(float deltaTime)
        {
            if (_stateName != null && deltaTime * speed > 0f && _normalizedTime < 1f) _normalizedTime = 1f;
        }

        public void Rebind()
        {
            // Clears the current state, so IsName matches nothing afterwards. Unity returns to the
            // controller's default state instead.
            _stateName = null;
            _normalizedTime = 0f;
        }

        /// <summary>
        /// Does nothing here. In Unity it ends the recorder's playback mode.
        /// </summary>
        public void StopPlayback() { }

        private static void Tick()
        {
            Animator[] all;
            lock (s_live) all = s_live.ToArray();
            float dt = Time.deltaTime;
            foreach (Animator a in all)
            {
                if (a != null && a.isActiveAndEnabled) a.Update(dt);
                if (a == null || a._normalizedTime >= 1f || a._stateName == null)
                {
                    // destroyed, or the state has finished
                    lock (s_live) s_live.RemoveAll(x => ReferenceEquals(x, a));
                }
            }
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    public class AnimationCurve
    {
        private Keyframe[] _keys;

        public AnimationCurve() { _keys = new Keyframe[0]; }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get => (Keyframe[])_keys.Clone();
            set
            {
                _keys = value != null ? (Keyframe[])value.Clone() : new Keyframe[0];
                Array.Sort(_keys, (a, b) => a.time.CompareTo(b.time));
            }
        }

        public int length => _keys.Length;

        // Linear interpolation between keys, clamped at both ends.
        public float Evaluate(float time)
        {
            if (_keys.Length == 0) return 0f;
            if (time <= _keys[0].time) return _keys[0].value;
            Keyframe last = _keys[_keys.Length - 1];
            if (time >= last.time) return last.value;
            for (int i = 1; i < _keys.Length; i++)
            {
                Keyframe b = _keys[i];
                if (time <= b.time)
                {
                    Keyframe a = _keys[i - 1];
                    float span = b.time - a.time;
                    if (span <= 0f) return b.value;
                    return a.value + (b.value - a.value) * ((time - a.time) / span);
                }
            }
            return last.value;
        }
    }
}
