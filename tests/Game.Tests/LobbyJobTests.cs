// Jobs of the main lobby: entering, balance, logging out, tabs, favourites, opening a game, jackpot/feature/promotions/
// airtime, more options and settings.
using System;
using System.Linq;
using System.Net.Http;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Runs the main lobby against a test server whose shared state, Server.State, the tests edit
/// before or during a run. Each test taps controls by name through Do and waits with Until for the
/// scene to catch up. Cards lists a page's game cards by their sprite-name prefix, Shown and
/// Playing inspect scene objects, Favourite reads the game list the lobby has loaded, and Put sends
/// an authenticated request straight to the server so that the lobby receives a push. Tests that
/// point Host.ServerUrl at an unreachable port restore it before they need the server again.
/// </summary>
public class LobbyJobTests : LobbyTest
{
    /// <summary>The games on a page, each named by the picture its card shows ("g3" for g3-landscape-normal.png).</summary>
    static string Cards(string page)
    {
        GameObject found = GameObject.Find(page);
        // Returns null while the page is not in the scene, so Until keeps waiting. A card without
        // a sprite contributes an empty name, because string.Join writes null as empty.
        return found == null ? null : string.Join(" ", found.GetComponentsInChildren<Button>().Select(b => b.GetComponent<Image>().sprite?.name.Split('-')[0]));
    }

    // Whether the lobby's game list marks the game as a favourite.
    static bool Favourite(string id) => Delegate.LobbyDelegate.LoadModel.data.First(g => g._id == id).isFavorite;

    /// <summary>
    /// GameObject.Find skips inactive objects, so Shown is false both for a missing object and for
    /// a hidden one.
    /// </summary>
    static bool Shown(string path) => GameObject.Find(path) != null;

    /// <summary>
    /// Find returns null for a missing or inactive object, and the call then throws. Use Playing
    /// only on audio objects that are shown.
    /// </summary>
    static bool Playing(string path) => GameObject.Find(path).GetComponent<AudioSource>().isPlaying;

    void Put(string path, string body)
    {
        // The request is sent synchronously with the bearer token for token-alice, so pushes
        // always reach that user. EnsureSuccessStatusCode fails the test on any status outside
        // 2xx.
        using var client = new HttpClient();
        var request = new HttpRequestMessage(HttpMethod.Put, Server.Url + path) { Content = new StringContent(body, Encoding.UTF8, "application/json") };
        request.Headers.Add("Authorization", "Bearer token-alice");
        client.Send(request).EnsureSuccessStatusCode();
    }

    [Fact]
    public void EnteringShowsTheHeaderAndPageOneOfHomeInEitherLayout()
    {
        Enter();
        Assert.Equal("Alice", TextOf("MainLobby/nickName"));
        Assert.Equal("alice", TextOf("MainLobby/userName"));
        // The balance is shown with thousands separators and two decimals. The avatar sprite is
        // named by the avatar's number, here 0.
        Assert.Equal("5,000.00", TextOf("MainLobby/userBalance"));
        Assert.Equal("0", GameObject.Find("MainLobby/avatar").GetComponent<Image>().sprite.name);
        // Page 1 holds four large cards, the other three go to page 2.
        Until(() => Cards("Page_1") == "g1 g2 g3 g4" && Cards("Page_2") == "g5 g6 g7", "the landscape Home pages");

        // g6 as a normal card ends page 1 with a half-filled pair: g7 still starts page 2.
        Server.State.Data["games"][5]["size"]["portrait"] = "normal";
        // The sixth game is switched to a normal portrait card before the portrait scene is
        // entered, so the page layout is built from the edited data.
        Enter("MainLobbyVerticalScene");
        Until(() => Cards("MainLobby/homeScroll/Content/Page_1") == "g1 g2 g3 g4 g5 g6" && Cards("Page_2") == "g7", "the portrait Home pages");
    }

