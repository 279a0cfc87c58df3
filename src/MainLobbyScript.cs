/*
 * Runs the main game lobby in either a portrait or a landscape scene, and Start picks which one
 * from the active scene's name. At startup it registers io event handlers, requests the player
 * profile and the full game list over REST, and stores that list in LobbyDelegate.LoadModel, which
 * every tab builder then filters by type, kind or favourite flag. Each tab toggle stops this
 * component's coroutines and destroys the cards tagged GameCard. The game tabs then add empty
 * pages named Page_1, Page_2 and so on to a scroll snap and fill them with card prefabs, whose
 * pictures SetImage downloads before it wires the launch and favourite actions. The portrait home
 * and single-player tabs fill their pages lazily from page-change events, and the other tabs fill
 * every page at once. FixedUpdate rewrites the labels for the chosen language on every tick and
 * redraws a jackpot figure once in every eleven ticks.
 */
using System.Collections;
using System.Collections.Generic;
using Valralix.Models;
using Delegate;
using Helpers;
using Proyecto26;
using Reusable.Models;
using UnitySocketIO.Events;
using UnityEngine.UI.Extensions;
using Utilities;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System;
using Constants;

public class MainLobbyScript : BaseLobbyController
{
    [Header("Main lobby content")]
    public Text jackpotText;

    public Toggle singleButton;
    public Toggle homeButton;
    public Toggle favoriteButton;
    public Toggle multiButton;
    public Toggle gameCardButton;
    public Button promotionButton;
    public Button refreshButton;
    public Toggle liveCasinoButton;
    public Toggle gameHitButton;

    public GameObject userBoardContainer;
    public GameObject loadingContainer;
    public GameObject liveCasinoContainer;
    public GameObject favoritePopupContainer;
    public GameObject promotionContainer;

    private string currentMainLobbyType = "Home";
    private bool isFristTime = true;

    private bool isEnableTransferIn = true;
    private bool isEnableTransferOut = true;
    /// <summary>
    /// Cleared while a game launch is in progress, so a second card tap is ignored until
    /// GetGameDetail sets it back.
    /// </summary>
    private bool isEnableGetGameDetail = true;

    /// <summary>
    /// One flag per tab. The tab just opened has its flag set to false, so its toggle firing on
    /// again does not rebuild it. Opening any other tab sets every other flag back to true, which
    /// re-arms the tab that was left.
    /// </summary>
    private bool isEnableFavorite = true;
    private bool isEnableSingle = true;
    private bool isEnableMulti = true;
    private bool isEnableCard = true;
    private bool isEnableLiveCasino = true;
    private bool isEnableGameHit = true;

    [Header("Game Selector")]
    public GameObject homeContent;

    public GameObject singleContent;
    public GameObject otherContent;
    public GameObject smallContent;

    public GameObject largeGameSelectPrefab;
    public GameObject normalGameSelectPrefab;
    public GameObject gameSelect;
    public GameObject gameCardPage;
    public GameObject gameCardPageLarge;
    public GameObject normalCardPage;
    private bool isThisFirst;
    private GameObject smallPrefab;
    /// <summary>
    /// Start and end indices (1-based, inclusive) already passed to CreateCardGame. A range whose
    /// start or end is already listed is skipped, so scrolling back over a page does not add its
    /// cards twice. Each home rebuild replaces both lists with empty ones.
    /// </summary>
    private List<int> startHomeList = new List<int>();
    private List<int> endHomeList = new List<int>();
    /// <summary>
    /// The same duplicate record for CreateSingleGameCard, reset by each single-player tab build.
    /// </summary>
    private List<int> startSingleList = new List<int>();
    private List<int> endSingnleList = new List<int>();
    /// <summary>
    /// The single-player games filtered from the game list by the last single tab build.
    /// OnSinglePageChanged pages through this list, so it must be filled before that handler fires.
    /// </summary>
    private List<PreloadDataResponse> singleList = new List<PreloadDataResponse>();

    public Text userName;
    public Text nickName;
    public Text userBalance;
    public Image avatar;

    private bool isRefreshHome = false;
    private bool isRefreshFavorite = false;
    private bool isRefreshSingle = false;
    private bool isRefreshMulti = false;
    private bool isRefreshGameCard = false;

    private bool isSendingFavorite = false;
    private bool isEnableHome = true;

    public Text homeText;
    public Text cardGameText;
    public Text favoriteText;
    public Text singlePlayerText;
    public Text multiplayerText;
    public Text liveText;
    public Text promotionText;
    public Text noFavoriteText;
    public Text depositWithdrawText;
    public Text pressText;
    public Text addFavoriteText;
    public Text gameHitText;
    public Text transactionText;

    public Button btnScrollDown;
    public Button btnScrollUp;

    private Scene currentScene;
    /// <summary>
    /// Set by whichever AddListener method Start calls. CreateCardGame reads it to choose
    /// two-per-holder grouping, and GetAllGame reads it to decide whether to show the scroll-down
    /// button.
    /// </summary>
    private bool isSceneVertical = false;

    /// <summary>
    /// True while the balance-update dialog exists. Later balance messages rewrite its text instead
    /// of opening a second dialog, and CloseDialog clears the flag.
    /// </summary>
    private bool isDialogShowing = false;

    /// <summary>
    /// The number of normal cards in the current smallContent holder. Because it is a field and not
    /// a local, the grouping carries over from one CreateCardGame call to the next. The local named
    /// count in OnHomePageChanged shadows it.
    /// </summary>
    private int count = 0;
    /// <summary>
    /// Counts FixedUpdate ticks from 0 to 11 to pace the jackpot redraw.
    /// </summary>
    private int countJackPot = 0;

    /// <summary>
    /// Portrait scroll snaps. Index 0 holds the home tab, index 1 the single-player tab, and index
    /// 2 is shared by the favourite, multiplayer, card and hit tabs. All the landscape tabs use
    /// hSsScroll[0].
    /// </summary>
    public VerticalScrollSnap[] vSsScroll;
    public HorizontalScrollSnap[] hSsScroll;

    private bool isSetJackPot = false;

    private void Awake() {
        // Keeps the device screen from dimming or sleeping while the lobby is open.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Awake runs before Start, so io.SetSocket has been called before InitSocket registers
        // handlers and calls io.Connect.
        io.SetSocket(SocketConstants.GetLobbySocketSetting());
    }

    // Use this for initialization
    private void Start()
    {
        InitSocket();

        currentScene = SceneManager.GetActiveScene();

        // Only the scene named MainLobbyVerticalScene gets the portrait handlers, and any other
        // scene name gets the landscape ones.
        if (currentScene.name == "MainLobbyVerticalScene")
        {
            AddListenerVertical();

        } else
        {
            AddListenerLandscape();
        }

        LobbyCheckConnection();
    }

