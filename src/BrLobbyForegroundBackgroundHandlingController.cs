using UnityEngine;

/// <summary>
/// Mutes the lobby while the app loses focus and restores the saved sound state when it regains
/// focus.
/// </summary>
public class BrLobbyForegroundBackgroundHandlingController : MonoBehaviour
{
    public GameObject audioContainer;
    bool soundIsOn;

    private bool isPlaying = true;

    /// <summary>
    /// The mobile and desktop branches do the same thing.
    /// </summary>
    void OnApplicationFocus(bool isPlay)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (isPlay)
            {
                isPlaying = true;
                PlaySoundLobby();
            }
            else if (!isPlay)
            {
                isPlaying = false;
                HandleSound();
            }
        }
        else
        {
            if (isPlay)
            {
                isPlaying = true;
                PlaySoundLobby();
            }
            else if (!isPlay)
            {
                isPlaying = false;
                HandleSound();
            }
        }
    }

    private void FixedUpdate()
    {
        // Re-stops all sources on every fixed step while unfocused, so sounds started in the
        // meantime are silenced too.
        if (!isPlaying)
        {
            StopAllSound();
        }
    }

    void HandleSound()
    {
        // Remembers whether either setting was on before forcing both Off, so PlaySoundLobby can
        // restore them.
        if(AllSetting.SettingVelvimex.Sound == "On" || AllSetting.SettingVelvimex.Music == "On")
        {
            soundIsOn = true;
            AllSetting.SettingVelvimex.Sound = "Off";
            AllSetting.SettingVelvimex.Music = "Off";
        }
        else
        {
            soundIsOn = false;
            AllSetting.SettingVelvimex.Sound = "Off";
            AllSetting.SettingVelvimex.Music = "Off";
        }
    }

    void StopAllSound()
    {
        foreach (AudioSource audio in audioContainer.GetComponentsInChildren<AudioSource>())
        {
            audio.Stop();
        }
    }

    void PlaySoundLobby()
    {
        foreach (AudioSource audio in audioContainer.GetComponentsInChildren<AudioSource>())
        {
                // Only the source named "BrLobby" restarts; other sources stay stopped.
                if(audio.name == "BrLobby")
                {
                     audio.Play();
                }
        }
        if (soundIsOn)
        {
            AllSetting.SettingVelvimex.Sound = "On";
            AllSetting.SettingVelvimex.Music = "On";
        }
        else
        {
            AllSetting.SettingVelvimex.Sound = "Off";
            AllSetting.SettingVelvimex.Music = "Off";
        }
    }
}
