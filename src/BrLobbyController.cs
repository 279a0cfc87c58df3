/*
 * Runs the room-rank screen of the lobby over a socket. After authentication it requests the rank
 * list, shows the user's profile and balance, and picks a starting tier from the balance. Turning
 * on one of the three tier toggles rebuilds the list with one selector per room in that tier, and
 * locks rooms whose player limit is above the balance. Each brp_roomRankListUpdate push refreshes
 * the tier totals and the per-room counts of the tier recorded in BrRoomDelegate.NumberToggle.
 * Choosing a room first fetches that rank's room list, then checks entry to the first room before
 * loading the game scene, with the room and bet details passed through BrRoomDelegate.
 */
using Br.Models;
using BrAllPopup;
using BrConstants;
using BrUtilities;
using Reusable.Models;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utilities;

public class BrLobbyController : BaseLobbyController
{
    [Header("RoomRankSelector")]
    public GameObject crystalRoomSelectorPrefab;
    public GameObject diamondRoomSelectorPrefab;
    public GameObject rubyRoomSelectorPrefab;

    [Header("RoomTypeSelector")]
    public Toggle crystalSelector;
    public Toggle diamondSelector;
    public Toggle rubySelector;

    [Header("UserText")]
    public Text nameText;
    public Text balanceText;
    public Image userAvatar;
    public Text crystalCountText;
    public Text diamondCountText;
    public Text rubyCountText;
    public Text currencyText;

    /// <summary>
    /// Latest rank list, replaced by the lobby reply and by every brp_roomRankListUpdate push, and
    /// read by CreateRoom and UpdateCountPlayers.
    /// </summary>
    RoomRankModel roomRankModel = null;
    RoomModel roomModel = null;

    RankModel roomRankType = null;

    public Button goBackButton;

    public GameObject loadingContainer;
    public GameObject scrollViewRoomRankContainer;
    public Transform scrollViewRoomRank;

    /// <summary>
    /// Wallet balance from the lobby reply; CreateRoomSelector locks any room whose player limit is
    /// above it.
    /// </summary>
    double availableBalance;
    /// <summary>
    /// Starts true and is cleared on the first ApiAirtime call, so the header is added at most once
    /// per controller.
    /// </summary>
    private bool isClicked = true;

    string roomTypeUpdate = null;
    string roomName = null;

    string roomId = null;

    private void Awake()
    {
        // Socket settings are applied in Awake so they are in place before Start connects.
        io.SetSocket(Constants.SocketConstants.GetBrSocketSetting());
    }
    private void Start()
    {
        InitSocket();
        InitListener();
        // Cleared here and set true again when the Authenticated event arrives.
        BrDelegate.BrRoomDelegate.IsProfilePlayer = false;
        Delegate.SettingDelegate.Music = "sound";
        LobbyCheckConnection();
    }

    private void InitSocket()
    {
        BrPopupUtility.SetActive(loadingContainer, true);
        BrSocketHelper.BrSocketConnection.ConnectAndAuthenSocket(io);
        // The lobby request is sent only from this handler, so it always follows authentication.
        io.On("Authenticated", (authenSocket) =>
        {
            EnterLobby();
            BrDelegate.BrRoomDelegate.IsProfilePlayer = true;
        });
        UpdateLobby();
    }

    private void UpdateLobby()
    {
        io.On("brp_roomRankListUpdate", (roomRankUpdate) =>
        {
            roomRankModel = JsonUtility.FromJson<RoomRankModel>(roomRankUpdate.data);
            UpdateCountPlayers();
            UpdateRoomPlayers(roomRankModel);
        });
    }
    private void UpdateRoomPlayers(RoomRankModel roomType)
    {
        // NumberToggle is set by CreateRoom (1 low, 2 medium, 3 high); any other value, such as
        // before a tier is shown, updates no room counts.
        switch(BrDelegate.BrRoomDelegate.NumberToggle)
        {
            case 1:
                roomRankType = roomType.data.roomRanks.low;
                UpdatePlayerRoomRank(scrollViewRoomRankContainer, roomRankType);
                break;
            case 2:
                roomRankType = roomType.data.roomRanks.medium;
                UpdatePlayerRoomRank(scrollViewRoomRankContainer, roomRankType);
                break;
            case 3:
                roomRankType = roomType.data.roomRanks.high;
                UpdatePlayerRoomRank(scrollViewRoomRankContainer, roomRankType);
                break;
        }
    }