    private void AddListenerLandscape()
    {
        isSceneVertical = false;

        // Each handler acts only when its toggle turns on and its tab flag allows it.
        // StopAllCoroutines cancels any layout build and image downloads this component started,
        // so the previous tab cannot keep adding cards while the new one is built.
        homeButton.onValueChanged.AddListener(delegate (bool isOn) {
            if (isOn && isEnableHome)
            {
                StopAllCoroutines();
                StartCoroutine(CreateAllGameCardLandscape());

                isEnableHome = false;
                isEnableSingle = true;
                isEnableFavorite = true;
                isEnableMulti = true;
                isEnableCard = true;
                isEnableLiveCasino = true;
                isEnableGameHit = true;
            }
        });

        favoriteButton.onValueChanged.AddListener(delegate (bool isOn) {
            if (isOn && isEnableFavorite)
            {
                StopAllCoroutines();
                StartCoroutine(CreateAllFavoriteGameCardLandscape());

                isEnableFavorite = false;
                isEnableHome = true;
                isEnableSingle = true;
                isEnableMulti = true;
                isEnableCard = true;
                isEnableLiveCasino = true;
                isEnableGameHit = true;
            }
        });

        singleButton.onValueChanged.AddListener(delegate (bool isOn) {
            if (isOn && isEnableSingle)
            {
                StopAllCoroutines();
                StartCoroutine(CreateAllSingleGameCardLandscape());

                isEnableSingle = false;
                isEnableHome = true;
                isEnableFavorite = true;
                isEnableMulti = true;
                isEnableCard = true;
                isEnableLiveCasino = true;
                isEnableGameHit = true;
            }
        });

        multiButton.onValueChanged.AddListener(delegate (bool isOn) {
            if (isOn && isEnableMulti)
            {
                StopAllCoroutines();
                StartCoroutine(CreateAllMultiGameCardLandscape());

                isEnableMulti = false;
                isEnableSingle = true;
                isEnableHome = true;
                isEnableFavorite = true;
                isEnableCard = true;
                isEnableLiveCasino = true;
                isEnableGameHit = true;
            }
        });

        gameCardButton.onValueChanged.AddListener(delegate (bool isOn) {
            if (isOn && isEnableCard)
            {
                StopAllCoroutines();
                StartCoroutine(CreateAllCardGameCardLandscape());

                isEnableCard = false;
                isEnableMulti = true;
                isEnableSingle = true;
                isEnableHome = true;
                isEnableFavorite = true;
                isEnableLiveCasino = true;
                isEnableGameHit = true;
            }
        });

        liveCasinoButton.onValueChanged.AddListener(delegate (bool isOn) {
            if (isOn && isEnableLiveCasino)
            {
                StopAllCoroutines();
                StartCoroutine(OpenLiveCasino());

                isEnableLiveCasino = false;
                isEnableCard = true;
                isEnableMulti = true;
                isEnableSingle = true;
                isEnableHome = true;
                isEnableFavorite = true;
                isEnableGameHit = true;
            }
        });

        gameHitButton.onValueChanged.AddListener(delegate (bool isOn) {
            if (isOn && isEnableGameHit)
            {
                StopAllCoroutines();
                StartCoroutine(CreateAllGameHitLandscape());

                isEnableGameHit = false;
                isEnableLiveCasino = true;
                isEnableCard = true;
                isEnableMulti = true;
                isEnableSingle = true;
                isEnableHome = true;
                isEnableFavorite = true;
            }
        });

        // The refresh button re-requests the whole profile, not only the balance.
        refreshButton.onClick.AddListener(UserBalance);
    }


    /// <summary>
    /// Shows a jackpot figure derived only from the clock, with no server value involved.
    /// </summary>
    private void SetJackpot() {

        DateTime myDT = DateTime.UtcNow;

        // Subtracts a fixed reference moment from the current UTC time, so the figure grows by one
        // for each real second. Each redraw shows the seconds elapsed since that moment, formatted
        // by AmountUtility.MoneyFormatter.
        double elapsedSeconds = myDT.Subtract(new DateTime(2019, 11, 20)).TotalSeconds;

        jackpotText.text = AmountUtility.MoneyFormatter(elapsedSeconds);
    }


    private void InitSocket()
    {
        // On connect, emits an authenticate event whose JSON body carries the token saved in
        // PlayerPrefs under the key Token.
        io.On("connect", (authenSocket) =>
        {
            AuthSocket authSock = new AuthSocket
            {
                token = PlayerPrefs
                .GetString("Token", "YOUR_DEFAULT_TOKEN")
            };

            io.Emit("authenticate", JsonUtility.ToJson(authSock));
        });

        // The server pushes balance changes here with a message. The balance label is updated at
        // once, and the message is shown in a dialog.
        io.On("updatePlayerBalance", (playerBalanceSocket) =>
        {
            PlayerBalanceModel playerBalanceModel = JsonUtility.FromJson<PlayerBalanceModel>(playerBalanceSocket.data);

            userBalance.text = AmountUtility.MoneyFormatter(playerBalanceModel.data.wallet.balance);
            if (!isDialogShowing) {
                dialog.CreateNoPositivelDialog(parentDialog, playerBalanceModel.data.message, CloseDialog);

                isDialogShowing = true;
            }
            else {
                // Writes the new message into the first Text component found under dialog, instead
                // of stacking another dialog.
                dialog.GetComponentInChildren<Text>().text = playerBalanceModel.data.message;
            }
        });

        // Both handlers are registered before io.Connect is called. The profile and game-list
        // requests that follow do not wait for the connection.
        io.Connect();

        UserBalance();

        GetAllGame();
    }

    private void CloseDialog() {
        isDialogShowing = false;

        // Unity names an instantiated copy after its prefab with (Clone) appended. Transform.Find
        // without a path looks only at direct children, so the dialog has to sit directly under
        // parentDialog.
        Destroy(parentDialog.transform.Find("NoPositiveDialog(Clone)").gameObject);
    }

    private void AddListenerVertical()
    {
        isSceneVertical = true;

        // Uses the same flag handling as the landscape handlers. The portrait builders these
        // handlers start also switch which of the three vertical scroll snaps is visible.
        homeButton.onValueChanged.AddListener(delegate (bool isOn) {
            if (isOn && isEnableHome)
            {
                StopAllCoroutines();
                StartCoroutine(CreateAllGameCard());
                isEnableHome = false;

                isEnableSingle = true;
                isEnableFavorite = true;
                isEnableMulti = true;
                isEnableCard = true;
                isEnableLiveCasino = true;
                isEnableGameHit = true;
            }
        });

        favoriteButton.onValueChanged.AddListener(delegate (bool isOn) {
            if (isOn && isEnableFavorite)
            {
                StopAllCoroutines();
                StartCoroutine(CreateAllFavoriteGameCard());
                isEnableFavorite = false;

                isEnableHome = true;
                isEnableSingle = true;
                isEnableMulti = true;
                isEnableCard = true;
                isEnableLiveCasino = true;
                isEnableGameHit = true;
            }
        });

        singleButton.onValueChanged.AddListener(delegate (bool isOn) {
            if (isOn && isEnableSingle)
            {
                StopAllCoroutines();
                StartCoroutine(CreateAllSingleGameCard());
                isEnableSingle = false;

                isEnableHome = true;
                isEnableFavorite = true;
                isEnableMulti = true;
                isEnableCard = true;
                isEnableLiveCasino = true;
                isEnableGameHit = true;
            }
        });

        multiButton.onValueChanged.AddListener(delegate (bool isOn) {
            if (isOn && isEnableMulti)
            {
                StopAllCoroutines();
                StartCoroutine(CreateAllMultiGameCard());
                isEnableMulti = false;

                isEnableSingle = true;
                isEnableHome = true;
                isEnableFavorite = true;
                isEnableCard = true;
                isEnableLiveCasino = true;
                isEnableGameHit = true;
            }
        });

        gameCardButton.onValueChanged.AddListener(delegate (bool isOn) {
            if (isOn && isEnableCard)
            {
                StopAllCoroutines();
                StartCoroutine(CreateAllCardGameCard());
                isEnableCard = false;

                isEnableMulti = true;
                isEnableSingle = true;
                isEnableHome = true;
                isEnableFavorite = true;
                isEnableLiveCasino = true;
                isEnableGameHit = true;
            }
        });

        liveCasinoButton.onValueChanged.AddListener(delegate (bool isOn) {
            if (isOn && isEnableLiveCasino)
            {
                StopAllCoroutines();
                StartCoroutine(OpenLiveCasino());
                isEnableLiveCasino = false;

                isEnableCard = true;
                isEnableMulti = true;
                isEnableSingle = true;
                isEnableHome = true;
                isEnableFavorite = true;
                isEnableGameHit = true;
            }
        });

        gameHitButton.onValueChanged.AddListener(delegate (bool isOn) {
            if (isOn && isEnableGameHit)
            {
                StopAllCoroutines();
                StartCoroutine(CreateAllGameHit());
                isEnableGameHit = false;

                isEnableLiveCasino = true;
                isEnableCard = true;
                isEnableMulti = true;
                isEnableSingle = true;
                isEnableHome = true;
                isEnableFavorite = true;
            }
        });

        refreshButton.onClick.AddListener(UserBalance);

        // Only the home and single-player portrait tabs load cards lazily. The third vertical snap
        // has no page listener, and its builders fill every page at once.
        vSsScroll[0].OnSelectionPageChangedEvent.AddListener(OnHomePageChanged);
        vSsScroll[1].OnSelectionPageChangedEvent.AddListener(OnSinglePageChanged);
    }

