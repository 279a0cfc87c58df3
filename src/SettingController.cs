/*
 * Backs the settings panel for language, sound and music, all stored as strings on
 * AllSetting.SettingVelvimex. Start wires the listeners, syncs the language toggles and the stop
 * icons from the stored values, and fetches the click source. Update keeps the play and stop icon
 * pairs in step each frame. PlayClickAudio plays the click only while Sound is "On".
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingController : MonoBehaviour
{

    public Toggle thButton;
    public Toggle enButton;
    public Button closeSettingButton;

    public Button soundButton;
    public Button stopSoundButton;

    public Button musicButton;
    public Button stopMusicButton;


    public GameObject playMusic;
    public GameObject stopMusic;

    public GameObject playSound;
    public GameObject stopSound;

    public GameObject settingContainer;

    public AudioSource clickmainLobby;


    private void Start()
    {
        this.InitListener();
        this.SettingControll();
        this.Audio();
    }

    private void Update()
    {
        SettingControllUpdate();
    }

    private void InitListener()
    {
        // Only the toggle that turns on writes a language, so each switch between the two toggles
        // writes once.
        thButton.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn)
            {
                AllSetting.SettingVelvimex.SetLanguage("th-TH");
            }
        });
        enButton.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn)
            {
                AllSetting.SettingVelvimex.SetLanguage("en-EN");
            }
        });

        musicButton.onClick.AddListener(this.MusicOnSetting);
        stopMusicButton.onClick.AddListener(this.MusicOffSetting);

        soundButton.onClick.AddListener(this.SoundOnSetting);
        stopSoundButton.onClick.AddListener(this.SoundOffSetting);

        closeSettingButton.onClick.AddListener(() =>
        {
            ViewUtility.GameView.SetActive(settingContainer, false);
        });
    }


    /// <summary>
    /// soundButton writes "Off" to both Sound and Music and stopSoundButton writes "On" to both, so
    /// the sound switch carries music with it.
    /// </summary>
    private void SoundOnSetting()
    {
        AllSetting.SettingVelvimex.SetSound("Off");
        AllSetting.SettingVelvimex.SetMusic("Off");
        SettingControll();
    }

    private void SoundOffSetting()
    {
        AllSetting.SettingVelvimex.SetSound("On");
        AllSetting.SettingVelvimex.SetMusic("On");
        SettingControll();
    }

    /// <summary>
    /// musicButton writes "Off" to Music alone and leaves Sound as it was.
    /// </summary>
    private void MusicOnSetting()
    {
        AllSetting.SettingVelvimex.SetMusic("Off");
        SettingControll();

    }

    private void MusicOffSetting()
    {
        AllSetting.SettingVelvimex.SetMusic("On");
        SettingControll();
    }

    private void SettingControll()
    {
        // Any value other than "en-EN" selects Thai. Because isOn raises onValueChanged when it
        // changes, that listener then writes "th-TH" back.
        switch (AllSetting.SettingVelvimex.Language)
        {
            case "en-EN":
                enButton.isOn = true;
                thButton.isOn = false;
                break;
            default:
                thButton.isOn = true;
                enButton.isOn = false;
                break;
        }

        // This only turns stop icons on; SettingControllUpdate on the next Update sets the
        // matching play icons and turns off stale stop icons.
        if (AllSetting.SettingVelvimex.Music == "Off")
        {
            stopMusic.SetActive(true);
        }
        if (AllSetting.SettingVelvimex.Sound == "Off")
        {
            ViewUtility.GameView.SetActive(stopSound, true);
            ViewUtility.GameView.SetActive(stopMusic, true);
        }
    }
    private void SettingControllUpdate()
    {
        if (AllSetting.SettingVelvimex.Music == "Off")
        {
            stopMusic.SetActive(true);
            playMusic.SetActive(false);

        }
        else
        {
            playMusic.SetActive(true);
            stopMusic.SetActive(false);
        }
        // The sound icon follows Sound alone. For example, Sound "Off" with Music "On" shows
        // stopSound and playMusic together.
        if (AllSetting.SettingVelvimex.Sound == "Off")
        {
            ViewUtility.GameView.SetActive(stopSound, true);
            ViewUtility.GameView.SetActive(playSound, false);
        }
        else
        {
            ViewUtility.GameView.SetActive(playSound, true);
            ViewUtility.GameView.SetActive(stopSound, false);
        }
    }
    private void Audio()
    {
        clickmainLobby.GetComponent<AudioSource>();
    }
    public void PlayClickAudio()
    {
        // Any Sound value other than "On" keeps the click silent.
        if (AllSetting.SettingVelvimex.Sound == "On")
        {
            clickmainLobby.Play();
        }
    }

}
