// Stand-in for the Unity engine: ScriptableObject (data assets; the project's Data_*DataHolder tables derive from it
// and are loaded by Resources.Load, which calls their OnEnable), TrackedReference (engine handles such as
// AnimationState that compare equal to null once the engine lets go of them) and UnityException.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public ScriptableObject() { }
    }

    public class TrackedReference
    {
        // Set when the engine side is gone: the reference then compares equal to null.
        internal bool m_TrackedGone;

        protected TrackedReference() { }

        static bool IsNull(TrackedReference r) => (object)r == null || r.m_TrackedGone;

        public static bool operator ==(TrackedReference x, TrackedReference y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn && yn) return true;
            if (xn || yn) return false;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(TrackedReference x, TrackedReference y) => !(x == y);

        public override bool Equals(object o) => o is TrackedReference r ? this == r : (o == null && IsNull(this));

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
    }

    public class UnityException : Exception
    {
        public UnityException() { }

        public UnityException(string message) : base(message) { }
    }
}
