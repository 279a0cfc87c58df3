// Jobs of start-up: splash, forced update, web view, loading scenes, bundles, build version, localization, orientation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using AssetBundles;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Valralix.Models;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The boot jobs' shared set-up: what the program prints is kept; the engine's settings are put back.</summary>
public abstract class BootTest : JobTest
{
    // What the program prints (Debug.Log, the Android stand-in's calls, the engine's errors).
    protected readonly StringWriter log = new StringWriter();
    /// <summary>
    /// The console writers in place before the test, which Dispose puts back so that later tests
    /// print to them again.
    /// </summary>
    readonly TextWriter stdout = Console.Out;
    readonly TextWriter stderr = Console.Error;

    /// <summary>
    /// Both console streams go into one synchronized writer over log, so output from any thread
    /// lands in the single text the tests search. Portrait is the orientation every test starts
    /// from.
    /// </summary>
    protected BootTest(string dataFile) : base(1000, dataFile)
    {
        TextWriter writer = TextWriter.Synchronized(log);
        Console.SetOut(writer);
        Console.SetError(writer);
        Screen.orientation = ScreenOrientation.Portrait;
    }

    /// <summary>
    /// The base is disposed first. Then the console, and the host's language and page address that
    /// some tests change, are restored for the next test.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        Console.SetOut(stdout);
        Console.SetError(stderr);
        Host.SystemLanguage = SystemLanguage.English;
        Host.AbsoluteURL = "";
    }
}

public class BootJobTests : BootTest
{
    /// <summary>
    /// Loaded bundles and the loading scene's flag are static, so they would otherwise carry over
    /// from an earlier test in the same process.
    /// </summary>
    public BootJobTests() : base(null)
    {
        ForgetStatics();
    }

    [Fact]
    public void SplashOpensTheLoginPageInTheWebView()
    {
        // The server answers with the games only for a platform it knows: here only the device's.
        Server.State.Data["bundles"]["platforms"] = new JsonArray("Android");
        // The device's platform is the only one the server answers for, so a stored game shows
        // that the splash asked with it.
        SceneManager.LoadScene("SplashScene");
        Until(() => SceneManager.GetActiveScene().name == "GameWebViewScene", "the web-view scene");
        // The splash must wait out its clip and delay: reaching the web view before 2 s of engine
        // time fails.
        Assert.True(Time.time >= 2f, "left before the clip and the delay: " + Time.time);
        // This is waited for separately from the scene change, because the scene can become active
        // before the web view shows its page.
        Until(() => Host.Screen().Contains("webview url=https://web.lobby.example/login/index.html"), "the login page");
        Assert.NotNull(GameDataManager.Instance.GetData("g6"));
    }