    [Fact]
    public void AnUnknownTokenShowsTheServersMessageAndNoServerTheFailure()
    {
        // Open is used instead of Enter because an unknown token never finishes entering. The
        // balance keeps its dash placeholder.
        Open(token: "token-nobody");
        Until(() => TextOf("Dialog/NegativeDialog(Clone)/DialogText") == "Your session has ended: please log in again.", "the dialog");
        Assert.Equal("-", TextOf("MainLobby/userBalance"));

        // No server: the game list fails, and a dialog takes the loading overlay's place.
        Host.ServerUrl = "http://127.0.0.1:1";
        // With the server URL pointing at a closed port, the game list request fails.
        Open();
        Until(() => Shown("Dialog/NegativeDialog(Clone)") && !Shown("MainLobby/loadingContainer"), "the failed game list");
    }

    [Fact]
    public void RefreshReloadsTheHeaderAndPushedBalancesShareOneDialog()
    {
        Enter();
        // Server.State is also used by the server's request handlers, so the test changes it under
        // its Lock.
        lock (Server.State.Lock)
        {
            Server.State.ByToken("token-alice").balance = 1234.5;
        }
        // The refresh button reloads the header, which picks up the balance set directly on the
        // server.
        Do("tap refreshButton");
        Until(() => TextOf("MainLobby/userBalance") == "1,234.50", "the refreshed balance");

        // Each redeem is pushed to the lobby: 1,234.50 + 100 = 1,334.50, then + 25.50 = 1,360.00.
        Put("/game/redeem", "{\"coupons\":[\"c1\"]}");
        Until(() => TextOf("MainLobby/userBalance") == "1,334.50", "the pushed balance");
        Assert.Equal("You received a gift of 100.00 THB.", TextOf("Dialog/NoPositiveDialog(Clone)/DialogText"));
        Put("/game/redeem", "{\"coupons\":[\"c2\"]}");
        Until(() => TextOf("MainLobby/userBalance") == "1,360.00", "the second push");
        Assert.Equal("You received a gift of 25.50 THB.", TextOf("Dialog/NoPositiveDialog(Clone)/DialogText"));
        // The second gift updates the same dialog instead of stacking another one, so only one
        // button exists under Dialog.
        Assert.Single(GameObject.Find("Dialog").GetComponentsInChildren<Button>());

        Do("tap NegativeButton");
        Until(() => !Shown("Dialog/NoPositiveDialog(Clone)"), "the dialog to close");
    }

    [Fact]
    public async Task ALoginElsewhereAndTheMoreOptionsLogoutEndOnTheLoginPage()
    {
        Enter();
        using (var other = new ClientWebSocket())
        {
            // A second socket authenticates with the same token, so the lobby's session is
            // replaced and it shows the forced-logout dialog.
            await other.ConnectAsync(new Uri(Server.Url.Replace("http", "ws") + "/socket.io/?host=sk.lobby-host.example"), default);
            string frame = "{\"event\":\"authenticate\",\"data\":\"{\\\"token\\\":\\\"token-alice\\\"}\"}";
            await other.SendAsync(Encoding.UTF8.GetBytes(frame), WebSocketMessageType.Text, true, default);
            Until(() => TextOf("Dialog/NoPositiveDialog(Clone)/DialogText") == "This account has logged in on another device", "the forced logout");
        }
        Do("tap NegativeButton");
        Until(() => Host.Screen().Contains("webview url=https://web.lobby.example/games/index.html"), "the login page");
        // Both ways of logging out clear the saved Token preference and return to the login page.
        Assert.Equal("", PlayerPrefs.GetString("Token"));

        Enter();
        Do("tap moreButton");
        Do("tap logoutButton");
        Until(() => Host.Screen().Contains("webview url=https://web.lobby.example/games/index.html"), "the login page");
        Assert.Equal("", PlayerPrefs.GetString("Token"));
    }

