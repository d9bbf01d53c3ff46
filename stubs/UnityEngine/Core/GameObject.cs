// Stand-in for the Unity engine: UnityEngine.GameObject. Holds its components (the first is always its Transform, a
// RectTransform for UI objects), its own active flag, layer, tag and scene. SetActive fires Awake (first time),
// OnEnable and OnDisable down the hierarchy; Find and FindGameObjectWithTag search the active objects of the loaded
// scenes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal SceneManagement.SceneRecord m_Scene;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            AttachTransform(new Transform());
            Engine.RegisterGameObject(this, SceneManagement.SceneManager.ActiveRecord);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            if (components == null) return;
            foreach (Type t in components)
                AddComponent(t);
        }

        // Used by Instantiate: a bare object that the cloner fills and registers itself.
        internal GameObject(bool bare) { }

        internal void AttachTransform(Transform t)
        {
            t.m_GameObject = this;
            m_Transform = t;
            m_Components.Insert(0, t);
        }

        public Transform transform => m_Transform;

        public GameObject gameObject => this;

        /// <summary>
        /// Any int is stored here, while Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get => m_Tag;
            // Any string is kept and null becomes Untagged, whereas Unity throws for a tag missing
            // from the project's tag list.
            set => m_Tag = value ?? "Untagged";
        }

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return !m_CoreDestroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (m_CoreDestroyed || m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (was != now) Engine.HierarchyActiveChanged(this, now);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == null) throw new ArgumentNullException(nameof(componentType));
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (typeof(RectTransform).IsAssignableFrom(componentType)) EnsureRectTransform();
                return m_Transform;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null)
                    AddComponent(req.m_Type0);
            }
            if (typeof(EventSystems.UIBehaviour).IsAssignableFrom(componentType)) EnsureRectTransform();

            var c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Engine.RegisterComponent(c);
            if (activeInHierarchy) Engine.Awaken(c);
            return c;
        }

        // Every UI object has a RectTransform as its transform: swap the plain one, keeping place and children.
        internal void EnsureRectTransform()
        {
            if (m_Transform is RectTransform) return;
            Transform old = m_Transform;
            var rt = new RectTransform();
            rt.m_GameObject = this;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            if ((object)old.m_Parent != null)
            {
                int i = old.m_Parent.m_Children.IndexOf(old);
                old.m_Parent.m_Children[i] = rt;
            }
            foreach (Transform child in old.m_Children)
            {
                child.m_Parent = rt;
                rt.m_Children.Add(child);
            }
            old.m_Children.Clear();
            old.m_Parent = null;
            old.m_CoreDestroyed = true;
            m_Components[m_Components.IndexOf(old)] = rt;
            m_Transform = rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (c is T t && IsAlive(c)) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c) && IsAlive(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            var list = new List<T>();
            // Active objects only; asked of an object that is itself inactive, its own inactive hierarchy is searched
            // (the screens read the labels of the tab buttons they have just hidden).
            Engine.CollectInChildren(this, !activeInHierarchy, list, true);
            return list.Count > 0 ? list[0] : default(T);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
            {
                GameObject go = t.m_GameObject;
                if (!go.activeInHierarchy) continue;
                T found = go.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Engine.CollectInChildren(this, includeInactive, list, false);
            return list.ToArray();
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            int received = 0;
            if (activeInHierarchy)
            {
                foreach (Component c in m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour) || !IsAlive(c)) continue;
                    if (Messages.Send(c, methodName)) received++;
                }
            }
            if (received == 0 && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- scene queries ----

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.IndexOf('/') >= 0)
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                string rest = slash < 0 ? null : path.Substring(slash + 1);
                foreach (GameObject go in Engine.GameObjectsSnapshot())
                {
                    if (!IsAlive(go) || (object)go.m_Transform.m_Parent != null || go.name != first) continue;
                    if (!go.activeInHierarchy) continue;
                    Transform t = rest == null ? go.m_Transform : go.m_Transform.Find(rest);
                    if ((object)t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (GameObject go in Engine.GameObjectsSnapshot())
                if (IsAlive(go) && go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>
        /// An unknown tag simply finds nothing here, whereas Unity throws for a tag that is not
        /// defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.GameObjectsSnapshot())
                if (IsAlive(go) && go.m_Tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
