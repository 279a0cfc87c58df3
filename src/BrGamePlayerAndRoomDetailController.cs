/*
 * Runs one table scene for a room. When the "Authenticated" event arrives, it either enters the
 * room or asks to deal back in, and the room response fills the player's own seat panel and the
 * panels of the other players. Other seats are clones of five seat templates, placed by each
 * player's sequence relative to the player's own. Registered event handlers then keep the seats,
 * player count and airtime label current, and send the user to the lobby when kicked. Room-wide
 * values are shared through BrDelegate.BrRoomDelegate, which FixedUpdate also polls to prune
 * players who left.
 */
using UnityEngine;
using UnityEngine.UI;
using Helpers;
using Constants;
using Utilities;
using ViewUtility;
using UnitySocketIO.Events;
using UnityEngine.Events;
using Reusable.Models;
using Br.Models;
using BrConstants;
using BrUtilities;
using RSG;
using System.Collections;
using System.Collections.Generic;
using System;

public class BrGamePlayerAndRoomDetailController : BaseGameController
{
    public Text roomRankText, tableNameText, airTimeText;
    /// <summary>
    /// Parent transform for the seat panels cloned in SetPlayerDetail.
    /// </summary>
    public Transform playerContainer;
    /// <summary>
    /// ownContainer is renamed to the user's id in SetOwnPlayerDetail, so ClearPlayer can tell it
    /// apart from other players' panels by name.
    /// </summary>
    public GameObject roomContainer, resultContainer, ownContainer;
    /// <summary>
    /// Seat templates relative to the user: left and right take the side avatar, the two front-side
    /// seats the second-front avatar, and centerFront the front avatar.
    /// </summary>
    public GameObject leftContainer, leftFrontContainer, centerFrontContainer, rightFrontContainer, rightContainer;
    public AudioSource playerInSound;

    private string gameId = "";
    private string rankId = "";
    /// <summary>
    /// Seat sequence of the user, taken from the enter-room response. It stays 0 until a room is
    /// entered, and player-in events use it to place newcomers.
    /// </summary>
    private int ownSequence;
    private string userId;
    /// <summary>
    /// Room status captured at entry. SetPlayerDetail compares it with "PLAYING" to decide whether
    /// to show a player's playing badge.
    /// </summary>
    private string stateStatus;
    /// <summary>
    /// Lets ApiAirtime act only on its first call.
    /// </summary>
    private bool isClicked = true;
    /// <summary>
    /// Set once the top-up alert has been shown, so later airtime updates below the threshold do
    /// not open it again.
    /// </summary>
    private bool checkTopupAlert = false;
    /// <summary>
    /// Loop condition of DealMeInCountdown. The loop ends through its break at zero.
    /// </summary>
    private bool isCorrect = true;
    private BrTimeUpdateModel airtimeUpdateModel;
    /// <summary>
    /// True while a deal-me-in request is waiting for its reply.
    /// </summary>
    private bool isRequested = false;
    /// <summary>
    /// While true, the "Authenticated" handler skips EnterRoom, because entry goes through the
    /// deal-me-in dialog instead.
    /// </summary>
    private bool isDealMeIn = false;
    /// <summary>
    /// Set when a WebGL or iPhone build regains focus during betting, so the next "Authenticated"
    /// event sends a deal-me-in request.
    /// </summary>
    private bool isDealMeinMobile = false;

