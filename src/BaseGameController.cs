/*
 * Shared socket check for game scenes. StartCheckConnection registers the handlers. On
 * "disconnectTrigger" the payload is parsed as a SessionModel, and its status message is shown in
 * a dialog under parentDialog whose only button runs the logout action.
 */
using Valralix.Models;
using UnityEngine;
using UnitySocketIO;
using UnitySocketIO.Events;

public abstract class BaseGameController : MonoBehaviour
{
	public SocketIOController io;
	public Dialog dialog;
	public GameObject parentDialog;

	protected void StartCheckConnection()
	{
		OnDisconnectTrigger();
		OnUnthorized();
		OnDisconnect();
	}

	private void OnDisconnectTrigger()
	{
		io.On("disconnectTrigger", (SocketIOEvent data) =>
		{
			var info = JsonUtility.FromJson<SessionModel>(data.data);
			DisplayLogoutDialog(info.status.message);
		});
	}

	private void OnUnthorized()
	{
	}

	private void NavigateToBoardGame(string loadingScene, string destinationScene)
	{
		LoadingSceneScript.StartLoadingScene(loadingScene, destinationScene);
	}

	private void DisplayLogoutDialog(string message)
	{
		dialog.CreateNoPositivelDialog(parentDialog, message, Utilities.ButtonUtiltity.LogoutButtonClicked);
	}

	private void OnDisconnect()
	{
	}
}
