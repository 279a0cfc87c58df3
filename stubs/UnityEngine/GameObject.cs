// Stand-in for the Unity engine (Unity is the host and cannot run here): GameObject.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal SceneData scene;
        internal bool placeholder;
        private readonly Transform ownTransform;
        private static int made;
        private readonly int serial = ++made;

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new RectTransform();
            ownTransform.owner = this;
            components.Add(ownTransform);
            Engine.Created(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public string tag { get; set; } = "Untagged";

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type componentType)
        {
            return Engine.AddComponent(this, componentType, true);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        internal Component GetComponent(Type type)
        {
            Component found = components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
            if (found == null && placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                found = AddComponent(type);
            }
            return found;
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return Engine.Hierarchy(this).Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components).Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                // "/a/b" starts at a root; "a/b" at any object named a.
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in (name.StartsWith("/") ? Engine.LiveRoots() : Engine.LiveObjects()).Where(r => r.name == parts[0]))
                {
                    Transform found = root.transform.FindChild(parts[1], false);
                    if (found != null && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
                return null;
            }
            // Of several active objects of that name Unity meets the one made last first (a page made to replace one
            // destroyed in the same frame is found, not the old one).
            return Engine.LiveObjects().Where(go => go.name == name).OrderByDescending(go => go.serial).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.LiveObjects().Where(go => go.tag == tag).ToArray();
        }
    }
}
