/*
 * Entry point for a web build. After a 0.1 second wait it takes the text after "?t=" in the page
 * URL, stores it as "Token", and loads the vertical or horizontal main lobby scene by isVertical.
 * Without that marker, the stored token is left as it was.
 */
using Valralix.Models;
using Constants;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WebDelegateController : MonoBehaviour
{
	public bool isVertical;

	private System.Collections.IEnumerator Start()
	{
		yield return new WaitForSeconds(.1f);
		GetTokenAndGameId();
	}

	private void GetTokenAndGameId()
	{
		string[] paramToken = { "?t=" };
		var url = Application.absoluteURL.Split(paramToken, StringSplitOptions.None);
		if (url.Length > 1)
		{
			PlayerPrefs.SetString("Token", url[1]);
		}
		EnterScene();
	}

	private void NavigateTo(string scene, string loadScreenScene = "")
	{
		LoadingSceneScript.StartLoadingScene(loadScreenScene, scene);
	}

	private void EnterScene()
	{
		if (isVertical)
		{
			SceneManager.LoadScene("MainLobbyVerticalScene");
		}
		else
		{
			SceneManager.LoadScene("MainLobbyScene");
		}
	}

	private WebGlGameData CreateGameData(string gameId)
	{
		Debug.LogError(string.Format("Game id {0} not found. ({1})", gameId, GetType()));
		return null;
	}
}
