// Stand-in for the Unity engine (Unity is the host and cannot run here): Resources, read from the Resources folder beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public sealed class Resources
    {
        private static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        private static string Folder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static T Load<T>(string path) where T : Object
        {
            if (loaded.TryGetValue((path, typeof(T)), out Object cached) && cached)
            {
                return (T)cached;
            }
            Object asset = Read(path, typeof(T));
            if (asset != null)
            {
                loaded[(path, typeof(T))] = asset;
            }
            return (T)asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Folder, path);
            if (!Directory.Exists(folder))
            {
                return new T[0];
            }
            return Directory.GetFiles(folder).Select(f => Path.Combine(path, Path.GetFileNameWithoutExtension(f)))
                .Distinct().Select(Load<T>).Where(a => a != null).ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded and the operation is done at once, whereas Unity frees
            // unreferenced assets asynchronously.
            return new AsyncOperation { done = true, progressValue = 1f };
        }

        private static Object Read(string path, Type type)
        {
            string name = Path.GetFileName(path);
            // Any Sprite path gives a new sprite named after its last part, even with no file;
            // Unity returns null for a missing asset.
            if (type == typeof(Sprite))
            {
                return new Sprite { name = name };
            }
            string file = new[] { ".json", ".txt", ".asset" }.Select(e => Path.Combine(Folder, path + e)).FirstOrDefault(File.Exists);
            if (file == null)
            {
                return null;
            }
            string text = File.ReadAllText(file);
            if (type == typeof(TextAsset))
            {
                return new TextAsset(text) { name = name };
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                ScriptableObject asset = (ScriptableObject)Serialization.Create(type);
                JsonUtility.FromJsonOverwrite(text, asset);
                asset.name = name;
                return asset;
            }
            return null;
        }

        internal static void Reset()
        {
            loaded.Clear();
        }
    }
}