    /// <summary>
    /// Loads home cards for the page the snap moves to. CreateAllGameCard opens at the last page
    /// index, so realPage = totalPage - page counts up from 1 at that start position. start and end
    /// reduce to 6*realPage+1 and 6*realPage+6, which are the cards of the page after realPage.
    /// With 20 games, totalPage is 4, and page 3 gives realPage 1.
    /// </summary>
    void OnHomePageChanged(int page)
    {

        int totalPage = Convert.ToInt32(Math.Ceiling(LobbyDelegate.LoadModel.data.Count / 6.0f));
        int count = LobbyDelegate.LoadModel.data.Count;
        int realPage = totalPage - page;
        int start = (realPage + 6) + (5 * (realPage - 1));
        int end = (realPage + 6) + (5 * realPage);

        // The first visible position loads pages 1 and 2 (cards 1 to 12, cut at count) so the next
        // page is ready before it scrolls in.
        if (realPage == 1)
        {
            CreateCardGame(1, Math.Min(12, count));

        }
        else if (realPage == totalPage - 1)
        {
            // The page before the last loads only up to count, because the last page may be short.
            // With 20 games, realPage 3 gives start 19 and loads cards 19 to 20.
            CreateCardGame(start, count);
        }
        else if (realPage == totalPage)
        {
            // This asks for 1 to count. CreateCardGame drops the request whenever 1 is already a
            // recorded start, as it is once realPage 1 has loaded since the last rebuild.
            CreateCardGame(1, count);
        }
        else if (realPage != totalPage)
        {
            // Middle pages are always full, so end never passes count here. With 20 games,
            // realPage 2 loads cards 13 to 18.
            CreateCardGame(start, end);
        }
    }

    /// <summary>
    /// Same lazy paging as OnHomePageChanged, with eight single-player cards per page. start and
    /// end reduce to 8*realPage+1 and 8*realPage+8. realPage 1 loads cards 1 to 16, cut at count.
    /// </summary>
    void OnSinglePageChanged(int page)
    {

        int totalPage = Convert.ToInt32(Math.Ceiling(singleList.Count / 8.0f));
        int count = singleList.Count;
        int realPage = totalPage - page;
        int start = (realPage + 8) + (7 * (realPage - 1));
        int end = (realPage + 8) + (7 * realPage);

        if (realPage == 1)
        {
            CreateSingleGameCard(1, Math.Min(16, count), singleList);

        }
        else if (realPage == totalPage - 1)
        {
            // With 20 single games, totalPage is 3, and realPage 2 gives start 17 and loads cards
            // 17 to 20.
            CreateSingleGameCard(start, count, singleList);
        }
        else if (realPage == totalPage)
        {
            CreateSingleGameCard(1, count, singleList);
        }
        else if (realPage != totalPage)
        {
            CreateSingleGameCard(start, end, singleList);
        }
    }

    /// <summary>
    /// The flag is checked before it is set, so SetJackpot runs on the tick after countJackPot
    /// reaches 11. That redraws the jackpot once per eleven calls, which is 0.22 s at a 0.02 s
    /// fixed step. Language runs on every tick.
    /// </summary>
    private void FixedUpdate()
    {
        countJackPot++;

        if (isSetJackPot) {
            SetJackpot();
        }

        Language();

        if (countJackPot == 11)
        {
            isSetJackPot = true;
            countJackPot = 0;
        }
        else
        {
            isSetJackPot = false;
        }
    }

    /// <summary>
    /// Fetches the full game list behind the loading overlay and, on success, builds the home tab
    /// for the current layout. A failed status or a request error hides the overlay and shows the
    /// message in a negative dialog.
    /// </summary>
    private void GetAllGame() {
        ViewUtility.GameView.SetActive(loadingContainer, true);
        RestClientHelper.AddHeader();

        RestClient.Post<PreLoadModel>("https://api.lobby.example/game/list", "")
        .Then(respone =>
        {
            ViewUtility.GameView.SetActive(loadingContainer, false);
            if (respone.status.code.Equals(StatusCode.Success))
            {

                // Every tab builder, page handler and AddFavorite reads this shared list.
                LobbyDelegate.LoadModel = respone;
                // Chooses the builder by scene name. Start uses the same name to pick the
                // listeners, so the layouts match.
                if (currentScene.name == "MainLobbyVerticalScene")
                    StartCoroutine(CreateAllGameCard());
                else
                    StartCoroutine(CreateAllGameCardLandscape());

                isFristTime = false;

                isRefreshHome = true;
                isRefreshSingle = true;
                isRefreshFavorite = true;
                isRefreshMulti = true;
                isRefreshGameCard = true;

                // In portrait, the scroll-down button is shown only once a game list has arrived.
                if (isSceneVertical)
                    ViewUtility.GameView.SetActive(btnScrollDown.gameObject, true);

            }
            else
            {
                dialog.CreateNegativelDialog(parentDialog, respone.status.message, null);
            }
        })
        .Catch(error =>
        {
            ViewUtility.GameView.SetActive(loadingContainer, false);
            dialog.CreateNegativelDialog(parentDialog, error.Message, null);
        });
    }

    /// <summary>
    /// Requests the player profile and fills the name, nickname, balance and avatar labels. It also
    /// stores the user model through SetUserModel before the avatar selector is initialised.
    /// </summary>
    private void UserBalance()
    {
        // Shows a dash while the request is pending, so an old balance is not left on screen.
        userBalance.text = "-";
        RestClientHelper.AddHeader();

        RestClient.Post<UserDataModel>("https://api.lobby.example/user/profile", "")
        .Then(respone =>
        {
            if (respone.status.code.Equals(StatusCode.Success))
            {
                nickName.text = respone.data.profile.nickname;
                userName.text = respone.data.username;
                userBalance.text = AmountUtility.MoneyFormatter(respone.data.wallet.balance);
                avatar.sprite = Utility.GetCircleProfile(respone.data.profile.avatar);
                SetUserModel(respone.data);
                FindObjectOfType<SelectAvatarsController>().Init();
            }
            else
            {
                dialog.CreateNegativelDialog(parentDialog, respone.status.message, null);
            }
        });
    }

