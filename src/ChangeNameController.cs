/*
 * Runs the nickname change popup. Start wires the exit, open and confirm buttons once. Confirming
 * posts the typed name to the server with RestClient; on a success status it writes the returned
 * nickname into the profile labels and shows a dialog whose callback closes the popup. Update
 * rewrites the localized labels every frame and keeps the confirm button disabled while the input
 * is empty.
 */
using DG.Tweening;
using Proyecto26;
using Reusable.Models;
using System;
using Valralix.Core;
using Valralix.Models;
using Helpers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using RestClient = Proyecto26.RestClient;
using System.Text.RegularExpressions;
using Constants;

public class ChangeNameController : BaseGameController
{
    #region Variable
    public GameObject changeNameContainer;

    public GameObject dialogContainer;

    public Button changeNameButton;

    public Button confirmNameButton;

    public Text explanationText;

    public InputField inputName;

    public Button exitButton;

    public Text updateNameText;

    public GameObject profilePlayerContainer;

    public GameObject textProfilePlayer;

    /// <summary>
    /// Set true by InitListener and never cleared in this class, so the re-initialisation branch in
    /// Update does not run once Start has run.
    /// </summary>
    private bool isDataChecking;

    private UserModel userModel;

    public Text headerText;
    public Text hintText;
    public Text discriptionText;
    public Text warningText;
    public Text btnChangeText;

    private Regex rgx;
    #endregion 

    #region Unity Function
    private void Start()
    {
        InitListener();
    }
    #endregion

    #region Init 
    void InitListener()
    {
        // The listeners are added once; Update does not add them again.
        isDataChecking = true;
        string playerName = PlayerPrefs.GetString("Username");
        string playerNickName = PlayerPrefs.GetString("Nickname");

        int firstTime = PlayerPrefs.GetInt("LoginFirst", 0);

        exitButton.onClick.AddListener(() =>
        {
            ViewUtility.GameView.SetActive(changeNameContainer, false);

        });
        changeNameButton.onClick.AddListener(PopupChangeName);
        confirmNameButton.onClick.AddListener(ChangeName);
    }
    #endregion

    #region Click Function
    void PopupChangeName()
    {
        ViewUtility.GameView.SetActive(profilePlayerContainer, false);
        ViewUtility.GameView.SetActive(changeNameContainer, true);
        inputName.text = "";
    }

    /// <summary>
    /// Blocks a second request while one is in flight; every response and error path sets it back
    /// to true so the button works again.
    /// </summary>
    bool isClicked = true;
    void ChangeName()
    {
        if (isClicked)
        {
            isClicked = false;
            NameUpdateBodyRequest nameBodyRequest = new NameUpdateBodyRequest
            {
                nickname = inputName.text
            };

            RestClientHelper.AddHeader();
            RestClient.Post<NickNameResponse>("https://api.example/user/change/nickname", nameBodyRequest)
            .Then(response =>
            {
                // A reply that arrives but carries a non-success status is shown as a negative
                // dialog; transport failures land in Catch instead.
                if (response.status.code.Equals(StatusCode.Success))
                {
                    isClicked = true;
                    // Writes into the first Text found under the profile label object, so the
                    // order of its children matters.
                    textProfilePlayer.GetComponentsInChildren<Text>()[0].text = response.data.nickname;
                    updateNameText.text = response.data.nickname;
                    dialog.CreateNoPositivelDialog(parentDialog, response.status.message, ClosePopup);
                    inputName.text = "";
                }
                else
                {
                    isClicked = true;
                    dialog.CreateNegativelDialog(parentDialog, response.status.message, null);
                    inputName.text = "";
                }
            }).Catch(error =>
            {
                isClicked = true;
                dialog.CreateNegativelDialog(parentDialog, error.Message, null);
            }); 
        }
    }
    void ClosePopup()
    {
        ViewUtility.GameView.SetActive(changeNameContainer, false);
        // Finds the success dialog by Unity's default instance name under dialogContainer; if it
        // was renamed or placed elsewhere, Find returns null and this line throws.
        Destroy(dialogContainer.transform.Find("NoPositiveDialog(Clone)").gameObject);
    }

    #endregion

    #region DataCheck Function
    private void Update()
    {
        if (PlayerPrefs.GetString("Nickname") != "" && !isDataChecking)
        {
            isDataChecking = true;
            InitListener();
        }

        // Called every frame, so a change of the language setting shows in the labels without
        // reopening the popup.
        Language();

        if (inputName.text.Equals("") || inputName.text.Length < 1)
        {
            // Grey at 100/255 per channel marks the button as unavailable, and disabling the
            // Button component stops clicks.
            confirmNameButton.GetComponent<Image>().color = new Color(100f / 255f, 100f / 255f, 100f / 255f, 255f / 255f);
            confirmNameButton.enabled = false;
        }
        else
        {
            confirmNameButton.GetComponent<Image>().color = new Color(255f, 255f, 255f);
            confirmNameButton.enabled = true;
        }
    }

    void Language()
    {
        if (AllSetting.SettingVelvimex.Language == "th-TH")
        {
            headerText.text = "เปลี่ยนชื่อเล่น";
            hintText.text = "ชื่อเล่นใหม่....";
            // The 1 to 16 alphanumeric rule shown to the user is not enforced by this class; the
            // input is posted as typed.
            discriptionText.text = "สามารถป้อนได้ 1 ถึง 16 ตัวอักขระ\nประกอบด้วยตัวอักษรหรือตัวเลข";
            warningText.text = "* ไม่สามารถใช้อักขระพิเศษ *";
            btnChangeText.text = "เปลี่ยน";
        }
        else
        {
            headerText.text = "Change a nickname";
            hintText.text = "Fill your new nickname...";
            discriptionText.text = "You are able to fill 1 - 16 Characters \nIt can be only Alphanumeric.";
            warningText.text = "* Not allowed to use speacial characters *";
            btnChangeText.text = "Change";
        }
    }
    #endregion
}
