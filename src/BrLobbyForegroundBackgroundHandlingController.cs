using UnityEngine;

/// <summary>
/// Mutes the lobby while the app loses focus and restores the saved sound state when it regains
/// focus.
/// </summary>
public class BrLobbyForegroundBackgroundHandlingController : MonoBehaviour
{
    public GameObject audioContainer;
    string sound, music;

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
        // Remembers each setting before forcing both Off, so PlaySoundLobby can restore them.
        sound = AllSetting.SettingVelvimex.Sound;
        music = AllSetting.SettingVelvimex.Music;
        AllSetting.SettingVelvimex.Sound = "Off";
        AllSetting.SettingVelvimex.Music = "Off";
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
                // Only the source named "BrLobby" restarts, and only with music on; other sources
                // stay stopped.
                if(audio.name == "BrLobby" && music == "On")
                {
                     audio.Play();
                }
        }
        // Focus can come before any loss (at launch): then nothing was saved and the settings stay.
        if (sound != null)
        {
            AllSetting.SettingVelvimex.Sound = sound;
            AllSetting.SettingVelvimex.Music = music;
        }
    }
}
