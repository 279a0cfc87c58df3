// Jobs of the Br lobby and room: lobby, resume, entering a table, joining, profile, info board, leaving, kick,
// forced logout.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Net.WebSockets;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using BrDelegate;
using Constants;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utilities;
using Xunit;

/// <summary>The Br jobs' shared set-up: the game's statics as in a fresh app, and another connection to the game socket.</summary>
public abstract class BrTest : JobTest
{
    protected const string BrHost = "sk-brp.game-host.example";

    /// <summary>
    /// tickMs and dataFile go to JobTest unchanged. xUnit builds a new instance for every test, so
    /// ResetRoom runs before each test and clears what an earlier test's room left in the statics.
    /// Sound and music are both set to "On" before any scene loads.
    /// </summary>
    protected BrTest(int tickMs, string dataFile = null) : base(tickMs, dataFile)
    {
        ResetRoom();
        AllSetting.SettingVelvimex.Sound = AllSetting.SettingVelvimex.Music = "On";
    }

    /// <summary>
    /// The handle is for the private static nextSceneName of LoadingSceneScript. Because the field
    /// is static, GetValue and SetValue take null as their target.
    /// </summary>
    static readonly FieldInfo NextScene = typeof(LoadingSceneScript).GetField("nextSceneName", BindingFlags.NonPublic | BindingFlags.Static);

    /// <summary>Empties the game's shared state and the loading scene's destination, statics that outlive a scene.</summary>
    protected static void ResetRoom()
    {
        // Every public property of BrRoomDelegate is set to null with a null target, as statics
        // are. RoomStatusModel and RoomId then read null until a room is joined again, and
        // EnterTable waits for that.
        foreach (PropertyInfo p in typeof(BrRoomDelegate).GetProperties())
        {
            p.SetValue(null, null);
        }
        // With nextSceneName cleared, Asked stays null until some code asks for a scene load,
        // which lets tests assert with Assert.Null(Asked) that no navigation happened.
        NextScene.SetValue(null, null);
    }

    /// <summary>The scene LoadingSceneScript.StartLoadingScene was asked to go to.</summary>
    protected static string Asked => (string)NextScene.GetValue(null);

    /// <summary>Follows the loading screen to the scene asked for.</summary>
    protected static void Reach(string scene)
    {
        // The wait has two stages: first the loading script must have been asked for this scene,
        // then that scene must become the active one. Each stage has its own description, so a
        // timeout shows which stage never came.
        Until(() => Asked == scene, "a load of " + scene);
        Until(() => SceneManager.GetActiveScene().name == scene, scene);
    }

    protected static void OpenLobby(string token)
    {
        // The token is stored in PlayerPrefs before the lobby scene loads, so it is in place when
        // the scene starts.
        PlayerPrefs.SetString("Token", token);
        SceneManager.LoadScene("BrLobby");
        // A tenth of host time passes after the load before polling begins.
        Host.RunFor(0.1f);
        // The lobby counts as open once nameText holds any text.
        // LobbyShowsTheUserTheTierTablesAndLivePlayerCounts then checks that it holds the
        // nickname.
        Until(() => !string.IsNullOrEmpty(TextOf("Lobby/nameText")), "the lobby");
    }

    /// <summary>Taps a table of the lobby and follows the user into the room.</summary>
    protected static void EnterTable(string table, string userId = "u1")
    {
        // Do takes a textual command; the table is addressed by its name as a child of
        // Lobby/Tables.
        Do("tap Lobby/Tables/" + table + "/EnterButton");
        Reach("BrGameScene");
        // The own seat is a top-level object named after the user id, while other players sit
        // under playerContainer (see Seat). The room's status must also have arrived before the
        // test goes on.
        Until(() => GameObject.Find(userId) != null, "the own seat");
        Until(() => BrRoomDelegate.RoomStatusModel != null, "the room's status");
    }

    protected static bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>
    /// Dialogs appear as clones of a prefab under Dialogs. The tests read a null result here as the
    /// dialog not being shown.
    /// </summary>
    protected static string Dialog(string name) => TextOf("Dialogs/" + name + "(Clone)/DialogText");

