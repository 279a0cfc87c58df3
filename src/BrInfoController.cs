/*
 * Runs the in-room info board and the exit-to-lobby flow. Three toggles switch which one of the
 * rule, player and score cards is shown. The exit button opens a confirm dialog whose text comes
 * from the latest "brp_airtimeUpdate" event; on confirm, "brp_getStatusExitRoom" is sent, and a
 * Success reply closes the socket and loads the lobby scene. Each FixedUpdate turns the exit
 * button off while BrDelegate.BrRoomDelegate.IsBetting is true.
 */
using Constants;
using UnityEngine;
using UnityEngine.UI;
using UnitySocketIO;
using UnitySocketIO.Events;
using Reusable.Models;
using ViewUtility;
using Br.Models;
using BrConstants;
using BrUtilities;

public class BrInfoController : BaseGameController
{
    public Button exitButton;

    public Toggle ruleToggle;
    public Toggle playerToggle;
    public Toggle scoreToggle;

    public Button infoButton;
    public Button closeInfo;

    public GameObject infoBoard;
    public GameObject rulesCard;
    public GameObject playerCard;
    public GameObject scoreCard;

    /// <summary>
    /// Read when this object is created, so a later change to RoomSecondId is not seen here; it
    /// becomes RoomId on exit.
    /// </summary>
    private string id = BrDelegate.BrRoomDelegate.RoomSecondId;
    private string urlSprite = "BrAsset/Images/GameInfo/";
    private string redeemText = "";
    private BrTimeUpdateModel airtimeUpdateModel;
    private bool isRedeem;

    void Awake()
    {
        io.SetSocket(Constants.SocketConstants.GetBrSocketSetting());
    }

    void Start()
    {
        InitListener();
        InitSocketListener();
    }

    private void InitSocketListener()
    {
        TimeUpdate();
    }

    private void InitListener()
    {
        infoButton.onClick.AddListener(() =>
        {
            GameView.SetActive(infoBoard, true);
        });

        closeInfo.onClick.AddListener(() =>
        {
            GameView.SetActive(infoBoard, false);
        });

        // The dialog shows whatever redeemText was last received, or an empty string if no update
        // has arrived yet.
        exitButton.onClick.AddListener(() => dialog.CreateFullDialog(parentDialog, redeemText, () => GetStatusExitRoom("exit")));

        // The isOn value is ignored, so any change to a toggle, including switching it off, shows
        // that toggle's card.
        playerToggle.onValueChanged.AddListener((bool isOn) =>
        {
            InsertTextInfo("Player");
        });

        scoreToggle.onValueChanged.AddListener((bool isOn) =>
        {
            InsertTextInfo("Score");
        });

        ruleToggle.onValueChanged.AddListener((bool isOn) =>
        {
            InsertTextInfo("Rule");
        });
        // Shows the rules card at start, but only if the toggle was off before, because
        // onValueChanged fires only when the value changes.
        ruleToggle.isOn = true;
    }

    void InsertTextInfo(string type)
    {
        switch (type)
        {
            case "Rule":
                GameView.SetActive(rulesCard, true);
                GameView.SetActive(playerCard, false);
                GameView.SetActive(scoreCard, false);
                break;
            case "Player":
                GameView.SetActive(playerCard, true);
                GameView.SetActive(rulesCard, false);
                GameView.SetActive(scoreCard, false);
                break;
            case "Score":
                GameView.SetActive(scoreCard, true);
                GameView.SetActive(rulesCard, false);
                GameView.SetActive(playerCard, false);
                break;
        }
    }

    void DisableExitButton()
    {
        if (BrDelegate.BrRoomDelegate.IsBetting)
        {
            // Disabling the Button component stops it from reacting to clicks; it stays visible.
            exitButton.enabled = false;
        }
        else
        {
            exitButton.enabled = true;
        }
    }

    void TimeUpdate()
    {
        io.On("brp_airtimeUpdate", airtimeUpdate =>
        {
            airtimeUpdateModel = JsonUtility.FromJson<BrTimeUpdateModel>(airtimeUpdate.data);

            redeemText = airtimeUpdateModel.data.redeemText;
        });
    }

    private void GetStatusExitRoom(string typeExit)
    {
        io.Emit("brp_getStatusExitRoom", JsonUtility.ToJson("{}"), (data) =>
        {
            RedeemAirtimeExitRoom(JsonUtility.FromJson<RedeemAirTimeModel>(data));
        });
    }

    private void ExitRoom(RedeemAirTimeModel statusRedeem)
    {
    }

    private void RedeemAirtime(RedeemAirTimeModel statusRedeem)
    {
        CloseDialog();
        isRedeem = false;
    }

    /// <summary>
    /// The confirm dialog is removed before the reply is acted on. On Success, PlayersCount is
    /// reset to 0 and RoomId is set to the id captured at creation before the lobby scene loads;
    /// any other status shows its message.
    /// </summary>
    void RedeemAirtimeExitRoom(RedeemAirTimeModel statusRedeem)
    {
        CloseDialog();
        isRedeem = false;
        if (statusRedeem.status.code == BrApiConstants.BrStatusCode.Success)
        {
            io.Close();
            BrDelegate.BrRoomDelegate.PlayersCount = 0;
            BrDelegate.BrRoomDelegate.RoomId = id;
            LoadingSceneScript.StartLoadingScene("BrLoadScreen", "BrLobby", 0, null);
        }
        else
        {
            dialog.CreateNoPositivelDialog(parentDialog, statusRedeem.status.message);
        }
    }

    void CloseDialog ()
    {
        // Finds the dialog by its instantiated name, so it expects exactly one "FullDialog(Clone)"
        // under parentDialog.
        Destroy(parentDialog.transform.Find("FullDialog(Clone)").gameObject);
    }

    void FixedUpdate () {
        DisableExitButton();
    }
}
