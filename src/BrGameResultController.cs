/*
 * Drives the end-of-round result display: the socket events "brp_countdownTimesUp",
 * "brp_resultTimer" and "brp_beforeStart" move the screen from per-seat result icons, to a scored
 * summary list with an exit-to-lobby countdown, and back to a cleared board. FixedUpdate also
 * reacts to room states that other code writes into BrDelegate.BrRoomDelegate.StateForResult.
 * Result icons are placed by seat relative to the local player's OwnSequence. PlayResultAnimation
 * then finds them by the "Result" tag and animates them against the local player's winLoseScore
 * entries. The shared showSummary and isStateOpening flags stop the summary and the icons from
 * being built twice in one round.
 */
using System.Collections;
using System.Linq;
using Br.Models;
using BrConstants;
using BrUtilities;
using Reusable.Models;
using UnityEngine;
using UnityEngine.UI;
using UnitySocketIO;
using UnitySocketIO.Events;
using Utilities;
using ViewUtility;

public class BrGameResultController : BaseGameController
{

    public SocketIOController io;

    public Transform resultContainer;
    public Transform summaryContainer;
    public Transform summaryItemContainer;
    public GameObject playingContainer;
    public GameObject playerContainer;
    public GameObject audioContainer;
    public Text sumTextResultText;
    public GameObject ownResultIcon;
    public Text timerText;
    public GameObject exitToLobbyContainer;
    public Button nextButton;
    public Text exitToLobbyText;

    [Header("ResultPrefabs")]
    public GameObject leftIconPrefab;
    public GameObject leftTopIconPrefab;
    public GameObject centerIconPrefab;
    public GameObject rightIconPrefab;
    public GameObject rightTopIconPrefab;
    public GameObject ownSummaryPrefab;
    public GameObject otherSummaryPrefab;

    /// <summary>
    /// Player id from PlayerPrefs; it is matched against each summary entry's _id and against the
    /// names of the player container objects.
    /// </summary>
    private string userId;
    int countDownTimes;
    /// <summary>
    /// True once the summary list has been built for the current result timer, so repeated
    /// "brp_resultTimer" ticks do not rebuild it.
    /// </summary>
    bool showSummary;
    /// <summary>
    /// Set by SetResultIcons from the local player's summary entry and read by PlayResultAnimation;
    /// if the local id is missing from a result, the previous round's value stays.
    /// </summary>
    bool userIsPlaying;
    int ownSequence;
    float ResultDelay = 1.5f;
    /// <summary>
    /// True after an OPENING state has built the icons; it makes the next "brp_countdownTimesUp"
    /// keep them, and "brp_beforeStart" clears it.
    /// </summary>
    bool isStateOpening;

    void Awake()
    {
        io.SetSocket(Constants.SocketConstants.GetBrSocketSetting());
    }

    void Start()
    {
        // The fallback id is used only when no "UserId" has been stored.
        userId = PlayerPrefs.GetString("UserId", "000000000000000000000001");
        InitSocket();
    }

    void InitSocket()
    {
        // These calls only register socket listeners and a click handler, so nothing is shown
        // until the matching event arrives.
        StartResulting();
        BeforeStart();
        ResultTimer();
        nextButton.onClick.AddListener (() => SkipResult());
    }

    /// <summary>
    /// Each pending state is handled once, because every case sets StateForResult back to null;
    /// StopAllCoroutines cancels a running PlayResultAnimation so a new state can't be overwritten
    /// by its later steps.
    /// </summary>
    void FixedUpdate () {
        // With one player or none left, the exit-to-lobby countdown is hidden on every physics
        // tick, even while a summary is showing.
        if (BrDelegate.BrRoomDelegate.PlayersCount <= 1) {
            GameView.SetActive(exitToLobbyContainer, false);
        }

        switch (BrDelegate.BrRoomDelegate.StateForResult) {
            case "WAITING":
                BrDelegate.BrRoomDelegate.StateForResult = null;
                StopAllCoroutines();
                CloseResulting();
                break;
            case "STARTING":
                BrDelegate.BrRoomDelegate.StateForResult = null;
                StopAllCoroutines();
                break;
            case "PLAYING":
                BrDelegate.BrRoomDelegate.StateForResult = null;
                StopAllCoroutines();
                showSummary = false;
                break;
            // Joining while results are being shown: StartResultOpening removes the delay, and the
            // icons are built with isDealMeIn true, so SetResultIcons doesn't start the animation
            // itself and it is started here instead.
            case "OPENING":
                BrDelegate.BrRoomDelegate.StateForResult = null;
                StartResultOpening();
                GameView.SetActive(resultContainer.gameObject, true);
                GameView.SetActive(resultContainer.transform.Find("Overlay").gameObject, true);
                SetResultIcons(BrDelegate.BrRoomDelegate.ResultModel, true);
                StartCoroutine(PlayResultAnimation(BrDelegate.BrRoomDelegate.ResultModel, true));
                break;
            case "RESULTING":
                BrDelegate.BrRoomDelegate.StateForResult = null;
                StopAllCoroutines();
                CloseResulting();
                showSummary = false;
                break;
        }
    }

