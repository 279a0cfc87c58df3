/*
 * Drives one game card: player count, favourite toggle, and overlays for download, update,
 * maintenance and coming-soon states. InitContent loads the card's GameData, sets up a
 * RemoteGameLoader when the assets are not yet playable, and works out the current GameAssetState.
 * Each overlay is shown or hidden by setting its CanvasGroup alpha to 1 or 0. A click re-checks
 * the state, then starts or cancels a download, or raises ReadyToPlay when the game can be
 * launched. While a download runs, LateUpdate pumps the loader each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using Valralix.Models;
using Valralix.Core;
using Utilities;
using AssetBundles;

/// <summary>
/// This is View for 1 Game Card.
/// 
/// Game Card, i.e. Card that link to any provider's game.
/// </summary>
[RequireComponent(typeof(Button))]
public class GameCardView : MonoBehaviour
{
    [Header("UI & Input")]
    [SerializeField]
    Text thisNumberPlayersText;

    [SerializeField]
    Image thisGameCardImage;

    [SerializeField]
    private Toggle thisFavoriteToggle;

    [SerializeField]
    Animator thisLightAnimator;

    [SerializeField]
    Button thisButton;

    [Header("TapToDownload content")]
    //when downloading
    [SerializeField]
    private CanvasGroup downloadProgressImage;

    [SerializeField]
    private FastProgressBar progressBar;


    [Header("Content")]
    [SerializeField]
    private CanvasGroup downloadContent;
    [SerializeField]
    private CanvasGroup updateContent;

    [SerializeField]
    private CanvasGroup comingsoonContent;

    [SerializeField]
    private CanvasGroup maintenanceContent;
    [NonSerialized]
    private CanvasGroup favoriteToggleContent;

    public Animator LightAnimator { get { return thisLightAnimator; } }

    public enum GameAssetState
    {
        NeedUpdate,
        NeedDownload,
        Downloading,
        PendingDownload,
        ReadyToPlay,
    }
    /// <summary>
    /// Holds the default, NeedUpdate, until CheckAvailability, a click or the download callback
    /// assigns a state.
    /// </summary>
    GameAssetState gameAssetState;
    [NonSerialized]
    public readonly UnityEvent ReadyToPlay = new UnityEvent();

    public UnityEngine.UI.Button.ButtonClickedEvent OnClickEvent => thisButton.onClick;

    public UnityEngine.UI.Toggle.ToggleEvent OnFavoriteToggle => thisFavoriteToggle.onValueChanged;

    public GameData GameData { get; private set; }

    public Toggle FavoriteToggle => thisFavoriteToggle;

    /// <summary>
    /// Asks GameDataManager on every read; nothing is cached.
    /// </summary>
    private bool IsNeedUpdate => GameDataManager.Instance.IsRequiredUpdate(GameData);

    public Image Thumbnail => thisGameCardImage;

    RemoteGameLoader gameDownloader;
    /// <summary>
    /// When true, LateUpdate polls the loader. It is set when loading starts or resumes, and
    /// cleared on finish or cancel.
    /// </summary>
    bool isDownloading = false;
    private void Awake()
    {
        // Cached so that a coming-soon game can hide the favourite toggle.
        favoriteToggleContent = FavoriteToggle.gameObject.GetComponent<CanvasGroup>();
    }
    /// <summary>
    /// GameData must be looked up before InitDownloader and CheckAvailability, since both read it.
    /// </summary>
    public void InitContent(BaseGamesResponse gameResponse)
    {
        isDownloading = false;
        this.GameData = GameDataManager.Instance.GetData(gameResponse.GetGameID());
        InitDownloader();
        this.name = gameResponse.GetGameID();
        thisNumberPlayersText.text = gameResponse.players.ToString();
        // Only a true value touches the toggle, so false leaves the toggle's current state as it
        // was.
        if (gameResponse.isFavorite)
        {
            thisFavoriteToggle.isOn = true;
        }
        // Every overlay is hidden first, and CheckAvailability then reveals the one that applies.
        downloadProgressImage.alpha = 0f;
        downloadContent.alpha = 0f;
        updateContent.alpha = 0f;
        maintenanceContent.alpha = 0f;
        comingsoonContent.alpha = 0f;
        CheckAvailability();
        thisButton.onClick.AddListener(OnClickInternal);
    }

    void InitDownloader()
    {
        // Without GameData, no loader is made, and clicks go through OnClick_Dev.
        if (GameData == null)
        {
            ConsoleLog.Error("Create cards");
            return;

        }
        if (!AssetBundleManager.IsPlayable(GameData, false))
        {
            // Loaders are shared between cards through the manager by game id. If another card
            // already started this game's download, loading resumes here and this card starts
            // polling it.
            gameDownloader = RemoteGameLoadManager.Instance.GetLoader(GameData._id);
            if (gameDownloader == null)
            {
                gameDownloader = new RemoteGameLoader(GameData);
                RemoteGameLoadManager.Instance.AddToQueue(gameDownloader);
            }
            else
            {
                if (gameDownloader.DownloadStarted)
                {
                    gameDownloader.StartLoading();
                    isDownloading = true;
                }
            }
            gameDownloader.SetProgressBar(progressBar);
            // A shared loader may still hold another card's callback, so the listeners are cleared
            // before this card's is added.
            gameDownloader.DownloadFinished.RemoveAllListeners();
            gameDownloader.DownloadFinished.AddListener(() =>
            {
                isDownloading = false;
                gameAssetState = GameAssetState.ReadyToPlay;
                ShowReadyToPlay();
            });
        }

    }

    void LateUpdate()
    {
        // The loader's Update is called only from here, so progress advances only while this card
        // is active and isDownloading is set.
        if (gameDownloader != null && isDownloading)
        {
            gameDownloader.Update();
            ShowDownloading(gameDownloader.TotalProgress);
        }
    }

    private void OnDestroy()
    {
        if (gameDownloader != null)
        {
            // Detaches this card from the loader's progress updates so the shared loader stops
            // touching a destroyed card.
            gameDownloader.UnSubscribeProgressUpdate();
        }
    }

    /// <summary>
    /// Ignored unless the game is online. For example, in the NeedDownload state with a non-empty
    /// assetUrl, a click starts loading and sets isDownloading, and the second CheckAvailability
    /// then refreshes the overlays.
    /// </summary>
    void OnClick()
    {
        if (this.GameData.IsOnline)
        {
            CheckAvailability();
            // This fires ReadyToPlay only if the refreshed state is ReadyToPlay; otherwise the
            // switch below handles the click.
            OnGameCardClicked();
            switch (gameAssetState)
            {
                case GameAssetState.NeedUpdate:
                case GameAssetState.NeedDownload:
                    if (!string.IsNullOrEmpty(GameData.assetUrl))
                    {
                        gameDownloader.StartLoading();
                        isDownloading = true;
                    }
                    break;
                // A card in PendingDownload is cancelled by a click instead of started.
                case GameAssetState.PendingDownload:
                    OnCancelDownload();
                    break;
                default:
                    break;
            }
            CheckAvailability();
        }
    }
    void OnCancelDownload()
    {
        isDownloading = false;
        gameDownloader.CancelDownload();
    }


    /// <summary>
    /// The version of onclick on the release version
    /// </summary>
    private void OnClickInternal()
    {
        // A card with no GameData is treated as ready, and the click is passed on to the dev path.
        if (GameData == null)
        {
            OnClick_Dev();
            return;
        }
        else
        {
            this.OnClick();
        }
    }

    /// <summary>
    /// the version of onclick on dev mode
    /// </summary>
    void OnClick_Dev()
    {
        // Forces the ready state so that ReadyToPlay fires without any asset checks.
        gameAssetState = GameAssetState.ReadyToPlay;
        OnGameCardClicked();

    }

    void OnGameCardClicked()
    {
        if (gameAssetState == GameAssetState.ReadyToPlay)
        {
            ReadyToPlay?.Invoke();
        }
    }

    void CheckAvailability()
    {
        CheckAvailabilityNonWebGL();
    }

    void CheckAvailabilityWebGL()
    {
        gameAssetState = GameAssetState.ReadyToPlay;
        ShowReadyToPlay();
    }

    /// <summary>
    /// The checks run in priority order: playable, then needs update, then not started or
    /// downloading. The maintenance and coming-soon overlays are applied afterwards in every case
    /// and hide the download visuals, so a game that needs a download but is under maintenance
    /// keeps the NeedDownload state while showing only the maintenance overlay.
    /// </summary>
    void CheckAvailabilityNonWebGL()
    {
        if (GameData != null)
        {
            if (AssetBundleManager.IsPlayable(GameData, false))
            {
                gameAssetState = GameAssetState.ReadyToPlay;
                ShowReadyToPlay();
            }

            else if (IsNeedUpdate)
            {
                gameAssetState = GameAssetState.NeedUpdate;
                ShowUpdate();
            }
            else if (gameDownloader != null)
            {
                if (!gameDownloader.DownloadStarted)
                {
                    gameAssetState = GameAssetState.NeedDownload;
                    ShowNeedDownload();
                }
                else if (gameDownloader.DownloadStarted)
                {
                    gameAssetState = GameAssetState.Downloading;
                    ShowDownloading(gameDownloader.TotalProgress);
                }
            }
            if (GameData.IsOnMaintenance)
            {
                maintenanceContent.alpha = 1f;
                downloadProgressImage.alpha = 0f;
                downloadContent.alpha = 0f;
            }
            if (GameData.IsComingSoon)
            {
                comingsoonContent.alpha = 1f;
                downloadProgressImage.alpha = 0f;
                downloadContent.alpha = 0f;
                // For coming-soon games, the favourite toggle is also hidden and disabled.
                favoriteToggleContent.alpha = 0f;
                FavoriteToggle.enabled = false;
            }
        }
        else
        {
            Utilities.ConsoleLog.Error("Game data = null, id " + this.name);
        }
    }


    void ShowReadyToPlay()
    {
        downloadProgressImage.alpha = 0f;
        downloadContent.alpha = 0f;
        updateContent.alpha = 0f;
    }

    void ShowNeedDownload()
    {
        downloadContent.alpha = 1f;
        downloadProgressImage.alpha = 0f;
        if (progressBar)
        {
            progressBar.InitProgress(0);
        }
    }

    void ShowDownloading(float progress)
    {
        // The state is set here as well, because LateUpdate calls this directly. The bar itself is
        // driven by the loader through SetProgressBar.
        gameAssetState = GameAssetState.Downloading;
        downloadProgressImage.alpha = 1f;
        downloadContent.alpha = 0f;
    }

    void ShowUpdate()
    {
        updateContent.alpha = 1f;
        downloadProgressImage.alpha = 0f;
        if (progressBar)
        {
            // Resets the bar to 0 so that an earlier attempt's progress is not shown.
            progressBar.InitProgress(0);
        }
    }
}
