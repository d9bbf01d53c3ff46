// Stand-in for the Unity engine's player loop: what the engine does each frame (Start, Update, coroutines, LateUpdate,
// OnGUI, end of frame, deferred Destroy), with the registry of live objects behind it and the message dispatch by name.
// RunFrame, and its deltaTime parameter as the way to set the clock, are the only public members beyond Unity's.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Sdk")]

namespace UnityEngine
{
    /// <summary>
    /// Each RunFrame call drives the whole frame from this class. Messages resolves lifecycle
    /// methods by name through a reflection cache keyed by type, name and first parameter type.
    /// Engine keeps the lists of game objects, behaviours, pending Invokes, queued destroys and
    /// unloaded scenes that every phase reads. Objects are only marked and queued during the frame,
    /// and RunDestroyQueue tears them down last, so scripts still see them until then. Exceptions
    /// from scripts and frame hooks go to LogException and do not stop the loop.
    /// </summary>
    public static class PlayerLoop
    {
        internal static int s_FrameCount;

        /// <summary>Raised once per frame, after Update, for the parts that tick (WWW, tweens, animation clips).</summary>
        internal static event Action onFrame;

        /// <summary>Advances the clock by deltaTime (scaled by Time.timeScale) and runs one frame.</summary>
        public static void RunFrame(float deltaTime = 1f / 60f)
        {
            Time.Advance(deltaTime);
            s_FrameCount++;

            SceneManagement.SceneManager.ProcessOperations();

            Engine.RunStart();
            // No FixedUpdate step runs in this stub, unlike Unity, which calls FixedUpdate on its
            // fixed timestep, zero or more times per frame, before Update.
            Engine.RunMessage(Messages.Update);

            Action hook = onFrame;
            if (hook != null)
            {
                foreach (Action a in hook.GetInvocationList())
                {
                    try { a(); }
                    catch (Exception e) { Engine.LogException(e); }
                }
            }

            Engine.RunInvokes();
            Coroutines.RunAfterUpdate();
            Engine.RunMessage(Messages.LateUpdate);
            // OnGUI is sent once per frame here, while Unity calls it at least twice a frame, for
            // its Layout and Repaint events, and again for input events.
            Engine.RunMessage(Messages.OnGUI);
            Coroutines.RunEndOfFrame();
            Engine.RunDestroyQueue();

            // Application.Quit was called: scripts hear OnApplicationQuit once, before the player stops.
            if (!Application.isPlaying && !s_QuitSent)
            {
                s_QuitSent = true;
                Engine.Broadcast("OnApplicationQuit");
            }
        }

        static bool s_QuitSent;
    }

    /// <summary>Finds and calls message methods (Awake, Update...) by name: any visibility, most-derived first.</summary>
    internal static class Messages
    {
        internal const string Awake = "Awake";
        internal const string OnEnable = "OnEnable";
        internal const string Start = "Start";
        internal const string Update = "Update";
        internal const string LateUpdate = "LateUpdate";
        internal const string OnGUI = "OnGUI";
        internal const string OnDisable = "OnDisable";
        internal const string OnDestroy = "OnDestroy";

        static readonly Dictionary<(Type, string, Type), MethodInfo> s_Cache = new Dictionary<(Type, string, Type), MethodInfo>();

        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo Find(Type type, string name, Type[] parameters)
        {
            var key = (type, name, parameters.Length == 0 ? null : parameters[0]);
            lock (s_Cache)
            {
                if (s_Cache.TryGetValue(key, out MethodInfo cached)) return cached;
                MethodInfo found = null;
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                {
                    found = t.GetMethod(name, Flags, null, parameters, null);
                    if (found != null && !found.IsGenericMethodDefinition) break;
                    found = null;
                }
                s_Cache[key] = found;
                return found;
            }
        }

        /// <summary>Calls the parameterless method if the target has one; an exception is logged. True when found.</summary>
        internal static bool Send(object target, string name) => Send(target, name, Type.EmptyTypes, null, out _);

        internal static bool Send(object target, string name, Type[] parameters, object[] args, out object result)
        {
            result = null;
            MethodInfo m = Find(target.GetType(), name, parameters);
            if (m == null) return false;
            try
            {
                result = m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Engine.LogException(e.InnerException ?? e);
            }
            return true;
        }

        internal static bool Has(Type type, string name) => Find(type, name, Type.EmptyTypes) != null;
    }

    /// <summary>The registry of live objects and the lifecycle steps.</summary>
    internal static class Engine
    {
        static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();

        sealed class PendingInvoke
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float time;
        }

        internal static GameObject[] GameObjectsSnapshot() => s_GameObjects.ToArray();