    private void UpdatePlayerRoomRank(GameObject roomPage, RankModel roomRank)
    {
        // Each table selector was named after its room _id in CreateRoomSelector, so Find locates
        // it by that id. A pushed id with no selector on screen is skipped.
        foreach (RoomRankDetailModel room in roomRank.list)
        {
            // The list holds a single id on each pass, so the inner loop runs once per room and
            // looks up only that room's selector.
            List<string> roomIdList = new List<string>();
            roomIdList.Add(room._id);
            BrDelegate.BrRoomDelegate.IdRoomPlayers = roomIdList;
            for (int i = 0; i < BrDelegate.BrRoomDelegate.IdRoomPlayers.Count; i++)
            {
                Transform roomSelector = roomPage.transform.Find(BrDelegate.BrRoomDelegate.IdRoomPlayers[i]);
                if (roomSelector != null)
                {
                    // The second Text in a selector is the player count, following the layout
                    // filled in CreateRoomSelector.
                    roomSelector.gameObject.GetComponentsInChildren<Text>()[1].text =
                    BrAmountUtility.AmountFormatter(room.players);
                }
            }
        }
    }

    private void InitListener()
    {
        // Each listener acts only when its toggle turns on: crystal shows the low tier, diamond
        // the high tier and ruby the medium tier.
        crystalSelector.onValueChanged.AddListener((isOn) =>
        {
            if (isOn)
                CreateRoom("low");
        });

        diamondSelector.onValueChanged.AddListener((isOn) =>
        {
            if (isOn)
                CreateRoom("high");
        });

        rubySelector.onValueChanged.AddListener((isOn) =>
        {
            if (isOn)
                CreateRoom("medium");
        });

        goBackButton.onClick.AddListener(ButtonUtiltity.GobackMainLobby);
    }

    private void EnterLobby()
    {
        io.Emit("brp_requestRoomRankList", "{}", (data) =>
        {
            roomRankModel = JsonUtility.FromJson<RoomRankModel>(data);
            BrPopupUtility.SetActive(loadingContainer, false);
            if (roomRankModel.status.code.Equals(BrApiConstants.BrStatusCode.Success))
            {
                SetUserModel(roomRankModel.data.user);
                FindObjectOfType<SelectAvatarsController>().Init();
                PlayerPrefs.SetString("UserId", roomRankModel.data.user._id);
                PlayerPrefs.SetString("Username", roomRankModel.data.user.username);
                PlayerPrefs.SetString("Nickname", roomRankModel.data.user.profile.nickname);
                nameText.text = roomRankModel.data.user.profile.nickname;
                // The balance is stored before a toggle is turned on below, because turning a
                // toggle on rebuilds the room list and the room locks read this value.
                availableBalance = roomRankModel.data.user.wallet.balance;
                balanceText.text = AmountUtility.MoneyFormatter(availableBalance);
                currencyText.text = "THB";

                // Starting tier by balance: 10000 or more turns on diamond (high), at least 2000
                // but under 10000 ruby (medium), less crystal (low). For example, 5000 selects the
                // medium tier. Setting isOn fires the listener only when the value actually
                // changes.
                if (roomRankModel.data.user.wallet.balance >= 10000)
                {
                    diamondSelector.isOn = true;
                }
                else if (roomRankModel.data.user.wallet.balance >= 2000)
                {
                    rubySelector.isOn = true;
                }
                else if (roomRankModel.data.user.wallet.balance < 2000)
                {
                    crystalSelector.isOn = true;
                }

                UpdateCountPlayers();
            }
            else if (roomRankModel.status.code.Equals(803))
            {
                // On code 803 a non-empty room id sends the user straight to the game scene in
                // that room; an empty id does nothing and the lobby stays as it is.
                if (roomRankModel.data.room != null && !roomRankModel.data.room.Equals(""))
                {
                    //Set Room Details
                    BrDelegate.BrRoomDelegate.RoomId = roomRankModel.data.room;

                    LoadingSceneScript.StartLoadingScene("BrLoadScreen", "BrGameScene");
                }
            }
            else
            {
                dialog.CreateNoPositivelDialog(parentDialog, roomRankModel.status.message, null);
            }
        });
    }

