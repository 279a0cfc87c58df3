using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for code that is not a MonoBehaviour. The object is created on first use and
/// kept across scene loads.
/// </summary>
public class CoroutineHandler : MonoBehaviour
{
    private static CoroutineHandler _instance;

    public static CoroutineHandler instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject(nameof(CoroutineHandler)).AddComponent<CoroutineHandler>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    public static Coroutine StartStaticCoroutine(IEnumerator coroutine)
    {
        return instance.StartCoroutine(coroutine);
    }
}
