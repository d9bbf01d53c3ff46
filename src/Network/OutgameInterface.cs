using UnityEngine;
using UnityEngine.UI;

using Network.Packet;

namespace Network
{
    public class OutgameInterface : MonoBehaviour
    {
        static OutgameInterface instance = null;

        /// <summary>
        /// Before Awake has run this builds a component with new instead of AddComponent, so it is
        /// not attached to any GameObject.
        /// </summary>
        public static OutgameInterface GetInstance()
        {
            if (instance == null)
            {
                instance = new OutgameInterface();
            }

            return instance;
        }

        void Awake()
        {
            // The last instance to wake replaces any earlier one.
            instance = this;
        }

        void OnDestroy()
        {
            // Clears the static reference so a destroyed component is not handed out.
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
