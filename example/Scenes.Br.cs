// The start's scene registration for the Br game: its lobby and its table (BrGameScene), whose round views
// AddRoundViews adds.
using UnityEngine;
using UnityEngine.UI;
using UnitySocketIO;

public static partial class Scenes
{
    // After each build, the names of what the code shows only once opened: the loading overlays, the START banner.
    static partial void RegisterBr()
    {
        Host.RegisterScene("BrLobby", () =>
        {
            Root<SocketIOController>("SocketIO");
            GameObject dialogs = BrDialogs();
            BrLobbyController lobby = Root<BrLobbyController>("Lobby");
            lobby.parentDialog = dialogs;
            lobby.goBackButton = Child(lobby, "goBackButton").AddComponent<Button>();
            // One object holds the tier's table selectors and is cleared before each tier is built.
            GameObject tables = Child(lobby, "Tables");
            lobby.scrollViewRoomRankContainer = tables;
            lobby.scrollViewRoomRank = tables.transform;
            lobby.crystalRoomSelectorPrefab = lobby.rubyRoomSelectorPrefab = lobby.diamondRoomSelectorPrefab = Host.LoadPrefab("BrRoomSelector");
            // The tier selectors are one toggle group.
            Toggles(lobby, "diamondSelector", "rubySelector", "crystalSelector");
            Root<BrLobbyForegroundBackgroundHandlingController>("FocusHandling").audioContainer = BrSounds("audioContainer", "BrLobby");
            Root<SelectAvatarsController>("SelectAvatars");
            // The avatar picker is a popup: it starts closed.
            Root<AvatarSelect>("AvatarSelect").gameObject.SetActive(false);
            Root<UserBoardView>("UserBoard");
        }, "loadingContainer");
        Host.RegisterScene("BrGameScene", () =>
        {
            Root<SocketIOController>("SocketIO");
            GameObject dialogs = BrDialogs();
            // Objects the round views share: seats, the result area, sounds, the waiting text and the exit button.
            GameObject players = new GameObject("playerContainer");
            GameObject result = new GameObject("resultContainer");
            new GameObject("Overlay").transform.SetParent(result.transform, false);
            result.SetActive(false);
            GameObject audio = BrSounds("audioContainer", "CountdownGames", "BetweenStart", "ClickSelect", "ClickRandom", "Click",
                "WinSound", "DrawSound", "LoseSound", "Result", "BgMusic", "PlayerIn");
            GameObject waiting = Root<Text>("waitingText").gameObject;
            Button exit = Root<Button>("exitButton");

            BrGameController game = Root<BrGameController>("BrGame");
            game.parentDialog = dialogs;
            game.audioContainer = audio;
            game.waitingText = waiting;
            // The countdown's second text sits inside the first: it shows and hides with it.
            game.countingDownText = Child(game, "countingDownText", typeof(Text)).GetComponent<Text>();
            game.countingDownText2 = Child(game.countingDownText, "countingDownText2", typeof(Text)).GetComponent<Text>();

            BrGamePlayerAndRoomDetailController detail = Root<BrGamePlayerAndRoomDetailController>("PlayerAndRoomDetail");
            detail.parentDialog = dialogs;
            detail.playerContainer = players.transform;
            detail.resultContainer = result;
            detail.playerInSound = audio.transform.Find("PlayerIn").GetComponent<AudioSource>();
            // The user's own seat, named after the user once the room is entered, sits among the others' (the round's
            // balance update finds every seat there); the others are made from the seat layout.
            detail.ownContainer = Object.Instantiate(Host.LoadPrefab("BrPlayerSeat"));
            detail.ownContainer.name = "ownContainer";
            detail.ownContainer.transform.SetParent(players.transform, false);
            detail.leftContainer = detail.leftFrontContainer = detail.centerFrontContainer = detail.rightFrontContainer
                = detail.rightContainer = Host.LoadPrefab("BrPlayerSeat");
            GameObject room = new GameObject("roomContainer");
            Child(room.transform, "RoomName").AddComponent<Text>();
            Child(room.transform, "MaxBet").AddComponent<Text>();
            detail.roomContainer = room;

            BrInfoController info = Root<BrInfoController>("Info");
            info.parentDialog = dialogs;
            info.exitButton = exit;
            info.infoButton = Child(info, "infoButton").AddComponent<Button>();
            GameObject board = Child(info, "infoBoard");
            board.SetActive(false);
            info.infoBoard = board;
            info.closeInfo = Child(board.transform, "closeInfo").AddComponent<Button>();
            info.ruleToggle = Child(board.transform, "ruleToggle").AddComponent<Toggle>();
            info.playerToggle = Child(board.transform, "playerToggle").AddComponent<Toggle>();
            info.scoreToggle = Child(board.transform, "scoreToggle").AddComponent<Toggle>();
            info.rulesCard = Child(board.transform, "rulesCard");
            info.playerCard = Child(board.transform, "playerCard");
            info.scoreCard = Child(board.transform, "scoreCard");

            // The own profile popup; its texts are filled by position: nickname, -, -, balance, username, currency.
            ProfilePlayerNoButtonController profile = Root<ProfilePlayerNoButtonController>("ProfilePlayer");
            GameObject popup = Child(profile, "profilePlayerContainer");
            popup.SetActive(false);
            profile.profilePlayerContainer = popup;
            profile.textProfilePlayer = Child(popup.transform, "textProfilePlayer");
            foreach (string name in new[] { "Nickname", "Text1", "Text2", "Balance", "Username", "Currency" })
            {
                Child(profile.textProfilePlayer.transform, name).AddComponent<Text>();
            }
            profile.closeProfileButton = Child(popup.transform, "closeProfileButton").AddComponent<Button>();

            AddRoundViews();
        }, "startContainer");
    }

    /// <summary>The scene's one Dialog with the shared dialog layouts, and the root the dialogs open under.</summary>
    static GameObject BrDialogs()
    {
        // Dialogs open under the Dialog's own object (the deal-me-in countdown writes into its first Text).
        Dialog dialog = Root<Dialog>("Dialogs");
        dialog.fullDialogPrefab = Host.LoadPrefab("FullDialog");
        dialog.noPositiveDialogPrefab = Host.LoadPrefab("NoPositiveDialog");
        dialog.negativeDialogPrefab = Host.LoadPrefab("NegativeDialog");
        dialog.DealMeInDialogPrefab = Host.LoadPrefab("DealMeInDialog");
        return dialog.gameObject;
    }

    /// <summary>A root holding one AudioSource per name; the background music plays on awake.</summary>
    static GameObject BrSounds(string name, params string[] sounds)
    {
        GameObject audio = new GameObject(name);
        foreach (string sound in sounds)
        {
            Child(audio.transform, sound).AddComponent<AudioSource>().playOnAwake = sound == "BrLobby" || sound == "BgMusic";
        }
        return audio;
    }
}
