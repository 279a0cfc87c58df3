/*
 * Runs the player's side of a round. A socket countdown opens a three-icon picker, and the player
 * either picks an icon and confirms it or asks for a random one. The choice is emitted to the
 * server as brp_donePlaying. Socket handlers registered in Start update the timers, the list of
 * players in the round and the Ready/Wait markers on other players' avatars, while FixedUpdate
 * polls the shared BrRoomDelegate.StateForPlaying string and switches between the picker and the
 * result view. The private flags tie these together: isPlayerDone decides whether a PLAYING state
 * shows the picker or the player's own result, and isRandoming blocks a second emit while one is
 * pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BrConstants;
using BrDelegate;
using BrUtilities;
using Constants;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnitySocketIO;
using UnitySocketIO.Events;
using Br.Models;

public class BrGamePlayingController : MonoBehaviour {
    public SocketIOController io;
    [Header ("Containers")]
    public GameObject playingContainer;
    public GameObject resultContainer;
    public GameObject playerContainer;
    public GameObject audioContainer;

    [Header ("Buttons")]
    public GameObject randomLight;
    public GameObject[] iconButtons;
    public GameObject randomButtons;
    public GameObject confirmButtons;

    [Header ("Others")]
    public Text countdownPlayingText;
    public Text countdownPlayingText2;
    public Text timerText;
    public Text timerText2;
    public GameObject waitingText;
    public GameObject ownResultIcon;
    /// <summary>
    /// Set true only after the server accepts this player's choice. It is cleared by
    /// brp_gameStarting, brp_beforeStart and the STARTING/WAITING states.
    /// </summary>
    private bool isPlayerDone;
    /// <summary>
    /// Used to find this player's own entry in the room's players and to skip this player's own
    /// avatar when setting Ready/Wait markers.
    /// </summary>
    private string userId;
    /// <summary>
    /// True from the moment a choice is emitted until the server rejects it or OpenSelectedIcon
    /// finishes. While it is true, ReadyChoose ignores both confirm and random clicks.
    /// </summary>
    private bool isRandoming;
    public Text sumTextResultText;
    /// <summary>
    /// Index into iconButtons (0, 1 or 2), set by a click or a random roll. The same value is sent
    /// as the bet key and used to pick the result sprite.
    /// </summary>
    int iconNumber;

    void Awake () {
        io.SetSocket (SocketConstants.GetBrSocketSetting ());
    }

    void Start () {
        // PlayerPrefs returns the second argument when no "UserId" key has been stored.
        userId = PlayerPrefs.GetString ("UserId", "5c495523e7c1ee39e1b01015");
        InitListener ();
        InitSocket ();
    }

    /**
     * @title Initialize socket.
     * @dev register the socket event handlers of the game.
     * @param None.
     * @return None.
     */
    private void InitSocket () {

        // Each of these calls only registers an io.On handler, so their order here has no effect
        // on when the events arrive.
        StartCountDown ();
        PlayerDone ();
        BeforeStart ();
        SetPlayingPlayers ();
    }

    /**
     * @title Setup onclick event..
     * @dev eiter Icon selected or random indicated.
     * @param None.
     * @return None.
     */
    private void InitListener () {
        // The buttons are wired to fixed indexes 0, 1 and 2, so iconButtons needs at least three
        // entries.
        iconButtons[0].GetComponent<Button> ().onClick.AddListener (() => {
            SelectIcons (0);
        });
        iconButtons[1].GetComponent<Button> ().onClick.AddListener (() => {
            SelectIcons (1);
        });
        iconButtons[2].GetComponent<Button> ().onClick.AddListener (() => {
            SelectIcons (2);
        });
        confirmButtons.GetComponent<Button> ().onClick.AddListener (() => {
            ReadyChoose (false);
        });
        randomButtons.GetComponent<Button> ().onClick.AddListener (() => {
            ReadyChoose (true);
        });
    }

    /**
     * @title Select Icons.
     * @dev highlight the selected icon and enable the confirm button.
     * @param int data
     * @return None.
     */
    private void SelectIcons (int icon) {
        
        this.iconNumber = icon;
        // SetColorIcons(false) dims every icon to 140 and disables confirm. The next lines
        // re-enable confirm and brighten only the chosen icon to 255. For example, picking 1
        // leaves icons 0 and 2 grey.
        SetColorIcons (false);
        confirmButtons.GetComponent<Image> ().color = new Color32 (255, 255, 255, 255);
        confirmButtons.GetComponent<Button> ().enabled = true;
        if (AllSetting.SettingAmb.Sound == "On") {
            audioContainer.transform.Find ("ClickSelect").GetComponent<AudioSource> ().Play ();
        }
        iconButtons[iconNumber].GetComponent<Animator> ().Play ("SelectedIcon");
        // Disabling the chosen button makes a repeated click on it do nothing until another pick
        // or a reset re-enables every icon.
        iconButtons[iconNumber].GetComponent<Button> ().enabled = false;
        iconButtons[iconNumber].GetComponent<Image> ().color = new Color32 (255, 255, 255, 255);
    }

    /**
     * @title Set color icons.
     * @dev reset the icons and disable the confirm button.
     * @param bool isDefault
     * @return None.
     */
    private void SetColorIcons (bool isDefault) {
        // Only SelectIcons re-enables confirm, so the confirm path can never send before an icon
        // has been picked in the current reset cycle.
        confirmButtons.GetComponent<Image> ().color = new Color32 (140, 140, 140, 255);
        confirmButtons.GetComponent<Button> ().enabled = false;
        // isDefault true gives 255 on all icons, the neutral picker. False gives 140, the dimmed
        // backdrop for one highlighted icon.
        byte brightness = 255;
        if (isDefault) {
            brightness = 255;
        } else {
            brightness = 140;
        }
        foreach (GameObject item in iconButtons) {
            item.GetComponent<Animator> ().Play ("DefaultIcon");
            item.GetComponent<Button> ().enabled = true;
            item.GetComponent<Image> ().color = new Color32 (brightness, brightness, brightness, 255);
        }
    }

    /**
     * @title Ready to choose.
     * @dev emit result to server for get result.
     * @param bool isRandom
     * @return None.
     */
    private void ReadyChoose (bool isRandom) {
        sumTextResultText.text = "";
        // The guard drops clicks while an emit is awaiting its reply or the result view is still
        // being opened.
        if (!isRandoming) {
            this.isRandoming = true;
            if (isRandom) {
                if (AllSetting.SettingAmb.Sound == "On") {
                    audioContainer.transform.Find ("ClickRandom").GetComponent<AudioSource> ().Play ();
                }
                // Resets the icons without a highlight and disables confirm, so a random choice
                // cannot be followed by a second send through confirm.
                SetColorIcons (true);
                var rand = new System.Random();
                // Next(0, 3) yields 0, 1 or 2. These match the icon indexes and the animation
                // names RandomEffect0 to RandomEffect2.
                this.iconNumber = rand.Next(0, 3);
                ViewUtility.GameView.SetActive (randomLight, false);
                ViewUtility.GameView.SetActive (randomLight, true);
                randomLight.GetComponent<Animator> ().Play ("RandomEffect" + iconNumber);
                var model = new BrBetModel {
                    key = iconNumber
                };
                // On success, the result view opens 0.85 seconds later while the randomLight
                // effect is showing. On any other status code, the guard is released so the player
                // can try again.
                io.Emit ("brp_donePlaying", JsonUtility.ToJson (model),
                    data => {
                        var eventResult = JsonUtility.FromJson<BrEnterRoomModel> (data);
                        if (eventResult.status.code.Equals (BrApiConstants.BrStatusCode.Success)) {
                            StartCoroutine (OpenSelectedIcon (0.85f));
                            // FixedUpdate's "PLAYING" branch then shows the result view rather
                            // than the picker for this round.
                            isPlayerDone = true;
                        } else {
                            this.isRandoming = false;
                        }
                    });
            } else {
                // The confirm path sends the iconNumber stored by the last SelectIcons call.
                ViewUtility.GameView.SetActive (randomLight, false);
                var model = new BrBetModel {
                    key = iconNumber
                };
                if (AllSetting.SettingAmb.Sound == "On") {
                    audioContainer.transform.Find ("Click").GetComponent<AudioSource> ().Play ();
                }
                
                io.Emit ("brp_donePlaying", JsonUtility.ToJson (model),
                    data => {
                        var eventResult = JsonUtility.FromJson<BrEnterRoomModel> (data);
                        if (eventResult.status.code.Equals (BrApiConstants.BrStatusCode.Success)) {
                            // With no delay, the result view replaces the picker on the reply.
                            StartCoroutine (OpenSelectedIcon (0));
                            isPlayerDone = true;
                        } else {
                            this.isRandoming = false;
                        }
                    });
            }

        }
    }

    /**
     * @title Open selected icons.
     * @dev open UI when result is out.
     * @param float time
     * @return None.
     */
    IEnumerator OpenSelectedIcon (float time) {
        yield return new WaitForSeconds (time);
        ViewUtility.GameView.SetActive (playingContainer.gameObject, false);
        ViewUtility.GameView.SetActive (resultContainer.gameObject, true);
        ViewUtility.GameView.SetActive (ownResultIcon.gameObject, true);

        // The player's own result shows the sprite for the index that was sent, whether it was
        // picked or rolled.
        ownResultIcon.GetComponent<Image> ().sprite = BrUtility.GetResultIcon (iconNumber);
        ViewUtility.GameView.SetActive (resultContainer.transform.Find ("Overlay").gameObject, false);
        ViewUtility.GameView.SetActive (randomLight, false);
        // Releases the click guard. isPlayerDone stays true, so a later PLAYING state still shows
        // the result rather than the picker.
        this.isRandoming = false;
    }

    /// <summary>
    /// Each branch sets StateForPlaying back to null, so a given state value is acted on in one
    /// FixedUpdate only; any other value is ignored.
    /// </summary>
    private void FixedUpdate () {
        // A new round resets isPlayerDone and stops coroutines, so a pending OpenSelectedIcon
        // cannot reopen the result view after everything is hidden.
        if (BrRoomDelegate.StateForPlaying == "STARTING" || BrRoomDelegate.StateForPlaying == "WAITING") {
            BrRoomDelegate.StateForPlaying = null;
            isPlayerDone = false;
            StopAllCoroutines ();
            ViewUtility.GameView.SetActive (ownResultIcon, false);
            ViewUtility.GameView.SetActive (randomLight, false);
            ViewUtility.GameView.SetActive (playingContainer, false);
            ViewUtility.GameView.SetActive (resultContainer, false);
        } else if (BrRoomDelegate.StateForPlaying == "RESULTING") {
            BrRoomDelegate.StateForPlaying = null;
            StopAllCoroutines ();
            ViewUtility.GameView.SetActive (randomLight, false);
            ViewUtility.GameView.SetActive (playingContainer, false);
            ViewUtility.GameView.SetActive (timerText.gameObject, false);
        } else if (BrRoomDelegate.StateForPlaying == "OPENING") {
            BrRoomDelegate.StateForPlaying = null;
            StopAllCoroutines ();
            ViewUtility.GameView.SetActive (randomLight, false);
            ViewUtility.GameView.SetActive (playingContainer, false);
            ViewUtility.GameView.SetActive (timerText.gameObject, false);
        } else if (BrRoomDelegate.StateForPlaying == "PLAYING") {
            BrRoomDelegate.StateForPlaying = null;
            StopAllCoroutines ();
            // IsBetting is taken from this player's own entry. If the user is not among the room's
            // players, IsBetting keeps its previous value.
            foreach (var player in BrRoomDelegate.RoomStatusModel.data.room.players) {
                if (player.player._id == this.userId) {
                    if (player.player.isPlaying) {
                        BrRoomDelegate.IsBetting = true;
                    } else {
                        BrRoomDelegate.IsBetting = false;
                        ViewUtility.GameView.SetActive (playingContainer, false);
                    }
                }
            }
            if (BrRoomDelegate.IsBetting) {
                // A player who has already chosen sees the result. Otherwise the picker is
                // reopened with neutral icons and confirm disabled.
                if (isPlayerDone) {
                    ViewUtility.GameView.SetActive (resultContainer, true);
                    ViewUtility.GameView.SetActive (ownResultIcon, true);
                    ViewUtility.GameView.SetActive (randomLight, false);
                } else {
                    ViewUtility.GameView.SetActive (playingContainer, true);
                    ViewUtility.GameView.SetActive (ownResultIcon, false);
                    ViewUtility.GameView.SetActive (randomLight, false);
                    SetColorIcons (true);
                }
            }
        }
    }

    /**
     * @title When player is done.
     * @dev show the ready ui for another player who has made a choice.
     * @param None.
     * @return None.
     */
    private void PlayerDone () {
        // The event names one player. The loop finds that player's avatar under playerContainer by
        // id and switches it from Wait to Ready, never for this player's own avatar.
        io.On ("brp_playerDone", socket => {
            var playerList = BrRoomDelegate.PlayerList;
            var playerModel = JsonUtility.FromJson<BrPlayerInOutDetailModel> (socket.data);
            foreach (var player in playerList) {
                // Avatars are child objects named by player id. Players without one are skipped.
                var getPlayer = playerContainer.transform.Find (player.player._id);
                if (getPlayer != null) {
                    if (getPlayer.name == playerModel.player.player._id) {
                        if (getPlayer && !player.player._id.Equals (userId)) {
                            ViewUtility.GameView.SetActive (getPlayer.transform.Find ("IsPlaying").transform.Find ("Ready").gameObject, true);
                            ViewUtility.GameView.SetActive (getPlayer.transform.Find ("IsPlaying").transform.Find ("Wait").gameObject, false);
                        }
                    }
                }
            }
        });
    }

    /**
     * @title Set icon playing at other player.
     * @dev do when start game.
     * @param None.
     * @return None.
     */
    private void SetPlayingOtherPlayer () {
        // When the choosing window opens, every other listed player's avatar shows Wait.
        // brp_playerDone later flips each one to Ready.
        foreach (var player in BrRoomDelegate.PlayerList) {
            var getPlayer = playerContainer.transform.Find (player.player._id);
            if (getPlayer != null) {
                
                if (getPlayer && !player.player._id.Equals (userId)) {
                    var isPlaying = getPlayer.transform.Find ("IsPlaying").gameObject;
                    ViewUtility.GameView.SetActive (isPlaying, true);
                    ViewUtility.GameView.SetActive (isPlaying.transform.Find ("Ready").gameObject, false);
                    ViewUtility.GameView.SetActive (isPlaying.transform.Find ("Wait").gameObject, true);
                }
            }
        }
    }

    /**
     * @title start countdown.
     * @dev count down from server and check if your not joined room and show wait ui else show playing ui.
     * @param None.
     * @return None.
     */
    private void StartCountDown () {
        // Fires once per countdown tick with the remaining seconds in cd.
        io.On ("brp_countdownToStart", socket => {
            var data = JsonUtility.FromJson<BrCooldownModel> (socket.data);
            BrUtility.SetActiveDisplay (timerText.gameObject, true);
            // Pads to two digits: cd 7 gives "00:07" and cd 12 gives "00:12".
            timerText.text = data.data.cd >= 10 ? "00:" + data.data.cd.ToString () : "00:0" + data.data.cd.ToString ();
            timerText2.text = data.data.cd >= 10 ? "00:" + data.data.cd.ToString () : "00:0" + data.data.cd.ToString ();
            countdownPlayingText.text = data.data.cd.ToString ();
            countdownPlayingText2.text = data.data.cd.ToString ();
            // Players not in the round get the waiting text. This handler never hides it.
            if (!BrRoomDelegate.IsBetting) {
                ViewUtility.GameView.SetActive (waitingText, true);
            }

            // The picker opens when cd reaches playingTime and closes when cd reaches 0. For
            // example, with playingTime 10 the player has ticks 10 down to 1 to choose.
            if (data.data.cd == data.data.playingTime) {
                SetPlayingOtherPlayer ();
                BrUtility.SetActiveDisplay (playingContainer.gameObject, true);
                ViewUtility.GameView.SetActive (randomLight, false);
                SetColorIcons (true);

            } else if (data.data.cd == 0) {
                // Stopping coroutines here also cancels a still pending OpenSelectedIcon.
                StopAllCoroutines ();
                ViewUtility.GameView.SetActive (playingContainer.gameObject, false);
                ViewUtility.GameView.SetActive (randomLight, false);
            }
        });
    }

    /**
     * @title Set playing players.
     * @dev set player who is get into to game.
     * @param None.
     * @return None.
     */
    private void SetPlayingPlayers () {
        // Marks this client as betting and replaces PlayerList with the starting players, which
        // the Ready/Wait handlers then iterate.
        io.On ("brp_gameStarting", socket => {
            isPlayerDone = false;
            BrRoomDelegate.IsBetting = true;
            BrRoomDelegate.PlayerList = JsonUtility.FromJson<BrGameStartingModel> (socket.data).data.start;
        });

    }

    /**
     * @title Before start.
     * @dev reset button when is playing again.
     * @param None.
     * @return None.
     */
    private void BeforeStart () {
        // Clears both flags, so the picker and the emit guard start fresh for the next round.
        io.On ("brp_beforeStart", socket => {
            ViewUtility.GameView.SetActive (randomLight, false);
            isPlayerDone = false;
            isRandoming = false;
        });
    }
}
