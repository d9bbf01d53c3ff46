// Stand-in for the Unity engine: Application (platform facts, quit, URLs, the log event) and its enums
// RuntimePlatform, SystemLanguage and LogType. Here the "device" is the host computer running .NET.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    /// <summary>The platform the game runs on (the values Unity gives them).</summary>
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
    }

    /// <summary>The user's language. The game tells Korean from the rest.</summary>
    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        French = 14,
        German = 15,
        Japanese = 22,
        Korean = 23,
        Spanish = 34,
        Unknown = 42,
    }

    /// <summary>Kind of a log message.</summary>
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Raised for every Debug log message (and print).</summary>
        public static event LogCallback logMessageReceived;

        static bool quit;
        static string dataPath;

        /// <summary>True until Quit() is called.</summary>
        public static bool isPlaying => !quit;

        /// <summary>Ends the game: isPlaying turns false, so the start's frame loop stops.</summary>
        public static void Quit()
        {
            quit = true;
        }

        public static RuntimePlatform platform
        {
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        /// <summary>A desktop host: not a phone.</summary>
        public static bool isMobilePlatform => false;

        /// <summary>The language of the host's UI culture.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "zh": return SystemLanguage.Chinese;
                    case "en": return SystemLanguage.English;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "ja": return SystemLanguage.Japanese;
                    case "ko": return SystemLanguage.Korean;
                    case "es": return SystemLanguage.Spanish;
                    case "iv": return SystemLanguage.English; // invariant culture
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        /// <summary>Frame rate the game asks for; the start's loop runs frames as it is told, so it is only kept.</summary>
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>The build's version: the version of the program that was started (major.minor.build).</summary>
        public static string version
        {
            get
            {
                Version v = (Assembly.GetEntryAssembly() ?? typeof(Application).Assembly).GetName().Version ?? new Version(1, 0, 0);
                return v.Major + "." + v.Minor + "." + Math.Max(0, v.Build);
            }
        }

        /// <summary>The application id (the one the game's own store link names).</summary>
        public static string identifier => "com.example.sportsgame";

        /// <summary>A folder for saved data under the user's local application data (else temp); it exists.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
                    if (string.IsNullOrEmpty(root)) root = Path.GetTempPath();
                    string path = Path.Combine(root, "unity-standin", identifier);
                    Directory.CreateDirectory(path);
                    dataPath = path.Replace('\\', '/');
                }
                return dataPath;
            }
        }

        /// <summary>Opens nothing here: it logs the URL.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null) handler(condition, stackTrace, type);
        }
    }
}
