// Stand-in for the Unity engine (Unity is the host and cannot run here): the engine's object world and player loop.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        internal string name;
        internal string path;
        internal bool loaded = true;
        internal readonly List<GameObject> roots = new List<GameObject>();
    }

    internal static class Engine
    {
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static SceneData ddol = new SceneData { name = "DontDestroyOnLoad" };
        internal static SceneData activeScene;
        internal static SceneData building;
        internal static int hold;
        internal static bool noScene;
        internal static long componentCount;
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        internal static float fixedTime;

        // Objects and scenes

        internal static void Created(GameObject go)
        {
            if (noScene)
            {
                return;
            }
            go.scene = building ?? ActiveScene();
            go.scene.roots.Add(go);
        }

        internal static SceneData ActiveScene()
        {
            if (activeScene == null)
            {
                activeScene = new SceneData { name = "", path = "" };
                scenes.Add(activeScene);
            }
            return activeScene;
        }

        // A new object not placed in any scene (parent null: a template), or placed under parent.
        internal static GameObject NewObject(string name, Transform parent)
        {
            noScene = true;
            GameObject go;
            try
            {
                go = new GameObject(name);
            }
            finally
            {
                noScene = false;
            }
            if (parent != null)
            {
                go.transform.parentTransform = parent;
                parent.children.Add(go.transform);
            }
            return go;
        }

        internal static GameObject Placeholder(string name, Transform parent)
        {
            GameObject go = NewObject(name, parent);
            go.placeholder = true;
            Refresh(go);
            return go;
        }

        internal static SceneData SceneOf(GameObject go)
        {
            return go.transform.root.gameObject.scene;
        }

        internal static bool IsLive(GameObject go)
        {
            if (go == null || go.activeInHierarchy == false)
            {
                return false;
            }
            SceneData scene = SceneOf(go);
            return scene != null && scene.loaded;
        }

        internal static IEnumerable<SceneData> LoadedScenes()
        {
            return scenes.Concat(new[] { ddol });
        }

        internal static IEnumerable<GameObject> AllRoots()
        {
            return LoadedScenes().SelectMany(s => s.roots).Where(r => !r.destroyed).ToList();
        }

        internal static IEnumerable<GameObject> LiveRoots()
        {
            return AllRoots().Where(r => r.activeSelf);
        }

        internal static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
            {
                foreach (GameObject g in Hierarchy(child.gameObject))
                {
                    yield return g;
                }
            }
        }

        // Active objects of the loaded scenes, depth first.
        internal static IEnumerable<GameObject> LiveObjects()
        {
            return AllRoots().SelectMany(Hierarchy).Where(g => !g.destroyed && g.activeInHierarchy);
        }

        internal static List<Behaviour> SceneBehaviours(IEnumerable<GameObject> roots)
        {
            // Behaviours are ordered only by when their components were added, unlike Unity, which
            // also applies DefaultExecutionOrder and the Script Execution Order settings.
            return roots.SelectMany(Hierarchy).SelectMany(g => g.components).OfType<Behaviour>()
                .Where(b => !b.destroyed).OrderBy(b => b.order).ToList();
        }

        internal static Component AddComponent(GameObject go, Type type, bool fill)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return go.transform;
            }
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (require.m_Type0 != null && !go.components.Any(c => require.m_Type0.IsInstanceOfType(c)))
                {
                    AddComponent(go, require.m_Type0, fill);
                }
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.owner = go;
            component.order = ++componentCount;
            go.components.Add(component);
            if (fill && building == null)
            {
                SceneFill.Fill(component);
            }
            Refresh(component);
            return component;
        }

        internal static void SetParent(Transform t, Transform parent)
        {
            if (parent == t.parentTransform)
            {
                return;
            }
            SceneData scene = SceneOf(t.gameObject);
            if (t.parentTransform != null)
            {
                t.parentTransform.children.Remove(t);
            }
            else if (scene != null)
            {
                scene.roots.Remove(t.gameObject);
            }
            t.parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(t);
            }
            else
            {
                t.gameObject.scene = scene;
                if (scene != null)
                {
                    scene.roots.Add(t.gameObject);
                }
            }
            Refresh(t.gameObject);
        }

        // Lifecycle: brings each behaviour's Awake/OnEnable/OnDisable in line with its object's state.

        internal static void Refresh(GameObject go)
        {
            if (hold > 0)
            {
                return;
            }
            foreach (GameObject g in Hierarchy(go).ToList())
            {
                foreach (Component c in g.components.ToList())
                {
                    Refresh(c);
                }
            }
        }

        internal static void Refresh(Component c)
        {
            if (hold > 0 || c.destroyed || !(c is Behaviour b))
            {
                return;
            }
            bool live = IsLive(b.gameObject);
            if (live && !b.awoken)
            {
                b.awoken = true;
                Messages.Call(b, "Awake");
                live = IsLive(b.gameObject) && !b.destroyed;
            }
            bool enable = live && b.isEnabled && !b.destroyed;
            if (enable && !b.onEnabled)
            {
                b.onEnabled = true;
                Messages.Call(b, "OnEnable");
            }
            else if (!enable && b.onEnabled)
            {
                b.onEnabled = false;
                Messages.Call(b, "OnDisable");
            }
            if (!live && b is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
            }
        }

        // Destroy

        internal static void QueueDestroy(Object obj)
        {
            if (Object.IsNull(obj) || obj.destroyQueued)
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            obj.destroyQueued = true;
            destroyQueue.Add(obj);
        }

        internal static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                List<Object> batch = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> all = Hierarchy(go).ToList();
                List<Behaviour> behaviours = all.SelectMany(g => g.components).OfType<Behaviour>().ToList();
                foreach (Behaviour b in behaviours.Where(b => b.onEnabled))
                {
                    b.onEnabled = false;
                    Messages.Call(b, "OnDisable");
                }
                foreach (Behaviour b in behaviours.Where(b => b.awoken))
                {
                    Messages.Call(b, "OnDestroy");
                }
                foreach (GameObject g in all)
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                }
                foreach (MonoBehaviour mb in all.SelectMany(g => g.components).OfType<MonoBehaviour>())
                {
                    Coroutines.StopAll(mb);
                }
                if (go.transform.parentTransform != null)
                {
                    go.transform.parentTransform.children.Remove(go.transform);
                }
                else if (go.scene != null)
                {
                    go.scene.roots.Remove(go);
                }
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b)
                {
                    if (b.onEnabled)
                    {
                        b.onEnabled = false;
                        Messages.Call(b, "OnDisable");
                    }
                    if (b.awoken)
                    {
                        Messages.Call(b, "OnDestroy");
                    }
                }
                c.destroyed = true;
                if (c is MonoBehaviour mb)
                {
                    Coroutines.StopAll(mb);
                }
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null)
            {
                return;
            }
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            if (go.scene != null)
            {
                go.scene.roots.Remove(go);
            }
            go.scene = ddol;
            ddol.roots.Add(go);
            Refresh(go);
        }

        // Instantiate: deep copy of the hierarchy and of the components' serialized fields.

        internal static Object Instantiate(Object original, Transform parent)
        {
            if (original is GameObject go)
            {
                return Clone(go, parent, out _);
            }
            if (original is Component component)
            {
                Clone(component.gameObject, parent, out Dictionary<Object, Object> map);
                return map[component];
            }
            Object copy = original.CloneAsset();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private static GameObject Clone(GameObject original, Transform parent, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            hold++;
            GameObject root;
            try
            {
                root = parent == null ? new GameObject(original.name + "(Clone)") : NewObject(original.name + "(Clone)", parent);
                CopyTree(original, root, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                {
                    if (pair.Key is Component from && !(from is Transform))
                    {
                        Serialization.CopyFields(from, pair.Value, map);
                    }
                }
            }
            finally
            {
                hold--;
            }
            Refresh(root);
            return root;
        }

        private static void CopyTree(GameObject from, GameObject to, Dictionary<Object, Object> map)
        {
            map[from] = to;
            map[from.transform] = to.transform;
            to.tag = from.tag;
            to.active = from.active;
            to.placeholder = from.placeholder;
            Transform ft = from.transform;
            Transform tt = to.transform;
            tt.position = ft.position;
            tt.rotation = ft.rotation;
            tt.localScale = ft.localScale;
            if (ft is RectTransform fr && tt is RectTransform tr)
            {
                tr.sizeDelta = fr.sizeDelta;
                tr.pivot = fr.pivot;
                tr.anchoredPosition = fr.anchoredPosition;
            }
            foreach (Component c in from.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = to;
                copy.order = ++componentCount;
                if (c is Behaviour b)
                {
                    ((Behaviour)copy).isEnabled = b.isEnabled;
                }
                to.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in ft.children.Where(t => !t.destroyed))
            {
                CopyTree(child.gameObject, NewObject(child.gameObject.name, tt), map);
            }
        }

        // The player loop

        internal static void Step(float deltaTime)
        {
            Time.frameCount++;
            // Scaled and unscaled time move by the same deltaTime here, unlike Unity, where
            // Time.timeScale scales deltaTime and time.
            Time.deltaTime = deltaTime;
            Time.unscaledDeltaTime = deltaTime;
            Time.time += deltaTime;
            Time.unscaledTime += deltaTime;
            int count = posted.Count;
            for (int i = 0; i < count && posted.TryDequeue(out Action action); i++)
            {
                Try(action);
            }
            SceneLoading.Process();
            foreach (Behaviour b in SceneBehaviours(AllRoots()))
            {
                if (b.onEnabled && !b.started && !b.destroyed)
                {
                    b.started = true;
                    object result = Messages.Call(b, "Start");
                    if (result is IEnumerator routine && b is MonoBehaviour mb)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
            CallAll("Update");
            Coroutines.Run(false);
            // Here fixed steps run after Update and its coroutines, and they catch up without
            // limit. In Unity, FixedUpdate runs before Update in each frame, and
            // Time.maximumDeltaTime caps how many fixed steps one frame can catch up.
            while (fixedTime + Time.fixedDeltaTime <= Time.time + 0.0001f)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                Coroutines.fixedSteps++;
                Coroutines.Run(true);
                Time.deltaTime = deltaTime;
            }
            CallAll("LateUpdate");
            ProcessDestroys();
        }

        private static void CallAll(string message)
        {
            foreach (Behaviour b in SceneBehaviours(AllRoots()))
            {
                if (b.onEnabled && b.started && !b.destroyed)
                {
                    Messages.Call(b, message);
                }
            }
        }

        internal static void Try(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void Reset()
        {
            hold++;
            try
            {
                foreach (GameObject root in AllRoots())
                {
                    DestroyNow(root);
                }
            }
            finally
            {
                hold = 0;
            }
            scenes.Clear();
            ddol = new SceneData { name = "DontDestroyOnLoad" };
            activeScene = null;
            building = null;
            destroyQueue.Clear();
            while (posted.TryDequeue(out _))
            {
            }
            Coroutines.running.Clear();
            Coroutines.fixedSteps = 0;
            fixedTime = 0f;
            Time.time = 0f;
            Time.unscaledTime = 0f;
            Time.deltaTime = 0f;
            Time.unscaledDeltaTime = 0f;
            Time.frameCount = 0;
            SceneLoading.Reset();
            Layouts.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
        }
    }

    // Unity's messages (Awake, Start, Update, ...) found by name on the script's class or its bases.
    internal static class Messages
    {
        private static readonly ConcurrentDictionary<(Type, string, int), MethodInfo> cache = new ConcurrentDictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int parameters = 0)
        {
            return cache.GetOrAdd((type, name, parameters), key =>
            {
                for (Type t = key.Item1; t != null && t != typeof(Behaviour); t = t.BaseType)
                {
                    MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(mi => mi.Name == key.Item2 && mi.GetParameters().Length == key.Item3);
                    if (m != null)
                    {
                        return m;
                    }
                }
                return null;
            });
        }

        internal static object Call(Component target, string name, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), name, args.Length);
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
    }
}
