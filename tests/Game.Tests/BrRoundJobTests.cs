// Jobs of a Br round at the table (BrGameScene): the whole round, re-sync with the room, airtime and focus; on the
// server stand-in with a fast round tick. A room runs its rounds while a real user sits in it; its computer players
// sit down with the first one.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using BrDelegate;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utilities;
using Xunit;
using Object = UnityEngine.Object;

public class BrRoundJobTests : BrTest
{
    const int Tick = 60;

    public BrRoundJobTests() : base(Tick)
    {
    }

    /// <summary>
    /// Runs frames until the condition holds, with game time kept at one second per server tick (the server's rounds
    /// count a tick as a second, and the client's waits are in game seconds); fails after 100 ticks.
    /// </summary>
    static void Until(Func<bool> done, string what)
    {
        Stopwatch clock = Stopwatch.StartNew();
        double last = 0;
        while (!done())
        {
            Assert.True(clock.ElapsedMilliseconds < 100 * Tick, "timed out waiting for " + what + "\n" + Host.Screen());
            Thread.Sleep(1);
            double now = clock.Elapsed.TotalMilliseconds;
            Host.Step((float)((now - last) / Tick));
            last = now;
        }
    }

    /// <summary>Opens the table as the lobby leaves it: the user's token and id stored, the room chosen.</summary>
    static void Enter(string token, string userId, string roomId)
    {
        PlayerPrefs.SetString("Token", token);
        PlayerPrefs.SetString("UserId", userId);
        BrRoomDelegate.RoomId = roomId;
        SceneManager.LoadScene("BrGameScene");
        Until(() => GameObject.Find(userId) != null && BrRoomDelegate.RoomStatusModel != null, "the own seat and the room's status");
    }

    /// <summary>The seat's round badge: "Wait", "Ready" or "" when hidden.</summary>
    static string Badge(string playerId)
    {
        Transform badge = GameObject.Find(playerId)?.transform.Find("IsPlaying");
        if (badge == null || !badge.gameObject.activeSelf)
        {
            return "";
        }
        return badge.Find("Ready").gameObject.activeSelf ? "Ready" : badge.Find("Wait").gameObject.activeSelf ? "Wait" : "?";
    }

    static string Sprite(string name)
    {
        return GameObject.Find(name).GetComponent<Image>().sprite?.name;
    }

    static Text Countdown => Object.FindObjectOfType<BrGameController>().countingDownText;

    [Fact]
    public void AWholeRoundFromTheCountdownToTheSummary()
    {
        Enter("token-alice", "u1", "r-low-1");
        // A deposit before the reveal: the round's balance differs from the seat's even when it ends in a draw.
        Server.State.ChangeBalance(Server.State.ByToken("token-alice"), 1, "a deposit");
        foreach (string n in new[] { "5", "4", "3", "2", "1" })
        {
            Until(() => Countdown.gameObject.activeInHierarchy && Countdown.text == n, "the countdown at " + n);
        }
        Until(() => Object.FindObjectOfType<BrGameController>().startContainer.activeInHierarchy, "the START banner");
        Until(() => Shown("Picker"), "the pick window");
        Assert.Equal("00:10", TextOf("Timer"));
        Assert.Equal("Wait", Badge("c-low-1a"));
        Assert.Equal("Wait", Badge("c-low-1b"));
        Assert.Equal("Confirm cannot be tapped", Do("tap Confirm"));
        Assert.Equal("tapped Icon1", Do("tap Icon1"));
        Assert.Equal("tapped Confirm", Do("tap Confirm"));
        Until(() => Shown("OwnIcon") && !Shown("Picker"), "the own pick");
        Assert.Equal("BrResulting_1", Sprite("OwnIcon"));
        Until(() => Badge("c-low-1a") == "Ready" && Badge("c-low-1b") == "Ready", "both others ready");

        // The reveal: one icon per opponent with its mark, then the own scores against each, summed.
        Until(() => TextOf("ScoreSum")?.EndsWith(" คะแนน") == true, "the score sum");
        string sum = TextOf("ScoreSum");
        int[] scores = Regex.Matches(sum.Split('=')[0], @"[+-]\d+").Select(m => int.Parse(m.Value)).ToArray();
        Assert.Equal(scores.Select(s => "GameSummary_" + (s > 0 ? 0 : s == 0 ? 1 : 2)),
            GameObject.FindGameObjectsWithTag("Result").Select(i => i.transform.Find("Result").GetComponent<Image>().sprite.name));
        Until(() => Shown("Rows"), "the summary");
        GameObject[] rows = GameObject.FindGameObjectsWithTag("ResultSummary");
        Assert.Equal(new[] { "Alice", "Somchai", "Malee" }, rows.Select(r => r.transform.Find("Name").GetComponent<Text>().text));
        Text Own(string child) => rows[0].transform.Find(child).GetComponent<Text>();
        // The gain and the balance the server booked for Alice's round.
        double gain = Server.State.History.Last(h => h.user == "u1").WinLose;
        Assert.Equal(AmountUtility.MoneyFormatter(Server.State.ByToken("token-alice").balance), Own("Balance").text);
        Assert.Equal(Own("Balance").text, TextOf("u1/BalanceText"));
        Assert.Equal((gain >= 0 ? "+" : "") + AmountUtility.MoneyFormatter(gain), Own("SumGainText").text);
        Assert.EndsWith(sum.Substring(sum.IndexOf(" = ")) + ")", Own("ScoreText").text);
        Assert.Matches("^1[0-5]$", TextOf("ExitToLobbyText"));

        Assert.Equal("tapped Next", Do("tap Next"));
        Until(() => !Shown("Rows"), "the summary skipped");
        // The exit counter runs on into the next countdown, and is gone when the next round can no longer be left.
        Until(() => TextOf("ExitToLobbyText") == "4", "the exit counter at 4");
        Until(() => !Shown("ExitToLobby") && Shown("Picker"), "the next pick window");
    }