        /// <summary>Logs an exception the way the engine does; a failing log handler does not stop the loop either.</summary>
        internal static void LogException(Exception e)
        {
            try
            {
                Debug.LogException(e);
            }
            catch (Exception inHandler)
            {
                Console.Error.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message);
                Console.Error.WriteLine("Exception in a log handler: " + inHandler);
            }
        }

        internal static void RegisterGameObject(GameObject go, SceneManagement.SceneRecord scene)
        {
            go.m_Scene = scene;
            s_GameObjects.Add(go);
        }

        internal static void RegisterComponent(Component c)
        {
            if (c is Behaviour b) s_Behaviours.Add(b);
        }

        internal static void SetSceneRecursive(GameObject go, SceneManagement.SceneRecord scene)
        {
            go.m_Scene = scene;
            foreach (Transform child in go.m_Transform.m_Children)
                SetSceneRecursive(child.m_GameObject, scene);
        }

        // ---- activation ----

        /// <summary>A component joins an active object: Awake, then OnEnable if enabled.</summary>
        internal static void Awaken(Component c)
        {
            if (!(c is Behaviour b) || !Object.IsAlive(b)) return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Messages.Send(b, Messages.Awake);
            }
            if (b.m_Enabled && !b.m_EnabledCalled && Object.IsAlive(b) && b.m_GameObject.activeInHierarchy)
                CallOnEnable(b);
        }

        internal static void CallOnEnable(Behaviour b)
        {
            b.m_EnabledCalled = true;
            Messages.Send(b, Messages.OnEnable);
        }

        internal static void CallOnDisable(Behaviour b)
        {
            b.m_EnabledCalled = false;
            Messages.Send(b, Messages.OnDisable);
        }

        // root and the objects under it whose own flags are all on, in hierarchy order.
        static List<GameObject> ActiveSubtree(GameObject root)
        {
            var list = new List<GameObject>();
            var stack = new Stack<Transform>();
            stack.Push(root.m_Transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                GameObject go = t.m_GameObject;
                // root's own flag has just changed (or its parent did); below it, every flag must be on
                if ((!go.m_ActiveSelf && !ReferenceEquals(go, root)) || go.m_CoreDestroyed) continue;
                list.Add(go);
                for (int i = t.m_Children.Count - 1; i >= 0; i--) stack.Push(t.m_Children[i]);
            }
            return list;
        }

        /// <summary>root turned active or inactive in the hierarchy: tell everything under it.</summary>
        internal static void HierarchyActiveChanged(GameObject root, bool active)
        {
            foreach (GameObject go in ActiveSubtree(root))
            {
                if (active)
                {
                    foreach (Component c in go.m_Components.ToArray())
                    {
                        if (!go.activeInHierarchy) break; // a message turned it off again
                        Awaken(c);
                    }
                }
                else
                {
                    foreach (Component c in go.m_Components.ToArray())
                    {
                        if (c is Behaviour b && b.m_EnabledCalled && Object.IsAlive(b)) CallOnDisable(b);
                        if (c is MonoBehaviour mb) Coroutines.StopOwnedBy(mb);
                    }
                }
            }
        }

        // ---- frame phases ----

        internal static void RunStart()
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Started || !b.m_EnabledCalled || !Object.IsAlive(b)) continue;
                b.m_Started = true;
                MethodInfo m = Messages.Find(b.GetType(), Messages.Start, Type.EmptyTypes);
                if (m == null) continue;
                object result = null;
                try
                {
                    result = m.Invoke(b, null);
                }
                catch (TargetInvocationException e)
                {
                    Engine.LogException(e.InnerException ?? e);
                }
                if (result is System.Collections.IEnumerator routine && b is MonoBehaviour mb && Object.IsAlive(mb)
                    && mb.m_GameObject.activeInHierarchy)
                {
                    Coroutines.Start(mb, routine);
                }
            }
        }

        internal static void RunMessage(string message)
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (!b.m_Started || !b.m_EnabledCalled || !Object.IsAlive(b)) continue;
                Messages.Send(b, message);
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time) =>
            s_Invokes.Add(new PendingInvoke { owner = owner, method = method, time = Time.time + time });

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            s_Invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));

        internal static void RunInvokes()
        {
            foreach (PendingInvoke i in s_Invokes.ToArray())
            {
                if (!Object.IsAlive(i.owner)) { s_Invokes.Remove(i); continue; }
                if (Time.time < i.time) continue;
                s_Invokes.Remove(i);
                if (!Messages.Send(i.owner, i.method))
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
        }

        // ---- Destroy ----

        internal static void QueueDestroy(Object obj) => s_DestroyQueue.Add(obj);

        internal static void RunDestroyQueue()
        {
            while (s_UnloadedScenes.Count > 0)
            {
                SceneManagement.SceneRecord scene = s_UnloadedScenes[0];
                s_UnloadedScenes.RemoveAt(0);
                DestroyScene(scene);
            }
            while (s_DestroyQueue.Count > 0)
            {
                Object[] batch = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform t:
                    Debug.LogError("Destroying the transform component is not allowed (" + t.name + ").");
                    t.m_CoreDestroyQueued = false;
                    break;
                case Component c:
                    DestroyComponent(c);
                    break;
                case ScriptableObject so:
                    Messages.Send(so, Messages.OnDisable);
                    Messages.Send(so, Messages.OnDestroy);
                    so.m_CoreDestroyed = true;
                    break;
                default:
                    obj.m_CoreDestroyed = true;
                    break;
            }
        }

        static void DestroyComponent(Component c)
        {
            GameObject go = c.m_GameObject;
            if (c is Behaviour b)
            {
                if (b.m_EnabledCalled) CallOnDisable(b);
                if (b is MonoBehaviour mb)
                {
                    Coroutines.StopOwnedBy(mb);
                    CancelInvoke(mb, null);
                }
                if (b.m_Awoken) Messages.Send(b, Messages.OnDestroy);
                s_Behaviours.Remove(b);
            }
            c.m_CoreDestroyed = true;
            if ((object)go != null) go.m_Components.Remove(c);
        }

        static void DestroyGameObject(GameObject root)
        {
            if (root.activeInHierarchy) HierarchyActiveChanged(root, false);

            // every object under root, parents first
            var all = new List<GameObject>();
            var stack = new Stack<Transform>();
            stack.Push(root.m_Transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                all.Add(t.m_GameObject);
                for (int i = t.m_Children.Count - 1; i >= 0; i--) stack.Push(t.m_Children[i]);
            }

            foreach (GameObject go in all)
            {
                if (go.m_CoreDestroyed) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is Behaviour b)
                    {
                        if (b.m_EnabledCalled) CallOnDisable(b);
                        if (b is MonoBehaviour mb)
                        {
                            Coroutines.StopOwnedBy(mb);
                            CancelInvoke(mb, null);
                        }
                        if (b.m_Awoken && !b.m_CoreDestroyed) Messages.Send(b, Messages.OnDestroy);
                        s_Behaviours.Remove(b);
                    }
                    c.m_CoreDestroyed = true;
                }
                go.m_CoreDestroyed = true;
                s_GameObjects.Remove(go);
            }

            Transform rt = root.m_Transform;
            if ((object)rt.m_Parent != null)
            {
                rt.m_Parent.m_Children.Remove(rt);
                rt.m_Parent = null;
            }
        }

        // ---- component queries ----

        internal static void CollectInChildren<T>(GameObject root, bool includeInactive, List<T> into, bool firstOnly)
        {
            var stack = new Stack<Transform>();
            stack.Push(root.m_Transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                GameObject go = t.m_GameObject;
                if (go.m_CoreDestroyed) continue;
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                {
                    if (c is T found && Object.IsAlive(c))
                    {
                        into.Add(found);
                        if (firstOnly) return;
                    }
                }
                for (int i = t.m_Children.Count - 1; i >= 0; i--) stack.Push(t.m_Children[i]);
            }
        }

        // ---- scenes ----

        static readonly List<SceneManagement.SceneRecord> s_UnloadedScenes = new List<SceneManagement.SceneRecord>();

        /// <summary>A scene was replaced: its root objects are destroyed at the end of the frame.</summary>
        internal static void UnloadScene(SceneManagement.SceneRecord scene) => s_UnloadedScenes.Add(scene);

        /// <summary>Destroys at once every root object that belongs to the given scene.</summary>
        internal static void DestroyScene(SceneManagement.SceneRecord scene)
        {
            foreach (GameObject go in s_GameObjects.ToArray())
            {
                if (go.m_CoreDestroyed || go.m_Scene != scene || (object)go.m_Transform.m_Parent != null) continue;
                DestroyNow(go);
            }
        }

        /// <summary>Sends a message with arguments to every live script (OnApplicationPause, OnApplicationQuit).</summary>
        internal static void Broadcast(string message, params object[] args)
        {
            args = args ?? Array.Empty<object>();
            Type[] types = new Type[args.Length];
            for (int i = 0; i < args.Length; i++) types[i] = args[i].GetType();
            foreach (Behaviour b in s_Behaviours.ToArray())
                if (b is MonoBehaviour && Object.IsAlive(b)) Messages.Send(b, message, types, args, out _);
        }
    }
}