    [Fact]
    public void ForcedUpdateDownloadsThePackageAndAsksTheDeviceToInstallIt()
    {
        // A server major version of 2 is above the build's major 1 (the splash shows 1.4.2), so
        // the splash offers the update instead of going on.
        Server.State.Data["config"]["majorVersion"] = 2;
        SceneManager.LoadScene("SplashScene");
        Until(() => TextOf("StateText") == "New version is available!", "the update screen");
        // Do returns a line telling what the tap did, so a button that cannot be tapped makes the
        // comparison fail.
        Assert.Equal("tapped DownloadButton", Do("tap DownloadButton"));
        Until(() => TextOf("StateText") == "Downloading..", "the download");
        // Only the ending is checked, because the number depends on how far the download got in
        // this step.
        Assert.EndsWith(" %", TextOf("ProgressText"));
        Until(() => TextOf("StateText") == "New version downloaded", "the downloaded package");
        // The package is named after the major version with .apk and is saved under the persistent
        // data folder.
        string apk = Path.Combine(Host.PersistentDataPath, "2.apk");
        Assert.Equal("Velvimex app update package (stand-in), major version 2\n", File.ReadAllText(apk));
        Assert.Equal("tapped InstallButton", Do("tap InstallButton"));
        // Installing goes to the device: the call is printed to log with the file's full path.
        Assert.Contains("com.valralix.utils.AppUpdater.InstallApk(\"" + apk + "\")", log.ToString());
        // Installing loads no scene, so the app is still on the splash.
        Assert.Equal("SplashScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void WebViewTurnsToLandscapeForGamesAndReloadsOnLogout()
    {
        // The address is set as the splash would set it, so the web-view scene runs without the
        // splash before it.
        Delegate.GameWebViewDelegate.Url = "https://web.lobby.example/login/index.html?device=loginmobile";
        SceneManager.LoadScene("GameWebViewScene");
        Until(() => Host.Screen().Contains("webview url=https://web.lobby.example/login/index.html"), "the login page");
        // Kept so the reload can be detected later: once the scene reloads, this object is
        // destroyed and reads as false.
        WebViewObject first = Object.FindObjectOfType<WebViewObject>();
        // The first games address turns the screen to landscape. The second, another game without
        // mode=real, turns it back to portrait.
        Do("web https://web.lobby.example/games/1001/index.html?mode=real");
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Do("web https://web.lobby.example/games/10010/index.html");
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Do("web https://web.lobby.example/games/1001/index.html?mode=real");
        // Logging out while in landscape must return to portrait and reload the scene.
        Do("web https://web.lobby.example/?logout=true");
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        // !first uses Unity's null rule: a destroyed object reads as false, so the wait ends only
        // once the scene was loaded anew and shows the login page.
        Until(() => !first && Host.Screen().Contains("webview url=https://web.lobby.example/login/index.html"), "the reloaded scene");
    }

    [Fact]
    public void TrailerHasNoSkipOnTheFirstLaunchAndAnEnabledSkipAfterThreeSecondsLater()
    {
        // No IsFirstOpenApp is stored at this point, so this is the first launch.
        SceneManager.LoadScene("TrailerScene");
        bool skipShown = false;
        // Checked at every step, so a skip button that shows even briefly during the first
        // playback is caught.
        Until(() =>
        {
            skipShown |= GameObject.Find("SkipButton") != null;
            return SceneManager.GetSceneByName("VelvimexLoadScreen").IsValid();
        }, "the loading scene");
        Assert.False(skipShown);
        // The clip's 5 s plus the 2 s delay mean the loading scene can appear no sooner than 7 s
        // in.
        Assert.True(Time.time >= 7f, "left before the clip's 5 s and 2 s: " + Time.time);
        // The first launch records itself, and that record is what makes the next run show skip.
        Assert.Equal(1, PlayerPrefs.GetInt("IsFirstOpenApp"));
        Until(() => SceneManager.GetActiveScene().name == "LoginScene", "the login scene");

        // A later launch.
        SceneManager.LoadScene("TrailerScene");
        // Engine time at the second launch, used to measure both the skip delay and the early
        // exit.
        float start = Time.time;
        Until(() => GameObject.Find("SkipButton") != null, "the skip button");
        // The button shows at once but cannot be tapped until it turns interactable.
        Assert.Equal("SkipButton cannot be tapped", Do("tap SkipButton"));
        Until(() => GameObject.Find("SkipButton").GetComponent<Button>().interactable, "skip enabled");
        // Skip must be enabled 3 s after the start, with up to 0.2 s of slack for step
        // granularity.
        Assert.InRange(Time.time - start, 3f, 3.2f);
        Assert.Equal("tapped SkipButton", Do("tap SkipButton"));
        Until(() => SceneManager.GetActiveScene().name == "LoginScene", "the login scene");
        // Skipping must reach the login scene before the 7 s that the full clip and delay take.
        Assert.True(Time.time - start < 7f, "waited for the clip after skip: " + (Time.time - start));
    }

    [Fact]
    public void LoadingSceneUnloadsTheOldSceneAndActivatesTheNext()
    {
        SceneManager.LoadScene("LoginScene");
        // One 0.05 s step lets the login scene finish loading before the loading scene is asked
        // for.
        Host.Step(0.05f);
        bool loaded = false;
        LoadingSceneScript.StartLoadingScene("BrLoadScreen", "TrailerScene", 0, () => loaded = true);
        Until(() => SceneManager.GetSceneByName("BrLoadScreen").IsValid(), "the loading scene");
        // The loading scene is added on top: the old scene stays active while the next one loads.
        Assert.Equal("LoginScene", SceneManager.GetActiveScene().name);
        Slider slider = GameObject.Find("Slider").GetComponent<Slider>();
        // Half a second of running must move the bar past 2%, which shows progress is reported
        // while loading.
        Host.RunFor(0.5f);
        Assert.True(slider.value > 0.02f, "bar at " + slider.value);
        // The order is checked: the old scene goes first, the loading scene stays until the next
        // scene is active, and then it goes too.
        Until(() => !SceneManager.GetSceneByName("LoginScene").IsValid(), "the old scene unloaded");
        Assert.True(SceneManager.GetSceneByName("BrLoadScreen").IsValid());
        Until(() => SceneManager.GetActiveScene().name == "TrailerScene", "the next scene");
        Assert.False(SceneManager.GetSceneByName("BrLoadScreen").IsValid());
        Assert.True(loaded, "the next scene's callback did not run");
    }

    [Fact]
    public void FirstRunDownloadsTheBundlesAndTheNextRunLoadsThemFromTheCache()
    {
        // g6 is a default game; g1 was downloaded in an earlier run.
        PlayerPrefs.SetString("g1", "{\"assetUrl\":\"dragontiger\",\"assetVersion\":2,\"id\":\"g1\"}");
        // A bundle over 1 MB shows its size while it downloads.
        Server.State.Data["bundles"]["main"][0]["assets"]["assets/lobby/data/big.txt"] = new JsonObject { ["type"] = "TextAsset", ["text"] = new string('x', 1200000) };
        // The first run, with no cache yet.
        List<string> shown = FirstTrip();
        // A count ending in /6 means the loader counted six bundles, matching the six cache
        // folders checked below.
        Assert.Contains(shown, text => text.EndsWith("/6"));
        // 1,200,000 bytes divided by 1,048,576 is about 1.144, which is shown as 01.14 Mb with two
        // integer digits.
        Assert.Contains(shown, text => text.EndsWith("/01.14 Mb"));
        // Each cached bundle has a __data file two folders below its own folder, whose name is the
        // bundle's name.
        string[] files = Directory.GetFiles(Path.Combine(Host.PersistentDataPath, "UnityCache"), "__data", SearchOption.AllDirectories);
        // The stored g1 entry adds the two dragontiger bundles to the ones the default game and
        // the lobby need.
        Assert.Equal(new[] { "brp_assets", "brp_scene", "dragontiger_assets", "dragontiger_scene", "lobby_assets", "tk_scene" },
            files.Select(f => Path.GetFileName(Path.GetDirectoryName(Path.GetDirectoryName(f)))).OrderBy(n => n));
        // The default game is recorded at version 1 once its bundles are downloaded.
        Assert.Equal(1, GameDataManager.Instance.SavedVersion("g6"));
        // Write times taken now, before the second run, so that any rewrite of a cached file is
        // noticed.
        Dictionary<string, DateTime> written = files.ToDictionary(f => f, File.GetLastWriteTimeUtc);

        // The app starts again: every bundle comes from the cache, none is written again.
        Host.Reset();
        // Without this, the second trip would find the bundles still loaded and would never read
        // the cache.
        ForgetStatics();
        Assert.Contains(FirstTrip(), text => text.EndsWith("/6"));
        // Unchanged write times show that the second run read every bundle from the cache and
        // wrote none.
        Assert.All(files, f => Assert.Equal(written[f], File.GetLastWriteTimeUtc(f)));
    }

    [Fact]
    public void ABundleTheServerLacksIsReportedAndTheLoadingGoesOn()
    {
        ((JsonArray)Server.State.Data["bundles"]["main"][1]["dependencies"]).Add("lobby_extra");
        Splash();
        LoadingSceneScript.StartLoadingScene("VelvimexLoadVerticalScreen", "LoginScene");
        // The loader's object exists only once the loading scene runs, so it is looked up after
        // this wait.
        Until(() => GameObject.Find("Bundles") != null, "the bundle loader");
        RemoteAssetBundleLoader loader = GameObject.Find("Bundles").GetComponent<RemoteAssetBundleLoader>();
        // The missing dependency does not stop the trip: the login scene still opens.
        Until(() => SceneManager.GetActiveScene().name == "LoginScene", "the login scene");
        // The error is kept on the loader and carries the server's 404 for the bundle it lacks.
        Assert.Contains("404", loader.GetLoadingError().Message);

        // The next trip through the loading scene loads them again, now that the server has them all.
        Server.State.Data["bundles"]["main"].AsArray().Add(new JsonObject { ["name"] = "lobby_extra" });
        // A second trip, made after the server gained the missing bundle.
        LoadingSceneScript.StartLoadingScene("VelvimexLoadVerticalScreen", "LoginScene");
        // Entering and then leaving the loading scene is tracked by whether it is valid, because
        // LoginScene is the active scene both before and after.
        Until(() => SceneManager.GetSceneByName("VelvimexLoadVerticalScreen").IsValid(), "the loading scene");
        Until(() => !SceneManager.GetSceneByName("VelvimexLoadVerticalScreen").IsValid(), "the login scene again");
        Assert.NotNull(AssetBundleManager.GetLoadedAssetBundle("tk_scene", out _));
    }

    [Fact]
    public void GameCardDownloadsItsGameAndShowsUpdateAndOverlays()
    {
        // The game at index 4 of the server list gets an asset address and version, so it has a
        // bundle to fetch.
        Server.State.Data["games"][4]["assetUrl"] = "hilo";
        Server.State.Data["games"][4]["assetVersion"] = 1;
        // g1 is recorded as downloaded at version 1, which the card is expected to treat as out of
        // date.
        PlayerPrefs.SetString("g1", "{\"assetUrl\":\"dragontiger\",\"assetVersion\":1,\"id\":\"g1\"}");
        // The splash stores the game list that the cards read their states from.
        Splash();
        GameCardView g1 = Card("g1"), g5 = Card("g5"), g6 = Card("g6"), g7 = Card("g7");
        // Each overlay is a CanvasGroup: alpha 1 shows it and 0 hides it.
        Assert.Equal(1f, Alpha(g1, "updateContent"));
        Assert.Equal(1f, Alpha(g5, "maintenanceContent"));
        Assert.Equal(1f, Alpha(g7, "comingsoonContent"));
        // A coming-soon card also turns its favorite toggle off.
        Assert.False(g7.FavoriteToggle.enabled);
        Assert.Equal(1f, Alpha(g6, "downloadContent"));
        Assert.Equal("tapped g6", Do("tap g6"));
        // Both waits are needed: the progress image appears while downloading and hides when done,
        // and seeing both proves that a download ran.
        Until(() => Alpha(g6, "downloadProgressImage") == 1f, "the download");
        Until(() => Alpha(g6, "downloadProgressImage") == 0f, "ready to play");
        Assert.Equal(0f, Alpha(g6, "downloadContent"));
        // The bar has moved, so progress reached it during the download.
        Assert.True(g6.transform.Find("progressBar").GetComponent<FastProgressBar>().currentProgress > 0f);
        Assert.Equal(1, GameDataManager.Instance.SavedVersion("g6"));
        Assert.False(GameDataManager.Instance.IsNeedToDownload(g6.GameData));
        Assert.True(AssetBundleManager.IsPlayable(g6.GameData, false));
        // The update, once downloaded, takes its overlay away.
        Do("tap g1");
        // Tapping a card that needs an update downloads it, and the overlay goes once the stored
        // version is current.
        Until(() => Alpha(g1, "updateContent") == 0f, "the update");
    }

    [Fact]
    public void OneGameLoaderLoadsTheGameBundlesThenItsScene()
    {
        // Set before the scene loads, so the loading scene starts as it would in a browser.
        Host.Platform = RuntimePlatform.WebGLPlayer;
        SceneManager.LoadScene("BrLoadScreen");
        Until(() => Object.FindObjectOfType<LoadingSceneScript>() != null, "a loading scene");
        LoadingSceneScript loading = Object.FindObjectOfType<LoadingSceneScript>();
        RemoteAssetBundleLoaderLite lite = RemoteAssetBundleLoaderLite.Instance;
        // Names the game's two bundles: dragontiger_scene as the lobby bundle and
        // dragontiger_assets as the gameplay bundle.
        lite.Init(new WebGlGameData { _id = "g1", assetUrl = "dragontiger", assetVersion = 2, LobbySceneBundle = "dragontiger_scene", GameplaySceneBundle = "dragontiger_assets" });
        // The lobby bundle first, then the gameplay one: the lobby bundle is the one to unload afterwards.
        lite.Init(loading, 0);
        lite.Init(loading, 1);
        lite.InitSceneToLoad("DragonTiger");
        lite.StartLoading();
        // Right after StartLoading the loading is not done yet: it runs over the following frames.
        Assert.False(lite.IsLoadingDone());
        Until(() => SceneManager.GetActiveScene().name == "DragonTiger", "the game's scene");
        Assert.True(lite.IsLoadingDone());
        Assert.NotNull(AssetBundleManager.GetLoadedAssetBundle("dragontiger_scene", out _));
        // dragontiger_scene was initialized with 0, so it is the bundle this call removes.
        lite.UnloadPrevBundles();
        Assert.Null(AssetBundleManager.GetLoadedAssetBundle("dragontiger_scene", out _));
    }

    [Fact]
    public void GameAssetsManagerDownloadsTheNtppSceneAndOpensIt()
    {
        GameAssetsManager assets = GameAssetsManager.Instance;
        bool finished = false;
        // Completion is seen only through this event, so the listener is added before the download
        // is queued.
        assets.DownloadFinishEvent.AddListener(() => finished = true);
        Assert.False(assets.IsPlayable());
        // A null argument is accepted and still starts the download that fires the event.
        assets.AddToQueue(null);
        Until(() => finished, "the download");
        // Not playable before the download and playable after it.
        Assert.True(assets.IsPlayable());
        assets.RunLobbyScene();
        Until(() => SceneManager.GetActiveScene().name == "Ntpp", "the ntpp scene");
    }

    [Fact]
    public void DatabasesFillFromBundlesAndASceneFlattensItsReferences()
    {
        // Bundles are fetched under this base address. Initialize then reads the manifest for
        // 2/dragontiger.
        AssetBundleManager.SetSourceAssetBundleURL("https://assets.example/assetBundle/");
        AssetBundleLoadManifestOperation init = AssetBundleManager.Initialize("2/dragontiger");
        Until(() => init.IsDone(), "the manifest");
        // The version folder is set only after the manifest has loaded, so the later bundle loads
        // use folder 2.
        init.manager.VersionFolderName = "2";
        bool done = false;
        // The databases load in one coroutine, one after another, and done is called only after
        // the last of them.
        CoroutineHandler.StartStaticCoroutine(Databases(init.manager, () => done = true));
        Until(() => done, "the databases");
        GameObject prefab = PrefabsDatabase.GetPrefab("PrefabeImage");
        Sprite sprite = SpriteDatabase.GetAsset("table");
        Assert.NotNull(prefab);
        Assert.NotNull(sprite);
        // The scene comes from the scene bundle that ScenesDatabase loaded.
        SceneManager.LoadScene("DragonTiger");
        Until(() => SceneManager.GetActiveScene().name == "DragonTiger", "the scene of the scene bundle");

        // References holds keyed groups. The loader added after it must flatten them into the
        // plain prefabs and sprites arrays.
        AssetBundleReferences references = new GameObject("References").AddComponent<AssetBundleReferences>();
        references.prefabGroups = new[] { new KeyedPrefabGroup { key = "images", prefabs = new[] { prefab } } };
        references.spriteGroups = new[] { new KeyedSpriteGroup { key = "table", sprites = new[] { sprite } } };
        new GameObject("Assets").AddComponent<LocalAssetBundleLoader>().references = new[] { references };
        // One step lets the new loader run, after which the flattened arrays must be filled.
        Host.Step(0.05f);
        Assert.Equal(new[] { prefab }, references.prefabs);
        Assert.Equal(new[] { sprite }, references.sprites);
    }

    [Fact]
    public void WebGlEntryStoresTheTokenAndOpensTheLobby()
    {
        Host.Platform = RuntimePlatform.WebGLPlayer;
        // The page address carries the token in t, which the entry scene reads.
        Host.AbsoluteURL = "https://web.lobby.example/games/index.html?t=token-bob";
        SceneManager.LoadScene("BeforeDelegateToLobbyGames");
        Until(() => TextOf("MainLobby/userName") == "bob", "bob's lobby");
        Assert.Equal("MainLobbyScene", SceneManager.GetActiveScene().name);
        Assert.Equal("Bob", TextOf("MainLobby/nickName"));
        // The token is kept in PlayerPrefs, which is what lets a later visit without it still sign
        // in.
        Assert.Equal("token-bob", PlayerPrefs.GetString("Token"));

        // A later visit to the page without the token opens the lobby with the token stored before.
        Host.AbsoluteURL = "https://web.lobby.example/games/index.html";
        SceneManager.LoadScene("BeforeDelegateToLobbyGames");
        // Waiting for the entry scene first keeps the earlier lobby's name text from ending the
        // next wait too soon.
        Until(() => SceneManager.GetActiveScene().name == "BeforeDelegateToLobbyGames", "the entry scene");
        Until(() => TextOf("MainLobby/userName") == "bob", "bob's lobby again");
    }

    [Fact]
    public void SplashShowsTheBuildVersion()
    {
        SceneManager.LoadScene("SplashScene");
        // The version name with the build number in brackets.
        Until(() => TextOf("BuildVersion") == "1.4.2(13)", "the build version");
    }

    [Fact]
    public void LocalizedSpritesFollowTheSystemAndTheAppLanguage()
    {
        // The system language is Thai and the app language is English: the trailer's skip button
        // follows the system (skip_th), while the loading title follows the app (loading_en).
        Host.SystemLanguage = SystemLanguage.Thai;
        AllSetting.SettingVelvimex.Language = "en-EN";
        // A stored first launch makes this a later launch, so the skip button appears.
        PlayerPrefs.SetInt("IsFirstOpenApp", 1);
        SceneManager.LoadScene("TrailerScene");
        // The ?. covers the steps before the button exists, when Find returns null.
        Until(() => GameObject.Find("SkipButton")?.GetComponent<Image>().sprite != null, "the skip button's sprite");
        Button skip = GameObject.Find("SkipButton").GetComponent<Button>();
        Assert.Equal("skip_th", skip.image.sprite.name);
        Assert.Equal("skip_th_highlighted", skip.spriteState.highlightedSprite.name);
        Assert.Equal("skip_th_pressed", skip.spriteState.pressedSprite.name);
        // SpriteSwap is required, because it is what makes the highlighted and pressed sprites
        // show at all.
        Assert.Equal(Selectable.Transition.SpriteSwap, skip.transition);
        SceneManager.LoadScene("BrLoadScreen");
        Until(() => Host.Screen().Contains("Title  sprite=loading_en"), "the loading title in English");
    }

    [Fact]
    public void PageOrientationTurnsTheLoadingCanvas()
    {
        SceneManager.LoadScene("BrLoadScreen");
        // 768x1366 is the portrait reference; a turn to 90 swaps it to 1366x768 and sets Expand.
        Until(() => Host.Screen().Contains("reference=768x1366"), "the default portrait layout");
        CanvasScaler scaler = Object.FindObjectOfType<CanvasScaler>();
        Transform panel = GameObject.Find("Canvas/Panel").transform;
        // A message to OnOrientationChanged of the OrientationChange object, with 90 as its text
        // argument.
        Do("send OrientationChange OnOrientationChanged 90");
        Assert.Equal(new Vector2(1366, 768), scaler.referenceResolution);
        Assert.Equal(CanvasScaler.ScreenMatchMode.Expand, scaler.screenMatchMode);
        Assert.Equal(Quaternion.Euler(0, 0, 90), panel.rotation);
        // Text that is not a number is ignored, so the landscape layout stays.
        Do("send OrientationChange OnOrientationChanged abc");
        Assert.Equal(new Vector2(1366, 768), scaler.referenceResolution);
        // 0 restores the portrait reference and the panel's rotation.
        Do("send OrientationChange OnOrientationChanged 0");
        Assert.Equal(new Vector2(768, 1366), scaler.referenceResolution);
        Assert.Equal(Quaternion.Euler(0, 0, 0), panel.rotation);

        // The next loading scene turns; the listener of the one unloaded takes no more changes.
        SceneManager.LoadScene("BrLoadScreen");
        // !scaler waits until the old scaler has been destroyed with its scene before the new one
        // is looked up.
        Until(() => !scaler && Object.FindObjectOfType<CanvasScaler>() != null, "the next loading scene");
        Do("send OrientationChange OnOrientationChanged 90");
        Assert.Equal(new Vector2(1366, 768), Object.FindObjectOfType<CanvasScaler>().referenceResolution);
        // The old scaler keeps the portrait values it had, so the unloaded scene's listener took
        // no part in the turn.
        Assert.Equal(new Vector2(768, 1366), scaler.referenceResolution);
    }

    /// <summary>Runs the splash until it opens the login web view; the game list is then stored.</summary>
    static void Splash()
    {
        SceneManager.LoadScene("SplashScene");
        Until(() => SceneManager.GetActiveScene().name == "GameWebViewScene", "the web-view scene");
    }

    /// <summary>
    /// The splash, then the first trip through the loading scene with the bundle loader (the call the splash's trailer
    /// branch makes); returns the bundle counts the loader showed.
    /// </summary>
    static List<string> FirstTrip()
    {
        Splash();
        LoadingSceneScript.StartLoadingScene("VelvimexLoadVerticalScreen", "LoginScene");
        List<string> shown = new List<string>();
        // Sampled at every step, so every count shown during loading is kept; a missing text is
        // stored as empty.
        Until(() =>
        {
            shown.Add(TextOf("progressText") ?? "");
            return SceneManager.GetActiveScene().name == "LoginScene";
        }, "the login scene");
        return shown;
    }

    static GameCardView Card(string id)
    {
        // Each card is a fresh copy of the prefab made outside any scene, so every test chooses
        // the ids it shows.
        GameCardView card = Object.Instantiate(Host.LoadPrefab("GameCardView")).GetComponent<GameCardView>();
        card.InitContent(new BaseGamesResponse { _id = id, players = 3 });
        return card;
    }

    static float Alpha(GameCardView card, string overlay)
    {
        // Fails with an exception if the card has no child of that name or the child has no
        // CanvasGroup, since neither result is checked.
        return card.transform.Find(overlay).GetComponent<CanvasGroup>().alpha;
    }

    static IEnumerator Databases(AssetBundleManager manager, Action done)
    {
        // The order matters: the sprites are read from dragontiger_assets, which the prefab step
        // loads.
        yield return ScenesDatabase.LoadDatabase(new List<string> { "dragontiger_scene" }, manager);
        yield return PrefabsDatabase.LoadDatabase(new List<string> { "dragontiger_assets" }, manager);
        yield return SpriteDatabase.LoadDatabase(new[] { "table" }, AssetBundleManager.GetLoadedAssetBundle("dragontiger_assets", out _).m_AssetBundle);
        done();
    }

    /// <summary>
    /// What a new start of the app clears and the engine's reset cannot: the loading scene's once-a-run flag and the
    /// bundle manager's loaded bundles (the rest of its state is replaced when next asked for).
    /// </summary>
    static void ForgetStatics()
    {
        // The private fields are reached by name. If either name no longer exists, GetField gives
        // null and this line throws.
        typeof(LoadingSceneScript).GetField("isAssetsLoaded", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        ((IDictionary)typeof(AssetBundleManager).GetField("m_LoadedAssetBundles", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
    }
}

/// <summary>The boot on a server started from data without config.loginUrl.</summary>
public class BootWithoutLoginUrlJobTests : BootTest
{
    /// <summary>
    /// The loginUrl line is replaced with nothing in the server data, so config has no loginUrl.
    /// </summary>
    public BootWithoutLoginUrlJobTests() : base(EditedData("\"loginUrl\": \"https://web.lobby.example/login/index.html\",", ""))
    {
    }

    [Fact]
    public void SplashStaysWithResponseErrorWhenTheLoginUrlCodeIsNotZero()
    {
        SceneManager.LoadScene("SplashScene");
        // The error is found in log, where BootTest collects all printed output.
        Until(() => log.ToString().Contains("RESPONSE ERROR"), "the error");
        // One more second of running shows that the splash stays, rather than merely leaving late.
        Host.RunFor(1);
        Assert.Equal("SplashScene", SceneManager.GetActiveScene().name);
    }
}