    /// <summary>Another connection of the user of this token on the given host (another device or app) that sends the
    /// events (name, JSON) in order, each after the ack of the one before, and closes.</summary>
    protected void Other(string token, string host, params (string name, string data)[] events)
    {
        using Guest other = new Guest(Server.Url, token, host);
        // Each Send blocks until its ack arrives, so the events keep their order. With no events
        // the guest only authenticates and is disposed, and
        // LoggingInElsewhereLogsOutOfTheLobbyAndTheRoom uses exactly that.
        foreach ((string name, string data) in events)
        {
            other.Send(name, data);
        }
    }

    /// <summary>Another connection to the game socket (another person at the table, or the user on another device or
    /// app), authenticated; keeps every frame the server sends it.</summary>
    protected sealed class Guest : IDisposable
    {
        /// <summary>
        /// One socket per guest; Dispose aborts it when Other's using block ends.
        /// </summary>
        readonly ClientWebSocket socket = new ClientWebSocket();
        /// <summary>
        /// Listen writes to this queue on a pool thread while the test thread reads it, so a
        /// ConcurrentQueue holds the frames.
        /// </summary>
        readonly ConcurrentQueue<string> heard = new ConcurrentQueue<string>();
        /// <summary>
        /// Counts the Send calls and gives each event its id: the first event gets 1, the second 2.
        /// </summary>
        int sent;

        public Guest(string serverUrl, string token, string host = BrHost)
        {
            socket.ConnectAsync(new Uri("ws" + serverUrl.Substring(4) + "/socket.io/?host=" + host), default).Wait();
            // Listening starts before the first frame is posted and keeps going while the socket
            // stays Open.
            Task.Run(Listen);
            // The token is written into a JSON text, and that text is sent as the string value of
            // data, not as a nested object.
            Post(new { @event = "authenticate", data = "{\"token\":\"" + token + "\"}" });
            // The constructor returns only after an Authenticated event frame is heard; otherwise
            // Wait fails the test after 5 s.
            Wait(() => Got("Authenticated"));
        }

        /// <summary>Sends the event and waits for its ack.</summary>
        public void Send(string name, string data)
        {
            // The increment comes first, so the first Send uses id 1.
            int id = ++sent;
            // The anonymous object is serialized with the properties event, data and id; the @
            // prefix is needed only because event is a C# keyword.
            Post(new { @event = name, data, id });
            // The ack must come first in its frame. The trailing comma keeps the ack of id 1 from
            // matching frames for ids 10 or 12.
            Wait(() => heard.Any(frame => frame.StartsWith("{\"ack\":" + id + ",")));
        }

        void Post(object frame)
        {
            // The whole frame goes out as one text message (endOfMessage true), and the call
            // blocks until the send completes.
            socket.SendAsync(JsonSerializer.SerializeToUtf8Bytes(frame), WebSocketMessageType.Text, true, default).Wait();
        }

        static void Wait(Func<bool> done)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                // Polling fails the test through Assert.True after 5000 ms without the condition.
                Assert.True(clock.ElapsedMilliseconds < 5000, "no answer from the server");
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// The event name must be the first property and must match in full up to its closing
        /// quote, so "Authenticated" does not match a longer name that starts the same way.
        /// </summary>
        public bool Got(string name) => heard.Any(frame => frame.StartsWith("{\"event\":\"" + name + "\""));

        /// <summary>
        /// After Clear, Got only sees frames that arrive later.
        /// </summary>
        public void Clear() => heard.Clear();

        async Task Listen()
        {
            // The buffer is 1 << 20 = 1,048,576 bytes, and each receive result is decoded into one
            // string.
            byte[] buffer = new byte[1 << 20];
            while (socket.State == WebSocketState.Open)
            {
                WebSocketReceiveResult got = await socket.ReceiveAsync(buffer, default);
                heard.Enqueue(Encoding.UTF8.GetString(buffer, 0, got.Count));
            }
        }

