/*
 * Opens and closes the avatar selection popup from a toggle. Turning the toggle on shows a loading
 * overlay and the popup, requests the avatar list and clears the old avatar items. The loading
 * overlay hides again in the request callback. FixedUpdate keeps the popup hidden while the toggle
 * is off or the more-options overlay is inactive, and in the second case also turns the toggle
 * off. Init lets other code prepare the popup's user model.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectAvatarsController : MonoBehaviour
{
    [Header("Others")]
    public GameObject moreOptionsBgContainer;
    public GameObject overlayMoreOptions;

    [Header("Avatar view content")]
    public Toggle avatarsButton;
    public AvatarSelect avatarSelectPopup;
    public Button closeAvatarSelectButton;

    public GameObject loadingContainer;

    private void Start()
    {
        this.InitListener();
    }

    private void InitSocket()
    {
    }

    private void InitListener()
    {
        // The toggle and the close button are optional, and the null checks let the component
        // start without them.
        if(avatarsButton != null)
        {
            avatarsButton.onValueChanged.AddListener((bool isOn) =>
            {
                if (isOn)
                {
                    OpenPopup();
                }
            });
        }

        if(closeAvatarSelectButton != null)
        {
            closeAvatarSelectButton.onClick.AddListener(ClosePopup);
        }
    }

    private void OpenPopup()
    {
        AllPopup.Popup.SetActive(loadingContainer, true);
        AllPopup.Popup.SetActive(avatarSelectPopup.gameObject, true);
        avatarSelectPopup.SendGetAvatarList(() =>
        {
            AllPopup.Popup.SetActive(loadingContainer, false);
        });

        // Leftover items from an earlier opening are destroyed from the popup's avatar content.
        RemovePrefabs(avatarSelectPopup.AvatarContentTransform);
    }

    private void FixedUpdate()
    {
        if (avatarsButton != null && !avatarsButton.isOn)
        {
            ViewUtility.GameView.SetActive(avatarSelectPopup.gameObject, false);
        }
        // Hiding the more-options overlay from elsewhere closes the avatar popup on the next
        // physics step and resets the toggle.
        if (!overlayMoreOptions.activeSelf)
        {
            ViewUtility.GameView.SetActive(avatarSelectPopup.gameObject, false);
            if (avatarsButton != null)
            {
                avatarsButton.isOn = false;
            }
        }
    }

    private void ClosePopup()
    {
        RemovePrefabs(avatarSelectPopup.AvatarContentTransform);
        ViewUtility.GameView.SetActive(moreOptionsBgContainer.gameObject, false);
        ViewUtility.GameView.SetActive(overlayMoreOptions.gameObject, false);
        ViewUtility.GameView.SetActive(avatarSelectPopup.gameObject, false);
        avatarsButton.isOn = false;
    }

    private void RemovePrefabs(Transform content)
    {
        foreach (Transform item in content)
        {
            // Destroy takes effect at the end of the frame, so the child enumeration is not
            // disturbed.
            Destroy(item.gameObject);
        }
    }

    internal void Init()
    {
        avatarSelectPopup.InitUserModel();
    }
}