    void Awake ()
    {
        // Runs in Awake so the settings are applied before Start registers any event handlers.
        io.SetSocket(SocketConstants.GetBrSocketSetting());
    }
    void Start ()
    {
        // The stored user id, with a fixed fallback when none is saved. It separates the user's
        // own entry from other players everywhere below.
        userId = PlayerPrefs.GetString("UserId", "5c495523e7c1ee39e1b01015");
        InitSocket();
    }
    void InitSocket ()
    {
        // Order matters: EnterRoom is skipped while isDealMeIn is set. On the mobile rejoin path
        // both flags are set, so only DealMeInRequest runs and the room is entered later through
        // the dialog.
        io.On("Authenticated", (SocketIOEvent authenSocket) =>
        {
            if (!isDealMeIn)
            {
                EnterRoom();
            }
            if (isDealMeinMobile)
            {
                isDealMeinMobile = false;
                DealMeInRequest();
            }
        });
        // These handlers are registered once, from Start. OnApplicationFocus reconnects without
        // registering them again.
        TimeUpdate();
        KickPlayer();
        PlayerInOut();
    }
    private void TimeUpdate ()
    {
        io.On("brp_airtimeUpdate", (SocketIOEvent airtimeUpdate) =>
        {
            // Each update replaces the stored model and shows its formatted time.
            airtimeUpdateModel = JsonUtility.FromJson<BrTimeUpdateModel>(airtimeUpdate.data);
            airTimeText.text = airtimeUpdateModel.data.formatTime;
            // The alert opens only when expireTime falls below alertTime. checkTopupAlert is only
            // ever set to true, so the alert is shown at most once per controller.
            if (airtimeUpdateModel.data.expireTime < airtimeUpdateModel.data.alertTime && !checkTopupAlert)
            {
                checkTopupAlert = true;
                // ApiAirtime is the dialog's callback.
                dialog.CreateFullDialog(parentDialog, airtimeUpdateModel.status.message, ApiAirtime);
            }
        });
    }
    private void PlayerInOut ()
    {
        io.On("brp_playerAccess", (SocketIOEvent socket) =>
        {
            BrPlayerInoutModel result = JsonUtility.FromJson<BrPlayerInoutModel>(socket.data);
            // The single player in the event is wrapped in a list so the same seating and removal
            // code used for the full room list can be reused.
            List<BrPlayerDetailModel> listPlayer = new List<BrPlayerDetailModel>();
            listPlayer.Add(result.data.player);
           // Any type other than "IN" is treated as a leave.
           if (result.data.type.Equals("IN"))
            {
                playerInSound.Play();
                // Placement uses the ownSequence stored at room entry. Before entry that value is
                // still 0.
                SetOtherPlayerDetail(listPlayer, ownSequence);
                // The count rises by one per join event, whether or not a seat panel was created.
                BrDelegate.BrRoomDelegate.PlayersCount++;
            }
            else
            {
                // Seat panels are named after player ids, so a leaving player's panel is found by
                // comparing names.
                GameObject[] playerContainerList = GameObject.FindGameObjectsWithTag("PlayerContainer");
                foreach (GameObject item in playerContainerList)
                {
                    foreach (BrPlayerDetailModel brp in listPlayer)
                    {
                        if (item.name.Equals(brp.player._id))
                        {
                            Destroy(item);
                            // The count falls once for each matching panel destroyed. If no panel
                            // matches, it stays the same.
                            BrDelegate.BrRoomDelegate.PlayersCount--;
                        }
                    }
                }
            }
        });
    }
    private void ApiAirtime ()
    {
        // The first call closes the popup and clears isClicked. Any later call does nothing.
        if (isClicked)
        {
            CloseAirtimePopup();
            isClicked = false;
            RestClientHelper.AddHeader();
        }
    }
    private void CloseAirtimePopup ()
    {
        // The dialog is found by its clone name under parentDialog.
        Destroy(parentDialog.transform.Find("FullDialog(Clone)").gameObject);
    }
    private void KickPlayer ()
    {
        io.On("brp_kickPlayer", (SocketIOEvent socket) =>
        {
            StatusModel kickModel = JsonUtility.FromJson<StatusModel>(socket.data);
            // io.Close() is called before the dialog is shown, so the handlers receive nothing
            // further for this room.
            io.Close();
            StartCoroutine(CheckKicked(kickModel.status.message));
        });
    }
    IEnumerator CheckKicked(string message)
    {
        dialog.CreateNegativelDialog(parentDialog, message, ClosePopup);
        // If the user does not act, the lobby load starts by itself after four seconds.
        yield return new WaitForSeconds(4);
        ClosePopup();
    }
    private void ClosePopup ()
    {
        // The lobby scene load starts first, and then the negative dialog is removed by its clone
        // name.
        LoadingSceneScript.StartLoadingScene("BrLoadScreen", "BrLobby");
        Destroy(parentDialog.transform.Find("NegativeDialog(Clone)").gameObject);
    }
    private void EnterRoom ()
    {
        // The room id comes from the shared delegate, which is set before this scene runs.
        BrEnterRoomRequest enterRequestModel = new BrEnterRoomRequest
        {
            _id = BrDelegate.BrRoomDelegate.RoomId,
        };
        // On the rejoin path the deal-me-in dialog that called EnterRoom is removed, and that also
        // clears isDealMeIn; its countdown stops, so it cannot send the user to the lobby.
        if (isDealMeIn)
        {
            CloseDialog();
            StopAllCoroutines();
        }
        io.Emit("brp_enterRoom", JsonUtility.ToJson(enterRequestModel), (string data) =>
        {
            // The reply is parsed first only for its status code. It is parsed again as the full
            // room model only on success.
            StatusModel status = JsonUtility.FromJson<StatusModel>(data);
            if (status.status.code.Equals(BrApiConstants.BrStatusCode.Success))
            {
                BrEnterRoomModel brEnterRoomResult = JsonUtility.FromJson<BrEnterRoomModel>(data);

                // The maximum bet arrives in a type that needs converting before it is stored as
                // an int on the shared delegate.
                BrDelegate.BrRoomDelegate.MaxBet = System.Convert.ToInt32(brEnterRoomResult.data.room.limit.bet.max);
                gameId = brEnterRoomResult.data.room.gameId;
                rankId = brEnterRoomResult.data.room.rankId;

                BrDelegate.BrRoomDelegate.GameId = gameId;
                BrDelegate.BrRoomDelegate.RankId = rankId;
                stateStatus = brEnterRoomResult.data.room.status;

                // The own seat is filled before other players are counted and placed, and the
                // profile button lookup follows once the own panel carries the user's id.
                SetOwnPlayerDetail(brEnterRoomResult.data.room.players);
                FindObjectOfType<ProfilePlayerNoButtonController>().FindProfilePlayerButton();

                // Only entries with a non-null player id are counted. For example, six entries
                // with two null ids give PlayersCount = 4.
                int playerLength = 0;
                foreach (BrPlayerDetailModel player in brEnterRoomResult.data.room.players)
                {
                    if (player.player._id != null)
                    {
                        playerLength++;
                    }
                }
                BrDelegate.BrRoomDelegate.PlayersCount = playerLength;
                // ownSequence must be set before SetOtherPlayerDetail, which places every other
                // seat relative to it.
                ownSequence = BrUtility.CheckOwnSequence(brEnterRoomResult.data.room.players, userId);

                SetOtherPlayerDetail(brEnterRoomResult.data.room.players, ownSequence);

                // The formatted maximum bet is passed on, and SetRoomName parses it back with
                // Double.Parse before formatting it again.
                SetRoomName(brEnterRoomResult.data.room.name, brEnterRoomResult.data.room.slug, AmountUtility.MoneyFormatter(brEnterRoomResult.data.room.limit.bet.max));

                GameView.SetAnimationViaTag("InactiveCardsOnHands", "CardOnPlayers");
                // CheckStatus is raised only after the room has been fully drawn.
                BrDelegate.BrRoomDelegate.CheckStatus = true;
            }
            else
            {
                // Any status other than Success sends the user back to the lobby.
                LoadingSceneScript.StartLoadingScene("BrLoadScreen", "BrLobby");
            }
        });
    }
    /// <summary>
    /// Polls the shared StateForRoomDetail each physics step and reacts only to "WAITING" or
    /// "RESULTING".
    /// </summary>
    private void FixedUpdate ()
    {
        if (BrDelegate.BrRoomDelegate.StateForRoomDetail == "WAITING" || BrDelegate.BrRoomDelegate.StateForRoomDetail == "RESULTING")
        {
            // Clearing the state to null makes the work below run once for each time another
            // component sets it.
            BrDelegate.BrRoomDelegate.StateForRoomDetail = null;
            // Running coroutines are stopped here, such as a deal-me-in countdown or the kick
            // wait.
            StopAllCoroutines();
            int playerLength = 0;
            // The player count is rebuilt from the latest room status, counting only entries with
            // a non-null id.
            foreach (BrPlayerDetailModel player in BrDelegate.BrRoomDelegate.RoomStatusModel.data.room.players)
            {
                if (player.player._id != null)
                {
                    playerLength++;
                }
            }
            BrDelegate.BrRoomDelegate.PlayersCount = playerLength;
            GameObject[] playerContainers = GameObject.FindGameObjectsWithTag("PlayerContainer");
            foreach (GameObject container in playerContainers)
            {
                // Panels are matched to players by name, which holds each player's id. Any panel
                // whose id is not in the room list is destroyed.
                if (!BrUtility.CheckPlayerIsOn(BrDelegate.BrRoomDelegate.RoomStatusModel.data.room.players, container.name))
                {
                    Destroy(container);
                }
            }
        }
    }
    void OnApplicationFocus(bool isPlay)
    {
        // Focus changes are handled only while betting is in progress. At other times they are
        // ignored.
        if (BrDelegate.BrRoomDelegate.IsBetting)
        {
            if (Application.platform == RuntimePlatform.WebGLPlayer || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // Losing focus clears other players' panels, cards and results, then closes io.
                if (!isPlay)
                {
                    ClearPlayer();
                    ClearResult();
                    io.Close();
                }
                else
                {
                    // On regaining focus, both flags are set before reconnecting, so the
                    // "Authenticated" handler goes through DealMeInRequest instead of EnterRoom.
                    isDealMeinMobile = true;
                    isDealMeIn = true;
                    ClearResult();
                    io.Close();
                    io.Connect();
                }
            }    
            else
            {
                // Other platforms clear the same state on losing focus.
                if (!isPlay)
                {
                    ClearPlayer();
                    ClearResult();
                    io.Close();
                }
                else
                {
                    // On regaining focus they reconnect with isDealMeIn unchanged, so the
                    // "Authenticated" handler normally enters the room directly.
                    io.Close();
                    ClearResult();
                    io.Connect();
                }
            }
        }
    }
    private void ClearResult ()
    {
        // resultContainer is switched on only while tagged "Result" objects are destroyed, and is
        // hidden again afterwards.
        GameView.SetActive(resultContainer, true);
        Utility.DestroyObjectsByTag("Result");
        GameView.SetActive(resultContainer, false);
    }
    private void DealMeInRequest ()
    {
        // Prevents a second request while one is pending. A refused request enters the room as the
        // other platforms do.
        if (!isRequested)
        {
            isRequested = true;
            // Other players' panels and all cards are removed before the request, so a later room
            // entry redraws them from scratch.
            ClearPlayer();
            BrDealMeInRequest dealRequest = new BrDealMeInRequest
            {
                room = BrDelegate.BrRoomDelegate.RoomId,
            };
            io.Emit("brp_dealMeIn", JsonUtility.ToJson(dealRequest), (string data) =>
            {
                BrCooldownModel result = JsonUtility.FromJson<BrCooldownModel>(data);
                if (result.status.code.Equals(BrApiConstants.BrStatusCode.Success))
                {
                    isRequested = false;
                    isDealMeIn = true;
                    // The dialog's callback is EnterRoom. With isDealMeIn set, EnterRoom closes
                    // the dialog and stops the countdown.
                    dialog.CreateDealMeInDialog(parentDialog, "", EnterRoom);
                    // The countdown starts from the cooldown value in the reply.
                    StartCoroutine(DealMeInCountdown(result.data.cd));
                }
                else
                {
                    isRequested = false;
                    isDealMeIn = false;
                    EnterRoom();
                }
            });
        }
    }
    private void ClearPlayer ()
    {
        // Tag lookups are done once up front, before anything is destroyed.
        GameObject[] playerContainers = GameObject.FindGameObjectsWithTag("PlayerContainer");
        GameObject[] cards = GameObject.FindGameObjectsWithTag("Card");
        foreach (GameObject container in playerContainers)
        {
            // The user's own panel is kept because its name matches userId. Every other tagged
            // panel is removed.
            if (container.name != userId)
            {
                Destroy(container);
            }
        }

        foreach (GameObject item in cards)
        {
            Destroy(item);
        }
    }
    private void CloseDialog ()
    {
        isDealMeIn = false;
        // isDealMeIn is cleared before the dialog is destroyed, so later "Authenticated" events
        // enter the room directly again.
        Destroy(parentDialog.transform.Find("DealMeInDialog(Clone)").gameObject);
    }
    IEnumerator DealMeInCountdown(int cd)
    {
        // Shows each remaining second, then waits one second. For example, cd = 3 shows 3, 2, 1
        // and 0, and the lobby load starts at 0, about three seconds in.
        while (isCorrect)
        {
            // The label is the first Text found under the dialog component, with the remaining
            // seconds appended in parentheses.
            dialog.GetComponentInChildren<Text>().text = "ต้องการกลับเข้าเกมส์ไหม? (" + cd + ")";
            if (cd.Equals(0))
            {
                LoadingSceneScript.StartLoadingScene("BrLoadScreen", "BrLobby");
                break;
            }
            cd--;
            yield return new WaitForSeconds(1);
        }
    }
    private void SetRoomName (string roomName, string slug, string maxBet)
    {
        roomContainer.transform.Find("RoomName").GetComponent<Text>().text = roomName;
        // The slug is checked in order high, medium, low, and the first match sets the colour. For
        // example, "high-low" gets Sky, and a slug with none of these words keeps its existing
        // colour.
        if (slug.Contains("high"))
        {
            roomContainer.transform.Find("RoomName").GetComponent<Text>().color = ColorText.Sky;
        }else if (slug.Contains("medium"))
        {
            roomContainer.transform.Find("RoomName").GetComponent<Text>().color = ColorText.Flame;
        }else if (slug.Contains("low"))
        {
            roomContainer.transform.Find("RoomName").GetComponent<Text>().color = ColorText.Cream;
        }
        roomContainer.transform.Find("MaxBet").GetComponent<Text>().text = AmountUtility.MoneyFormatter(Double.Parse(maxBet));
    }
    private void SetOwnPlayerDetail (List<BrPlayerDetailModel> players)
    {
        foreach (BrPlayerDetailModel player in players)
        {
            // Null entries and entries without an id are skipped. Only the entry whose id equals
            // userId fills the own panel.
            if (player != null && player.player._id != null)
            {
                if (player.player._id.Equals(userId))
                {
                    // The user's sequence is published on the shared delegate for other
                    // components.
                    BrDelegate.BrRoomDelegate.OwnSequence = player.player.sequence;
                    airTimeText.text = player.player.airtime.formatTime;
                    ownContainer.name = player.player._id;
                    ownContainer.transform.Find("UserImage").GetComponent<Image>().sprite = Utility.GetFrontAvatar(player.player.profile.avatar);
                    ownContainer.transform.Find("NameText").GetComponent<Text>().text = player.player.profile.nickname;
                    ownContainer.transform.Find("BalanceText").GetComponent<Text>().text = AmountUtility.MoneyFormatter(player.player.wallet.balance);
                }
            }
        }
    }
    private void SetOtherPlayerDetail (List<BrPlayerDetailModel> players, int sequence)
    {
        // Any sequence outside 0 to 5 places no one.
        switch (sequence)
        {
            case 5:
                SetOwnSequenceAsFive(players);
                break;
            case 4:
                SetOwnSequenceAsFour(players);
                break;
            case 3:
                SetOwnSequenceAsThree(players);
                break;
            case 2:
                SetOwnSequenceAsTwo(players);
                break;
            case 1:
                SetOwnSequenceAsOne(players);
                break;
            case 0:
                SetOwnSequenceAsZero(players);
                break;
        }
    }
    /// <summary>
    /// Seat position depends on a player's offset from the user's sequence, (other - own) mod 6.
    /// Offset 1 is left, 2 left-front, 3 centre, 4 right-front and 5 right, and the user's own
    /// entry is skipped.
    /// </summary>
    private void SetOwnSequenceAsZero (List<BrPlayerDetailModel> players)
    {
        foreach (BrPlayerDetailModel player in players)
        {
            if (player != null && player.player._id != null)
            {
                if (!player.player._id.Equals(userId))
                {
                    switch (player.sequence)
                    {
                        case 1:
                            SetPlayerDetail(player, Utility.GetSideAvatar(player.player.profile.avatar), leftContainer);
                            break;
                        case 2:
                            SetPlayerDetail(player, Utility.GetSecondFrontAvatar(player.player.profile.avatar), leftFrontContainer);
                            break;
                        case 3:
                            SetPlayerDetail(player, Utility.GetFrontAvatar(player.player.profile.avatar), centerFrontContainer);
                            break;
                        case 4:
                            SetPlayerDetail(player, Utility.GetSecondFrontAvatar(player.player.profile.avatar), rightFrontContainer);
                            break;
                        case 5:
                            SetPlayerDetail(player, Utility.GetSideAvatar(player.player.profile.avatar), rightContainer);
                            break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// With own sequence 1, for example, player 0 has offset (0 - 1) mod 6 = 5 and takes the right
    /// seat.
    /// </summary>
    private void SetOwnSequenceAsOne(List<BrPlayerDetailModel> players)
    {
        foreach (BrPlayerDetailModel player in players)
        {
            if (player != null && player.player._id != null)
            {
                if (!player.player._id.Equals(userId))
                {
                    switch (player.sequence)
                    {
                        case 2:
                            SetPlayerDetail(player, Utility.GetSideAvatar(player.player.profile.avatar), leftContainer);
                            break;
                        case 3:
                            SetPlayerDetail(player, Utility.GetSecondFrontAvatar(player.player.profile.avatar), leftFrontContainer);
                            break;
                        case 4:
                            SetPlayerDetail(player, Utility.GetFrontAvatar(player.player.profile.avatar), centerFrontContainer);
                            break;
                        case 5:
                            SetPlayerDetail(player, Utility.GetSecondFrontAvatar(player.player.profile.avatar), rightFrontContainer);
                            break;
                        case 0:
                            SetPlayerDetail(player, Utility.GetSideAvatar(player.player.profile.avatar), rightContainer);
                            break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// With own sequence 2, player 5 has offset 3 and takes the centre seat.
    /// </summary>
    private void SetOwnSequenceAsTwo(List<BrPlayerDetailModel> players)
    {
        foreach (BrPlayerDetailModel player in players)
        {
            if (player != null && player.player._id != null)
            {
                if (!player.player._id.Equals(userId))
                {
                    switch (player.sequence)
                    {
                        case 3:
                            SetPlayerDetail(player, Utility.GetSideAvatar(player.player.profile.avatar), leftContainer);
                            break;
                        case 4:
                            SetPlayerDetail(player, Utility.GetSecondFrontAvatar(player.player.profile.avatar), leftFrontContainer);
                            break;
                        case 5:
                            SetPlayerDetail(player, Utility.GetFrontAvatar(player.player.profile.avatar), centerFrontContainer);
                            break;
                        case 0:
                            SetPlayerDetail(player, Utility.GetSecondFrontAvatar(player.player.profile.avatar), rightFrontContainer);
                            break;
                        case 1:
                            SetPlayerDetail(player, Utility.GetSideAvatar(player.player.profile.avatar), rightContainer);
                            break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// With own sequence 3, player 0 has offset (0 - 3) mod 6 = 3 and takes the centre seat.
    /// </summary>
    private void SetOwnSequenceAsThree(List<BrPlayerDetailModel> players)
    {
        foreach (BrPlayerDetailModel player in players)
        {
            if (player != null && player.player._id != null)
            {
                if (!player.player._id.Equals(userId))
                {
                    switch (player.sequence)
                    {
                        case 4:
                            SetPlayerDetail(player, Utility.GetSideAvatar(player.player.profile.avatar), leftContainer);
                            break;
                        case 5:
                            SetPlayerDetail(player, Utility.GetSecondFrontAvatar(player.player.profile.avatar), leftFrontContainer);
                            break;
                        case 0:
                            SetPlayerDetail(player, Utility.GetFrontAvatar(player.player.profile.avatar), centerFrontContainer);
                            break;
                        case 1:
                            SetPlayerDetail(player, Utility.GetSecondFrontAvatar(player.player.profile.avatar), rightFrontContainer);
                            break;
                        case 2:
                            SetPlayerDetail(player, Utility.GetSideAvatar(player.player.profile.avatar), rightContainer);
                            break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// With own sequence 4, player 5 has offset 1 and takes the left seat, and player 1 takes the
    /// centre seat.
    /// </summary>
    private void SetOwnSequenceAsFour(List<BrPlayerDetailModel> players)
    {
        foreach (BrPlayerDetailModel player in players)
        {
            if (player != null && player.player._id != null)
            {
                if (!player.player._id.Equals(userId))
                {
                    switch (player.sequence)
                    {
                        case 5:
                            SetPlayerDetail(player, Utility.GetSideAvatar(player.player.profile.avatar), leftContainer);
                            break;
                        case 0:
                            SetPlayerDetail(player, Utility.GetSecondFrontAvatar(player.player.profile.avatar), leftFrontContainer);
                            break;
                        case 1:
                            SetPlayerDetail(player, Utility.GetFrontAvatar(player.player.profile.avatar), centerFrontContainer);
                            break;
                        case 2:
                            SetPlayerDetail(player, Utility.GetSecondFrontAvatar(player.player.profile.avatar), rightFrontContainer);
                            break;
                        case 3:
                            SetPlayerDetail(player, Utility.GetSideAvatar(player.player.profile.avatar), rightContainer);
                            break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// With own sequence 5, player 0 has offset 1 and takes the left seat.
    /// </summary>
    private void SetOwnSequenceAsFive(List<BrPlayerDetailModel> players)
    {
        foreach (BrPlayerDetailModel player in players)
        {
            if (player != null && player.player._id != null)
            {
                if (!player.player._id.Equals(userId))
                {
                    switch (player.sequence)
                    {
                        case 0:
                            SetPlayerDetail(player, Utility.GetSideAvatar(player.player.profile.avatar), leftContainer);
                            break;
                        case 1:
                            SetPlayerDetail(player, Utility.GetSecondFrontAvatar(player.player.profile.avatar), leftFrontContainer);
                            break;
                        case 2:
                            SetPlayerDetail(player, Utility.GetFrontAvatar(player.player.profile.avatar), centerFrontContainer);
                            break;
                        case 3:
                            SetPlayerDetail(player, Utility.GetSecondFrontAvatar(player.player.profile.avatar), rightFrontContainer);
                            break;
                        case 4:
                            SetPlayerDetail(player, Utility.GetSideAvatar(player.player.profile.avatar), rightContainer);
                            break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Repeats the null and own-id checks, so callers may pass any entry. Each call adds one new
    /// panel and never reuses an existing one.
    /// </summary>
    private void SetPlayerDetail (BrPlayerDetailModel item, Sprite avatar, GameObject containerPrefab)
    {
        if (item != null && item.player._id != null)
        {
            if (!item.player._id.Equals(userId))
            {
                // A fresh copy of the seat template is made, and the template itself stays
                // unchanged.
                GameObject containerObject = Instantiate(containerPrefab);
                // Passing false keeps the template's local layout instead of its world position
                // under playerContainer.
                containerObject.transform.SetParent(playerContainer, false);
                // The panel is named after the player's id. Leave events, FixedUpdate pruning and
                // ClearPlayer all find panels by this name.
                containerObject.name = item.player._id;
                containerObject.transform.Find("UserImage").GetComponent<Image>().sprite = avatar;
                containerObject.transform.Find("NameText").GetComponent<Text>().text = item.player.profile.nickname;
                containerObject.transform.Find("BalanceText").GetComponent<Text>().text = AmountUtility.MoneyFormatter(item.player.wallet.balance);
                // The playing badge is changed only when the player is playing and the room status
                // captured at entry is "PLAYING". Otherwise it stays as it is in the template.
                if (item.player.isPlaying && stateStatus == "PLAYING")
                {
                    GameView.SetActive(containerObject.transform.Find("IsPlaying").gameObject, true);
                    // donePlaying shows Ready and hides Wait, and the reverse when it is false, so
                    // exactly one of the two is visible.
                    if (item.player.donePlaying)
                    {
                        GameView.SetActive(containerObject.transform.Find("IsPlaying").transform.Find("Ready").gameObject, true);
                        GameView.SetActive(containerObject.transform.Find("IsPlaying").transform.Find("Wait").gameObject, false);
                    }
                    else
                    {
                        GameView.SetActive(containerObject.transform.Find("IsPlaying").transform.Find("Ready").gameObject, false);
                        GameView.SetActive(containerObject.transform.Find("IsPlaying").transform.Find("Wait").gameObject, true);
                    }
                }
            }
        }
    }
}
