// The start's scene registration for start-up: splash, trailer, web view, loading scenes, login, WebGL entry.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Utilities.Localization;

public static partial class Scenes
{
    static partial void RegisterBoot()
    {
        Host.RegisterScene("SplashScene", () =>
        {
            Root<SplashScreenScript>("Splash");
            AppUpdater updater = Root<AppUpdater>("AppUpdater");
            updater.stateText = Child<Text>(updater, "StateText");
            updater.progressBar = Child<Slider>(updater, "ProgressBar");
            updater.progressText = Child<Text>(updater, "ProgressText");
            updater.downloadButton = Child<Button>(updater, "DownloadButton");
            updater.instalButton = Child<Button>(updater, "InstallButton");
            Root<BuildVersionTextHelper>("BuildVersion");
        });
        Host.RegisterScene("TrailerScene", BuildTrailer);
        Host.RegisterScene("GameWebViewScene", () => Root<GameWebViewScript>("GameWebView"));
        // The splash's first trip (to the trailer) goes through the vertical screen: there the bundles load, once a run,
        // right after the splash has stored the game list that the loader reads.
        Host.RegisterScene("VelvimexLoadVerticalScreen", () => BuildLoading(true));
        Host.RegisterScene("VelvimexLoadScreen", () => BuildLoading(false));
        Host.RegisterScene("BrLoadScreen", () => BuildLoading(false));
        // No login code exists in src: the scene is empty.
        Host.RegisterScene("LoginScene", () => { });
        // The WebGL build's entry scene (SceneConstants.DelegateToLobbySceneName).
        Host.RegisterScene("BeforeDelegateToLobbyGames", () => Root<WebDelegateController>("WebDelegate"));
    }

    /// <summary>A five-second trailer with a skip button whose sprites follow the system language.</summary>
    static void BuildTrailer()
    {
        TralierController trailer = Root<TralierController>("Trailer");
        VideoPlayer video = trailer.gameObject.AddComponent<VideoPlayer>();
        VideoClip clip = new VideoClip();
        Host.SetField(clip, "m_Length", 5.0);
        video.clip = clip;
        video.Play();
        Button skip = Child<Button>(trailer, "SkipButton");
        skip.gameObject.AddComponent<Image>();
        SpriteSwapButton sprites = new SpriteSwapButton();
        Host.SetField(sprites, "sprites", new[] { SkipSprites("th-TH"), SkipSprites("en-EN") });
        Host.SetField(skip.gameObject.AddComponent<SwapSpriteLocalizeHelper>(), "swapSpriteLocalized", sprites);
        Host.SetField(trailer, "videoPlayer", video);
        Host.SetField(trailer, "skipButton", skip);
    }

    static SpriteSwapButton.SwapSprites SkipSprites(string language)
    {
        string art = "skip_" + language.Substring(0, 2);
        return new SpriteSwapButton.SwapSprites
        {
            language = language,
            NormalSprite = Art(art),
            HighlightedSprite = Art(art + "_highlighted"),
            PressedSprite = Art(art + "_pressed")
        };
    }

    /// <summary>
    /// A loading scene: LoadingSceneScript with its slider (carrying the FastProgressBar), a title in the app's language,
    /// the page's orientation hook (WebGL) and, for the first trip, the bundle loader on the same bar.
    /// </summary>
    static void BuildLoading(bool bundles)
    {
        LoadingSceneScript loading = Root<LoadingSceneScript>("Canvas");
        OrientationChangeListener orientation = loading.gameObject.AddComponent<OrientationChangeListener>();
        Host.SetField(orientation, "canvasScaler", loading.gameObject.AddComponent<CanvasScaler>());
        Transform panel = new GameObject("Panel").transform;
        panel.SetParent(loading.transform);
        Host.SetField(orientation, "rotatebleRectTransform", panel);
        SpriteLocalizeHelper title = Child<SpriteLocalizeHelper>(panel, "Title");
        Host.SetField(title, "sprites", new[]
        {
            new SingleSpriteLocalized { language = "th-TH", sprite = Art("loading_th") },
            new SingleSpriteLocalized { language = "en-EN", sprite = Art("loading_en") }
        });
        Slider slider = Child<Slider>(panel, "Slider");
        FastProgressBar bar = slider.gameObject.AddComponent<FastProgressBar>();
        Host.SetField(loading, "slider", slider);
        RemoteAssetBundleLoader loader = null;
        if (bundles)
        {
            loader = Child<RemoteAssetBundleLoader>(panel, "Bundles");
            loader.fastProgress = bar;
        }
        Host.SetField(loading, "remoteAssetBundleLoader", loader);
        Root<OnOrientationChangeHelper>("OrientationChange");
    }

    static T Child<T>(Component parent, string name) where T : Component
    {
        T child = new GameObject(name).AddComponent<T>();
        child.transform.SetParent(parent.transform);
        return child;
    }

    static Sprite Art(string name)
    {
        return Resources.Load<Sprite>("Localization/" + name);
    }
}
