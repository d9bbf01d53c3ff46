// Stand-in for the Unity engine: UnityEngine.SceneManagement. Scenes are engine assets that do not exist here, so a
// load brings no content: LoadScene makes a new empty scene the active one and destroys (at the end of the frame)
// every root object of the scenes it replaces, except those kept with DontDestroyOnLoad; an additive load adds an
// empty scene. LoadSceneAsync completes on a later frame.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    internal sealed class SceneRecord
    {
        internal readonly string name;
        internal readonly int handle;
        internal bool loaded = true;

        internal SceneRecord(string name, int handle)
        {
            this.name = name;
            this.handle = handle;
        }
    }

    public struct Scene
    {
        readonly SceneRecord m_Record;

        internal Scene(SceneRecord record) { m_Record = record; }

        public string name => m_Record == null ? null : m_Record.name;
    }

    public class SceneManager
    {
        static int s_NextHandle;
        static readonly List<SceneRecord> s_Loaded = new List<SceneRecord>();
        static readonly List<SceneOperation> s_Operations = new List<SceneOperation>();
        static SceneRecord s_Active;

        // Where DontDestroyOnLoad objects live; it is not one of the loaded scenes.
        internal static readonly SceneRecord DontDestroyOnLoadScene = new SceneRecord("DontDestroyOnLoad", -1);

        sealed class SceneOperation
        {
            internal AsyncOperation op;
            internal string name;
            internal LoadSceneMode mode;
            internal int startFrame;
        }

        // Before any load the player holds one untitled scene.
        internal static SceneRecord ActiveRecord
        {
            get
            {
                if (s_Active == null)
                {
                    s_Active = new SceneRecord(string.Empty, ++s_NextHandle);
                    s_Loaded.Add(s_Active);
                }
                return s_Active;
            }
        }

        public static Scene GetActiveScene() => new Scene(ActiveRecord);

        public static Scene GetSceneAt(int index)
        {
            SceneRecord unused = ActiveRecord;
            if (index < 0 || index >= s_Loaded.Count)
                throw new System.ArgumentException("Index out of range: " + index);
            return new Scene(s_Loaded[index]);
        }

        public static void LoadScene(string sceneName) => Load(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            s_Operations.Add(new SceneOperation { op = op, name = sceneName, mode = mode, startFrame = PlayerLoop.s_FrameCount });
            return op;
        }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            var scene = new SceneRecord(sceneName, ++s_NextHandle);
            // The player's part: no scene content is loaded here, so say which scene the game asked for.
            System.Console.WriteLine("[Engine] scene \"" + sceneName + "\" loaded" + (mode == LoadSceneMode.Additive ? " (additive)" : ""));
            if (mode == LoadSceneMode.Additive)
            {
                SceneRecord unused = ActiveRecord;
                s_Loaded.Add(scene);
                return;
            }
            var replaced = new List<SceneRecord>(s_Loaded);
            s_Loaded.Clear();
            s_Loaded.Add(scene);
            s_Active = scene;
            foreach (SceneRecord old in replaced)
            {
                old.loaded = false;
                Engine.UnloadScene(old);
            }
        }

        /// <summary>Called by the player loop at the start of each frame: moves pending async loads on.</summary>
        internal static void ProcessOperations()
        {
            foreach (SceneOperation s in s_Operations.ToArray())
            {
                if (s.startFrame >= PlayerLoop.s_FrameCount) continue;
                if (s.op.progress < 0.9f)
                {
                    s.op.progress = 0.9f;
                    continue;
                }
                if (!s.op.allowSceneActivation) continue;
                s_Operations.Remove(s);
                Load(s.name, s.mode);
                s.op.progress = 1f;
                s.op.isDone = true;
            }
        }
    }
}