    [Fact]
    public void WithOnePlayerLeftTheCountdownHides()
    {
        Server.State.ChangeBalance(Server.State.ByToken("token-carol"), 5000, "a deposit");
        Enter("token-alice", "u1", "r-medium-2");
        using Guest carol = new Guest(Server.Url, "token-carol");
        carol.Send("brp_enterRoom", "{\"_id\":\"r-medium-2\"}");
        Until(() => Countdown.gameObject.activeInHierarchy && Countdown.text == "4", "the countdown of two players");
        carol.Send("brp_getStatusExitRoom", "{}");
        Until(() => GameObject.Find("u3") == null, "the other player gone");
        Assert.False(Countdown.gameObject.activeInHierarchy);
    }

    [Fact]
    public void ASpectatorSeesTheRoundWithoutAScore()
    {
        // Carol's balance is below the table's minimum: she sits, the two computers play.
        Enter("token-carol", "u3", "r-low-1");
        Until(() => Shown("Picker"), "the pick window");
        Do("tap Icon0");
        Do("tap Confirm");
        Until(() => Badge("c-low-1a") == "Ready" && Badge("c-low-1b") == "Ready", "both players ready");
        // The server refused the pick: the picker stays open for another one.
        Assert.True(Shown("Picker") && !Shown("OwnIcon"));
        Until(() => GameObject.FindGameObjectsWithTag("Result").Length == 2, "the reveal");
        Until(() => GameObject.FindGameObjectsWithTag("Result").All(i => i.GetComponent<Animator>().ScreenText() == "state=BrResultIconFight"), "the icons fight");
        Assert.False(Shown("ScoreSum"));
        Until(() => Shown("Rows"), "the summary");
        Assert.Equal(new[] { "Carol", "Somchai", "Malee" },
            GameObject.FindGameObjectsWithTag("ResultSummary").Select(r => r.transform.Find("Name").GetComponent<Text>().text));
        Assert.Equal("+0.00", GameObject.FindGameObjectsWithTag("ResultSummary")[0].transform.Find("SumGainText").GetComponent<Text>().text);
    }

    [Fact]
    public void AUserWhoDoesNotPickSitsTheRoundOut()
    {
        Enter("token-alice", "u1", "r-low-1");
        Until(() => GameObject.FindGameObjectsWithTag("Result").Length == 2, "the reveal");
        bool ownIcon = false;
        Until(() =>
        {
            ownIcon |= Shown("OwnIcon");
            return Shown("Rows");
        }, "the summary");
        Assert.False(ownIcon);
        Assert.Equal(5000, Server.State.ByToken("token-alice").balance);
    }

    [Fact]
    public void RegainingFocusDuringThePickWindowReopensIt()
    {
        Enter("token-alice", "u1", "r-low-1");
        Until(() => Shown("Picker"), "the pick window");
        Do("focus off");
        Host.Step(0.05f);
        Assert.False(Shown("Picker") || Shown("c-low-1a"));
        Do("focus on");
        Until(() => Shown("Picker") && Shown("c-low-1a"), "the pick window again");
        Do("tap Icon0");
        Do("tap Confirm");
        Until(() => Shown("OwnIcon"), "the own pick");
        Assert.Equal("BrResulting_0", Sprite("OwnIcon"));
    }

