/*
 * Lets the local player's on-table avatar open a profile popup. FindProfilePlayerButton scans the
 * objects tagged "PlayerContainer" and takes the active one whose name equals the "UserId" stored
 * in PlayerPrefs. It then rebinds that object's UserAvatar button to ProfilePlayer. ProfilePlayer
 * shows the popup, posts a profile request, stores the response and writes its fields into the
 * Text children of textProfilePlayer by position. The close button only hides the popup.
 */
using System.Collections.Generic;
using Valralix.Models;
using Reusable.Models;
using Helpers;
using Proyecto26;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

public class ProfilePlayerNoButtonController : MonoBehaviour
{

    [Header("Toggle&Button")]
    public Toggle ntppToggle;
    public Toggle hiloToggle;
    public Toggle pdToggle;
    public Toggle tkToggle;
    public Toggle chinesePokerToggle;
    public Toggle brToggle;
    public Toggle tk3Toggle;
    public Toggle ppToggle;
    public Button closeProfileButton;

    [Header("Profileplayer")]
    public GameObject profilePlayerContainer;
    public Image imageUserAvatar;
    public GameObject textProfilePlayer;

    public Image noAirtimeCardsImage;
    public GameObject textStatusProfile;
    public GameObject noAirTimeContainer;

    public Image infoImage;

    [Header("Left&Right Tab Content")]
    public GameObject leftTabPrefabs;
    public GameObject leftTabContent;
    public Transform leftContentTranform;
    public GameObject rightTabPrefabs;
    public GameObject rightTabContent;
    public Transform rightContentTranform;

    public GameObject loadingContainer;


    private UserDataModel userData;
    private List<AirtimesModel> airtimes;


    private void Start()
    {
        this.InitListener();
    }

    private void Update()
    {

    }

    private void InitListener()
    {


        closeProfileButton.onClick.AddListener(() =>
        {
            Close();
        });
    }

    public void FindProfilePlayerButton()
    {
        // FindGameObjectsWithTag returns only active objects; if no name matches the stored id, no
        // avatar gets wired.
        var profilePlayerContainers = GameObject.FindGameObjectsWithTag("PlayerContainer");
        string idPlayer = PlayerPrefs.GetString("UserId");

        foreach (GameObject item in profilePlayerContainers)
        {
            if (item.name == idPlayer)
            {
                if(item.activeSelf == true)
                {
                    // Turning on the raycast target and the Button component makes the avatar
                    // image respond to clicks.
                    item.transform.Find("UserAvatar").gameObject.GetComponent<Image>().raycastTarget = true;
                    item.transform.Find("UserAvatar").gameObject.GetComponent<Button>().enabled = true;

                    // Clearing the listeners first keeps repeated calls from stacking several
                    // ProfilePlayer handlers on one click.
                    item.transform.Find("UserAvatar").gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
                    item.transform.Find("UserAvatar").gameObject.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        ProfilePlayer();
                    });
                }

            }
        }
    }

    private void Close()
    {
        AllPopup.Popup.SetActive(profilePlayerContainer, false);
    }

    private void ProfilePlayer()
    {
        AllPopup.Popup.SetActive(profilePlayerContainer, true);
        RestClientHelper.AddHeader();
        RestClient.Post<UserDataModel>("https://backend.lobby.example/user/profile", "")
            .Then(response =>
            {
                userData = response;
                var username = response.data.username;
                // GetComponentsInChildren lists the Text components in hierarchy order, so the
                // indices 0, 3, 4 and 5 below depend on how the children are arranged, and at
                // least six Text components are needed.
                Text[] textProfilePlayers = textProfilePlayer.GetComponentsInChildren<Text>();
                
                textProfilePlayers[0].text = response.data.profile.nickname;

                textProfilePlayers[4].text = response.data.username;

                textProfilePlayers[5].text = "THB";
                // The amount and the currency go into separate labels: index 3 holds the formatted
                // balance and index 5 the fixed "THB".
                textProfilePlayers[3].text = AmountUtility.MoneyFormatter(response.data.wallet.balance);
            });
    }

}
