// Stand-in for the Unity engine (Unity is the host and cannot run here): Component and Behaviour.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;
        internal long order;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        // The text screen's line for this component (null: nothing to show).
        public virtual string ScreenText()
        {
            return null;
        }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        internal bool awoken;
        internal bool onEnabled;
        internal bool started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                Engine.Refresh(this);
            }
        }
    }
}
