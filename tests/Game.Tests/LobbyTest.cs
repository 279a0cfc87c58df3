// Shared set-up of the lobby's job tests: a fresh install's settings in English, so the server's messages are known
// (JobTest puts the language back), and entering the lobby with a stored token.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnitySocketIO;

public abstract class LobbyTest : JobTest
{
    protected LobbyTest()
    {
        AllSetting.SettingVelvimex.SetLanguage("en-EN");
        AllSetting.SettingVelvimex.SetSound("On");
        AllSetting.SettingVelvimex.SetMusic("On");
    }

    /// <summary>Loads the lobby with a stored token and runs its first frame.</summary>
    protected static void Open(string scene = "MainLobbyScene", string token = "token-alice")
    {
        PlayerPrefs.SetString("Token", token);
        SceneManager.LoadScene(scene);
        Host.Step(0.05f);
    }

    /// <summary>Opens the lobby and waits until the socket is authenticated and the header is filled.</summary>
    protected static void Enter(string scene = "MainLobbyScene", string token = "token-alice")
    {
        Open(scene, token);
        bool authenticated = false;
        Object.FindObjectOfType<SocketIOController>().On("Authenticated", e => authenticated = true);
        Until(() => authenticated && TextOf("MainLobby/userBalance") != "-", "the lobby");
    }
}
