/*
 * Drives the more-options panel with a settings toggle, a logout toggle, a close button and a more
 * button, whose listeners are added once in Start. FixedUpdate then polls every physics step. It
 * hides the setting container while the settings toggle is off, locks whichever toggles are on,
 * and rewrites the label texts for the current language. Opening the more options also switches
 * the settings toggle on, so the settings view opens with it.
 */
using UnityEngine;
using UnityEngine.UI;
using Utilities;

public class MoreOptionController : MonoBehaviour
{
    [Header("More option content")]
    public Toggle logoutButton;
    public Toggle settingButton;
    public Button closeSettingButton;
    public Button moreButton;
    public GameObject moreOptionBgContainer;
    public GameObject overlayMoreOptionContainer;
    public GameObject settingContainer;
    public GameObject loadingContainer;
    public Text headerText, soundText, musicText, songText, languageText;

    private void Start()
    {
        this.InitListener();
    }

    private void InitSocket()
    {

    }

    private void InitListener()
    {
        // Only the switch to on opens the settings; the switch to off needs no handler because
        // FixedUpdate hides the container on its next step.
        settingButton.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn)
            {
                OpenSetting();
            }
        });

        closeSettingButton.onClick.AddListener(()=>
        {
            CloseSetting();
        });

        // Logout runs only when the toggle turns on, not when it turns off again.
        this.logoutButton.onValueChanged.AddListener((bool isOn) =>
        {
            if(isOn)
            {
                ButtonUtiltity.LogoutButtonClicked();
            }
        });

        this.moreButton.onClick.AddListener(OpenMoreOptions);
    }

    private void OpenPopup()
    {
        AllPopup.Popup.SetActive(loadingContainer, true);
    }

    private void ClosePopup()
    {
        ViewUtility.GameView.SetActive(moreOptionBgContainer.gameObject, false);
        ViewUtility.GameView.SetActive(overlayMoreOptionContainer.gameObject, false);
    }

    /// <summary>
    /// Polling here means the container, the toggle locks and the labels follow changes made
    /// elsewhere, such as a language switch, without any explicit call.
    /// </summary>
    private void FixedUpdate()
    {
        if (!settingButton.isOn)
        {
            ViewUtility.GameView.SetActive(settingContainer, false);
        }
        DisableIsOnToggle();
        Language();
    }

    private void OpenSetting()
    {
        settingButton.isOn = true;
        ViewUtility.GameView.SetActive(settingContainer, true);
    }

    private void OpenMoreOptions()
    {
        // Setting isOn through the property raises onValueChanged when the value changes, so the
        // listener in InitListener also runs OpenSetting.
        settingButton.isOn = true;
        ViewUtility.GameView.SetActive(moreOptionBgContainer.gameObject, true);
        ViewUtility.GameView.SetActive(overlayMoreOptionContainer.gameObject, true);
    }

    private void CloseSetting()
    {
        ViewUtility.GameView.SetActive(moreOptionBgContainer.gameObject, false);
        ViewUtility.GameView.SetActive(overlayMoreOptionContainer.gameObject, false);
        // Turning the toggle off lets the next FixedUpdate hide settingContainer, and the lock
        // pass then makes the toggle clickable again.
        this.settingButton.isOn = false;
    }

    /// <summary>
    /// Each toggle under the background container that is on becomes non-interactable and each one
    /// that is off becomes interactable, so an active option can't be clicked to switch itself off.
    /// </summary>
    private void DisableIsOnToggle()
    {
        Toggle[] toggle = moreOptionBgContainer.GetComponentsInChildren<Toggle>();
        foreach (var item in toggle)
        {
            if(item.isOn)
            {
                item.interactable = false;
            }
            else
            {
                item.interactable = true;
            }
        }
    }

    private void RemovePrefabs(Transform content)
    {
        foreach (Transform item in content)
        {
            // Destroy takes effect at the end of the frame, so destroying children while
            // enumerating them does not disturb the loop.
            Destroy(item.gameObject);
        }
    }

    /// <summary>
    /// Any language value other than "th-TH" falls back to English; for example "en-EN", as written
    /// by SettingController, gives "Setting".
    /// </summary>
    private void Language()
    {
        if (AllSetting.SettingVelvimex.Language == "th-TH")
        {
            headerText.text = "ตั้งค่า";
            soundText.text = "เสียง";
            musicText.text = "ดนตรี";
            songText.text = "เพลง";
            languageText.text = "ภาษา";
        }
        else
        {
            headerText.text = "Setting";
            soundText.text = "Sound";
            musicText.text = "Music";
            songText.text = "Song";
            languageText.text = "Language";
        }
    }
}
