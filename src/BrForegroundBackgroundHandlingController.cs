/*
 * Pauses and restores the Br game scene around window focus. On focus loss it hides the play,
 * summary and result panels, disables exit, saves the Sound and Music settings before forcing both
 * "Off", and copies the shared IsBetting flag; FixedUpdate then keeps stopping every AudioSource
 * under audioContainer. On focus return after an "Authenticated" event it restarts background
 * music, restores the saved settings and flag, and requests the room status. The reply refills the
 * shared BrRoomDelegate state and sets whether exit is allowed. Other code can request the same
 * refresh by setting CheckStatus.
 */
using Br.Models;
using System.Collections.Generic;
using Valralix.Models;
using Constants;
using UnitySocketIO.Events;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utilities;
using UnitySocketIO;
using Delegate;

public class BrForegroundBackgroundHandlingController : MonoBehaviour
{
	public SocketIOController io;
	public GameObject playingContainer, resultContainer, summaryContainer, audioContainer;
	public Button exitButton;

	/// <summary>
	/// isPlaying goes false on focus loss and gates the per-tick stop of all sounds. isAuth turns
	/// true on the first "Authenticated" event and never back, so room checks only happen after
	/// that.
	/// </summary>
	private bool isPlaying = true, isAuth = false;
	/// <summary>
	/// Settings saved on focus loss. Both stay null until the first loss, so before then
	/// PlaySoundLobby neither starts BgMusic nor writes any settings back.
	/// </summary>
	private string sound, music;
	private bool isBetting = false;
	private List<BrPlayerDetailModel> playerList;

	private void Awake()
	{
		io.SetSocket(SocketConstants.GetBrSocketSetting());
	}

	private void Start()
	{
		io.On("Authenticated", (SocketIOEvent authenSocket) =>
		{
			isAuth = true;
		});
	}

	private void OnApplicationFocus(bool isPlay)
	{
		if (Application.platform == RuntimePlatform.WindowsEditor ||
		  Application.platform == RuntimePlatform.WindowsPlayer)
		{
			if (isPlay && isAuth == true)
			{
				isPlaying = true;
				PlaySoundLobby();
				CheckRoomStatus();
				CheckPlayer();
			}
			else if (isPlay == false)
			{
				isPlaying = false;
				HideAllGameObject();
				HandleSound();
				HandlePlayer();
			}
			else
			{
				// Before the first Authenticated there is no room to ask about, but the sound comes back.
				isPlaying = true;
				PlaySoundLobby();
			}
		}
		else
		{
			if (isPlay && isAuth == true)
			{
				isPlaying = true;
				PlaySoundLobby();
				CheckRoomStatus();
				CheckPlayer();
			}
			else if (isPlay == false)
			{
				isPlaying = false;
				HideAllGameObject();
				HandleSound();
				HandlePlayer();
			}
			else
			{
				// Before the first Authenticated there is no room to ask about, but the sound comes back.
				isPlaying = true;
				PlaySoundLobby();
			}
		}
	}

	private void OnApplicationPause(bool isPause)
	{
	}

	private void OnApplicationQuit()
	{
	}

	private void HandlePlayer()
	{
		if (BrDelegate.BrRoomDelegate.IsBetting == true)
		{
			isBetting = true;
		}
		else
		{
			isBetting = false;
		}
	}

	private void CheckPlayer()
	{
		if (isBetting == true)
		{
			BrDelegate.BrRoomDelegate.IsBetting = true;
		}
		else
		{
			BrDelegate.BrRoomDelegate.IsBetting = false;
		}
	}

	private void FixedUpdate()
	{
		// CheckStatus is a one-shot request: it is cleared right after the status call is sent, so
		// one request gives one emit. Otherwise, while unfocused, every physics tick stops all
		// sounds, so nothing started meanwhile keeps playing.
		if (BrDelegate.BrRoomDelegate.CheckStatus == true)
		{
			CheckRoomStatus();
			BrDelegate.BrRoomDelegate.CheckStatus = false;
		}
		else
		{
			if (isPlaying == false)
			{
				StopAllSound();
			}
		}
	}