    private void CreateGameCard(string type, GameObject content)
    {
        foreach (PreloadDataResponse data in LobbyDelegate.LoadModel.data)
        {
            if (data.type.Equals(type))
            {
                GameObject boardPrefab = Instantiate(largeGameSelectPrefab, content.transform);

                StartCoroutine(SetImage(data.image.large, boardPrefab, data.url.real, data));
            }
        }
    }

    /// <summary>
    /// Rebuilds the portrait home tab. It clears the old cards, shows only vSsScroll[0] and adds
    /// one empty page for every six games. The cards themselves are created by OnHomePageChanged.
    /// </summary>
    IEnumerator CreateAllGameCard()
    {
        RemoveAllGameCard();

        yield return WaitTilRemovingDone();

        // Fresh lists let CreateCardGame load every range again into the new pages.
        startHomeList = new List<int>();
        endHomeList = new List<int>();

        ViewUtility.GameView.SetActive(vSsScroll[1].gameObject, false);
        ViewUtility.GameView.SetActive(vSsScroll[2].gameObject, false);

        ViewUtility.GameView.SetActive(favoritePopupContainer, false);
        ViewUtility.GameView.SetActive(liveCasinoContainer, false);

        ViewUtility.GameView.SetActive(vSsScroll[0].gameObject, true);

        // Makes the first normal card placed start a new smallContent holder.
        isThisFirst = true;
        // Six cards per page, rounded up. With 20 games, this gives 4 pages.
        int totalPage = Convert.ToInt32(Math.Ceiling(LobbyDelegate.LoadModel.data.Count / 6.0f));
        for (int count = 0; count < totalPage; count++)
        {
            GameObject page = Instantiate(gameCardPage, homeContent.transform);
            page.name = "Page_" + ((count + 1));
            vSsScroll[0].AddChild(page);
        }
        // Opens at the last index, which OnHomePageChanged maps to realPage 1.
        vSsScroll[0].ChangePage(totalPage-1);
        UpdateScrollView(vSsScroll[0]);
    }

    IEnumerator CreateAllGameCardLandscape()
    {
        RemoveAllGameCard();

        yield return WaitTilRemovingDone();

        startHomeList = new List<int>();
        endHomeList = new List<int>();

        ViewUtility.GameView.SetActive(favoritePopupContainer, false);
        ViewUtility.GameView.SetActive(liveCasinoContainer, false);

        isThisFirst = true;
        // The first page takes four cards and every later page ten, so N games need
        // ceil((N + 6) / 10) pages. See CreateCardHorizontal for where each card goes.
        int totalPage = Convert.ToInt32(Math.Ceiling((LobbyDelegate.LoadModel.data.Count + 6) / 10.0f));
        for (int count = 0; count < totalPage; count++)
        {
            GameObject page;
            // Only the first page uses the large page prefab, which holds the four large cards.
            if (count == 0)
            {
                page = Instantiate(gameCardPageLarge, otherContent.transform);
            }
            else
            {
                page = Instantiate(gameCardPage, otherContent.transform);
            }

            page.name = "Page_" + ((count + 1));
            hSsScroll[0].AddChild(page);
        }

        // Fills every page in one pass, unlike the lazy portrait home tab. With no games, one
        // empty large page is still created.
        CreateCardHorizontal(LobbyDelegate.LoadModel.data);

        yield return new WaitForSeconds(0.15f);
        hSsScroll[0].ChangePage(0);
        UpdateScrollViewHorizontal(hSsScroll[0]);
    }

    /// <summary>
    /// Puts cards 1 to 4 on Page_1 as large cards and the rest ten per page from Page_2, using the
    /// landscape images. For card 15, (15 - 4) / 10 rounds up to 2, plus 1, so the card lands on
    /// Page_3.
    /// </summary>
    private void CreateCardHorizontal(List<PreloadDataResponse> dataList)
    {
        for (int i = 1; i <= dataList.Count; i++)
        {

            if (i <= 4)
            {
                int realPage = Convert.ToInt32(Math.Ceiling(i / (float)4));
                GameObject boardPrefab = Instantiate(largeGameSelectPrefab, GameObject.Find("Page_" + realPage).transform);

                boardPrefab.name = dataList[i - 1]._id;
                isThisFirst = false;
                StartCoroutine(SetImage(dataList[i - 1].landscapeImage.large, boardPrefab, dataList[i - 1].url.real, dataList[i - 1]));
            }
            else
            {
                int realPage = Convert.ToInt32(Math.Ceiling((i - 4) / (float)10)) + 1;
                GameObject boardPrefab = Instantiate(normalGameSelectPrefab, GameObject.Find("Page_" + realPage).transform);

                boardPrefab.name = dataList[i - 1]._id;
                isThisFirst = false;
                StartCoroutine(SetImage(dataList[i - 1].landscapeImage.normal, boardPrefab, dataList[i - 1].url.real, dataList[i - 1]));
            }

        }
    }

    IEnumerator CreateCardGameLandscape(List<PreloadDataResponse> data)
    {

        RemoveAllGameCard();

        yield return WaitTilRemovingDone();

        startHomeList = new List<int>();
        endHomeList = new List<int>();

        ViewUtility.GameView.SetActive(favoritePopupContainer, false);
        ViewUtility.GameView.SetActive(liveCasinoContainer, false);

        isThisFirst = true;

        int totalPage = Convert.ToInt32(Math.Ceiling(data.Count / 10.0f));
        for (int count = 0; count < totalPage; count++)
        {
            GameObject page = Instantiate(gameCardPage, otherContent.transform);
            page.name = "Page_" + ((count + 1));
            hSsScroll[0].AddChild(page);
        }

        CreateOtherCardHorizontal(data);

        yield return new WaitForSeconds(0.15f);
        hSsScroll[0].ChangePage(0);
        UpdateScrollViewHorizontal(hSsScroll[0]);
    }

    private void CreateOtherCardHorizontal(List<PreloadDataResponse> dataList)
    {
        for (int i = 1; i <= dataList.Count; i++)
        {
            int realPage = Convert.ToInt32(Math.Ceiling(i / (float)10));
            GameObject boardPrefab = Instantiate(normalGameSelectPrefab, GameObject.Find("Page_" + realPage).transform);
            boardPrefab.name = dataList[i - 1]._id;

            isThisFirst = false;
            StartCoroutine(SetImage(dataList[i - 1].landscapeImage.normal, boardPrefab, dataList[i - 1].url.real, dataList[i - 1]));
        }
    }

    /// <summary>
    /// Clears the cards and shows the live casino container. This tab creates no pages or cards.
    /// </summary>
    IEnumerator OpenLiveCasino()
    {

        RemoveAllGameCard();

        yield return WaitTilRemovingDone();

        ViewUtility.GameView.SetActive(favoritePopupContainer, false);
        ViewUtility.GameView.SetActive(liveCasinoContainer, true);
    }

