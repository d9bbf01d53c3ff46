// Stand-in for the Unity engine: Resources.Load. The game's data assets live under
// AppContext.BaseDirectory + "Resources/" (copied there from src/Resources):
// - a ScriptableObject type T is read from Resources/<path>.json: T is created, filled with
//   JsonUtility.FromJsonOverwrite, named after the last path part, and its OnEnable is called; no file: null;
// - art (Sprite, Texture, AudioClip, Material, Font, Mesh, AnimationClip, Shader...) is not shipped: a blank
//   placeholder of the asked type (no pixels, no samples) named after the last path part;
// - prefabs (GameObject, components on them) are engine assets that are not written here: null;
// - an untyped load finds a data asset when a ScriptableObject class is named like the file; else null.
// Like Unity, a path loads as the same object each time (until it is destroyed).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly object gate = new object();
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == null) throw new ArgumentNullException(nameof(systemTypeInstance));
            if (string.IsNullOrEmpty(path)) return null;
            path = path.Replace('\\', '/').Trim('/');
            if (path.Length == 0) return null;

            lock (gate)
            {
                if (loaded.TryGetValue((path, systemTypeInstance), out Object cached) && cached != null) return cached;
                Object asset = Create(path, systemTypeInstance);
                if ((object)asset != null) loaded[(path, systemTypeInstance)] = asset;
                return asset;
            }
        }

        static Object Create(string path, Type type)
        {
            if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type)) return null;

            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(ScriptableObject))
                return LoadData(path, type);

            if (type == typeof(Object) || type == typeof(ScriptableObject))
            {
                Type dataType = FindDataType(LastPart(path));
                return dataType == null ? null : LoadData(path, dataType);
            }

            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;

            // Art asset: a blank placeholder.
            var placeholder = (Object)Activator.CreateInstance(type, nonPublic: true);
            placeholder.name = LastPart(path);
            return placeholder;
        }

        static Object LoadData(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            var asset = (ScriptableObject)Activator.CreateInstance(type, nonPublic: true);
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
            asset.name = LastPart(path);
            Messages.Send(asset, Messages.OnEnable);
            return asset;
        }

        static Type FindDataType(string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                    if (t != null && t.Name == name && !t.IsAbstract && typeof(ScriptableObject).IsAssignableFrom(t)) return t;
            }
            return null;
        }

        static string LastPart(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash < 0 ? path : path.Substring(slash + 1);
        }
    }
}
