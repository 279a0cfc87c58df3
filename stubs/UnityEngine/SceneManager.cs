// Stand-in for the Unity engine (Unity is the host and cannot run here): scenes, built by what the host registered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal SceneData data;

        internal Scene(SceneData data)
        {
            this.data = data;
        }

        public string name
        {
            get { return data?.name; }
        }

        public bool IsValid()
        {
            return data != null && data.loaded;
        }
    }

    public class SceneManager
    {
        // Scene names or paths made loadable by loaded asset bundles.
        internal static readonly HashSet<string> bundleScenes = new HashSet<string>();

        public static Scene GetActiveScene()
        {
            return new Scene(Engine.ActiveScene());
        }

        public static Scene GetSceneByName(string name)
        {
            string key = SceneLoading.ShortName(name);
            return new Scene(Engine.scenes.FirstOrDefault(s => s.name == key || s.path == name));
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            SceneLoading.Queue(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return SceneLoading.Queue(sceneName, mode);
        }

        /// <summary>
        /// The only loaded scene can be unloaded here, leaving no active scene; Unity refuses to
        /// unload the last loaded scene.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.IsValid())
            {
                throw new ArgumentException("Scene to unload is invalid");
            }
            SceneOperation op = new SceneOperation { unload = scene.data };
            SceneLoading.pending.Add(op);
            return op;
        }
    }
}

namespace UnityEngine
{
    using UnityEngine.SceneManagement;

    internal sealed class SceneOperation : AsyncOperation
    {
        internal string name;
        internal LoadSceneMode mode;
        internal SceneData unload;
        internal int frame = Time.frameCount;
    }

    internal static class SceneLoading
    {
        internal static readonly Dictionary<string, Action> registered = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, string[]> inactive = new Dictionary<string, string[]>();
        internal static readonly List<SceneOperation> pending = new List<SceneOperation>();

        internal static string ShortName(string name)
        {
            return Path.GetFileNameWithoutExtension(name ?? "");
        }

        internal static bool Loadable(string name)
        {
            string key = ShortName(name);
            return registered.ContainsKey(key) || SceneManager.bundleScenes.Contains(name)
                || SceneManager.bundleScenes.Any(s => ShortName(s) == key);
        }

        internal static SceneOperation Queue(string name, LoadSceneMode mode)
        {
            if (!Loadable(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            SceneOperation op = new SceneOperation { name = name, mode = mode };
            pending.Add(op);
            return op;
        }

        // Each frame: operations queued before this frame move on, in order; a held activation holds the ones after it.
        internal static void Process()
        {
            foreach (SceneOperation op in pending.ToList())
            {
                if (op.frame == Time.frameCount)
                {
                    break;
                }
                if (op.unload != null)
                {
                    pending.Remove(op);
                    Unload(op.unload);
                    op.progressValue = 1f;
                    op.done = true;
                    continue;
                }
                op.progressValue = 0.9f;
                if (!op.allowSceneActivation)
                {
                    break;
                }
                pending.Remove(op);
                Load(op.name, op.mode);
                op.progressValue = 1f;
                op.done = true;
            }
        }

        internal static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData old in Engine.scenes.ToList())
                {
                    Unload(old);
                }
            }
            // path stays empty unless the name holds a slash, whereas Unity always gives a loaded
            // scene its asset path.
            SceneData scene = new SceneData { name = ShortName(name), path = name.Contains("/") ? name : "" };
            Engine.scenes.Add(scene);
            if (mode == LoadSceneMode.Single || Engine.activeScene == null)
            {
                Engine.activeScene = scene;
            }
            Engine.hold++;
            try
            {
                Engine.building = scene;
                if (registered.TryGetValue(scene.name, out Action build))
                {
                    Engine.Try(build);
                }
                Engine.building = null;
                foreach (Component c in scene.roots.ToList().SelectMany(Engine.Hierarchy).SelectMany(g => g.components).OrderBy(c => c.order).ToList())
                {
                    SceneFill.Fill(c);
                }
                string[] hidden = inactive.GetValueOrDefault(scene.name, Array.Empty<string>());
                foreach (GameObject g in scene.roots.ToList().SelectMany(Engine.Hierarchy).Where(g => hidden.Contains(g.name)))
                {
                    g.SetActive(false);
                }
            }
            finally
            {
                Engine.building = null;
                Engine.hold--;
            }
            foreach (Behaviour b in Engine.SceneBehaviours(scene.roots.Concat(Engine.ddol.roots).ToList()))
            {
                Engine.Refresh(b);
            }
        }

        internal static void Unload(SceneData scene)
        {
            foreach (GameObject root in scene.roots.ToList())
            {
                Engine.DestroyNow(root);
            }
            scene.loaded = false;
            Engine.scenes.Remove(scene);
            if (Engine.activeScene == scene)
            {
                Engine.activeScene = Engine.scenes.FirstOrDefault();
            }
        }

        internal static void Reset()
        {
            pending.Clear();
            SceneManager.bundleScenes.Clear();
        }
    }
}