    /// <summary>
    /// Rebuilds the portrait single-player tab. It filters games of type single into singleList,
    /// shows only vSsScroll[1] and adds one empty page for every eight games. OnSinglePageChanged
    /// then creates the cards.
    /// </summary>
    IEnumerator CreateAllSingleGameCard()
    {
        RemoveAllGameCard();

        yield return WaitTilRemovingDone();

        startSingleList = new List<int>();
        endSingnleList = new List<int>();

        ViewUtility.GameView.SetActive(vSsScroll[0].gameObject, false);
        ViewUtility.GameView.SetActive(vSsScroll[2].gameObject, false);

        ViewUtility.GameView.SetActive(favoritePopupContainer, false);
        ViewUtility.GameView.SetActive(liveCasinoContainer, false);

        ViewUtility.GameView.SetActive(vSsScroll[1].gameObject, true);

        isThisFirst = true;
        singleList = new List<PreloadDataResponse>();
        foreach (PreloadDataResponse data in LobbyDelegate.LoadModel.data)
        {
            if (data.type.Equals("single"))
            {
                singleList.Add(data);
            }
        }
        int totalPage = Convert.ToInt32(Math.Ceiling(singleList.Count / 8.0f));

        for (int count = 0; count < totalPage; count++)
        {
            GameObject page = Instantiate(normalCardPage, singleContent.transform);
            page.name = "Page_" + ((count + 1));
            vSsScroll[1].AddChild(page);
        }
        // The last index maps to realPage 1 in OnSinglePageChanged, as on the home tab.
        vSsScroll[1].ChangePage(totalPage-1);
        UpdateScrollView(vSsScroll[1]);

    }

    /// <summary>
    /// The landscape single-player tab puts ten cards per page and creates all of them at once
    /// through CreateOtherCardHorizontal.
    /// </summary>
    IEnumerator CreateAllSingleGameCardLandscape()
    {
        RemoveAllGameCard();

        yield return WaitTilRemovingDone();

        startSingleList = new List<int>();
        endSingnleList = new List<int>();

        ViewUtility.GameView.SetActive(favoritePopupContainer, false);
        ViewUtility.GameView.SetActive(liveCasinoContainer, false);

        isThisFirst = true;
        singleList = new List<PreloadDataResponse>();
        foreach (PreloadDataResponse data in LobbyDelegate.LoadModel.data)
        {
            if (data.type.Equals("single"))
            {
                singleList.Add(data);
            }
        }

        int totalPage = Convert.ToInt32(Math.Ceiling(singleList.Count / 10.0f));
        for (int count = 0; count < totalPage; count++)
        {
            GameObject page = Instantiate(gameCardPage, otherContent.transform);
            page.name = "Page_" + ((count + 1));
            hSsScroll[0].AddChild(page);
        }

        CreateOtherCardHorizontal(singleList);

        yield return new WaitForSeconds(0.15f);
        hSsScroll[0].ChangePage(0);
        UpdateScrollViewHorizontal(hSsScroll[0]);
    }

    /// <summary>
    /// Runs the same duplicate check as CreateCardGame against the single-player lists. It then
    /// places cards start to end (1-based, inclusive) eight per page on Page_ceil(i/8), using the
    /// normal image. Card 9 goes to Page_2, and card 16 stays on Page_2.
    /// </summary>
    private void CreateSingleGameCard(int start, int end, List<PreloadDataResponse> dataList)
    {
        bool isThisOne = true;

        bool isDone = true;

        foreach (int startItem in startSingleList)
        {
            if (startItem.Equals(start))
            {
                return;
            }
        }

        foreach (int endItem in endSingnleList)
        {
            if (endItem.Equals(end))
            {
                return;
            }
        }

        startSingleList.Add(start);
        endSingnleList.Add(end);

        if (isThisOne && isDone)
        {
            for (int i = start; i <= end; i++)
            {
                int realPage = Convert.ToInt32(Math.Ceiling(i / (float)8));
                GameObject boardPrefab = Instantiate(normalGameSelectPrefab, GameObject.Find("Page_" + realPage).transform);

                boardPrefab.name = LobbyDelegate.LoadModel.data[i - 1]._id;

                StartCoroutine(SetImage(dataList[i - 1].image.normal, boardPrefab, dataList[i - 1].url.real, dataList[i - 1]));

            }
        }
    }

    /// <summary>
    /// Creates the home cards start to end (1-based, inclusive) on their portrait pages. Large
    /// cards stand alone, and normal cards are grouped into smallContent holders.
    /// </summary>
    private void CreateCardGame(int start, int end)
    {
        bool isThisOne = true;

        bool isDone = true;

        // A range is skipped if either its start or its end was used before, not only when both of
        // them match.
        foreach (int startItem in startHomeList)
        {
            if (startItem.Equals(start))
            {
                return;
            }
        }

        foreach (int endItem in endHomeList)
        {
            if (endItem.Equals(end))
            {
                return;
            }
        }

        startHomeList.Add(start);
        endHomeList.Add(end);

        string thisImage = "";

        if (isThisOne && isDone)
        {
            for (int i = start; i <= end; i++)
            {
                if (LobbyDelegate.LoadModel.data[i - 1].size.portrait == "large")
                {
                    thisImage = LobbyDelegate.LoadModel.data[i - 1].image.large;
                }
                else
                {
                    thisImage = LobbyDelegate.LoadModel.data[i - 1].image.normal;
                }

                // Six cards per page, so card 6 goes to Page_1 and card 7 to Page_2.
                int realPage = Convert.ToInt32(Math.Ceiling((i) / (float)(6)));

                if (LobbyDelegate.LoadModel.data[i - 1].size.portrait.Equals("large"))
                {
                    GameObject boardPrefab = Instantiate(largeGameSelectPrefab, GameObject.Find("Page_" + realPage).transform);
                    boardPrefab.name = LobbyDelegate.LoadModel.data[i - 1]._id;
                    StartCoroutine(SetImage(thisImage, boardPrefab, LobbyDelegate.LoadModel.data[i - 1].url.real, LobbyDelegate.LoadModel.data[i - 1]));
                    // A large card closes any open holder, so the next normal card starts a new
                    // one.
                    isThisFirst = true;
                    count = 0;
                }
                else
                {
                    // Normal cards are grouped inside a smallContent holder. The first card of a
                    // group, or of a page, also sets the holder's image.
                    if (isThisFirst || (i - 1) % 6 == 0)
                    {
                        smallPrefab = Instantiate(smallContent, GameObject.Find("Page_" + realPage).transform);
                        smallPrefab.name = LobbyDelegate.LoadModel.data[i - 1]._id;
                        isThisFirst = false;
                        count = 0;
                        StartCoroutine(SetImage(thisImage, smallPrefab, LobbyDelegate.LoadModel.data[i - 1].url.real, LobbyDelegate.LoadModel.data[i - 1]));
                    }

                    count++;
                    GameObject boardPrefab = Instantiate(gameSelect, smallPrefab.transform);
                    boardPrefab.name = LobbyDelegate.LoadModel.data[i - 1]._id;
                    // In portrait, a holder takes two cards, and the third starts a new holder. In
                    // landscape, all following normal cards share one holder until a large card or
                    // a new page appears.
                    if (isSceneVertical && count == 2)
                    {
                        isThisFirst = true;
                        count = 0;
                    }

                    StartCoroutine(SetImage(thisImage, boardPrefab, LobbyDelegate.LoadModel.data[i - 1].url.real, LobbyDelegate.LoadModel.data[i - 1]));
                }

            }
        }
    }