        /// <summary>
        /// Abort drops the connection at once, with no close handshake. The receive pending in
        /// Listen then ends inside its own task, which nothing awaits.
        /// </summary>
        public void Dispose() => socket.Abort();
    }
}

public class BrLobbyJobTests : BrTest
{
    /// <summary>
    /// Ticks of 200 ms.
    /// </summary>
    public BrLobbyJobTests() : base(200)
    {
    }

    [Fact]
    public void LobbyShowsTheUserTheTierTablesAndLivePlayerCounts()
    {
        OpenLobby("token-alice");
        Assert.Equal("Alice", TextOf("Lobby/nameText"));
        // Balances show thousands separators and two decimals: 5000 becomes "5,000.00".
        Assert.Equal("5,000.00", TextOf("Lobby/balanceText"));
        Assert.Equal("THB", TextOf("Lobby/currencyText"));
        Assert.Equal("5,000.00", TextOf("UserBoard/balanceText"));
        // A balance of 5000 selects the Ruby tier, and the list holds only that tier's single
        // table.
        Assert.True(GameObject.Find("Lobby/rubySelector").GetComponent<Toggle>().isOn);
        Assert.Equal("200", TextOf("Lobby/Tables/t-medium-1/MaxBet"));
        Assert.Equal("0", TextOf("Lobby/Tables/t-medium-1/Players"));
        Assert.Equal("ยอดขั้นต่ำ : 2,000", TextOf("Lobby/Tables/t-medium-1/MinBalance"));
        Assert.Single(GameObject.Find("Lobby/Tables").transform.Cast<Transform>());

        // Carol sits at a Ruby table with its two computer players: the lobby hears it.
        Other("token-carol", BrHost, ("brp_enterRoom", "{\"_id\":\"r-medium-1\"}"));
        // The count of three is Carol plus the room's two computer players.
        Until(() => TextOf("Lobby/Tables/t-medium-1/Players") == "3", "the live player count");
        Assert.Equal("3.00", TextOf("Lobby/rubyCountText"));

        // Do returns a description of what it did; going back asks for MainLobbyScene, not the
        // previous scene.
        Assert.Equal("tapped goBackButton", Do("tap Lobby/goBackButton"));
        Assert.Equal("MainLobbyScene", Asked);
    }

    [Fact]
    public void TierFollowsTheBalanceAndTablesAboveItAreLocked()
    {
        GameServer.User alice = Server.State.Users.First(u => u._id == "u1");
        // The balance is changed on the server's state before the lobby opens, so the lobby loads
        // the new value. With 10000 the Diamond tier is selected and the high table's key image is
        // off.
        alice.balance = 10000;
        OpenLobby("token-alice");
        Assert.True(GameObject.Find("Lobby/diamondSelector").GetComponent<Toggle>().isOn);
        Assert.False(GameObject.Find("Lobby/Tables/t-high-1/LockRoom/Key").GetComponent<Image>().enabled);

        // 1999.99 is just below the 2,000 minimum that
        // LobbyShowsTheUserTheTierTablesAndLivePlayerCounts reads for t-medium-1, so the Crystal
        // tier is selected and shows its two low tables.
        alice.balance = 1999.99;
        OpenLobby("token-alice");
        Assert.True(GameObject.Find("Lobby/crystalSelector").GetComponent<Toggle>().isOn);
        Assert.Equal(new[] { "t-low-1", "t-low-2" }, GameObject.Find("Lobby/Tables").transform.Cast<Transform>().Select(t => t.name));
        Do("tap Lobby/rubySelector");
        Assert.False(GameObject.Find("Lobby/crystalSelector").GetComponent<Toggle>().isOn);
        Assert.True(GameObject.Find("Lobby/Tables/t-medium-1/LockRoom/Key").GetComponent<Image>().enabled);
        // Tapping a locked table only shows the dialog; Asked staying null proves no scene load
        // was asked for.
        Do("tap Lobby/Tables/t-medium-1/LockButton");
        Assert.Equal("จำนวนเงินไม่พอที่จะเข้าห้อง", Dialog("NoPositiveDialog"));
        Assert.Null(Asked);
    }

