// Stand-in for the Unity engine (Unity is the host and cannot run here): Canvas, CanvasGroup and Camera.
using System;
using System.Globalization;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField]
        private float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Math.Clamp(value, 0f, 1f); }
        }

        public override string ScreenText()
        {
            return m_Alpha < 1f ? "alpha=" + m_Alpha.ToString("0.##", CultureInfo.InvariantCulture) : null;
        }
    }

    public class Camera : Behaviour
    {
        // The first enabled camera tagged "MainCamera" in the loaded scenes.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        // No projection here: screen pixels and world units are the same.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }
}
