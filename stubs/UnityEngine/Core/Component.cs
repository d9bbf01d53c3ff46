// Stand-in for the Unity engine: Component (a part of a GameObject), Behaviour (one that can be enabled; enabled gates
// Update and fires OnEnable/OnDisable) and MonoBehaviour (scripts: coroutines, Invoke, print). Message methods
// (Awake, Start, Update...) are found by name, any visibility, by the player loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public Component() { }

        public GameObject gameObject => m_GameObject;

        public Transform transform => (object)m_GameObject == null ? null : m_GameObject.m_Transform;

        public string tag
        {
            get => m_GameObject.tag;
            set => m_GameObject.tag = value;
        }

        internal override string GetObjectName() => (object)m_GameObject == null ? base.GetObjectName() : m_GameObject.name;

        internal override void SetObjectName(string value)
        {
            if ((object)m_GameObject == null) base.SetObjectName(value);
            else m_GameObject.name = value;
        }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();

        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);

        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();

        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();

        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_Awoken;
        internal bool m_Started;
        // OnEnable has been called and OnDisable not yet.
        internal bool m_EnabledCalled;

        public Behaviour() { }

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_CoreDestroyed || (object)m_GameObject == null || !m_Awoken) return;
                if (value)
                {
                    if (!m_EnabledCalled && m_GameObject.activeInHierarchy) Engine.CallOnEnable(this);
                }
                else if (m_EnabledCalled)
                {
                    Engine.CallOnDisable(this);
                }
            }
        }

        public bool isActiveAndEnabled => m_EnabledCalled && !m_CoreDestroyed;
    }

    public class MonoBehaviour : Behaviour
    {
        public MonoBehaviour() { }

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!IsAlive(this) || (object)m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            System.Reflection.MethodInfo m = Messages.Find(GetType(), methodName, Type.EmptyTypes);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)m.Invoke(this, null);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                Engine.LogException(e.InnerException ?? e);
                return null;
            }
            if (routine == null) return null;
            return StartCoroutine(routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null || routine.m_Owner != this) return;
            Coroutines.Stop(routine);
        }

        /// <summary>Stops the coroutine running this very enumerator (matched by identity).</summary>
        public void StopCoroutine(IEnumerator routine)
        {
            if (routine == null) return;
            Coroutines.StopWhere(c => c.m_Owner == this && ReferenceEquals(c.m_Routine, routine));
        }

        public void StopAllCoroutines() => Coroutines.StopWhere(c => c.m_Owner == this);

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);

        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
    }
}