    void StartResulting()
    {
        // Fired when the round's countdown ends; it hides the timer and the playing view and shows
        // the result container, then builds icons and refreshes balances from the result payload.
        io.On("brp_countdownTimesUp", socket =>
        {
            sumTextResultText.text = "";
            GameView.SetActive(resultContainer.gameObject, true);
            GameView.SetActive(timerText.gameObject, false);
            GameView.SetActive(playingContainer.gameObject, false);
            HideIsPlayingContainer();
            if (!isStateOpening)
            {
                // Old icons are destroyed first; otherwise PlayResultAnimation, which finds icons by
                // the "Result" tag, would index into a mix of old and new ones. Icons built on
                // joining during OPENING stay.
                Utility.DestroyObjectsByTag("Result");
                // Resets the delay that StartResultOpening set to zero.
                ResultDelay = 1.5f;
                showSummary = false;
                // The payload carries one summary entry per seat, and that list is used both for
                // the icons and for the balance labels.
                BrResultModel results = JsonUtility.FromJson<BrResultModel>(socket.data);
                GameView.SetActive(resultContainer.transform.Find("Overlay").gameObject, true);
                SetResultIcons(results, false);
                UpdatePlayerBalance(results.data.summary);
            }
            
        });
    }

    /// <summary>
    /// Resets every other visible player's ready marker to its waiting look and then hides it; the
    /// local player's container, named by userId, is left alone.
    /// </summary>
    void HideIsPlayingContainer () {
        GameObject[] playerContainers = GameObject.FindGameObjectsWithTag("PlayerContainer");
        foreach (GameObject player in playerContainers) {
            if (player.name != userId && player.activeSelf) {
                GameView.SetActive(player.transform.Find("IsPlaying").gameObject.transform.Find("Wait").gameObject, true);
                GameView.SetActive(player.transform.Find("IsPlaying").gameObject.transform.Find("Ready").gameObject, false);
                GameView.SetActive(player.transform.Find("IsPlaying").gameObject, false);
            }
        }
    }

    void StartResultOpening () {
        isStateOpening = true;
        ResultDelay = 0f;
    }

    /// <summary>
    /// Handles each tick of the post-result countdown; cd is the number of seconds left, as sent by
    /// the server.
    /// </summary>
    void ResultTimer()
    {
        io.On("brp_resultTimer", socket =>
        {
            sumTextResultText.text = "";
            BrDelegate.BrRoomDelegate.IsBetting = false;
            HideIsPlayingContainer();
            GameView.SetActive(timerText.gameObject, false);
            GameView.SetActive(playingContainer.gameObject, false);
            GameView.SetActive(ownResultIcon.gameObject, false);
            // The icon view is closed on every tick, because from here on only the summary list is
            // shown.
            GameView.SetActive(resultContainer.gameObject, false);
            GameView.SetActive(resultContainer.transform.Find("Overlay").gameObject, false);

            BrCooldownModel brCooldownModel = JsonUtility.FromJson<BrCooldownModel>(socket.data);
            // The same payload is parsed twice, once for the countdown value and once for the
            // summary entries.
            BrResultModel result = JsonUtility.FromJson<BrResultModel>(socket.data);
            countDownTimes = brCooldownModel.data.cd;
            // The summary is built on the first tick whose cd is above 5 and not again; if the
            // ticks start at 5 or below, no summary appears that round.
            if (showSummary == false && countDownTimes > 5)
            {
                GameView.SetActive(summaryContainer.gameObject, true);
                DisplaySummary(result);
                showSummary = true;
            }

            if (exitToLobbyContainer.activeSelf == true && countDownTimes >= 0)
            {
                // The exit label shows cd plus 5, so cd 10 shows "15"; at cd 0 it reads "5", which
                // appears to carry on into "brp_beforeStart", whose label is cd minus 1.
                exitToLobbyText.text = (countDownTimes + 5).ToString();
            }

            if (countDownTimes == 1) {
                // At one second left, a flag is raised for other code that reads CheckStatus.
                BrDelegate.BrRoomDelegate.CheckStatus = true;
            }

            if (countDownTimes.Equals(0))
            {
                CloseResulting();
                showSummary = false;
            }
        });
    }

