/*
 * Gives one shared instance of component T. The first access uses a T found in the loaded scenes
 * or creates a GameObject that carries one, then marks it to survive scene loads.
 */
using UnityEngine;

namespace Valralix.Core
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    { 
                        _instance = new GameObject(typeof(T).Name, typeof(T)).GetComponent<T>();
                    }
                    DontDestroyOnLoad(_instance);
                }
                return _instance;
            }
        }

        /// <summary>
        /// Reading Instance here makes a T placed in a scene register itself; a second T in a later
        /// scene leaves the stored instance unchanged.
        /// </summary>
        protected virtual void Awake() { _ = Instance; }
    }
}