    /// <summary>
    /// Places every card of the list at once, eight per page, on Page_ceil(i/8) with the normal
    /// image.
    /// </summary>
    private void CreateOtherCard(List<PreloadDataResponse> dataList)
    {
        for (int i = 1; i <= dataList.Count; i++)
        {
            int realPage = Convert.ToInt32(Math.Ceiling(i / (float)8));
            GameObject boardPrefab = Instantiate(normalGameSelectPrefab, GameObject.Find("Page_" + realPage).transform);
            boardPrefab.name = LobbyDelegate.LoadModel.data[i - 1]._id;

            isThisFirst = false;
            StartCoroutine(SetImage(dataList[i - 1].image.normal, boardPrefab, dataList[i - 1].url.real, dataList[i - 1]));
        }
    }

    /// <summary>
    /// Downloads a card picture, then wires the card's first Button to launch the game and its
    /// first Toggle to the favourite state. A null prefab is logged and nothing else happens.
    /// </summary>
    IEnumerator SetImage(string url, GameObject prefab, string realUrl, PreloadDataResponse dataGame)
    {
        if (prefab == null)
        {
            Debug.LogError("Prefab = null");
            yield break;
        }

        using (WWW www = new WWW(url))
        {
            GameObject[] boardPrefabs = GameObject.FindGameObjectsWithTag("GameCard");

            // The coroutine resumes only after the download has finished.
            yield return www;

            Texture2D texture = www.texture;

            // Sprite.Create spans the whole texture, with the pivot at its lower-left corner.
            prefab.GetComponentsInChildren<Image>()[0].sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);

            var buttons = prefab.GetComponentsInChildren<Button>();
            buttons[0].onClick.AddListener(delegate ()
            {
                ViewUtility.GameView.SetActive(loadingContainer, true);
                GetGameDetail(realUrl, dataGame.orientation, dataGame.partner, dataGame.code);
            });

            var favoriteToggles = prefab.GetComponentsInChildren<Toggle>();
            // isOn is set before the listener is added, so loading the saved favourite state does
            // not send a favourite request.
            favoriteToggles[0].isOn = dataGame.isFavorite;
            favoriteToggles[0].onValueChanged.AddListener(delegate (bool state)
            {
                // Only one favourite request may be in flight. isSendingFavorite is cleared when
                // the server answers.
                if(!isSendingFavorite) {
                    isSendingFavorite = true;

                    Favorite(favoriteToggles[0], dataGame._id);
                }

            });

            // Hides every object tagged Loading in the scene once any image has arrived, not only
            // the objects on this card.
            GameObject[] allLoadingImages = GameObject.FindGameObjectsWithTag("Loading");

            foreach (GameObject item in allLoadingImages)
            {
                ViewUtility.GameView.SetActive(item.gameObject, false);
            }

            www.Dispose();

            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Activates the snap before UpdateLayout, so the layout pass runs on an active object.
    /// </summary>
    void UpdateScrollView(VerticalScrollSnap verticalScroll) {
        
        verticalScroll.gameObject.SetActive(true);
        verticalScroll.UpdateLayout();
    }

    void UpdateScrollViewHorizontal(HorizontalScrollSnap horizontalScroll) {

        horizontalScroll.gameObject.SetActive(true);
        horizontalScroll.UpdateLayout();
    }

	/// <summary>
	/// Rebuilds the portrait favourite tab on vSsScroll[2] from the games flagged isFavorite, eight
	/// per page.
	/// </summary>
	IEnumerator CreateAllFavoriteGameCard()
    {
        RemoveAllGameCard();

        yield return WaitTilRemovingDone();

        ViewUtility.GameView.SetActive(vSsScroll[0].gameObject, false);
        ViewUtility.GameView.SetActive(vSsScroll[1].gameObject, false);

        ViewUtility.GameView.SetActive(favoritePopupContainer, false);
        ViewUtility.GameView.SetActive(liveCasinoContainer, false);

        ViewUtility.GameView.SetActive(vSsScroll[2].gameObject, true);

        isThisFirst = true;
        List<PreloadDataResponse> favoriteList = new List<PreloadDataResponse>();
        foreach (PreloadDataResponse data in LobbyDelegate.LoadModel.data)
        {
            if (data.isFavorite)
            {
                favoriteList.Add(data);
            }
        }

        int totalPage = Convert.ToInt32(Math.Ceiling(favoriteList.Count / 8.0f));

        for (int count = 0; count < totalPage; count++)
        {
            GameObject page = Instantiate(normalCardPage, otherContent.transform);
            page.name = "Page_" + ((count + 1));
            vSsScroll[2].AddChild(page);
        }

        // With no favourites, no pages are made, and the popup telling the player how to add one
        // is shown.
        if(favoriteList.Count == 0) {
            ViewUtility.GameView.SetActive(favoritePopupContainer, true);
        } else {
            // Moves to the last index, waits 0.15 s, then fills every page at once.
            vSsScroll[2].ChangePage(totalPage-1);
            yield return new WaitForSeconds(0.15f);
            CreateOtherCard(favoriteList);
        }

        UpdateScrollView(vSsScroll[2]);
    }

    /// <summary>
    /// The landscape favourite tab puts ten cards per page on hSsScroll[0], and an empty list shows
    /// the same popup.
    /// </summary>
    IEnumerator CreateAllFavoriteGameCardLandscape()
    {
        RemoveAllGameCard();

        yield return WaitTilRemovingDone();

        ViewUtility.GameView.SetActive(favoritePopupContainer, false);
        ViewUtility.GameView.SetActive(liveCasinoContainer, false);

        isThisFirst = true;
        List<PreloadDataResponse> favoriteList = new List<PreloadDataResponse>();
        foreach (PreloadDataResponse data in LobbyDelegate.LoadModel.data)
        {
            if (data.isFavorite)
            {
                favoriteList.Add(data);
            }
        }

        int totalPage = Convert.ToInt32(Math.Ceiling(favoriteList.Count / 10.0f));

        for (int count = 0; count < totalPage; count++)
        {
            GameObject page = Instantiate(gameCardPage, otherContent.transform);
            page.name = "Page_" + ((count + 1));
            hSsScroll[0].AddChild(page);
        }
        if (favoriteList.Count == 0)
        {
            ViewUtility.GameView.SetActive(favoritePopupContainer, true);
        }
        else
        {
            hSsScroll[0].ChangePage(0);
            yield return new WaitForSeconds(0.15f);
            CreateOtherCardHorizontal(favoriteList);
        }

        UpdateScrollViewHorizontal(hSsScroll[0]);

    }

    /// <summary>
    /// Builds the portrait hit tab from the games whose kind is hit, eight per page, all at once.
    /// </summary>
    IEnumerator CreateAllGameHit()
    {
        RemoveAllGameCard();

        yield return WaitTilRemovingDone();

        ViewUtility.GameView.SetActive(vSsScroll[0].gameObject, false);
        ViewUtility.GameView.SetActive(vSsScroll[1].gameObject, false);

        ViewUtility.GameView.SetActive(favoritePopupContainer, false);
        ViewUtility.GameView.SetActive(liveCasinoContainer, false);

        ViewUtility.GameView.SetActive(vSsScroll[2].gameObject, true);

        isThisFirst = true;
        List<PreloadDataResponse> gameHitList = new List<PreloadDataResponse>();
        foreach (PreloadDataResponse data in LobbyDelegate.LoadModel.data)
        {
            if (data.kind.Equals("hit"))
            {
                gameHitList.Add(data);
            }
        }

        int totalPage = Convert.ToInt32(Math.Ceiling(gameHitList.Count / 8.0f));

        for (int count = 0; count < totalPage; count++)
        {
            GameObject page = Instantiate(normalCardPage, otherContent.transform);
            page.name = "Page_" + ((count + 1));
            vSsScroll[2].AddChild(page);
        }

        vSsScroll[2].ChangePage(totalPage-1);
        yield return new WaitForSeconds(0.15f);
        CreateOtherCard(gameHitList);
        UpdateScrollView(vSsScroll[2]);
    }

    /// <summary>
    /// The landscape hit tab puts ten cards per page.
    /// </summary>
    IEnumerator CreateAllGameHitLandscape()
    {
        RemoveAllGameCard();

        yield return WaitTilRemovingDone();

        ViewUtility.GameView.SetActive(favoritePopupContainer, false);
        ViewUtility.GameView.SetActive(liveCasinoContainer, false);

        isThisFirst = true;
        List<PreloadDataResponse> gameHitList = new List<PreloadDataResponse>();
        foreach (PreloadDataResponse data in LobbyDelegate.LoadModel.data)
        {
            if (data.kind.Equals("hit"))
            {
                gameHitList.Add(data);
            }
        }

        int totalPage = Convert.ToInt32(Math.Ceiling(gameHitList.Count / 10.0f));

        for (int count = 0; count < totalPage; count++)
        {
            GameObject page = Instantiate(gameCardPage, otherContent.transform);
            page.name = "Page_" + ((count + 1));
            hSsScroll[0].AddChild(page);
        }
        CreateOtherCardHorizontal(gameHitList);

        yield return new WaitForSeconds(0.15f);
        hSsScroll[0].ChangePage(0);
        UpdateScrollViewHorizontal(hSsScroll[0]);
    }

    /// <summary>
    /// Builds the landscape multiplayer tab from the games of type multi, ten per page.
    /// </summary>
    IEnumerator CreateAllMultiGameCardLandscape()
    {
        RemoveAllGameCard();

        yield return WaitTilRemovingDone();

        ViewUtility.GameView.SetActive(favoritePopupContainer, false);
        ViewUtility.GameView.SetActive(liveCasinoContainer, false);

        isThisFirst = true;
        List<PreloadDataResponse> multiList = new List<PreloadDataResponse>();
        foreach (PreloadDataResponse data in LobbyDelegate.LoadModel.data)
        {
            if (data.type.Equals("multi"))
            {
                multiList.Add(data);
            }
        }

        int totalPage = Convert.ToInt32(Math.Ceiling(multiList.Count / 10.0f));

        for (int count = 0; count < totalPage; count++)
        {
            GameObject page = Instantiate(gameCardPage, otherContent.transform);
            page.name = "Page_" + ((count + 1));
            hSsScroll[0].AddChild(page);
        }
        CreateOtherCardHorizontal(multiList);

        yield return new WaitForSeconds(0.15f);
        hSsScroll[0].ChangePage(0);
        UpdateScrollViewHorizontal(hSsScroll[0]);
    }

    /// <summary>
    /// The portrait multiplayer tab puts eight cards per page on vSsScroll[2].
    /// </summary>
    IEnumerator CreateAllMultiGameCard()
    {
        RemoveAllGameCard();

        yield return WaitTilRemovingDone();

        ViewUtility.GameView.SetActive(vSsScroll[0].gameObject, false);
        ViewUtility.GameView.SetActive(vSsScroll[1].gameObject, false);

        ViewUtility.GameView.SetActive(favoritePopupContainer, false);
        ViewUtility.GameView.SetActive(liveCasinoContainer, false);

        ViewUtility.GameView.SetActive(vSsScroll[2].gameObject, true);

        isThisFirst = true;
        List<PreloadDataResponse> multiList = new List<PreloadDataResponse>();
        foreach (PreloadDataResponse data in LobbyDelegate.LoadModel.data)
        {
            if (data.type.Equals("multi"))
            {
                multiList.Add(data);
            }
        }

        int totalPage = Convert.ToInt32(Math.Ceiling(multiList.Count / 8.0f));

        for (int count = 0; count < totalPage; count++)
        {
            GameObject page = Instantiate(normalCardPage, otherContent.transform);
            page.name = "Page_" + ((count + 1));
            vSsScroll[2].AddChild(page);
        }

        vSsScroll[2].ChangePage(totalPage-1);
        yield return new WaitForSeconds(0.15f);
        CreateOtherCard(multiList);
        UpdateScrollView(vSsScroll[2]);

    }

    /// <summary>
    /// Builds the landscape card-game tab from the games of type card.
    /// </summary>
    IEnumerator CreateAllCardGameCardLandscape() 
    {
        RemoveAllGameCard();

        yield return WaitTilRemovingDone();

        ViewUtility.GameView.SetActive(favoritePopupContainer, false);
        ViewUtility.GameView.SetActive(liveCasinoContainer, false);

        isThisFirst = true;
        List<PreloadDataResponse> cardList = new List<PreloadDataResponse>();
        foreach (PreloadDataResponse data in LobbyDelegate.LoadModel.data)
        {
            if (data.type.Equals("card"))
            {
                cardList.Add(data);
            }
        }

        // Ten per page, as CreateOtherCardHorizontal places them.
        int totalPage = Convert.ToInt32(Math.Ceiling(cardList.Count / 10.0f));

        for (int count = 0; count < totalPage; count++)
        {
            GameObject page = Instantiate(gameCardPage, otherContent.transform);
            page.name = "Page_" + ((count + 1));
            hSsScroll[0].AddChild(page);
        }


        CreateOtherCardHorizontal(cardList);

        yield return new WaitForSeconds(0.15f);
        hSsScroll[0].ChangePage(0);
        UpdateScrollViewHorizontal(hSsScroll[0]);
    }

    /// <summary>
    /// The portrait card-game tab puts eight cards per page on vSsScroll[2].
    /// </summary>
    IEnumerator CreateAllCardGameCard()
    {
        RemoveAllGameCard();

        yield return WaitTilRemovingDone();

        ViewUtility.GameView.SetActive(vSsScroll[0].gameObject, false);
        ViewUtility.GameView.SetActive(vSsScroll[1].gameObject, false);

        ViewUtility.GameView.SetActive(favoritePopupContainer, false);
        ViewUtility.GameView.SetActive(liveCasinoContainer, false);

        ViewUtility.GameView.SetActive(vSsScroll[2].gameObject, true);

        isThisFirst = true;
        List<PreloadDataResponse> cardList = new List<PreloadDataResponse>();
        foreach (PreloadDataResponse data in LobbyDelegate.LoadModel.data)
        {
            if (data.type.Equals("card"))
            {
                cardList.Add(data);
            }
        }

        int totalPage = Convert.ToInt32(Math.Ceiling(cardList.Count / 8.0f));

        for (int count = 0; count < totalPage; count++)
        {
            GameObject page = Instantiate(normalCardPage, otherContent.transform);
            page.name = "Page_" + ((count + 1));
            vSsScroll[2].AddChild(page);
        }

        vSsScroll[2].ChangePage(totalPage-1);
        yield return new WaitForSeconds(0.15f);
        CreateOtherCard(cardList);
        UpdateScrollView(vSsScroll[2]);
    }

    /// <summary>
    /// Holds a tab build until RemoveAllGameCard has cleared its flag.
    /// </summary>
    IEnumerator WaitTilRemovingDone() {
		yield return new WaitUntil(() => !isRemovingGameCards);
	}

	/// <summary>
	/// Launches a game, and only one launch at a time. The flag and loading overlay are cleared
	/// when a DRG request returns or fails, or a PG launch is made; another partner launches
	/// nothing. DRG asks the server for a launch URL, and PG opens the URL from the game list
	/// directly.
	/// </summary>
	private void GetGameDetail(string urlVal, string orientation, string gamePartner, string gameCode)
    {
        if (isEnableGetGameDetail)
        {
            isEnableGetGameDetail = false;

            // For DRG, the flag and the overlay are released only inside the response callbacks,
            // so taps stay blocked until the server answers.
            if (gamePartner.Equals("DRG"))
            {
                GameDetailRequest req = new GameDetailRequest
                {
                    gameId = gameCode
                };

                RestClientHelper.AddHeader();

                RestClient.Post<GameDetailModel>("https://api.lobby.example/game/get/dragon", req)
                .Then(response =>
                {
                    if (response.status.code.Equals(StatusCode.Success))
                    {
                        NavigateToGame(response.data.url, orientation, gamePartner);
                    }
                    else
                    {
                        dialog.CreateNegativelDialog(parentDialog, response.status.message, null);
                    }

                    isEnableGetGameDetail = true;

                    ViewUtility.GameView.SetActive(loadingContainer, false);
                })
                .Catch(error =>
                {
                    dialog.CreateNegativelDialog(parentDialog, error.Message, null);
                    isEnableGetGameDetail = true;
                    ViewUtility.GameView.SetActive(loadingContainer, false);
                });
            }
            else if(gamePartner.Equals("PG"))
            {
				NavigateToGame(urlVal, orientation, gamePartner);
				isEnableGetGameDetail = true;
				ViewUtility.GameView.SetActive(loadingContainer, false);
            }
            else
            {
                isEnableGetGameDetail = true;
                ViewUtility.GameView.SetActive(loadingContainer, false);
            }
        }
    }

    /// <summary>
    /// WebGL, macOS and every platform other than Android open the URL as a web page. Android opens
    /// it in the in-app web view with the orientation added.
    /// </summary>
    private void NavigateToGame(string urlVal, string orientation, string gamePartner) 
    {
        if (Application.platform == RuntimePlatform.WebGLPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            ButtonUtiltity.OpenWebPage(urlVal);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            // The orientation is appended with an ampersand, so the URL is expected to carry a
            // query string already.
            urlVal += "&orientation=" + orientation;

            ButtonUtiltity.GameWebViewSelected(urlVal);

        }
        else
        {
            ButtonUtiltity.OpenWebPage(urlVal);
        }
    }

    /// <summary>
    /// Sends the toggle's new favourite state for one game. On success, it copies the server's
    /// favourite list into the shared game list. isSendingFavorite is cleared on both status
    /// outcomes.
    /// </summary>
    private void Favorite(Toggle button, string gameId)
    {
        RestClientHelper.AddHeader();

        FavoriteRequest req = new FavoriteRequest();
        req.game = gameId;
        // The toggle's state after the click is what gets sent, so unticking sends false.
        req.isFavorite = button.isOn;

        RestClient.Post<FavoriteModel>("https://api.lobby.example/favorite/add", req)
        .Then(respone =>
        {
            if (respone.status.code.Equals(StatusCode.Success))
            {
                isSendingFavorite = false;
                AddFavorite(respone);

                isRefreshHome = true;
                isRefreshSingle = true;
                isRefreshFavorite = true;
                isRefreshMulti = true;
                isRefreshGameCard = true;
            }
            else
            {
                isSendingFavorite = false;
                Debug.Log("ERROR");
            }
        });
    }


    /// <summary>
    /// Copies each returned favourite flag onto every game in the shared list with a matching _id,
    /// and games missing from the response keep their flag. With F favourites and N games, this
    /// makes F × N comparisons. The favourite tab reads these flags the next time it is built.
    /// </summary>
    private void AddFavorite(FavoriteModel data)
    {
        for (int i = 0; i < data.data.favorites.favorites.Count; i++)
        {
            for (int j = 0; j < LobbyDelegate.LoadModel.data.Count; j++)
            {
                if (data.data.favorites.favorites[i].game.Equals(LobbyDelegate.LoadModel.data[j]._id))
                {
                    LobbyDelegate.LoadModel.data[j].isFavorite = data.data.favorites.favorites[i].isFavorite;
                }
            }

        }
    }
     
    /// <summary>
    /// Static, so the flag is shared by every instance of this class.
    /// </summary>
    private static bool isRemovingGameCards = false;
    /// <summary>
    /// Destroys every object tagged GameCard in the scene. The loop runs within this one call, so
    /// the flag is set and cleared before the method returns, and a call made while it is set
    /// returns at once. Unity's Destroy takes effect at the end of the frame, so the destroyed
    /// cards still exist right after this returns.
    /// </summary>
    private void RemoveAllGameCard()
    {	
		if (isRemovingGameCards) return;
		isRemovingGameCards = true;
        GameObject[] boardPrefabs = GameObject.FindGameObjectsWithTag("GameCard");

        foreach (GameObject prefab in boardPrefabs)
        {
            if (prefab != null || prefab.gameObject != null)
                Destroy(prefab.gameObject);
        }

		isRemovingGameCards = false;
    }

    /// <summary>
    /// Sets the tab and label texts from AllSetting.SettingVelvimex.Language. The value th-TH
    /// selects the Thai strings, and any other value selects the English ones. FixedUpdate calls
    /// this on every tick, so a language change appears without a rebuild.
    /// </summary>
    void Language () {
        if (AllSetting.SettingVelvimex.Language == "th-TH")
        {
            homeText.text = "ทั้งหมด";
            cardGameText.text = "เกมไพ่";
            favoriteText.text = "เกมโปรด";
            singlePlayerText.text = "เล่นคนเดียว";
            multiplayerText.text = "ผู้เล่นหลายคน";
            promotionText.text = "โปรโมชั่น";
            liveText.text = "คาสิโนสด";
            gameHitText.text = "เกมฮิต";
            noFavoriteText.text = "ยังไม่มีรายการโปรด";
            pressText.text = "กด";
            addFavoriteText.text = "เพื่อเพิ่มรายการโปรด";
            transactionText.text = "ประวัติการเล่น";
            depositWithdrawText.text = "ฝาก-ถอน";

        }
        else
        {
            homeText.text = "Home";
            cardGameText.text = "Game Card";
            favoriteText.text = "Favorite";
            singlePlayerText.text = "SinglePlayer";
            multiplayerText.text= "Multiplayer";
            promotionText.text ="Promotion";
            liveText.text = "Live Casino";
            gameHitText.text = "Game Hit";
            noFavoriteText.text = "There is no a favorite";
            pressText.text = "Press";
            addFavoriteText.text = "to add a favorite";
            transactionText.text = "Transaction";
            depositWithdrawText.text = "Deposit Withdraw";

        }
	}

	private void NavigateTo(string scene, string loadScreenScene = "")
    {
        LoadingSceneScript.StartLoadingScene(loadScreenScene, scene);
        LoadingDelegate.DestinationScene = scene;

    }

    private void LeaveApplication()
    {
        Debug.Log("Leave");
    }

    private void ResumeApplication()
    {
        Debug.Log("Resume");
    }

    private void OnDestroy()
    {
        Debug.Log("Disconnected");
    }
}