    /// <summary>
    /// Handles the countdown before the next round starts, and clears both round flags so that the
    /// next result is built fresh.
    /// </summary>
    void BeforeStart()
    {
        io.On("brp_beforeStart", socket =>
        {
            sumTextResultText.text = "";
            GameView.SetActive(timerText.gameObject, false);
            HideIsPlayingContainer();
            showSummary = false;
            isStateOpening = false;
            BrCooldownModel brCooldownModel = JsonUtility.FromJson<BrCooldownModel>(socket.data);
            countDownTimes = brCooldownModel.data.cd;
            // With two or more seconds left, any summary still showing is removed and betting
            // stays closed.
            if (countDownTimes >= 2)
            {
                CloseResulting();
                BrDelegate.BrRoomDelegate.IsBetting = false;
            }

            // For example, cd 3 shows "2"; at cd 1 the label is cleared right after being set to
            // "0".
            exitToLobbyText.text = (countDownTimes - 1).ToString();

            if (countDownTimes.Equals(1))
            {
                GameView.SetActive(exitToLobbyContainer, false);
                // Betting opens at the last second, and the exit-to-lobby view is hidden at the
                // same moment.
                BrDelegate.BrRoomDelegate.IsBetting = true;
                exitToLobbyText.text = "";
            }
        });
    }

    void SkipResult()
    {
        // Asks the server to skip the rest of the result; only a Success status closes the
        // summary, and any other status shows its message in a dialog.
        io.Emit("brp_skipResult", JsonUtility.ToJson("{}"), (data) =>
        {
            StatusModel status = JsonUtility.FromJson<StatusModel>(data);
            if (status.status.code.Equals(BrApiConstants.BrStatusCode.Success))
            {
                CloseResulting();
            }
            else
            {
                dialog.CreateNoPositivelDialog(parentDialog, status.status.message);
            }
        });
    }

    /// <summary>
    /// Unity's tag lookup returns only active objects, so the summary container is switched on
    /// while its "ResultSummary" items are destroyed and then switched off again.
    /// </summary>
    void CloseResulting()
    {
        GameView.SetActive(summaryContainer.gameObject, true);
        Utility.DestroyObjectsByTag("ResultSummary");
        GameView.SetActive(summaryContainer.gameObject, false);
        BrDelegate.BrRoomDelegate.IsBetting = false;
    }

    /// <summary>
    /// Records whether the local player took part, builds icons for the other seats, and starts the
    /// animation only when the icons are not being built for a player who is joining.
    /// </summary>
    void SetResultIcons(BrResultModel brResultModel, bool isDealMeIn)
    {
        GameView.SetActive(ownResultIcon, false);

        foreach (var item in brResultModel.data.summary)
        {
            if (item._id == userId && item._id != null)
            {
                if (item.isPlaying == true)
                {
                    userIsPlaying = true;
                }
                else
                {
                    userIsPlaying = false;
                }
            }
        }

        // OwnSequence selects one of six seat layouts; a value outside 0–5 builds no icons, so
        // PlayResultAnimation then finds only icons that already exist.
        switch (BrDelegate.BrRoomDelegate.OwnSequence)
        {
            case 0:
                CreateIconSequenceAsZero(brResultModel);
                break;
            case 1:
                CreateIconSequenceAsOne(brResultModel);
                break;
            case 2:
                CreateIconSequenceAsTwo(brResultModel);
                break;
            case 3:
                CreateIconSequenceAsThree(brResultModel);
                break;
            case 4:
                CreateIconSequenceAsFour(brResultModel);
                break;
            case 5:
                CreateIconSequenceAsFive(brResultModel);
                break;
        }

        if (isDealMeIn == false)
        {
            StartCoroutine(PlayResultAnimation(brResultModel, false));
        }
    }