    [Fact]
    public void TabsShowTheGamesOfTheirKind()
    {
        Enter();
        Until(() => Cards("Page_1") == "g1 g2 g3 g4", "Home");
        // Each tab shows only its own kind of game, and Tab waits for exactly that card list.
        Tab("singleButton", "Page_1", "g3 g4 g5");
        Tab("multiButton", "Page_1", "g6 g7");
        Tab("gameCardButton", "Page_1", "g1 g2");
        Tab("favoriteButton", "Page_1", "g1 g4");
        Tab("gameHitButton", "Page_1", "g1 g3 g6");
        // The active tab, tapped again, stays on and keeps its page.
        GameObject page = GameObject.Find("Page_1");
        Assert.Equal("gameHitButton isOn=True", Do("tap gameHitButton"));
        Host.RunFor(0.5f);
        Assert.Same(page, GameObject.Find("Page_1"));
        Do("tap liveCasinoButton");
        Until(() => Shown("MainLobby/liveCasinoContainer") && !Shown("Page_1"), "Live Casino");

        // Portrait, with no favourites: the empty-state panel.
        Enter("MainLobbyVerticalScene", "token-bob");
        // This user has no favourites, which the end of the test relies on.
        Until(() => Cards("MainLobby/homeScroll/Content/Page_1") == "g1 g2 g3 g4 g5 g6", "portrait Home");
        // In portrait, the other tabs fill otherScroll, while Singles and Home have their own
        // scrolls.
        Tab("multiButton", "MainLobby/otherScroll/Content/Page_1", "g6 g7");
        Tab("gameCardButton", "MainLobby/otherScroll/Content/Page_1", "g1 g2");
        // Fewer singles than the first page asks for: just their cards.
        Tab("singleButton", "MainLobby/singleScroll/Content/Page_1", "g3 g4 g5");
        Tab("homeButton", "MainLobby/homeScroll/Content/Page_1", "g1 g2 g3 g4 g5 g6");
        Do("tap favoriteButton");
        Until(() => Shown("MainLobby/favoritePopupContainer") && !Shown("Page_1"), "the empty favourites");
    }

    /// <summary>
    /// Taps the tab, then waits until the named page holds exactly the given cards. The tab's name
    /// labels the wait.
    /// </summary>
    static void Tab(string tab, string page, string cards)
    {
        Do("tap " + tab);
        Until(() => Cards(page) == cards, tab);
    }

    [Fact]
    public void TheCardTabPlacesTenCardsAPage()
    {
        // Eight copies of g2 with new ids g8 to g15 give the card tab ten games. Cards names cards
        // by sprite, so every copy reads as g2. All ten fit on page 1, so no Page_2 exists.
        JsonArray games = Server.State.Data["games"].AsArray();
        for (int i = 8; i <= 15; i++)
        {
            JsonNode game = games[1].DeepClone();
            game["_id"] = "g" + i;
            games.Add(game);
        }
        Enter();
        Do("tap gameCardButton");
        Until(() => Cards("Page_1") == "g1 g2 g2 g2 g2 g2 g2 g2 g2 g2", "ten cards on page 1");
        Assert.False(Shown("Page_2"));
    }

    [Fact]
    public void TheFavouriteToggleAddsAndRemovesOnTheServer()
    {
        Enter();
        Until(() => Cards("Page_1") == "g1 g2 g3 g4", "Home");
        // Tapping the Favorite child of g2's card must change both the server's record and the
        // lobby's own list before the favourites tab is checked.
        Do("tap MainLobby/gameScroll/Content/Page_1/g2/Favorite");
        Until(() => Server.State.ByToken("token-alice").favorites.Contains("g2") && Favourite("g2"), "g2 added");
        Do("tap favoriteButton");
        Until(() => Cards("Page_1") == "g1 g2 g4", "the new favourite");

        Do("tap MainLobby/gameScroll/Content/Page_1/g1/Favorite");
        Until(() => !Server.State.ByToken("token-alice").favorites.Contains("g1") && !Favourite("g1"), "g1 removed");
        // Switching to another tab and back rebuilds the favourites page without g1.
        Do("tap singleButton");
        Do("tap favoriteButton");
        Until(() => Cards("Page_1") == "g2 g4", "the favourites without g1");
    }