    private void UpdateCountPlayers()
    {
        // Totals per tier follow the same mapping as the toggles: crystal low, diamond high, ruby
        // medium.
        crystalCountText.text = AmountUtility.MoneyFormatter(roomRankModel.data.roomRanks.low.players);
        diamondCountText.text = AmountUtility.MoneyFormatter(roomRankModel.data.roomRanks.high.players);
        rubyCountText.text = AmountUtility.MoneyFormatter(roomRankModel.data.roomRanks.medium.players);
    }

    private void CreateRoom(string roomType)
    {
        // Old selectors are removed first; Destroy takes effect at the end of the frame, so
        // children can be destroyed while iterating.
        RemoveAllRoom();

        roomTypeUpdate = roomType;
        if (roomType == "low")
        {
            roomRankType = roomRankModel.data.roomRanks.low;
            CreateRoomSelector(scrollViewRoomRankContainer, crystalRoomSelectorPrefab, "low", roomRankType);
            // The tier number tells later pushes which tier's per-room counts to update.
            BrDelegate.BrRoomDelegate.NumberToggle = 1;
        }
        else if (roomType == "medium")
        {
            roomRankType = roomRankModel.data.roomRanks.medium;
            CreateRoomSelector(scrollViewRoomRankContainer, rubyRoomSelectorPrefab, "medium", roomRankType);
            BrDelegate.BrRoomDelegate.NumberToggle = 2;
        }
        else if (roomType == "high")
        {
            roomRankType = roomRankModel.data.roomRanks.high;
            CreateRoomSelector(scrollViewRoomRankContainer, diamondRoomSelectorPrefab, "high", roomRankType);
            BrDelegate.BrRoomDelegate.NumberToggle = 3;
        }
    }

    private void CreateRoomSelector(GameObject roomPage, GameObject roomSelector, string roomType, RankModel roomRank)
    {
        foreach (RoomRankDetailModel room in roomRank.list)
        {
            // Each selector is named by its room _id so UpdatePlayerRoomRank can find it again;
            // its Text children hold the max bet, the player count and the minimum player balance
            // after a Thai label.
            var selector = Instantiate(roomSelector);
            selector.transform.SetParent(roomPage.transform, false);
            selector.name = room._id;
            selector.GetComponentsInChildren<Text>()[0].text = BrUtilities.BrAmountUtility.AmountFormatter(room.limit.bet.max);
            selector.GetComponentsInChildren<Text>()[1].text = BrUtilities.BrAmountUtility.AmountFormatter(room.players);
            selector.GetComponentsInChildren<Text>()[2].text = "ยอดขั้นต่ำ : " + BrUtilities.BrAmountUtility.AmountFormatter(room.limit.player);
            // The second Button serves as the lock overlay: its image is hidden by default and
            // shown only for rooms the balance can't enter.
            selector.GetComponentsInChildren<Button>()[1].GetComponent<Image>().enabled = false;
            // The first Button enters the room; the room name is also passed as the game id, which
            // the room-list reply then overwrites.
            selector.GetComponentInChildren<Button>().onClick.AddListener(delegate
            {
                EnterRoom(room._id, room.name, room.limit.bet.max, room.limit.bet.min, room.name);
            });
            selector.transform.Find("LockRoom").gameObject.transform.Find("Key").GetComponent<Image>().enabled = false;
            // A room is locked when the balance is strictly below its player limit. With a limit
            // of 500, a balance of 300 locks the room, while 500 leaves it open and plays the card
            // animation.
            if (availableBalance < room.limit.player)
            {
                selector.transform.Find("LockRoom").gameObject.transform.Find("Key").GetComponent<Image>().enabled = true;
                selector.GetComponentsInChildren<Button>()[1].GetComponent<Image>().enabled = true;
                selector.GetComponentsInChildren<Button>()[1].onClick.AddListener(delegate
                {
                    CheckAvailablebalance();
                });
            }
            else
            {
                Animator enterRoomAnimator = selector.GetComponent<Animator>();
                enterRoomAnimator.Play("SetCardAnimationAndPlay", 0);
            }
        }
    }
    private void CheckAvailablebalance()
    {
        // Shown from the lock overlay's button, with a fixed Thai message.
        dialog.CreateNoPositivelDialog(parentDialog, "จำนวนเงินไม่พอที่จะเข้าห้อง", null);
    }