    /// <summary>
    /// The short wait comes before the tag search, so the search runs after the icons for this
    /// round have been created.
    /// </summary>
    private IEnumerator PlayResultAnimation(BrResultModel allResult, bool isDealMeIn)
    {
        yield return new WaitForSeconds(0.5f);
        GameObject[] iconResults = GameObject.FindGameObjectsWithTag("Result");
        sumTextResultText.text = "";
        if (userIsPlaying)
        {
            GameView.SetActive(sumTextResultText.gameObject, true);
            foreach (var item in allResult.data.summary)
            {
                if (item._id == userId && item.isPlaying == true)
                {
                    // Score i is shown on the i-th tagged icon, so the number of scores and the
                    // number of icons found are expected to line up.
                    for (int i = 0; i < item.winLoseScore.Length; i++)
                    {
                        iconResults[i].transform.Find("Result").GetComponent<Image>().sprite = BrUtility.GetWinLoseImage(item.winLoseScore[i]);
                        GameView.SetActive(ownResultIcon, false);
                        // Turning the icon off and on again before playing Default restarts its
                        // animator from the beginning for each opponent.
                        GameView.SetActive(ownResultIcon, true);
                        ownResultIcon.GetComponent<Animator>().Play(ownResultIcon.name + "Default");
                        yield return new WaitForSeconds(0.1f);
                        // A positive score plays the local icon's win clip and the opponent's
                        // plain fight clip; a negative score does the reverse, and a zero score
                        // plays the fight clip on both, with a separate draw sound.
                        if (item.winLoseScore[i] > 0)
                        {
                            ownResultIcon.GetComponent<Animator>().Play(ownResultIcon.name + "FightWin");
                            iconResults[i].GetComponent<Animator>().Play(iconResults[i].name + "Fight");
                            if (AllSetting.SettingAmb.Sound == "On")
                            {
                                audioContainer.transform.Find("WinSound").GetComponent<AudioSource>().Play();
                            }
                        }
                        else if (item.winLoseScore[i] == 0)
                        {
                            ownResultIcon.GetComponent<Animator>().Play(ownResultIcon.name + "Fight");
                            iconResults[i].GetComponent<Animator>().Play(iconResults[i].name + "Fight");
                            if (AllSetting.SettingAmb.Sound == "On")
                            {
                                audioContainer.transform.Find("DrawSound").GetComponent<AudioSource>().Play();
                            }
                        }
                        else
                        {
                            ownResultIcon.GetComponent<Animator>().Play(ownResultIcon.name + "Fight");
                            iconResults[i].GetComponent<Animator>().Play(iconResults[i].name + "FightWin");
                            if (AllSetting.SettingAmb.Sound == "On")
                            {
                                audioContainer.transform.Find("LoseSound").GetComponent<AudioSource>().Play();
                            }
                        }

                        // Players who join during OPENING see all the steps with no pause between
                        // them.
                        if (isDealMeIn == false)
                        {
                            yield return new WaitForSeconds(1f);
                        }
                        else
                        {
                            yield return new WaitForSeconds(0f);
                        }

                        // Each score is appended with its sign and the total is added after the
                        // last one; for example, scores [2,-1,0] give "+2", then "+2-1", then
                        // "+2-1+0 = 1" followed by the fixed suffix.
                        if (i != item.winLoseScore.Length - 1)
                        {
                            sumTextResultText.text = sumTextResultText.text + (item.winLoseScore[i] >= 0 ? "+" + item.winLoseScore[i].ToString() : item.winLoseScore[i].ToString());
                        }
                        else
                        {
                            sumTextResultText.text = sumTextResultText.text + (item.winLoseScore[i] >= 0 ? "+" + item.winLoseScore[i].ToString() + " = " + item.winLoseScore.Sum() + " คะแนน" : item.winLoseScore[i].ToString() + " = " + item.winLoseScore.Sum() + " คะแนน");
                        }

                    }
                }
            }
        }
        else
        {
            // A player who isn't playing sees only each opponent icon's fight clip, and no score
            // line.
            GameView.SetActive(sumTextResultText.gameObject, false);
            foreach (var item in iconResults)
            {
                GameView.SetActive(ownResultIcon, false);
                item.GetComponent<Animator>().Play(item.name + "Fight");
                if (isDealMeIn == false)
                {
                    yield return new WaitForSeconds(1f);
                }
                else
                {
                    yield return new WaitForSeconds(0f);
                }
            }
        }
    }

    /// <summary>
    /// Seat layout for OwnSequence 0; the other five methods rotate the same layout. For own
    /// sequence k, seat s goes to position (s − k) mod 6, where 1 is left, 2 is left-top, 3 is
    /// center, 4 is right-top and 5 is right. The player's own seat gets no icon.
    /// </summary>
    private void CreateIconSequenceAsZero(BrResultModel results)
    {

        foreach (var item in results.data.summary)
        {
            switch (item.sequence)
            {
                case 1:
                    CreateResultCard(item, leftIconPrefab);
                    break;
                case 2:
                    CreateResultCard(item, leftTopIconPrefab);
                    break;
                case 3:
                    CreateResultCard(item, centerIconPrefab);
                    break;
                case 4:
                    CreateResultCard(item, rightTopIconPrefab);
                    break;
                case 5:
                    CreateResultCard(item, rightIconPrefab);
                    break;
            }
        }
    }