    [Fact]
    public void OpeningAGameOpensItsAddressOrShowsTheRefusal()
    {
        Enter();
        Until(() => Cards("Page_2") == "g5 g6 g7", "Home");
        // g5 is refused, and the loading overlay must not be left over the lobby.
        Do("tap g5");
        Until(() => TextOf("Dialog/NegativeDialog(Clone)/DialogText") == "The game is under maintenance.", "the refusal");
        Assert.False(Shown("MainLobby/loadingContainer"));
        // A game of another partner opens nothing and leaves the lobby free.
        Do("tap g6");
        Assert.False(Shown("MainLobby/loadingContainer"));
        // A launch that cannot reach the server ends in a dialog; the next one opens.
        Do("tap NegativeButton");
        // The working URL is kept so it can be restored after the failed launch, and the next tap
        // then opens the game.
        string server = Host.ServerUrl;
        Host.ServerUrl = "http://127.0.0.1:1";
        Do("tap g1");
        Until(() => Shown("Dialog/NegativeDialog(Clone)") && !Shown("MainLobby/loadingContainer"), "the failed launch");
        Host.ServerUrl = server;

        Do("tap g1");
        // The game's launch address carries the mode, token, language and orientation.
        Until(() => Host.Screen().Contains("webview url=https://web.lobby.example/games/1001/index.html?mode=real&token=token-alice&lang=en&orientation=landscape"), "the DRG game");

        // The lobby is entered again before the next launch.
        Enter();
        Until(() => Cards("Page_1") == "g1 g2 g3 g4", "Home");
        Do("tap g3");
        Until(() => Host.Screen().Contains("webview url=https://web.lobby.example/games/pg/fortune-ox/index.html?mode=real&orientation=portrait"), "the PG game");
    }

    [Fact]
    public void JackpotFeaturePromotionsAndAirtime()
    {
        Enter();
        Until(() => TextOf("MainLobby/jackpotText") != "", "the jackpot");
        // Commas are removed before parsing. After one and a half seconds the jackpot figure must
        // have grown.
        double jackpot = double.Parse(TextOf("MainLobby/jackpotText").Replace(",", ""));
        Host.RunFor(1.5f);
        Assert.True(double.Parse(TextOf("MainLobby/jackpotText").Replace(",", "")) > jackpot);

        Until(() => Shown("Feature/featureContainer/BlessingTree/Notification"), "the feature badges");
        // Rankings shows Coming Soon and the tab shows a notification, while Rolling shows
        // neither.
        Assert.True(Shown("Feature/featureContainer/Rankings/ComingSoon") && Shown("Feature/btnTabFeatrue/Notification"));
        Assert.False(Shown("Feature/featureContainer/Rolling/ComingSoon") || Shown("Feature/featureContainer/Rolling/Notification"));
        Do("tap btnTabFeatrue");
        // In landscape, the features tab toggles between its horizontal states.
        Assert.Contains("featureContainer  state=TurnOnFeatureHorizontal", Host.Screen());
        Do("tap btnTabFeatrue");
        Assert.Contains("featureContainer  state=TurnOffFeatureHorizontal", Host.Screen());

        // The banners are listed in order, and the prev and next buttons show only where there is
        // a banner to move to.
        Until(() => string.Join(" ", GameObject.Find("Promotion/promotionContainer/banners").GetComponentsInChildren<Image>().Select(i => i.sprite.name)) == "p1-banner.png p2-banner.png", "the banners");
        Until(() => !Shown("Promotion/prevButton") && Shown("Promotion/nextButton"), "the first banner");
        Do("tap nextButton");
        Until(() => Shown("Promotion/prevButton") && !Shown("Promotion/nextButton"), "the last banner");
        Do("tap closePromotionButton");
        Assert.False(Shown("Promotion/promotionContainer"));
        Do("tap promotionButton");
        Assert.True(Shown("Promotion/promotionContainer"));

        // The airtime info panel is open on entry, and its close button hides it.
        Assert.True(Shown("ShowInfoAirtime/showInfoAirtimeContainer"));
        Do("tap closeButton");
        Assert.False(Shown("ShowInfoAirtime/showInfoAirtimeContainer"));

        Enter("MainLobbyVerticalScene");
        Do("tap btnTabFeatrue");
        // The trailing newline makes the portrait state match exactly, not as the prefix of the
        // horizontal state.
        Assert.Contains("featureContainer  state=TurnOnFeature\n", Host.Screen());
    }

