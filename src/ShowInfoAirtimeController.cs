/*
 * Shows the airtime info container as soon as the component starts and hides it again when the
 * close button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowInfoAirtimeController : MonoBehaviour
{
    public GameObject showInfoAirtimeContainer;
    public Button closeButton;
    private void Start()
    {
        ViewUtility.GameView.SetActive(showInfoAirtimeContainer, true);
        closeButton.onClick.AddListener(ClosePopup);
    }

    private void ClosePopup()
    {
        ViewUtility.GameView.SetActive(showInfoAirtimeContainer, false);
    }
}
