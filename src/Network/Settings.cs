using UnityEngine;


namespace Network
{
    /// <summary>
    /// Internal class with only an empty constructor and no state.
    /// </summary>
    class Settings
    {
        public Settings()
        {

        }

    }
}