    /// <summary>
    /// First entry step: records the rank id, name and bet range in BrRoomDelegate, requests the
    /// rank's rooms, and passes the first room to the one-argument EnterRoom. A success reply is
    /// read as holding at least one room.
    /// </summary>
    private void EnterRoom(string id, string roomName, int maxBet, int minBet, string gameid)
    {
        BrDelegate.BrRoomDelegate.RankId = id;
        BrDelegate.BrRoomDelegate.RoomName = roomName;
        BrDelegate.BrRoomDelegate.MaxBet = maxBet;
        BrDelegate.BrRoomDelegate.MinBet = minBet;
        BrDelegate.BrRoomDelegate.GameId = gameid;
        BrRoomRequest brRoomRequest = new BrRoomRequest
        {
            _id = BrDelegate.BrRoomDelegate.RankId
        };
        string brRoomData = JsonUtility.ToJson(brRoomRequest);
        io.Emit("brp_getRoomList", brRoomData, (data) =>
        {
            StatusModel statusModel = JsonUtility.FromJson<StatusModel>(data);
            if (statusModel.status.code.Equals(BrApiConstants.BrStatusCode.Success))
            {
                roomModel = JsonUtility.FromJson<RoomModel>(data);
                BrDelegate.BrRoomDelegate.RoomId = roomModel.data.rooms[0]._id;
                BrDelegate.BrRoomDelegate.GameId = roomModel.data.rooms[0].gameId;
                EnterRoom(roomModel.data.rooms[0]._id);
            }
            else
            {
                dialog.CreateNoPositivelDialog(parentDialog, statusModel.status.message, null);
            }
        });
    }

    /// <summary>
    /// Second entry step: checks entry to the chosen room in Thai and, on success, sets RoomId and
    /// loads the game scene through the loading screen.
    /// </summary>
    private void EnterRoom(string id)
    {
        BrPopupUtility.SetActive(loadingContainer, true);
        BrEnterRoomRequest brEnterRoomRequest = new BrEnterRoomRequest
        {
            _id = id,
            lang = "th"
        };
        string brRoomRequest = JsonUtility.ToJson(brEnterRoomRequest);
        roomId = id;
        io.Emit("brp_checkBeforeEnter", brRoomRequest, (data) =>
        {
            // The loading view is hidden on every reply, before any branch runs.
            BrPopupUtility.SetActive(loadingContainer, false);
            StatusModel statusModel = JsonUtility.FromJson<StatusModel>(data);
            roomModel = JsonUtility.FromJson<RoomModel>(data);
            if (statusModel.status.code.Equals(BrApiConstants.BrStatusCode.Success))
            {
                BrDelegate.BrRoomDelegate.RoomId = id;
                LoadingSceneScript.StartLoadingScene("BrLoadScreen", "BrGameScene");
            }
            else if (statusModel.status.code.Equals(802))
            {
                // On code 802 a dialog offers an action that closes it and then runs ApiAirtime.
                dialog.CreateFullDialog(parentDialog, statusModel.status.message, () =>
                {
                    ApiAirtime();
                });
            }
            else if (roomModel.status.code.Equals(803))
            {
                if (roomModel.data.room != null && !roomModel.data.room.Equals(""))
                {
                    //Set Room Details
                    BrDelegate.BrRoomDelegate.RoomId = roomModel.data.room;

                    LoadingSceneScript.StartLoadingScene("BrLoadScreen", "BrGameScene");
                }
            }
            else
            {
                dialog.CreateNoPositivelDialog(parentDialog, statusModel.status.message, null);
            }
        });
    }
    private void ApiAirtime()
    {
        CloseAirtimePopup();
        if (isClicked)
        {
            isClicked = false;
            Helpers.RestClientHelper.AddHeader();
        }
    }
    private void CloseAirtimePopup()
    {
        // Finds the dialog by the name Unity gives an instantiated FullDialog prefab; the dialog
        // must exist when this runs.
        Destroy(parentDialog.transform.Find("FullDialog(Clone)").gameObject);
    }

    private void RemoveAllRoom()
    {
        foreach (Transform child in scrollViewRoomRank)
        {
            Destroy(child.gameObject);
        }
    }

    private void NavigateToLobby()
    {
        LoadingSceneScript.StartLoadingScene("BrLoadScreen", "BrLobby");
    }

    void OnDestroy()
    {
        // Closes the socket when the lobby object is destroyed, for example on a scene load.
        io.Close();
        Debug.Log("Disconnected");
    }
}
