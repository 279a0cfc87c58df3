/*
 * Plays background music from three tracks, with next and back buttons to cycle through them.
 * Start wires the buttons and starts the track saved under "NumberTrack" in PlayerPrefs. Update
 * polls the shared settings each frame. It stops playback when Music or Sound is "Off" and
 * restarts it through PlayMusicAudio once isOnPlay has been cleared. SelectSound is the only place
 * that plays a track, and it also updates the label and saves the choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundController : MonoBehaviour
{
    public Button backSound;
    public Button nextSound;
    public Text nameSound;


    public AudioSource track01;
    public AudioSource track02;
    public AudioSource track03;
    public AudioSource click;

    private Text textSound;
    private bool isPlaying;
    /// <summary>
    /// The current track number, kept in the range 1 to 3, with 1 used when nothing has been saved.
    /// </summary>
    private int count = 1;
    private bool isOnPlay = false;

    private void Start()
    {
        this.InitListener();
        this.Audio();
    }


    private void InitListener()
    {
        nextSound.onClick.AddListener(() =>
        {
            PlayList("next");
        });
        backSound.onClick.AddListener(() =>
        {
            PlayList("back");
        });
        // Music starts here before any settings check; if Music is "Off", the first Update stops
        // it again.
        PlayMusicAudio();
    }

    private void Audio()
    {
        click.GetComponent<AudioSource>();
        track01.GetComponent<AudioSource>();
        track02.GetComponent<AudioSource>();
        track03.GetComponent<AudioSource>();

    }

    /// <summary>
    /// Polled every frame. Music "Off" stops the tracks, Sound "Off" also the click; both clear
    /// isOnPlay, so the music resumes once both are back on.
    /// </summary>
    private void SettingController()
    {
        if (AllSetting.SettingVelvimex.Music == "Off")
        {
            track02.Stop();
            track03.Stop();
            track01.Stop();
            isOnPlay = false;
        }
        else if (AllSetting.SettingVelvimex.Sound == "Off")
        {
            // Sound "Off" also stops the click, since only this branch reaches it when Music is
            // not "Off".
            track02.Stop();
            track03.Stop();
            track01.Stop();
            click.Stop();
            isOnPlay = false;

        }
        else if (AllSetting.SettingVelvimex.Music == "On" && isOnPlay == false)
        {
            // isOnPlay becomes true inside PlayMusicAudio, so this restarts the track once rather
            // than every frame.
            PlayMusicAudio();
        }
    }

    public void PlayMusicAudio()
    {
        isOnPlay = true;
        var numberSomg = PlayerPrefs.GetInt("NumberTrack");
        // GetInt returns 0 for a missing key, so 0 means no saved track and the current count is
        // played instead.
        if (numberSomg != 0)
        {
            count = numberSomg;
            SelectSound(numberSomg);

        }
        else
        {
            SelectSound(count);
        }

    }
    public void PlayClickAudio()
    {

        click.Play();

    }

    /// <summary>
    /// Any key other than "next" moves back. For example, count 3 with "next" becomes 4 and wraps
    /// to 1, and count 1 with "back" becomes 0 and wraps to 3.
    /// </summary>
    public void PlayList(string keyButton)
    {
        if (keyButton == "next")
        {
            count++;
            if (count > 3)
            {
                count = 1;
                this.SelectSound(count);
            }
            else
            {
                this.SelectSound(count);
            }
        }
        else
        {
            count--;
            if (count < 1)
            {
                count = 3;
                this.SelectSound(count);
            }
            else
            {
                this.SelectSound(count);
            }
        }
    }

    void SelectSound(int numberSound)
    {
        StopAllCoroutines();

        textSound = nameSound.GetComponent<Text>();
        // Saving the number lets PlayMusicAudio resume the same track after settings stop it or
        // the scene restarts.
        PlayerPrefs.SetInt("NumberTrack", numberSound);
        switch (numberSound)
        {

            case 1:
                textSound.text = "1";
                track01.Play();
                track02.Stop();
                track03.Stop();
                break;
            case 2:
                textSound.text = "2";
                track02.Play();
                track01.Stop();
                track03.Stop();
                break;
            case 3:
                textSound.text = "3";
                track03.Play();
                track01.Stop();
                track02.Stop();
                break;
            // A number outside 1 to 3 is still saved but changes neither the label nor playback.
            default:
                break;
        }
    }


    private void Update()
    {
        this.SettingController();
    }
}
