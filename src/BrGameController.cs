/*
 * Drives the Br game's start countdown. On Start it reads the saved user id, connects and
 * authenticates the socket, listens for "brp_beforeStart" cooldown events and starts the inherited
 * disconnect checks. Each event updates the countdown texts and sound and sets the shared
 * IsBetting flag; at zero it shows the start banner for two seconds in a coroutine. FixedUpdate
 * hides the countdown when at most one player is counted, and cancels that coroutine once
 * StateForMain reaches PLAYING, OPENING or RESULTING. Losing focus also cancels it and removes
 * objects tagged "Result".
 */
using System.Collections.Generic;
using Valralix.Models;
using Constants;
using UnitySocketIO.Events;
using UnityEngine;
using UnityEngine.UI;
using Br.Models;
using System.Collections;
using Delegate;

public class BrGameController : BaseGameController
{
  public Text countingDownText, countingDownText2;
  public GameObject startContainer, gamePlayingContainer, audioContainer, soundCountDown, waitingText;

  private string userId;

  private void Awake()
  {
    io.SetSocket(SocketConstants.GetBrSocketSetting());
  }

  void Start()
  {
    userId = PlayerPrefs.GetString("UserId", "DEFAULT_USER_ID_PLACEHOLDER");
    InitSocket();
  }

  private void InitSocket()
  {
    BrSocketHelper.BrSocketConnection.ConnectAndAuthenSocket(io);
    BeforeStart();
    StartCheckConnection();
  }

  private void FixedUpdate()
  {
    if (BrDelegate.BrRoomDelegate.PlayersCount <= 1)
    {
      ViewUtility.GameView.SetActive(countingDownText.gameObject, false);
      soundCountDown.GetComponent<AudioSource>().Stop();
    }

    // Check state Playing
    if (BrDelegate.BrRoomDelegate.StateForMain == "PLAYING")
    {
      // Clearing StateForMain makes this run once per state written by the room status refresh,
      // not on every tick.
      BrDelegate.BrRoomDelegate.StateForMain = null;
      StopAllCoroutines();
    }

    // Check state Resulting
    if (BrDelegate.BrRoomDelegate.StateForMain == "RESULTING"
      || BrDelegate.BrRoomDelegate.StateForMain == "OPENING")
    {
      BrDelegate.BrRoomDelegate.StateForMain = null;
      StopAllCoroutines();
    }
  }

  private void BeforeStart()
  {
    io.On("brp_beforeStart", (SocketIOEvent socket) =>
    {
      ViewUtility.GameView.SetActive(waitingText, false);

      var data = JsonUtility.FromJson<BrCooldownModel>(socket.data);

      // A cd of 2 to 6 shows cd - 1, so the digits run from 5 down to 1; for example, cd 4
      // displays "3" and plays the countdown sound if sound is "On". A cd of 0, 1 or above 6 hides
      // the countdown and blanks it.
      if (data.data.cd != 0 && 
        data.data.cd != 1 && 
        data.data.cd <= 6)
      {
        ViewUtility.GameView.SetActive(waitingText, false);
        ViewUtility.GameView.SetActive(countingDownText.gameObject, false);
        ViewUtility.GameView.SetActive(countingDownText.gameObject, true);
        countingDownText.GetComponent<Text>().text = (data.data.cd - 1).ToString();
        countingDownText2.GetComponent<Text>().text = (data.data.cd - 1).ToString();
        if (AllSetting.SettingVelvimex.Sound == "On")
        {
          audioContainer.transform.Find("CountdownGames").GetComponent<AudioSource>().Play();
        }
      }
      else
      {
        ViewUtility.GameView.SetActive(countingDownText.gameObject, false);
        countingDownText.GetComponent<Text>().text = "";
      }

      // Betting is true only for cd 1 or lower: cd 2 gives false, while cd 1 or 0 gives true.
      BrDelegate.BrRoomDelegate.IsBetting = data.data.cd <= 1;

      if (data.data.cd == 0)
      {
        ViewUtility.GameView.SetActive(countingDownText.gameObject, false);
        ViewUtility.GameView.SetActive(startContainer.gameObject, true);
        StartCoroutine(WaitForShowStart());
      }
    });
  }

  private IEnumerator WaitForShowStart()
  {
    if (AllSetting.SettingVelvimex.Sound == "On")
    {
      audioContainer.transform.Find("BetweenStart").GetComponent<AudioSource>().Play();
    }

    BrDelegate.BrRoomDelegate.IsBetting = true;
    yield return new WaitForSeconds(2f);
    ViewUtility.GameView.SetActive(startContainer.gameObject, false);
  }

  private void OnApplicationFocus(bool isPlay)
  {
    if (Application.platform == RuntimePlatform.WindowsEditor ||
      Application.platform == RuntimePlatform.WindowsPlayer)
    {
      if (isPlay == false)
      {
        StopAnimation();
        Utilities.Utility.DestroyObjectsByTag("Result");
      }
    }
    else
    {
      if (isPlay == false)
      {
        StopAnimation();
        Utilities.Utility.DestroyObjectsByTag("Result");
      }
    }
  }

  private void StopAnimation()
  {
    StopAllCoroutines();
    ViewUtility.GameView.SetActive(startContainer.gameObject, false);
  }

  private void OnDestroy()
  {
    io.Close();
    Debug.Log("Disconnected");
  }
}