    /// <summary>
    /// For example, with own sequence 1, seat 0 gives (0 − 1) mod 6 = 5, which is the right
    /// position.
    /// </summary>
    private void CreateIconSequenceAsOne(BrResultModel results)
    {

        foreach (var item in results.data.summary)
        {
            switch (item.sequence)
            {
                case 0:
                    CreateResultCard(item, rightIconPrefab);
                    break;
                case 2:
                    CreateResultCard(item, leftIconPrefab);
                    break;
                case 3:
                    CreateResultCard(item, leftTopIconPrefab);
                    break;
                case 4:
                    CreateResultCard(item, centerIconPrefab);
                    break;
                case 5:
                    CreateResultCard(item, rightTopIconPrefab);
                    break;
            }
        }
    }

    private void CreateIconSequenceAsTwo(BrResultModel results)
    {
        foreach (var item in results.data.summary)
        {
            switch (item.sequence)
            {
                case 0:
                    CreateResultCard(item, rightTopIconPrefab);
                    break;
                case 1:
                    CreateResultCard(item, rightIconPrefab);
                    break;
                case 3:
                    CreateResultCard(item, leftIconPrefab);
                    break;
                case 4:
                    CreateResultCard(item, leftTopIconPrefab);
                    break;
                case 5:
                    CreateResultCard(item, centerIconPrefab);
                    break;
            }
        }
    }

    /// <summary>
    /// With own sequence 3, seat 0 lands at 3, the center position, and seat 5 lands at 2, the
    /// left-top position.
    /// </summary>
    private void CreateIconSequenceAsThree(BrResultModel results)
    {
        foreach (var item in results.data.summary)
        {
            switch (item.sequence)
            {
                case 0:
                    CreateResultCard(item, centerIconPrefab);
                    break;
                case 1:
                    CreateResultCard(item, rightTopIconPrefab);
                    break;
                case 2:
                    CreateResultCard(item, rightIconPrefab);
                    break;
                case 4:
                    CreateResultCard(item, leftIconPrefab);
                    break;
                case 5:
                    CreateResultCard(item, leftTopIconPrefab);
                    break;
            }
        }
    }

    private void CreateIconSequenceAsFour(BrResultModel results)
    {
        foreach (var item in results.data.summary)
        {
            switch (item.sequence)
            {
                case 0:
                    CreateResultCard(item, leftTopIconPrefab);
                    break;
                case 1:
                    CreateResultCard(item, centerIconPrefab);
                    break;
                case 2:
                    CreateResultCard(item, rightTopIconPrefab);
                    break;
                case 3:
                    CreateResultCard(item, rightIconPrefab);
                    break;
                case 5:
                    CreateResultCard(item, leftIconPrefab);
                    break;
            }
        }
    }

    private void CreateIconSequenceAsFive(BrResultModel results)
    {
        foreach (var item in results.data.summary)
        {
            switch (item.sequence)
            {
                case 0:
                    CreateResultCard(item, leftIconPrefab);
                    break;
                case 1:
                    CreateResultCard(item, leftTopIconPrefab);
                    break;
                case 2:
                    CreateResultCard(item, centerIconPrefab);
                    break;
                case 3:
                    CreateResultCard(item, rightTopIconPrefab);
                    break;
                case 4:
                    CreateResultCard(item, rightIconPrefab);
                    break;
            }
        }
    }

    /// <summary>
    /// Only seats that are playing get an icon: the bet choice sets the main sprite, and the sign
    /// of gain picks the win or lose overlay.
    /// </summary>
    private void CreateResultCard(BrSummaryModel result, GameObject iconPrefab)
    {
        if (result.isPlaying == true)
        {
            GameObject resultIcon = Instantiate(iconPrefab);
            // Instantiate appends "(Clone)", which is seven characters, so "LeftIcon(Clone)"
            // becomes "LeftIcon"; PlayResultAnimation builds animation state names from this
            // trimmed name.
            resultIcon.name = resultIcon.name.Substring(0, resultIcon.name.Length - 7);
            resultIcon.GetComponent<Image>().sprite = BrUtility.GetResultIcon(result.betSelect);
            resultIcon.transform.Find("Result").GetComponent<Image>().sprite = BrUtility.GetWinLoseImage(result.gain);
            resultIcon.transform.SetParent(resultContainer, false);
        }
    }


