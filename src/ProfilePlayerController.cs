/*
 * Shows the player's profile panel. A click on the profile button opens the container and posts an
 * empty-body profile request. On a success status it fills the nickname, username, balance and
 * circular avatar. A failed status or a request error opens a negative dialog with the message.
 * Update reapplies the Thai or English header and button labels every frame from the shared
 * language setting.
 */
using System;
using Reusable.Models;
using Helpers;
using Proyecto26;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using Constants;

public class ProfilePlayerController : BaseGameController
{
    [Header("Toggle&Button")]
    public Button profilePlayerButton;
    public Button closeProfileButton;


    [Header("Profileplayer")]
    public GameObject profilePlayerContainer;
    public Image imageUserAvatar;
    public Text nickName;
    public Text userName;
    public Text userBalance;

    public Text headerText;
    public Text btnChangeText;

    private void Start()
    {
        this.InitListener();
    }

    private void Update()
    {
        Language();
    }

    private void InitListener()
    {
        this.profilePlayerButton.onClick.AddListener(ProfilePlayer);
      
        closeProfileButton.onClick.AddListener(() =>
        {
            ViewUtility.GameView.SetActive(profilePlayerContainer, false);
        });
    }

    private void ProfilePlayer()
    {
        ViewUtility.GameView.SetActive(profilePlayerContainer, true);
        // Headers are added before the post so that this request carries them.
        RestClientHelper.AddHeader();
        RestClient.Post<UserDataModel>("https://backend.lobby.example/user/profile", "")
            .Then(respone =>
            {
                // The panel is already visible before the response arrives, so on failure it keeps
                // whatever values it last showed.
                if (respone.status.code.Equals(StatusCode.Success))
                {
                    this.nickName.text = respone.data.profile.nickname;
                    this.userName.text = respone.data.username;
                    // The formatted amount is followed by a space and "THB".
                    this.userBalance.text = AmountUtility.MoneyFormatter(respone.data.wallet.balance) + " THB";
                    this.imageUserAvatar.sprite = Utility.GetCircleProfile(respone.data.profile.avatar);
                }
                else
                {
                    dialog.CreateNegativelDialog(parentDialog, respone.status.message, null);
                }
            }).Catch(error =>
            {
                dialog.CreateNegativelDialog(parentDialog, error.Message, null);
            });
    }

    /// <summary>
    /// Any language value other than "th-TH" shows the English labels.
    /// </summary>
    private void Language()
    {
        if(AllSetting.SettingVelvimex.Language == "th-TH")
        {
            headerText.text = "ข้อมูลส่วนตัว";
            btnChangeText.text = "เปลี่ยน";
        }
        else
        {
            headerText.text = "Information";
            btnChangeText.text = "Change";
        }
    }
}
