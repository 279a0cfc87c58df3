// TEMPORARY, branch job-brround only: a minimal BrLobby and BrGameScene so that the round views can run before the
// Br lobby helper's Scenes.Br.cs is merged. The lead drops this file in favour of that one.
using UnityEngine;
using UnityEngine.UI;
using UnitySocketIO;

public static partial class Scenes
{
    static partial void RegisterBr()
    {
        Host.RegisterScene("BrLobby", () =>
        {
            GameObject lobbyAudio = new GameObject("audioContainer");
            new GameObject("BrLobby", typeof(AudioSource)).transform.SetParent(lobbyAudio.transform, false);
            Root<BrLobbyForegroundBackgroundHandlingController>("FocusHandling").audioContainer = lobbyAudio;
        });
        Host.RegisterScene("BrGameScene", () =>
        {
            Root<SocketIOController>("SocketIO");
            // The dialogs open under the Dialog's own object, where the deal-me-in countdown looks for its text.
            Dialog dialog = Root<Dialog>("Dialogs");
            dialog.fullDialogPrefab = Host.LoadPrefab("FullDialog");
            dialog.noPositiveDialogPrefab = Host.LoadPrefab("NoPositiveDialog");
            dialog.negativeDialogPrefab = Host.LoadPrefab("NegativeDialog");
            dialog.DealMeInDialogPrefab = Host.LoadPrefab("DealMeInDialog");
            GameObject dialogs = dialog.gameObject;
            GameObject players = new GameObject("playerContainer");
            GameObject result = new GameObject("resultContainer");
            new GameObject("Overlay").transform.SetParent(result.transform, false);
            result.SetActive(false);
            GameObject audio = new GameObject("audioContainer");
            foreach (string sound in new[] { "CountdownGames", "BetweenStart", "ClickSelect", "ClickRandom", "Click", "WinSound", "DrawSound", "LoseSound", "Result", "BgMusic", "PlayerIn" })
            {
                new GameObject(sound, typeof(AudioSource)).transform.SetParent(audio.transform, false);
            }

            BrGameController game = Root<BrGameController>("BrGame");
            game.parentDialog = dialogs;
            game.audioContainer = audio;
            game.waitingText = Root<Text>("waitingText").gameObject;

            BrGamePlayerAndRoomDetailController detail = Root<BrGamePlayerAndRoomDetailController>("PlayerAndRoomDetail");
            detail.parentDialog = dialogs;
            detail.playerContainer = players.transform;
            detail.resultContainer = result;
            detail.playerInSound = audio.transform.Find("PlayerIn").GetComponent<AudioSource>();
            GameObject seats = new GameObject("seatTemplates");
            seats.SetActive(false);
            GameObject seat = new GameObject("BrPlayerSeat") { tag = "PlayerContainer" };
            seat.transform.SetParent(seats.transform, false);
            new GameObject("UserImage", typeof(Image)).transform.SetParent(seat.transform, false);
            new GameObject("NameText", typeof(Text)).transform.SetParent(seat.transform, false);
            new GameObject("BalanceText", typeof(Text)).transform.SetParent(seat.transform, false);
            GameObject badge = new GameObject("IsPlaying");
            badge.transform.SetParent(seat.transform, false);
            badge.SetActive(false);
            new GameObject("Ready").transform.SetParent(badge.transform, false);
            new GameObject("Wait").transform.SetParent(badge.transform, false);
            detail.ownContainer = Object.Instantiate(seat);
            detail.ownContainer.name = "ownContainer";
            detail.leftContainer = detail.leftFrontContainer = detail.centerFrontContainer = detail.rightFrontContainer = detail.rightContainer = seat;

            BrInfoController info = Root<BrInfoController>("Info");
            info.parentDialog = dialogs;
            info.exitButton = Root<Button>("exitButton");

            AddRoundViews();
        });
    }
}
