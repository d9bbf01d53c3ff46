// Stand-in for the Unity engine: Screen, SystemInfo, QualitySettings and Handheld, the facts of the device.
// Here the device is the host computer; it has no screen and no vibration motor.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    /// <summary>The game window: a fixed 1280x720, the resolution the game's canvases are laid out for.</summary>
    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public static class SystemInfo
    {
        /// <summary>The host's operating system, e.g. "Linux 6.1.0 ...".</summary>
        public static string operatingSystem => RuntimeInformation.OSDescription;

        /// <summary>A stable id for this machine and user (a hash of their names), as a hex string.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public static class QualitySettings
    {
        /// <summary>Kept only: the start's frame loop does not wait for a display.</summary>
        public static int vSyncCount { get; set; }
    }

    /// <summary>Phone hardware: there is no vibration motor here, so a vibration is only logged.</summary>
    public static class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("Handheld.Vibrate");
        }
    }
}
