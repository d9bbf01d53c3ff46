// Stand-in for the Unity engine: UnityEngine.Object, the base of everything the engine owns. A destroyed object stays
// a live CLR reference but compares equal to null through ==, != and the bool conversion, as in Unity. Also
// Instantiate (deep clone of a GameObject hierarchy), Destroy (deferred to the end of the frame), DestroyImmediate,
// DontDestroyOnLoad and FindObjectOfType.
using System;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceId;

        readonly int m_InstanceId = System.Threading.Interlocked.Increment(ref s_NextInstanceId);
        string m_Name = string.Empty;

        // Set once the object is really destroyed (end of frame for Destroy, at once for DestroyImmediate).
        internal bool m_CoreDestroyed;
        // Destroy was called and the object waits for the end of the frame.
        internal bool m_CoreDestroyQueued;

        public Object() { }

        public string name
        {
            get => GetObjectName();
            set => SetObjectName(value);
        }

        internal virtual string GetObjectName() => m_Name;

        internal virtual void SetObjectName(string value) => m_Name = value ?? string.Empty;

        public int GetInstanceID() => m_InstanceId;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public override int GetHashCode() => m_InstanceId;

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && (object)o == null) return false;
            return CompareObjects(this, o);
        }

        internal static bool IsAlive(Object o) => (object)o != null && !o.m_CoreDestroyed;

        static bool CompareObjects(Object x, Object y)
        {
            bool xNull = !IsAlive(x);
            bool yNull = !IsAlive(y);
            if (xNull && yNull) return true;
            if (xNull || yNull) return false;
            return ReferenceEquals(x, y);
        }

        public static bool operator ==(Object x, Object y) => CompareObjects(x, y);

        public static bool operator !=(Object x, Object y) => !CompareObjects(x, y);

        public static implicit operator bool(Object exists) => IsAlive(exists);

        // ---- Instantiate ----

        public static Object Instantiate(Object original) =>
            Cloner.Instantiate(original, null, false, null, null);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Cloner.Instantiate(original, null, false, position, rotation);

        public static T Instantiate<T>(T original) where T : Object =>
            (T)Cloner.Instantiate(original, null, false, null, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            (T)Cloner.Instantiate(original, parent, false, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Cloner.Instantiate(original, null, false, position, rotation);

        // ---- Destroy ----

        /// <summary>Destroys the object at the end of the current frame (OnDisable, then OnDestroy).</summary>
        public static void Destroy(Object obj)
        {
            if (!IsAlive(obj) || obj.m_CoreDestroyQueued) return;
            obj.m_CoreDestroyQueued = true;
            Engine.QueueDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsAlive(obj)) return;
            Engine.DestroyNow(obj);
        }

        public static void DestroyObject(Object obj) => Destroy(obj);

        /// <summary>Keeps a root GameObject (or the root a component sits on) when another scene is loaded.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component c) go = c.gameObject;
            if (!IsAlive(go)) return;
            if ((object)go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            Engine.SetSceneRecursive(go, SceneManagement.SceneManager.DontDestroyOnLoadScene);
        }

        // ---- Find ----

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.GameObjectsSnapshot())
            {
                if (!IsAlive(go) || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (Component c in go.m_Components)
                    if (IsAlive(c) && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new System.Collections.Generic.List<Object>();
            foreach (GameObject go in Engine.GameObjectsSnapshot())
            {
                if (!IsAlive(go) || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.m_Components)
                    if (IsAlive(c) && type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }
    }
}