	private void StopAllSound()
	{
		var itemAudio = audioContainer.GetComponentsInChildren<AudioSource>();
		foreach (AudioSource audio in itemAudio)
		{
			audio.Stop();
		}
	}

	private void PlaySoundLobby()
	{
		var itemAudio = audioContainer.GetComponentsInChildren<AudioSource>();
		foreach (AudioSource audio in itemAudio)
		{
			// Only the AudioSource named "BgMusic" is restarted, and only when the saved music
			// setting is "On"; other sources stay stopped.
			if (audio.name == "BgMusic" && music == "On")
			{
				audio.Play();
			}
		}

		// Nothing is saved before the first focus loss; the settings then stay as they are.
		if (sound != null)
		{
			AllSetting.SettingVelvimex.Sound = sound;
			AllSetting.SettingVelvimex.Music = music;
		}
	}

	private void HandleSound()
	{
		// Reading before overwriting keeps the user's choice. For example, Sound "On" and Music
		// "Off" are saved, both become "Off", and PlaySoundLobby later writes back "On" and "Off".
		sound = AllSetting.SettingVelvimex.Sound;
		music = AllSetting.SettingVelvimex.Music;
		AllSetting.SettingVelvimex.Sound = "Off";
		AllSetting.SettingVelvimex.Music = "Off";
	}

	private void HideAllGameObject()
	{
		ViewUtility.GameView.SetActive(playingContainer, false);
		ViewUtility.GameView.SetActive(summaryContainer, false);
		ViewUtility.GameView.SetActive(resultContainer, false);
		exitButton.enabled = false;
	}

	private void CheckRoomStatus()
	{
		// The reply is parsed twice from the same JSON, once as room status and once as result
		// model. The room status string is copied into four per-reader fields, so each reader can
		// clear its own copy; BrGameController nulls StateForMain after acting on it.
		io.Emit("brp_getRoomStatus", "{}", (string data) =>
		{
			playerList = new List<BrPlayerDetailModel>();
			BrDelegate.BrRoomDelegate.RoomStatusModel = JsonUtility.FromJson<BrRoomStatusModel>(data);
			BrDelegate.BrRoomDelegate.ResultModel = JsonUtility.FromJson<BrResultModel>(data);
			BrDelegate.BrRoomDelegate.StateForMain = BrDelegate.BrRoomDelegate.RoomStatusModel.data.room.status;
			BrDelegate.BrRoomDelegate.StateForResult = BrDelegate.BrRoomDelegate.RoomStatusModel.data.room.status;
			BrDelegate.BrRoomDelegate.StateForPlaying = BrDelegate.BrRoomDelegate.RoomStatusModel.data.room.status;
			BrDelegate.BrRoomDelegate.StateForRoomDetail = BrDelegate.BrRoomDelegate.RoomStatusModel.data.room.status;
			BrDelegate.BrRoomDelegate.CountDown = BrDelegate.BrRoomDelegate.RoomStatusModel.data.cd;

			foreach (var item in BrDelegate.BrRoomDelegate.RoomStatusModel.data.room.players)
			{
				if (item.player._id != null)
				{
					playerList.Add(item);
				}
			}

			BrDelegate.BrRoomDelegate.PlayerList = playerList;
			// Panels are hidden first. The state handlers below only set whether exit is enabled,
			// and a status not listed leaves it disabled.
			HideAllGameObject();
			switch (BrDelegate.BrRoomDelegate.RoomStatusModel.data.room.status)
			{
				case "WAITING":
					ShowWaitingState();
					break;

				case "STARTING":
					ShowStartingState();
					break;

				case "PLAYING":
					ShowPlayingState();
					break;

				case "OPENING":
					ShowOpeningState();
					break;

				case "RESULTING":
					ShowResultState();
					break;

				default:
					break;
			}
		});
	}

	private void ShowWaitingState()
	{
		exitButton.enabled = true;
	}

	private void ShowStartingState()
	{
		exitButton.enabled = false;
	}

	private void ShowPlayingState()
	{
		exitButton.enabled = false;
	}

	private void ShowOpeningState()
	{
		exitButton.enabled = false;
	}

	private void ShowResultState()
	{
		exitButton.enabled = true;
	}
}
