using UnityEngine;

namespace ViewUtility
{
    public static class GameView
    {
        public static void SetActive(GameObject go, bool value)
        {
            go.SetActive(value);
        }

        /// <summary>
        /// Plays the Animator state animationName on every active object tagged tag; each tagged
        /// object needs an Animator.
        /// </summary>
        public static void SetAnimationViaTag(string animationName, string tag)
        {
            foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag))
            {
                go.GetComponent<Animator>().Play(animationName);
            }
        }
    }
}
