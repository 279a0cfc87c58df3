// Stand-in for the Unity engine (Unity is the host and cannot run here): Transform and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform()
        {
        }

        /// <summary>
        /// This is a plain stored value: moving or turning a parent never changes it, unlike
        /// Unity's world position, which follows the parent chain.
        /// </summary>
        public Vector3 position { get; set; }

        public Quaternion rotation { get; set; } = new Quaternion(0f, 0f, 0f, 1f);

        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        internal Transform parent
        {
            get { return parentTransform; }
        }

        internal Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        /// <summary>
        /// worldPositionStays is ignored. Unity with false keeps the local values, so the world
        /// position moves.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Engine.SetParent(this, parent);
        }

        public void SetAsFirstSibling()
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
                parentTransform.children.Insert(0, this);
            }
        }

        public Transform Find(string n)
        {
            return FindChild(n, gameObject.placeholder);
        }

        internal Transform FindChild(string path, bool create)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = current.children.FirstOrDefault(c => c.gameObject.name == part && !c.destroyed);
                if (next == null && create)
                {
                    next = Engine.Placeholder(part, current).transform;
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }

        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition { get; set; }
    }
}
