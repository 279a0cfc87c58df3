// Stand-in for the DOTween plug-in (Demigiant): DOTween.To for int values, run frame by frame by a coroutine.
using System;
using System.Collections;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public abstract class Tween
    {
    }

    public abstract class Tweener : Tween
    {
    }

    public class DOTween
    {
        private static DOTweenComponent runner;

        /// <summary>
        /// Moves the value from getter() to endValue over duration seconds of game time, one step
        /// each frame through setter, with DOTween's default ease (OutQuad), rounding to int.
        /// </summary>
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            if (!runner)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            runner.StartCoroutine(Run(getter(), setter, endValue, duration));
            return new IntTweener();
        }

        private static IEnumerator Run(int startValue, DOSetter<int> setter, int endValue, float duration)
        {
            float elapsed = 0f;
            float t;
            do
            {
                yield return null;
                elapsed += Time.deltaTime;
                t = duration > 0f ? Math.Min(1f, elapsed / duration) : 1f;
                float eased = t * (2f - t);
                setter((int)Math.Round(startValue + (endValue - startValue) * eased));
            }
            while (t < 1f);
        }

        private sealed class IntTweener : Tweener
        {
        }
    }

    /// <summary>
    /// The hidden object whose coroutines run the tweens; it survives scene loads.
    /// </summary>
    internal class DOTweenComponent : MonoBehaviour
    {
    }
}
