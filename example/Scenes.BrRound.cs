// The start's scene registration for BrGameScene's round views, added by its build after the room's own controllers:
// the result and summary view, the pick window and the focus handling, on the views the room already holds.
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class Scenes
{
    static partial void AddRoundViews()
    {
        // Seats, result area, sounds, waiting text, exit button and dialogs come with the room's own controllers.
        BrGamePlayerAndRoomDetailController room = Object.FindObjectOfType<BrGamePlayerAndRoomDetailController>();
        BrGameController game = Object.FindObjectOfType<BrGameController>();
        GameObject players = room.playerContainer.gameObject;
        GameObject result = room.resultContainer;
        GameObject audio = game.audioContainer;

        GameObject ownIcon = RoundChild(result, "OwnIcon", false, typeof(Image), typeof(Animator));
        Text scoreSum = RoundChild(result, "ScoreSum", true, typeof(Text)).GetComponent<Text>();
        Text timer = Root<Text>("Timer");
        timer.gameObject.SetActive(false);

        // The result view comes first: neither view may rely on the other polling the room status before it.
        BrGameResultController results = Root<BrGameResultController>("Results");
        BrGamePlayingController playing = Root<BrGamePlayingController>("Round");
        GameObject picker = RoundChild(playing.gameObject, "Picker", false);
        GameObject summary = RoundChild(results.gameObject, "Summary", false);

        playing.playingContainer = picker;
        playing.iconButtons = new[]
        {
            RoundChild(picker, "Icon0", true, typeof(Image), typeof(Button), typeof(Animator)),
            RoundChild(picker, "Icon1", true, typeof(Image), typeof(Button), typeof(Animator)),
            RoundChild(picker, "Icon2", true, typeof(Image), typeof(Button), typeof(Animator))
        };
        playing.confirmButtons = RoundChild(picker, "Confirm", true, typeof(Image), typeof(Button));
        playing.randomButtons = RoundChild(picker, "Random", true, typeof(Image), typeof(Button));
        playing.randomLight = RoundChild(picker, "RandomLight", false, typeof(Animator));
        playing.resultContainer = result;
        playing.playerContainer = players;
        playing.audioContainer = audio;
        playing.waitingText = game.waitingText;
        playing.ownResultIcon = ownIcon;
        playing.sumTextResultText = scoreSum;
        playing.timerText = timer;
        playing.timerText2 = RoundChild(timer.gameObject, "Timer2", true, typeof(Text)).GetComponent<Text>();
        playing.countdownPlayingText = RoundChild(timer.gameObject, "Seconds", true, typeof(Text)).GetComponent<Text>();
        playing.countdownPlayingText2 = RoundChild(timer.gameObject, "Seconds2", true, typeof(Text)).GetComponent<Text>();

        results.parentDialog = room.parentDialog;
        results.resultContainer = result.transform;
        results.summaryContainer = summary.transform;
        results.summaryItemContainer = RoundChild(summary, "Rows", true).transform;
        results.nextButton = RoundChild(summary, "Next", true, typeof(Image), typeof(Button)).GetComponent<Button>();
        results.exitToLobbyContainer = RoundChild(results.gameObject, "ExitToLobby", false);
        results.exitToLobbyText = RoundChild(results.exitToLobbyContainer, "ExitToLobbyText", true, typeof(Text)).GetComponent<Text>();
        results.playingContainer = picker;
        results.playerContainer = players;
        results.audioContainer = audio;
        results.sumTextResultText = scoreSum;
        results.ownResultIcon = ownIcon;
        results.timerText = timer;
        // One layout for the five icon places and one for both kinds of summary row.
        results.leftIconPrefab = results.leftTopIconPrefab = results.centerIconPrefab = results.rightTopIconPrefab
            = results.rightIconPrefab = Host.LoadPrefab("BrResultIcon");
        results.ownSummaryPrefab = results.otherSummaryPrefab = Host.LoadPrefab("BrSummaryRow");

        BrForegroundBackgroundHandlingController focus = Root<BrForegroundBackgroundHandlingController>("RoundFocusHandling");
        focus.playingContainer = picker;
        focus.resultContainer = result;
        focus.summaryContainer = summary;
        focus.audioContainer = audio;
        focus.exitButton = Object.FindObjectOfType<BrInfoController>().exitButton;
    }

    /// <summary>A child of a round view with its components, shown or hidden as the scene opens.</summary>
    static GameObject RoundChild(GameObject parent, string name, bool shown, params Type[] components)
    {
        GameObject child = Child(parent.transform, name, components);
        child.SetActive(shown);
        return child;
    }
}