    [Fact]
    public void UserStillSeatedGoesStraightBackToTheRoom()
    {
        // Alice is seated through another connection before the game starts.
        Other("token-alice", BrHost, ("brp_enterRoom", "{\"_id\":\"r-low-1\"}"));
        // The user id stays from an earlier visit to the lobby.
        PlayerPrefs.SetString("UserId", "u1");
        PlayerPrefs.SetString("Token", "token-alice");
        // With both UserId and Token stored, the lobby sends the user into the room of the seat
        // without any tap.
        SceneManager.LoadScene("BrLobby");
        Reach("BrGameScene");
        Until(() => GameObject.Find("u1") != null, "the own seat");
        Assert.Equal("Crystal 50 #1", TextOf("roomContainer/RoomName"));
    }

    [Fact]
    public void EnteringATableWhileSeatedElsewhereResumesThatRoom()
    {
        OpenLobby("token-alice");
        // Alice sits down from another app, which leaves this lobby's session alone.
        Other("token-alice", "another-app.example", ("brp_enterRoom", "{\"_id\":\"r-low-1\"}"));
        // Alice taps the medium table but lands in r-low-1, the room where she is already seated.
        EnterTable("t-medium-1");
        Assert.Equal("r-low-1", BrRoomDelegate.RoomId);
        Assert.Equal("Crystal 50 #1", TextOf("roomContainer/RoomName"));
    }

    [Fact]
    public void UsedUpAirtimeOpensTheTopUpDialogWhoseConfirmClosesIt()
    {
        // 5000 is enough for the Ruby tier, yet entering still shows the airtime dialog.
        Server.State.Users.First(u => u._id == "u2").balance = 5000;
        OpenLobby("token-bob");
        // Two passes show the dialog opens again after a confirm closed it.
        for (int i = 0; i < 2; i++)
        {
            Do("tap Lobby/Tables/t-medium-1/EnterButton");
            Until(() => Dialog("FullDialog") != null, "the airtime dialog");
            Assert.Equal("Your airtime is used up. Top up to play.", Dialog("FullDialog"));
            Do("tap Dialogs/FullDialog(Clone)/PositiveButton");
            Host.RunFor(0.1f);
            Assert.Null(Dialog("FullDialog"));
        }
        Assert.Null(Asked);
    }