    /// <summary>
    /// Removes the result icons and any old summary rows, shows the exit-to-lobby countdown, and
    /// adds one row per entry.
    /// </summary>
    private void DisplaySummary(BrResultModel summary)
    {
        GameView.SetActive(summaryContainer.gameObject, true);
        Utility.DestroyObjectsByTag("Result");
        Utility.DestroyObjectsByTag("ResultSummary");
        GameView.SetActive(exitToLobbyContainer, true);

        foreach (var item in summary.data.summary)
        {
            // The local player always gets the own-style row, even if they did not play; other
            // players get a row only when they played and have an id.
            if (item._id != null && item._id.Equals(userId))
            {
                CreateSummaryItem(item, ownSummaryPrefab);
            }
            else if (item._id != null && item.isPlaying == true)
            {
                CreateSummaryItem(item, otherSummaryPrefab);
            }
        }

        if (AllSetting.SettingAmb.Sound == "On")
        {
            audioContainer.transform.Find("Result").GetComponent<AudioSource>().Play();
        }

    }

    private void CreateSummaryItem(BrSummaryModel result, GameObject summaryPrefab)
    {
        Color green = new Color(103f / 255f, 198f / 255f, 91f / 255f);
        Color red = new Color(232f / 255f, 116f / 255f, 114f / 255f);

        string summary = "";
        // The total of all scores is used in the closing part of the score text.
        var sum = result.winLoseScore.Sum();
        
        GameObject summaryItem = Instantiate(summaryPrefab);

        summaryItem.transform.Find("Name").GetComponent<Text>().text = result.profile.nickname;
        summaryItem.transform.Find("Avatar").GetComponent<Image>().sprite = Utility.GetFrontAvatar(result.profile.avatar);

        summaryItem.transform.Find("Icon").GetComponent<Image>().sprite = BrUtility.GetPlayingIcon(result.betSelect);
        summaryItem.transform.Find("Balance").GetComponent<Text>().text = AmountUtility.MoneyFormatter(result.wallet.balance);
        

        // A single score is shown as "n" plus the suffix. Several scores are shown in brackets:
        // [2,-1,3] give "(2", then the signed forms of -1 and 3, then "= 4" plus the suffix and a
        // closing bracket.
        for (int i = 0; i < result.winLoseScore.Length; i++)
        {
            if (result.winLoseScore.Length == 1)
            {
                summary = result.winLoseScore[i].ToString() + " คะแนน";
            }
            else if (i == 0)
            {
                summary = summary + "(" + result.winLoseScore[i];
            }
            else if (i == result.winLoseScore.Length - 1)
            {
                summary = summary + " " + BrUtility.GetNumberWithSigned(result.winLoseScore[i]) + " = " + sum + " คะแนน)";
            }
            else
            {
                summary = summary + " " + BrUtility.GetNumberWithSigned(result.winLoseScore[i]);
            }
        }

        // A gain of zero counts as a win here: it is shown in green with a "+" sign.
        if (result.gain >= 0)
        {
            summaryItem.transform.Find("SumGainText").GetComponent<Text>().color = green;
            summaryItem.transform.Find("SumGainText").GetComponent<Text>().text = "+" + AmountUtility.MoneyFormatter(result.gain);
        }
        else
        {
            summaryItem.transform.Find("SumGainText").GetComponent<Text>().color = red;
            summaryItem.transform.Find("SumGainText").GetComponent<Text>().text = AmountUtility.MoneyFormatter(result.gain);
        }

        summaryItem.transform.Find("ScoreText").GetComponent<Text>().text = summary;
        summaryItem.transform.SetParent(summaryItemContainer, false);
    }

    /// <summary>
    /// Refreshes the balance label of each seat that has a child under playerContainer named
    /// exactly by that player's id; entries with no such child are skipped.
    /// </summary>
    void UpdatePlayerBalance(System.Collections.Generic.List<BrSummaryModel> summary)
    {
        foreach (var item in summary)
        {
            Transform container = playerContainer.transform.Find(item._id);
            if (container != null && item._id.Equals(container.name))
            {
                container.transform.Find("BalanceText").GetComponent<Text>().text = AmountUtility.MoneyFormatter(item.wallet.balance);
            }
        }
    }

}