    [Fact]
    public void ComingBackMidRoundAndTheRoundsEndBringTheViewsInLine()
    {
        Enter("token-alice", "u1", "r-low-1");
        Until(() => Shown("Picker"), "the pick window");
        // The app starts again in the room while the round is played: the pick window is back and takes a pick.
        ResetRoom();
        Enter("token-alice", "u1", "r-low-1");
        Until(() => Shown("Picker"), "the pick window again");
        Do("tap Icon2");
        Do("tap Confirm");
        Until(() => Shown("OwnIcon"), "the own pick");

        // And again while the result is shown: the summary with Alice's row, neither pick window nor timer.
        Until(() => Shown("Rows"), "the summary");
        ResetRoom();
        Enter("token-alice", "u1", "r-low-1");
        Assert.Equal("RESULTING", BrRoomDelegate.RoomStatusModel.data.room.status);
        Until(() => Shown("Rows"), "the summary again");
        Assert.Equal("Alice", GameObject.FindGameObjectsWithTag("ResultSummary")[0].transform.Find("Name").GetComponent<Text>().text);
        Assert.False(Shown("Picker") || Shown("Timer") || Shown("OwnIcon"));

        // At the round's end the room's status is asked again; the next round deals Alice in.
        Until(() => BrRoomDelegate.RoomStatusModel.data.cd <= 1 || BrRoomDelegate.RoomStatusModel.data.room.status != "RESULTING", "the re-sync at the round's end");
        Assert.False(Shown("Rows"));
        Until(() => Shown("Picker"), "the next pick window");
    }

    [Fact]
    public void LosingFocusMutesAndClearsTheRoundAndRegainingItResyncs()
    {
        Enter("token-alice", "u1", "r-low-1");
        using Guest carol = new Guest(Server.Url, "token-carol");
        carol.Send("brp_enterRoom", "{\"_id\":\"r-low-1\"}");
        Until(() => Shown("Picker"), "the pick window");
        Do("tap Icon2");
        Do("tap Confirm");
        Until(() => Shown("OwnIcon"), "the own pick");
        string timer = TextOf("Timer");
        Do("focus off");
        Host.Step(0.05f);
        Assert.Equal("Off", AllSetting.SettingVelvimex.Sound);
        Assert.Equal("Off", AllSetting.SettingVelvimex.Music);
        Assert.False(Shown("resultContainer") || Shown("c-low-1a") || Shown("u3"));
        Assert.DoesNotContain("playing", Host.Screen());
        Assert.Equal(timer, TextOf("Timer"));

        carol.Clear();
        Until(() => carol.Got("brp_countdownTimesUp"), "the reveal at the table");
        Do("focus on");
        // Back in the room during the reveal: it is drawn at once, with the score, and the pick window's timer is gone.
        Until(() => TextOf("ScoreSum")?.EndsWith(" คะแนน") == true, "the reveal redrawn");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Result").Length);
        Assert.True(Shown("c-low-1a") && Shown("u3"));
        Assert.False(Shown("Timer"));
        Assert.Equal("On", AllSetting.SettingVelvimex.Sound);
        Assert.Contains("BgMusic  playing", Host.Screen());

        // With the music turned off and the sound on, coming back restores each as it was, and the music stays off.
        AllSetting.SettingVelvimex.Music = "Off";
        Do("focus off");
        Host.Step(0.05f);
        Do("focus on");
        Assert.Equal("On", AllSetting.SettingVelvimex.Sound);
        Assert.Equal("Off", AllSetting.SettingVelvimex.Music);
        Assert.DoesNotContain("BgMusic  playing", Host.Screen());
    }