    [Fact]
    public void JoiningSeatsThePlayersAroundTheOwnSeatAndFollowsThemComingAndGoing()
    {
        // Carol takes seat 0 and brings the computers to seats 1 and 2; Alice gets seat 3.
        Other("token-carol", BrHost, ("brp_enterRoom", "{\"_id\":\"r-medium-1\"}"));
        OpenLobby("token-alice");
        EnterTable("t-medium-1");
        Assert.Equal("Alice", TextOf("u1/NameText"));
        Assert.Equal("5,000.00", TextOf("u1/BalanceText"));
        // These checks fix which Utility getter and which index each seat's sprite comes from.
        Assert.Same(Utility.GetFrontAvatar(0), GameObject.Find("u1/UserImage").GetComponent<Image>().sprite);
        // Airtime reads hh:mm:ss, with hours 00 or 01.
        Assert.Matches(@"^0[01]:[0-5]\d:[0-5]\d$", TextOf("PlayerAndRoomDetail/airTimeText"));
        Text roomName = GameObject.Find("roomContainer/RoomName").GetComponent<Text>();
        Assert.Equal(("Ruby 200 #1", ColorText.Flame), (roomName.text, roomName.color));
        Assert.Equal("200.00", TextOf("roomContainer/MaxBet"));
        Assert.Same(Utility.GetFrontAvatar(5), Seat("u3"));
        Assert.Same(Utility.GetSecondFrontAvatar(6), Seat("c-medium-1a"));
        Assert.Same(Utility.GetSideAvatar(9), Seat("c-medium-1b"));
        Assert.Equal(4, BrRoomDelegate.PlayersCount);

        // A new connection for Carol enters the room again and then sends brp_getStatusExitRoom,
        // after which the count drops from 4 to 3.
        Other("token-carol", BrHost, ("brp_enterRoom", "{\"_id\":\"r-medium-1\"}"), ("brp_getStatusExitRoom", "{}"));
        Until(() => GameObject.Find("playerContainer/u3") == null, "Carol leaving");
        Assert.Equal(3, BrRoomDelegate.PlayersCount);
        Other("token-carol", BrHost, ("brp_enterRoom", "{\"_id\":\"r-medium-1\"}"));
        Until(() => GameObject.Find("playerContainer/u3") != null, "Carol coming back");
        Assert.Same(Utility.GetFrontAvatar(5), Seat("u3"));
        // When Carol comes back, the PlayerIn sound plays and the count returns to 4.
        Assert.True(GameObject.Find("audioContainer/PlayerIn").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(4, BrRoomDelegate.PlayersCount);
    }

    /// <summary>
    /// Only other players sit under playerContainer; the own seat is read at the top level instead.
    /// </summary>
    static Sprite Seat(string id) => GameObject.Find("playerContainer/" + id + "/UserImage").GetComponent<Image>().sprite;

    [Fact]
    public void OwnAvatarOpensTheProfile()
    {
        OpenLobby("token-alice");
        EnterTable("t-medium-1");
        // A computer player's avatar cannot be tapped, while the own avatar opens the profile.
        Assert.Contains("cannot be tapped", Do("tap playerContainer/c-medium-1a/UserAvatar"));
        Do("tap u1/UserAvatar");
        Until(() => TextOf("Nickname") == "Alice", "the profile");
        Assert.Equal(("alice", "5,000.00", "THB"), (TextOf("Username"), TextOf("Balance"), TextOf("Currency")));
        Do("tap closeProfileButton");
        Assert.Null(GameObject.Find("profilePlayerContainer"));
    }

    [Fact]
    public void InfoBoardShowsOneTabAtATime()
    {
        OpenLobby("token-alice");
        EnterTable("t-medium-1");
        Assert.Null(GameObject.Find("infoBoard"));
        Do("tap infoButton");
        Assert.Equal("rulesCard", Card());
        Do("tap playerToggle");
        Assert.Equal("playerCard", Card());
        Do("tap scoreToggle");
        Assert.Equal("scoreCard", Card());
        Do("tap ruleToggle");
        Assert.Equal("rulesCard", Card());
        Do("tap closeInfo");
        Assert.Null(GameObject.Find("infoBoard"));
    }

    /// <summary>
    /// The names of the cards present are joined, so "rulesCard" means that card alone is shown;
    /// two shown cards would give "rulesCard,playerCard".
    /// </summary>
    static string Card() => string.Join(",", new[] { "rulesCard", "playerCard", "scoreCard" }.Where(c => GameObject.Find(c) != null));

    [Fact]
    public void LeavingTheRoomReturnsToTheLobby()
    {
        OpenLobby("token-alice");
        EnterTable("t-medium-1");
        string entered = TextOf("PlayerAndRoomDetail/airTimeText");
        // The test waits for one airtime update before leaving.
        Until(() => TextOf("PlayerAndRoomDetail/airTimeText") != entered, "an airtime update");
        Do("tap exitButton");
        Assert.Equal("Airtime you have not used stays on your account when you leave the room.", Dialog("FullDialog"));
        Do("tap Dialogs/FullDialog(Clone)/PositiveButton");
        Reach("BrLobby");
        // Back in the lobby with no room to resume: Alice left her seat.
        Until(() => TextOf("Lobby/Tables/t-medium-1/Players") == "0", "the tables");
    }

    [Fact]
    public void ExitIsClosedDuringARoundAndAConfirmThatComesLateIsRefused()
    {
        OpenLobby("token-alice");
        EnterTable("t-medium-1");
        // Exit is tapped before the round starts and its confirm dialog is left open.
        Do("tap exitButton");
        Until(() => BrRoomDelegate.IsBetting, "the round to start");
        Assert.Contains("cannot be tapped", Do("tap exitButton"));
        // The pick window opens two ticks after the countdown's last second.
        Thread.Sleep(600);
        Do("tap Dialogs/FullDialog(Clone)/PositiveButton");
        Until(() => Dialog("NoPositiveDialog") != null, "the refusal");
        Assert.Equal("You cannot leave the room during a round", Dialog("NoPositiveDialog"));
        Assert.Null(Dialog("FullDialog"));
        Assert.Equal("BrGameScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LoggingInElsewhereLogsOutOfTheLobbyAndTheRoom()
    {
        OpenLobby("token-alice");
        // A guest that only authenticates on the same host is enough to log this session out.
        Other("token-alice", BrHost);
        Until(() => Dialog("NoPositiveDialog") != null, "the forced logout in the lobby");
        Assert.Equal("This account has logged in on another device", Dialog("NoPositiveDialog"));
        Do("tap Dialogs/NoPositiveDialog(Clone)/NegativeButton");
        Until(() => SceneManager.GetActiveScene().name == SceneConstants.GameWebViewScene, "the login page");
        // The forced logout clears the stored token to an empty string.
        Assert.Equal("", PlayerPrefs.GetString("Token"));

        OpenLobby("token-alice");
        EnterTable("t-medium-1");
        Other("token-alice", BrHost);
        Until(() => Dialog("NoPositiveDialog") != null, "the forced logout in the room");
        Do("tap Dialogs/NoPositiveDialog(Clone)/NegativeButton");
        Until(() => SceneManager.GetActiveScene().name == SceneConstants.GameWebViewScene, "the login page");
    }
}

public class BrKickJobTests : BrTest
{
    /// <summary>
    /// Ticks of 20 ms let three rounds pass quickly.
    /// </summary>
    public BrKickJobTests() : base(20)
    {
    }

    [Fact]
    public void PlayerWhoDoesNotPickForThreeRoundsIsKickedBackToTheLobby()
    {
        OpenLobby("token-alice");
        EnterTable("t-medium-1");
        Until(() => Dialog("NegativeDialog") != null, "the kick");
        Assert.Equal("You were removed from the room: no pick in three rounds in a row", Dialog("NegativeDialog"));
        // Time.time is taken when the kick dialog is seen; the lobby must be asked for between
        // 3.95 s and 4.3 s later.
        float kicked = Time.time;
        Until(() => Asked == "BrLobby", "the return to the lobby");
        Assert.InRange(Time.time - kicked, 3.95f, 4.3f);
        Reach("BrLobby");
        Until(() => TextOf("Lobby/Tables/t-medium-1/Players") == "0", "the lobby without a room to resume");
    }
}

public class BrFullTableJobTests : BrTest
{
    // The server's data with two more computer players in the diamond table's one room: full once a user sits there.
    public BrFullTableJobTests() : base(200, EditedData("\"balance\": 120000 }",
        "\"balance\": 120000 }, { \"_id\": \"c-high-1d\", \"nickname\": \"Lek\", \"avatar\": 1, \"balance\": 90000 }, "
        + "{ \"_id\": \"c-high-1e\", \"nickname\": \"Noi\", \"avatar\": 2, \"balance\": 80000 }"))
    {
    }

    [Fact]
    public void AnyOtherRefusalShowsTheMessage()
    {
        // Carol sits in r-high-1 with its computer players, which fills the room.
        Other("token-carol", BrHost, ("brp_enterRoom", "{\"_id\":\"r-high-1\"}"));
        // With 10000 Alice reaches the Diamond tier, so the table is open to her and the refusal
        // can only come from the room being full.
        Server.State.ByToken("token-alice").balance = 10000;
        OpenLobby("token-alice");
        Do("tap Lobby/Tables/t-high-1/EnterButton");
        Until(() => Dialog("NoPositiveDialog") != null, "the refusal");
        Assert.Equal("Every room of this table is full", Dialog("NoPositiveDialog"));
        Assert.Null(Asked);
    }
}
