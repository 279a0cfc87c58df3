// TEMPORARY on the panels branch: a bare MainLobbyScene to run the lobby panels before the lobby scene's
// registration is merged; the lead drops this file for the lobby one.
using UnityEngine;

public static partial class Scenes
{
    static partial void RegisterLobby()
    {
        Host.RegisterScene("MainLobbyScene", () =>
        {
            Root<MainLobbyScript>("MainLobby");
            Dialog dialog = Root<Dialog>("Dialog");
            dialog.fullDialogPrefab = Host.LoadPrefab("FullDialog");
            dialog.noPositiveDialogPrefab = Host.LoadPrefab("NoPositiveDialog");
            dialog.negativeDialogPrefab = Host.LoadPrefab("NegativeDialog");
            Root<UnitySocketIO.SocketIOController>("SocketIO");
            Root<UserBoardView>("UserBoard");
            AddLobbyPanels(false);
        });
    }
}
