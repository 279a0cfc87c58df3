using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Loading scene: fakes early progress, unloads the old scene, loads bundles once, then loads and
/// activates the next scene.
/// </summary>
public class LoadingSceneScript : MonoBehaviour
{
    static int bundleWebglIndex = -1;
    static string nextSceneName = "MainLobbyScene";

#pragma warning disable 0649
    [SerializeField]
    private Slider slider;
    [Tooltip("We do use it for loading asset bundles remote/cache, loading screen (VelvimexLoadScreen)")]
    [SerializeField]
    private RemoteAssetBundleLoader remoteAssetBundleLoader;

    /// <summary>
    /// The progress bar than we do use in Loading screen scene
    /// </summary>
    public FastProgressBar FastBar
    {
        get
        {
            return slider.gameObject.GetComponent<FastProgressBar>();
        }
    }

    bool isSimulateDone;

    /// <summary>
    /// To check is lib done
    /// </summary>
    bool isLoaded;

    /// <summary>
    /// Loading
    /// </summary>
    AsyncOperation async;

    // The number of subprocess of 
    // preparing and making ready env for next scene
    const int PROCESS_COUNT = 2;

    float progress = 0.001f;

    readonly float SIMULATION_TIME = 1f;
    float DELAY_LOST_CONNECTION = 8f;
    const float SIMULATION_STEP = 0.004f;

    ILoadingOperation loadingOperation;
    static RemoteAssetBundleLoaderLite loadingOperationDelegate;

    /// <summary>
    /// Static so bundles load only once per app run, across every later trip through the loading
    /// scene; a load that failed is tried again on the next trip.
    /// </summary>
    static bool isAssetsLoaded = false;

    static Action _onNextSceneLoaded;

    public static void StartLoadingScene(string loadingSceneName, string nextScene, int bundleLoadIndex = 0,
        Action onNextSceneLoaded = null)
    {
        nextSceneName = nextScene;
        bundleWebglIndex = bundleLoadIndex;
        _onNextSceneLoaded = onNextSceneLoaded;
        // Unloads unused assets before adding the loading scene so the old scene's memory can be
        // freed early.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        // Additive so the current scene stays active until UnloadCurrentScene removes it.
        SceneManager.LoadScene(loadingSceneName, LoadSceneMode.Additive);
    }

    private void Awake()
    {
        if (FastBar != null)
        {
            FastBar.enabled = false;
        }

        // Do we request load bundles? Do we need a loader?
        if (loadingOperationDelegate != null)
        {
            loadingOperation = loadingOperationDelegate;
            loadingOperationDelegate.Init(this, bundleWebglIndex);
        }
        else
        {
            Debug.LogWarning("Loader = null");
        }
    }

    private void OnDestroy()
    {
        if (loadingOperationDelegate != null)
        {
            Destroy(loadingOperationDelegate.gameObject);
        }

        async = null;

        StopAllCoroutines();
    }

    // Use this for initialization
    void Start()
    {
        slider.value = 0f;
        isSimulateDone = false;

        if (remoteAssetBundleLoader != null)
        {
            loadingOperation = remoteAssetBundleLoader;
            loadingOperation.Init();
        }

        StartCoroutine(LoadRoutine());
    }

    // Update is called once per frame
    void Update()
    {
        if (!isSimulateDone)
        {
            slider.value += SIMULATION_STEP;
        }
    }

    IEnumerator LoadRoutine()
    {
        // For one second Update nudges the bar by 0.004 each frame, so the bar never sits empty.
        yield return new WaitForSeconds(SIMULATION_TIME);

        progress = slider.value;
        isSimulateDone = true;

        yield return UnloadCurrentScene();

        yield return LoadAssetBundle(LoadNextScene());
    }

    IEnumerator UnloadCurrentScene()
    {
        var currentScene = SceneManager.GetActiveScene();

        if (!currentScene.IsValid())
        {
            yield break;
        }

        async = SceneManager.UnloadSceneAsync(currentScene);
        // Bundle unload and GC run only after the old scene is gone, so its assets are no longer
        // referenced.
        yield return async;

        if (async.isDone)
        {
            if (loadingOperationDelegate != null)
            {
                loadingOperationDelegate.UnloadPrevBundles();
            }
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }

    IEnumerator LoadNextScene()
    {
        async = SceneManager.LoadSceneAsync(nextSceneName);
        async.allowSceneActivation = false;
        yield return LoadOperation(async, true);
    }

    IEnumerator LoadOperation(AsyncOperation asyncOp, bool activateScene = false)
    {
        progress = slider.value;
        isLoaded = false;
        while (!isLoaded)
        {
            // Each step adds half of scene progress plus the saved start value; e.g. 0.5 and 0.24
            // add 0.37 per 0.3 s tick, so the bar fills fast.
            var toProgress = (asyncOp.progress + Mathf.Epsilon + progress) / PROCESS_COUNT;
            slider.value += toProgress;

            // Enable scene at 90% progress, where a load with activation held stops
            if (asyncOp.progress >= 0.9f)
            {
                // Invoke OnLoadedScene callback
                _onNextSceneLoaded?.Invoke();

                // Two frames pass before the callback is cleared and the scene activates.
                yield return null;
                yield return null;
                _onNextSceneLoaded = null;

                isLoaded = true;
                asyncOp.allowSceneActivation = activateScene;
            }

            yield return new WaitForSeconds(0.3f);
        }
    }

    IEnumerator LoadAssetBundle(IEnumerator doneCallback)
    {
        if (!isAssetsLoaded)
        {
            // Waits until Caching is ready.
            while (!Caching.ready)
            {
                yield return null;
            }

            if (loadingOperation != null)
            {
                loadingOperation.StartLoading();
                // Blocks until the loader finishes; a loader that never reports done keeps this
                // screen up.
                yield return new WaitUntil(() => loadingOperation.IsLoadingDone());

                isAssetsLoaded = loadingOperation.GetLoadingError() == null;
            }
        }

        // Invoke on loaded callback
        if (doneCallback != null)
        {
            // The next scene loads only after bundles, so it can rely on them.
            yield return doneCallback;
        }
    }
}