    [Fact]
    public void OnIPhoneRegainingFocusAsksToBeDealtBackIn()
    {
        Host.Platform = RuntimePlatform.IPhonePlayer;
        Enter("token-alice", "u1", "r-low-1");
        Until(() => Shown("Picker"), "the pick window");
        Do("focus off");
        Do("focus on");
        Until(() => Dialog("DealMeInDialog") == "ต้องการกลับเข้าเกมส์ไหม? (9)", "the deal-me-in countdown");
        Assert.False(Shown("c-low-1a"));
        // The countdown ends with the rejoin: it neither fails on the closed dialog nor sends the user to the lobby.
        TextWriter stderr = Console.Error;
        StringWriter errors = new StringWriter();
        Console.SetError(errors);
        try
        {
            Assert.Equal("tapped NegativeButton", Do("tap NegativeButton"));
            Until(() => Shown("c-low-1a") && Shown("c-low-1b"), "the table again");
            Assert.False(Shown("DealMeInDialog(Clone)"));
            Until(() => Shown("Rows") || Asked != null, "the round's summary");
        }
        finally
        {
            Console.SetError(stderr);
        }
        Assert.Null(Asked);
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void OnIPhoneRegainingFocusAfterLeavingTheRoomElsewhereSitsDownAgain()
    {
        Host.Platform = RuntimePlatform.IPhonePlayer;
        Enter("token-alice", "u1", "r-low-1");
        Until(() => Shown("Picker"), "the pick window");
        Do("focus off");
        // Meanwhile Alice leaves the room on another device, once the round she sat out is revealed.
        using (Guest other = new Guest(Server.Url, "token-alice"))
        {
            other.Send("brp_enterRoom", "{\"_id\":\"r-low-1\"}");
            Until(() => other.Got("brp_countdownTimesUp"), "the reveal");
            other.Send("brp_getStatusExitRoom", "{}");
        }
        Do("focus on");
        // There is no seat to be dealt back into: the room is entered again.
        Until(() => Shown("c-low-1a") && Shown("c-low-1b"), "the table again");
        Assert.False(Shown("DealMeInDialog(Clone)"));
    }

    [Fact]
    public void APickRefusedAsTooLateIsNotTakenForOneWhenTheNextRoundIsSynced()
    {
        Enter("token-alice", "u1", "r-low-1");
        using Guest carol = new Guest(Server.Url, "token-carol");
        carol.Send("brp_enterRoom", "{\"_id\":\"r-low-1\"}");
        Until(() => Shown("Picker"), "the pick window");
        Do("tap Icon1");
        Until(() => TextOf("Timer") is "00:02" or "00:01", "the pick window's last seconds");
        // The frame that sends the confirm comes once the server has closed the picks: the pick is refused.
        Assert.True(SpinWait.SpinUntil(() => carol.Got("brp_countdownTimesUp"), 5000), "no reveal at the table");
        Assert.Equal("tapped Confirm", Do("tap Confirm"));
        Thread.Sleep(Tick);
        Host.Step(0.01f);
        // Away from the app, from the reveal until the next round is played, and back.
        Do("focus off");
        carol.Clear();
        Until(() => carol.Got("brp_gameStarting"), "the next round");
        Do("focus on");
        Until(() => Shown("Picker") || Shown("OwnIcon"), "the next pick window");
        Assert.False(Shown("OwnIcon"));
    }

    [Fact]
    public void TheBrLobbyMutesItsMusicWithoutFocus()
    {
        PlayerPrefs.SetString("Token", "token-alice");
        SceneManager.LoadScene("BrLobby");
        Host.Step(0.05f);
        AudioSource music = GameObject.Find("audioContainer/BrLobby").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        // The focus the app gets at launch changes no setting.
        Do("focus on");
        Assert.Equal("On", AllSetting.SettingVelvimex.Sound);
        Assert.Equal("On", AllSetting.SettingVelvimex.Music);
        Do("focus off");
        Host.RunFor(0.1f);
        Assert.False(music.isPlaying);
        Assert.Equal("Off", AllSetting.SettingVelvimex.Music);
        Do("focus on");
        Assert.True(music.isPlaying);
        Assert.Equal("On", AllSetting.SettingVelvimex.Music);
        Assert.Equal("On", AllSetting.SettingVelvimex.Sound);

        // With the music off and the sound on, each comes back as it was, and the music stays off.
        AllSetting.SettingVelvimex.Music = "Off";
        Do("focus off");
        Host.RunFor(0.1f);
        Do("focus on");
        Assert.Equal("Off", AllSetting.SettingVelvimex.Music);
        Assert.Equal("On", AllSetting.SettingVelvimex.Sound);
        Assert.False(music.isPlaying);
    }

    [Fact]
    public void TheAirtimeCountsDownAndWarnsOnceWhenLow()
    {
        // Carol has 310 s of airtime left; the warning comes under 300 s.
        Enter("token-carol", "u3", "r-medium-2");
        Text airtime = Object.FindObjectOfType<BrGamePlayerAndRoomDetailController>().airTimeText;
        Until(() => airtime.text == "00:05:05", "the airtime counting down");
        Assert.False(Shown("FullDialog(Clone)"));
        Until(() => airtime.text == "00:04:55", "the airtime low");
        Assert.Single(GameObject.Find("Dialogs").transform.Cast<Transform>());
        Assert.Equal("Your airtime is running low. Top up to keep playing.", Dialog("FullDialog"));
        Assert.Equal("tapped PositiveButton", Do("tap PositiveButton"));
        Host.Step(0.05f);
        Assert.False(Shown("FullDialog(Clone)"));
        Assert.Equal("Bearer token-carol", Proyecto26.RestClient.DefaultRequestHeaders["Authorization"]);
        // Every later update still carries the warning: no second dialog.
        Until(() => airtime.text == "00:04:50", "more airtime updates");
        Assert.Empty(GameObject.Find("Dialogs").transform.Cast<Transform>());
    }
}
