/*
 * Gives a MonoBehaviour type one shared instance. A subclass's Awake registers it if no instance
 * exists yet. The instance getter otherwise finds one in the scene or creates a GameObject to hold
 * it.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Component
{
    protected static T m_instance;

    protected virtual void Awake()
    {
        // Awake calls made outside play mode are ignored, so edit-mode objects are never
        // registered.
        if (!Application.isPlaying)
            return;

        // Only the first object to wake registers itself; later ones leave the stored instance
        // unchanged.
        if (null == m_instance)
        {
            m_instance = this as T;
        }
    }

    public static T instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = FindObjectOfType(typeof(T)) as T;
                if (m_instance == null)
                {
                    // With none in the scene, a new GameObject named "_" plus the type name is
                    // created carrying T.
                    m_instance = (new GameObject("_" + typeof(T).ToString(), typeof(T))).GetComponent<T>();
                }
                // Only instances reached through this getter are kept across scene loads.
                DontDestroyOnLoad(m_instance);
            }
            return m_instance;
        }
    }

    public virtual void SingleTonInit() { }
}
