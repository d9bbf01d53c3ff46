// Stand-in for the Unity engine: legacy Animation, AnimationState, AnimationClip, AnimationEvent, WrapMode.
// Nothing is drawn: playing states only advance their time with the player loop, so code that waits on
// isPlaying or normalizedTime goes on. A clip that is played once ends after its length (at once for length 0).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8,
    }

    public sealed class AnimationEvent
    {
        public AnimationEvent() { }

        public float time { get; set; }
        public string functionName { get; set; }
        public string stringParameter { get; set; }
    }

    public class Motion : Object
    {
        internal Motion() { }
    }

    public sealed class AnimationClip : Motion
    {
        private float _length;
        private AnimationEvent[] _events = new AnimationEvent[0];

        public AnimationClip() { }

        // A placeholder clip has no curves, so its length is 0 unless the stand-in sets it.
        public float length { get => _length; internal set => _length = value; }

        public WrapMode wrapMode { get; set; }

        /// <summary>
        /// Events are only stored. Advancing a state never calls functionName, whereas Unity calls
        /// that method on the object's scripts when playback passes the event time.
        /// </summary>
        public AnimationEvent[] events
        {
            get => (AnimationEvent[])_events.Clone();
            set => _events = value != null ? (AnimationEvent[])value.Clone() : new AnimationEvent[0];
        }
    }

    // [Serializable] so that Instantiate copies an Animation's states with it.
    [Serializable]
    public sealed class AnimationState : TrackedReference
    {
        private readonly Animation _owner;
        private float _normalizedTimeNoLength;
        private float _normalizedSpeedNoLength = 1f;

        internal AnimationState(Animation owner, AnimationClip clip, string name)
        {
            _owner = owner;
            this.clip = clip;
            this.name = name;
            speed = 1f;
            weight = 1f;
            wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
        }

        public AnimationClip clip { get; }
        public string name { get; set; }
        private bool _enabled;
        public bool enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                if (value) _owner.StartTicking();
            }
        }

        public float time { get; set; }
        public float speed { get; set; }
        public float weight { get; set; }
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length => clip != null ? clip.length : 0f;

        public float normalizedTime
        {
            get => length > 0f ? time / length : _normalizedTimeNoLength;
            set
            {
                if (length > 0f) time = value * length;
                else _normalizedTimeNoLength = value;
            }
        }

        public float normalizedSpeed
        {
            get => length > 0f ? speed / length : _normalizedSpeedNoLength;
            set
            {
                if (length > 0f) speed = value * length;
                else _normalizedSpeedNoLength = value;
            }
        }

        internal WrapMode EffectiveWrapMode
        {
            get
            {
                if (wrapMode != WrapMode.Default) return wrapMode;
                if (_owner.wrapMode != WrapMode.Default) return _owner.wrapMode;
                return WrapMode.Once;
            }
        }

        internal float Direction => length > 0f ? speed : _normalizedSpeedNoLength;

        // A state played once has ended when its time ran past the clip (before 0 when played backwards).
        internal bool Ended
        {
            get
            {
                WrapMode mode = EffectiveWrapMode;
                if (mode != WrapMode.Once) return false;
                if (Direction < 0f) return length > 0f ? time <= 0f : _normalizedTimeNoLength <= 0f;
                return length > 0f ? time >= length : true;
            }
        }

        internal bool Playing => enabled && !Ended;

        internal void Advance(float deltaTime)
        {
            if (!enabled) return;
            if (length > 0f) time += deltaTime * speed;
            if (Ended)
            {
                // Unity stops and rewinds a clip that was played once.
                enabled = false;
                time = 0f;
                _normalizedTimeNoLength = 0f;
            }
        }

        internal void Rewind()
        {
            time = 0f;
            _normalizedTimeNoLength = 0f;
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        private static readonly List<Animation> s_ticking = new List<Animation>();
        private static bool s_hooked;

        private readonly List<AnimationState> _states = new List<AnimationState>();
        private readonly Queue<string> _queued = new Queue<string>();
        private AnimationClip _clip;

        public Animation()
        {
            playAutomatically = true;
        }

        public AnimationClip clip
        {
            get => _clip;
            set
            {
                _clip = value;
                if (value != null && GetState(value.name) == null) AddClip(value, value.name);
            }
        }

        public bool playAutomatically { get; set; }
        public WrapMode wrapMode { get; set; }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in _states)
                {
                    if (s.Playing)
                    {
                        StartTicking();
                        return true;
                    }
                }
                return false;
            }
        }

        public AnimationState this[string name] => GetState(name);

        public AnimationClip GetClip(string name) => GetState(name)?.clip;

        public bool IsPlaying(string name)
        {
            AnimationState s = GetState(name);
            return s != null && s.Playing;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            AnimationState old = GetState(newName);
            if (old != null)
            {
                _states.Remove(old);
                old.m_TrackedGone = true;
            }
            _states.Add(new AnimationState(this, clip, newName));
        }

        public bool Play()
        {
            if (_clip == null) return false;
            return Play(_clip.name);
        }

        // Stops the other states; the played state goes on from its current time.
        public bool Play(string animation)
        {
            AnimationState state = GetState(animation);
            if (state == null) return false;
            _queued.Clear();
            PlayState(state);
            return true;
        }

        private void PlayState(AnimationState state)
        {
            // Play stops and rewinds every other state on every layer. Unity's Play by default
            // stops only the states on the same layer, and this stub takes no PlayMode argument.
            foreach (AnimationState s in _states)
                if (!ReferenceEquals(s, state)) { s.enabled = false; s.Rewind(); }
            // The state starts from the time it holds (code sets it before playing backwards).
            state.enabled = true;
        }

        // No blending here: a cross-fade switches at once.
        public void CrossFade(string animation, float fadeLength = 0.3f) => Play(animation);

        public AnimationState PlayQueued(string animation)
        {
            AnimationState state = GetState(animation);
            if (state == null) return null;
            // The name is queued and the named state itself is returned, so time or speed set on
            // it changes that state. Unity's PlayQueued plays and returns a duplicate of the state
            // instead.
            if (isPlaying) _queued.Enqueue(animation);
            else Play(animation);
            return state;
        }

        public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f) => PlayQueued(animation);

        public void Stop()
        {
            _queued.Clear();
            foreach (AnimationState s in _states) { s.enabled = false; s.Rewind(); }
        }

        public void Stop(string name)
        {
            AnimationState s = GetState(name);
            if (s != null) { s.enabled = false; s.Rewind(); }
        }

        public void Rewind()
        {
            foreach (AnimationState s in _states) s.Rewind();
        }

        public void Rewind(string name) => GetState(name)?.Rewind();

        // Applies the current state to the object; nothing to draw here.
        public void Sample() { }

        public IEnumerator GetEnumerator() => new List<AnimationState>(_states).GetEnumerator();

        private AnimationState GetState(string name)
        {
            foreach (AnimationState s in _states)
                if (s.name == name) return s;
            return null;
        }

        private void OnEnable()
        {
            if (playAutomatically && _clip != null) Play();
            if (AnyEnabled) StartTicking();
        }

        // The states go with their Animation.
        private void OnDestroy()
        {
            foreach (AnimationState s in _states) s.m_TrackedGone = true;
        }

        private void Advance(float deltaTime)
        {
            if (_states.Count == 0) return;
            foreach (AnimationState s in _states.ToArray()) s.Advance(deltaTime);
            while (_queued.Count > 0 && !isPlaying)
            {
                AnimationState next = GetState(_queued.Dequeue());
                if (next != null) PlayState(next);
            }
        }

        // Playing animations are advanced once per frame by the player loop.
        internal void StartTicking()
        {
            lock (s_ticking)
            {
                if (!s_hooked)
                {
                    s_hooked = true;
                    PlayerLoop.onFrame += Tick;
                }
                if (!s_ticking.Exists(x => ReferenceEquals(x, this))) s_ticking.Add(this);
            }
        }

        private bool AnyEnabled
        {
            get
            {
                foreach (AnimationState s in _states)
                    if (s.enabled) return true;
                return _queued.Count > 0;
            }
        }

        private static void Tick()
        {
            Animation[] all;
            lock (s_ticking) all = s_ticking.ToArray();
            float dt = Time.deltaTime;
            foreach (Animation a in all)
            {
                if (a != null && a.isActiveAndEnabled) a.Advance(dt);
                if (a == null || !a.AnyEnabled)
                {
                    // destroyed, or nothing left to play
                    lock (s_ticking) s_ticking.RemoveAll(x => ReferenceEquals(x, a));
                }
            }
        }
    }
}
