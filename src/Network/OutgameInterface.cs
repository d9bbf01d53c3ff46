/*
 * Keeps one OutgameInterface component reachable through a static field and creates a GameObject
 * on first request when none exists yet. Start and Update are empty, so it currently only provides
 * the instance.
 */
using UnityEngine;
using UnityEngine.UI;

using Network.Packet;

namespace Network
{
    public class OutgameInterface : MonoBehaviour
    {
        static OutgameInterface instance = null;

        /// <summary>
        /// Before Awake has run this creates a GameObject and attaches the component with
        /// AddComponent.
        /// </summary>
        public static OutgameInterface GetInstance()
        {
            if (instance == null)
            {
                // AddComponent runs Awake at once, so instance is already set to the new component
                // before this assignment repeats it.
                instance = new GameObject("OutgameInterface").AddComponent<OutgameInterface>();
            }

            return instance;
        }

        void Awake()
        {
            // A later instance's Awake replaces the earlier one in the static field.
            instance = this;
        }

        void OnDestroy()
        {
            // Only the current instance clears the field, so destroying a stale duplicate leaves
            // the live one registered.
            if (instance == this)
                instance = null;
        }

        void Start()
        {

        }

        void Update()
        {

        }
    }
}
