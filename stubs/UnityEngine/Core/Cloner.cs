// Stand-in for the Unity engine: what Object.Instantiate does. A GameObject is cloned with its whole hierarchy; each
// component's serialized fields (public or [SerializeField], of serializable types; every field of the engine's own
// components) are copied, arrays, lists and [Serializable] classes deeply, and references to objects inside the
// cloned hierarchy are pointed at their clones. Then the clones wake (Awake, OnEnable) if active.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int MaxDepth = 10;

        /// <summary>
        /// worldPositionStays is never read: a clone given a parent keeps the source's local
        /// position, rotation and scale under it. Unity does that only when the flag is false; with
        /// true it keeps the world pose instead.
        /// </summary>
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!Object.IsAlive(parent)) parent = null;

            switch (original)
            {
                case GameObject go:
                    return CloneHierarchy(go, parent, position, rotation, out _);
                case Component c:
                    CloneHierarchy(c.m_GameObject, parent, position, rotation, out Dictionary<object, object> map);
                    return (Object)map[c];
                default:
                    return CloneAsset(original);
            }
        }

        static Object CloneAsset(Object original)
        {
            Type t = original.GetType();
            var clone = (Object)CreateInstance(t);
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [original] = clone };
            CopyFields(original, clone, map, 0);
            clone.name = original.name + "(Clone)";
            if (clone is ScriptableObject)
            {
                Messages.Send(clone, Messages.Awake);
                Messages.Send(clone, Messages.OnEnable);
            }
            return clone;
        }

        static GameObject CloneHierarchy(GameObject source, Transform parent, Vector3? position, Quaternion? rotation,
            out Dictionary<object, object> map)
        {
            map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CreateShell(source, null, map);
            root.name = source.name + "(Clone)";

            var pairs = new List<KeyValuePair<object, object>>(map);
            foreach (KeyValuePair<object, object> pair in pairs)
            {
                if (pair.Key is Component src && !(src is Transform))
                    CopyFields(src, pair.Value, map, 0);
            }

            Transform rt = root.m_Transform;
            Transform st = source.m_Transform;
            SceneManagement.SceneRecord scene;
            if ((object)parent != null)
            {
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
                scene = parent.m_GameObject.m_Scene;
                if (position.HasValue) rt.position = position.Value;
                if (rotation.HasValue) rt.rotation = rotation.Value;
            }
            else
            {
                scene = SceneManagement.SceneManager.ActiveRecord;
                rt.m_LocalPosition = position ?? st.position;
                rt.m_LocalRotation = rotation ?? st.rotation;
            }

            Register(root, scene);
            if (root.activeInHierarchy) Engine.HierarchyActiveChanged(root, true);
            return root;
        }

        static GameObject CreateShell(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(true);
            go.name = source.name;
            go.layer = source.layer;
            go.tag = source.tag;
            go.m_ActiveSelf = source.m_ActiveSelf;

            Transform st = source.m_Transform;
            Transform nt;
            if (st is RectTransform srt)
            {
                var rt = new RectTransform
                {
                    m_AnchorMin = srt.m_AnchorMin,
                    m_AnchorMax = srt.m_AnchorMax,
                    m_SizeDelta = srt.m_SizeDelta,
                    m_Pivot = srt.m_Pivot
                };
                nt = rt;
            }
            else
            {
                nt = new Transform();
            }
            nt.m_LocalPosition = st.m_LocalPosition;
            nt.m_LocalRotation = st.m_LocalRotation;
            nt.m_LocalScale = st.m_LocalScale;
            go.AttachTransform(nt);
            map[source] = go;
            map[st] = nt;
            if ((object)parent != null)
            {
                nt.m_Parent = parent;
                parent.m_Children.Add(nt);
            }

            foreach (Component c in source.m_Components)
            {
                if (c is Transform || !Object.IsAlive(c)) continue;
                var clone = (Component)CreateInstance(c.GetType());
                clone.m_GameObject = go;
                if (c is Behaviour b) ((Behaviour)clone).m_Enabled = b.m_Enabled;
                go.m_Components.Add(clone);
                map[c] = clone;
            }

            foreach (Transform child in st.m_Children)
            {
                if (Object.IsAlive(child.m_GameObject))
                    CreateShell(child.m_GameObject, nt, map);
            }
            return go;
        }

        static void Register(GameObject go, SceneManagement.SceneRecord scene)
        {
            Engine.RegisterGameObject(go, scene);
            foreach (Component c in go.m_Components) Engine.RegisterComponent(c);
            foreach (Transform child in go.m_Transform.m_Children) Register(child.m_GameObject, scene);
        }

        static object CreateInstance(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        // The engine's own base classes hold the engine's bookkeeping, which is not copied.
        static bool IsCoreBase(Type k) =>
            k == typeof(object) || k == typeof(Object) || k == typeof(Component) || k == typeof(Behaviour)
            || k == typeof(MonoBehaviour) || k == typeof(ScriptableObject) || k == typeof(Transform)
            || k == typeof(RectTransform);

        static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
        {
            for (Type k = source.GetType(); k != null && !IsCoreBase(k); k = k.BaseType)
            {
                bool engineType = k.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in k.GetFields(FieldFlags))
                {
                    if (f.IsLiteral) continue;
                    if (!engineType)
                    {
                        if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    }
                    if (CloneValue(f.GetValue(source), map, depth, out object value))
                        f.SetValue(target, value);
                }
            }
        }

        // False when the value is not something the engine serializes: the clone keeps its own initial value.
        static bool CloneValue(object value, Dictionary<object, object> map, int depth, out object result)
        {
            result = null;
            // A null field stays null in the clone. Unity's serializer has no null for
            // [Serializable] classes, arrays or lists, so its clone gets a default instance or an
            // empty collection there.
            if (value == null) return true;
            // The case is chosen by the value's runtime type, not by the field's declared type. So
            // an engine object or a string held in a field typed as object or as an interface is
            // copied here, while Unity serializes neither kind of field.
            if (value is Object o)
            {
                result = map.TryGetValue(o, out object mapped) ? mapped : o;
                return true;
            }
            Type t = value.GetType();
            // Any struct is copied whole, with all its fields. Unity copies only built-in value
            // types and [Serializable] structs, and of those only their serialized fields.
            if (t.IsValueType || value is string)
            {
                result = value;
                return true;
            }
            if (value is Delegate || depth >= MaxDepth) return false;

            if (value is Array array)
            {
                if (t.GetArrayRank() != 1) return false;
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    // Elements that are themselves arrays or lists are cloned too, so int[][] or
                    // List<int[]> fields are copied, whereas Unity does not serialize such nested
                    // collections.
                    if (!CloneValue(array.GetValue(i), map, depth + 1, out object e)) return false;
                    copy.SetValue(e, i);
                }
                result = copy;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    if (!CloneValue(item, map, depth + 1, out object e)) return false;
                    copy.Add(e);
                }
                result = copy;
                return true;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = CreateInstance(t);
                CopyFields(value, copy, map, depth + 1);
                result = copy;
                return true;
            }
            return false;
        }
    }
}