    [Fact]
    public void WithNoPromotionsTheButtonSaysSoAndThenTurnsOff()
    {
        // An empty promotions list is set before Open, so the lobby loads no banners.
        Server.State.Data["promotions"] = new JsonArray();
        Open();
        Do("tap promotionButton");
        Assert.Equal("No Promotion", TextOf("Dialog/NegativeDialog(Clone)/DialogText"));
        Do("tap NegativeButton");
        // Once the dialog closes, the button is disabled, and Do reports that it cannot be tapped.
        Until(() => !GameObject.Find("promotionButton").GetComponent<Button>().enabled, "the button to turn off");
        Assert.Equal("promotionButton cannot be tapped", Do("tap promotionButton"));
        Assert.False(Shown("Dialog/NegativeDialog(Clone)") || Shown("Promotion/promotionContainer"));
    }

    [Fact]
    public void TheLanguageSwitchesLabelsAndLaterRequests()
    {
        Enter();
        Until(() => TextOf("MainLobby/homeText") == "Home" && TextOf("MoreOption/headerText") == "Setting", "English labels");
        Do("tap moreButton");
        Do("tap thButton");
        Until(() => TextOf("MainLobby/homeText") == "ทั้งหมด" && TextOf("MoreOption/headerText") == "ตั้งค่า", "Thai labels");
        Until(() => Cards("Page_2") == "g5 g6 g7", "Home");
        Do("tap g5");
        // The refusal comes back in Thai, which shows that later requests carry the chosen
        // language.
        Until(() => TextOf("Dialog/NegativeDialog(Clone)/DialogText") == "เกมอยู่ระหว่างการปรับปรุง", "the refusal in Thai");
        // The pair is a group: English turns Thai off.
        Assert.Equal("enButton isOn=True", Do("tap enButton"));
        Assert.False(GameObject.Find("Setting/thButton").GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void SoundMusicTracksAndTheClick()
    {
        Enter();
        Assert.True(Playing("Sound/track01"));
        // soundButton turns everything off: both stop icons show, music stops, and the More tap
        // makes no click.
        Do("tap soundButton");
        Host.RunFor(0.1f);
        Assert.True(Shown("Setting/stopSound") && Shown("Setting/stopMusic") && !Shown("Setting/playSound") && !Shown("Setting/playMusic"));
        Assert.False(Playing("Sound/track01"));
        Do("tap moreButton");
        Assert.False(Playing("Setting/clickmainLobby"));

        // stopSoundButton turns both back on, so music resumes and the click plays.
        Do("tap stopSoundButton");
        Host.RunFor(0.1f);
        Assert.True(Playing("Sound/track01") && Shown("Setting/playSound") && Shown("Setting/playMusic"));
        Do("tap moreButton");
        Assert.True(Playing("Setting/clickmainLobby"));

        // musicButton stops only the music; sound stays on.
        Do("tap musicButton");
        Host.RunFor(0.1f);
        Assert.False(Playing("Sound/track01"));
        Assert.True(Shown("Setting/stopMusic") && Shown("Setting/playSound"));
        Do("tap stopMusicButton");
        Host.RunFor(0.1f);
        Assert.True(Playing("Sound/track01"));

        Do("tap nextSound");
        // nextSound moves from track 1 to track 2. Host.Reset then shows that the choice is kept
        // across a restart.
        Assert.True(Playing("Sound/track02") && !Playing("Sound/track01"));
        // A restart plays the chosen track; going back from track 1 wraps to 3.
        Host.Reset();
        Enter();
        Assert.Equal("2", TextOf("Sound/nameSound"));
        Assert.True(Playing("Sound/track02"));
        Do("tap backSound");
        // Going back twice from track 2 reaches track 1, then wraps to track 3.
        Do("tap backSound");
        Assert.Equal("3", TextOf("Sound/nameSound"));
        Assert.True(Playing("Sound/track03"));

        // Sound off with music on, kept over a restart: sound back on resumes the music.
        Do("tap soundButton");
        // Music is switched back on while sound stays off, and both settings are kept across the
        // restart.
        Do("tap stopMusicButton");
        Host.Reset();
        Enter();
        Assert.False(Playing("Sound/track03"));
        Do("tap stopSoundButton");
        Host.RunFor(0.1f);
        Assert.True(Playing("Sound/track03"));
    }
}
