/*
 * Runs a deposit and withdrawal panel made of one outer container and six pages.
 * GoBackPreviousPage switches pages so that only the requested one is left visible. Opening the
 * panel resets it to the first page and fetches the wallet balance and the user's bank profile.
 * The deposit, withdraw-check, withdraw and bonus-setting actions each post to their own endpoint
 * and change page only when the response status is success; any other status shows the server
 * message in a negative dialog. Two fields carry state between responses: the raw banker account
 * number used by the copy button, and the bonus flag that decides which bonus button looks
 * selected.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Valralix.Models;
using Helpers;
using Reusable.Models;
using Utilities;
using Constants;

public class DepositWithdrawController : BaseGameController
{
    /// <summary>
    /// depositBgContainer is the outer panel: opening the panel shows it and every close button
    /// hides it. The other six objects are the pages that GoBackPreviousPage swaps between.
    /// </summary>
    [Header("Containers")]
    public GameObject depositBgContainer;
    public GameObject firstPage;
    public GameObject DepositPage;
    public GameObject WithdrawPage;
    public GameObject completedPage;
    public GameObject errorWithdrawPage;
    public GameObject settingBonusPage;

    [Header("Bottons")]
    public Button btnDepositWithdraw;
    public Button btnClose;
    public Button btnRefreshBalance;
    public Button btnDepositBack;
    public Button btnWithdrawBack;
    public Button btnErrorWithdrawBack;
    public Button btnBonusBack;
    public Button btnSettingAcc;
    public Button btnDeposit;
    public Button btnWithdraw;
    public Button btnCopy;
    public Button btnWithdrawConfirm;
    public Button btnWithdrawCancel;
    public Button btnCompleted;
    public Button btnCloseErrorWithdraw;
    public Button btnBonusAccept;
    public Button btnBonusDecine;

    [Header("Images")]
    public Image userBankImage;
    public Image bankerBankImage;

    /// <summary>
    /// Language writes indexes 0 to 4, so this array needs at least five elements or the write
    /// throws IndexOutOfRangeException.
    /// </summary>
    [Header("HeaderTexts")]
    public Text[] headerText;

    [Header("FirstPageTexts")]
    public Text userBalanceText;
    public Text withdrawBalance;
    public Text depositText;
    public Text withdrawText;
    public Text settingAccountText;

    /// <summary>
    /// Language writes indexes 0 to 2, so at least three elements are needed.
    /// </summary>
    [Header("DepositPageTexts")]
    public Text[] DepositTexts;
    public Text userAccountText;
    public Text bankerNameText;
    public Text bankerAccountText;
    public Text DepositCopyText;

    [Header("WithdrawPageTexts")]
    public Text userAccountId;
    public Text currentWithdrawBalance;
    public Text moneyToUserAccText;
    public Text withdrawInWithdrawText;
    public Text cancelInWithdrawText;

    [Header("CompletedPageTexts")]
    public Text transactionText;
    public Text closeTransactionText;

    /// <summary>
    /// Language writes indexes 0 to 3 here, so at least four elements are needed.
    /// </summary>
    [Header("ErrorWithdrawPageTexts")]
    public Text[] errorWithdrawTexts;
    public Text turnOverBalanceText1;
    public Text turnOverBalanceText2;
    public Text closeErrorText;

    /// <summary>
    /// Language writes indexes 0 and 1, so at least two elements are needed.
    /// </summary>
    [Header("BonusPageTexts")]
    public Text[] bonusPageTexts;
    public Text acceptBonusTexts;
    public Text decineBonusTexts;

    /// <summary>
    /// Holds the account number exactly as the deposit-info response sent it, without the hyphens
    /// BankAccFormatter adds to the label. That way the copy button puts plain digits on the
    /// clipboard.
    /// </summary>
    private string bankerAccount = "";
    /// <summary>
    /// Set from the profile response or by a successful ChangeSettingBonus. CheckBonus treats only
    /// the exact value "BONUS" as bonus-on and treats any other value as bonus-off.
    /// </summary>
    private string isBonus = "";
    /// <summary>
    /// Sprite sheet paths passed to SpriteUtility. Bank icons are looked up in the second sheet
    /// using the bankName string from the response as the sprite name.
    /// </summary>
    private string pathDepositWithdraw = "DepositWithdraw/DepositWithdraw";
    private string pathIconBank = "IconBank/IconBank";


    /// <summary>
    /// Listeners are wired before CheckAutoBtn sends its request. Until that response arrives, the
    /// open button keeps whatever active state the scene gave it.
    /// </summary>
    private void Start()
    {
        InitListener();
        CheckAutoBtn();
    }

    /// <summary>
    /// Runs on every physics step, so the labels follow the current language setting without
    /// needing any other trigger.
    /// </summary>
    private void FixedUpdate()
    {
        Language();
    }

    private void InitListener()
    {
        // Opening always starts on the first page. The balance and profile requests are sent
        // together, and their responses may arrive in either order because each one only fills its
        // own labels.
        btnDepositWithdraw.onClick.AddListener(() =>
        {
            ViewUtility.GameView.SetActive(depositBgContainer, true);
            GoBackPreviousPage(firstPage);
            GetUserBalance();
            CallDepositUser();
        });

        // GetUserBalance first resets the label to "-", so a refresh shows a dash until the new
        // balance arrives.
        btnRefreshBalance.onClick.AddListener(GetUserBalance);

        // Closing only hides the outer container and leaves the current page active. The next open
        // resets to the first page.
        btnClose.onClick.AddListener(CloseDepositBgContainer);
        btnCompleted.onClick.AddListener(CloseDepositBgContainer);
        btnCloseErrorWithdraw.onClick.AddListener(CloseDepositBgContainer);

        // Each back or cancel button returns to the first page without any server call.
        btnDepositBack.onClick.AddListener(() => { GoBackPreviousPage(firstPage); });
        btnWithdrawBack.onClick.AddListener(() => { GoBackPreviousPage(firstPage); });
        btnErrorWithdrawBack.onClick.AddListener(() => { GoBackPreviousPage(firstPage); });
        btnWithdrawCancel.onClick.AddListener(() => { GoBackPreviousPage(firstPage); });
        btnBonusBack.onClick.AddListener((() => { GoBackPreviousPage(firstPage); }));

        // The settings page is shown at once. The profile request then refreshes isBonus, so the
        // bonus buttons update only when that response arrives.
        btnSettingAcc.onClick.AddListener(() =>
        {
            CallDepositUser();
            GoBackPreviousPage(settingBonusPage);
        });
        // The page switch to DepositPage happens inside CallDepositBanker's success branch, so a
        // failed deposit-info call leaves the user on the current page. CallDepositUser runs at
        // the same time to refresh the user's own account details.
        btnDeposit.onClick.AddListener(() =>
        {
            CallDepositBanker();
            CallDepositUser();
        });
        // The withdraw page opens only if the server's withdraw check succeeds.
        btnWithdraw.onClick.AddListener(() => { CheckWithdraw(); });

        btnBonusAccept.onClick.AddListener(() =>
        {
            ChangeSettingBonus(true);
        });
        btnBonusDecine.onClick.AddListener(() =>
        {
            ChangeSettingBonus(false);
        });

        // Withdraw is passed as the dialog's callback, so the withdrawal request is sent only if
        // the dialog invokes it.
        btnWithdrawConfirm.onClick.AddListener(() =>
        {
            dialog.CreateFullDialog(parentDialog,
                AllSetting.SettingVelvimex.Language.Contains("th-TH") ? "คุณต้องการถอนเงินหรือไม่ ?" : "Do you want to withdraw ?",
                Withdraw);
        });

        // Copies the raw banker account number. Before any deposit-info response, this is the
        // field's initial value.
        btnCopy.onClick.AddListener(() =>
        {
            GUIUtility.systemCopyBuffer = bankerAccount;
            dialog.CreateNegativelDialog(parentDialog,
                AllSetting.SettingVelvimex.Language.Contains("th-TH") ? "คัดลอกสำเร็จ" : "Copied");
        });
    }

    private void CloseDepositBgContainer()
    {
        ViewUtility.GameView.SetActive(depositBgContainer, false);
    }

    /// <summary>
    /// Hides all six pages first and then shows the target. Because of that order, the target stays
    /// visible even though it is one of the pages hidden just before.
    /// </summary>
    private void GoBackPreviousPage(GameObject container)
    {
        ViewUtility.GameView.SetActive(firstPage, false);
        ViewUtility.GameView.SetActive(DepositPage, false);
        ViewUtility.GameView.SetActive(WithdrawPage, false);
        ViewUtility.GameView.SetActive(completedPage, false);
        ViewUtility.GameView.SetActive(errorWithdrawPage, false);
        ViewUtility.GameView.SetActive(settingBonusPage, false);
        ViewUtility.GameView.SetActive(container, true);
    }

    /// <summary>
    /// Gives the current choice the "button_select" sprite and disables it so it cannot be clicked
    /// again. The other choice gets "button_noselect" and stays clickable.
    /// </summary>
    private void CheckBonus()
    {
        if (isBonus == "BONUS")
        {
            btnBonusAccept.GetComponent<Image>().sprite = SpriteUtility.GetSpriteFromSpriteSheet(pathDepositWithdraw, "button_select");
            btnBonusDecine.GetComponent<Image>().sprite = SpriteUtility.GetSpriteFromSpriteSheet(pathDepositWithdraw, "button_noselect");
            btnBonusAccept.enabled = false;
            btnBonusDecine.enabled = true;
        }
        else
        {
            btnBonusAccept.GetComponent<Image>().sprite = SpriteUtility.GetSpriteFromSpriteSheet(pathDepositWithdraw, "button_noselect");
            btnBonusDecine.GetComponent<Image>().sprite = SpriteUtility.GetSpriteFromSpriteSheet(pathDepositWithdraw, "button_select");
            btnBonusAccept.enabled = true;
            btnBonusDecine.enabled = false;
        }
    }



    /// <summary>
    /// When the status is success, showAutoBtn alone decides whether the panel's open button is
    /// active.
    /// </summary>
    private void CheckAutoBtn()
    {

        RestClientHelper.AddHeader();
        Proyecto26.RestClient.Post<CheckAutoBtnBonusModel>("https://api-prod.game-service.example/auto/preload", "")
            .Then(response =>
            {
                if (response.status.code.Equals(StatusCode.Success))
                {
                    ViewUtility.GameView.SetActive(btnDepositWithdraw.gameObject,
                        response.data.showAutoBtn);
                }
                else
                {
                    dialog.CreateNegativelDialog(parentDialog, response.status.message);
                }
            });
    }

    /// <summary>
    /// After a successful change, isBonus is set locally from the requested value instead of being
    /// fetched again. CheckBonus then re-highlights the buttons, and the view returns to the first
    /// page.
    /// </summary>
    private void ChangeSettingBonus(bool bonus)
    {

        RestClientHelper.AddHeader();
        Proyecto26.RestClient.Post<ChangeSettingBonusModel>("https://api-prod.game-service.example/auto/setting/bonus", new ChangeSettingBonusData { isBonus = bonus })
            .Then(response =>
            {
                if (response.status.code.Equals(StatusCode.Success))
                {
                    dialog.CreateNoPositivelDialog(parentDialog, response.status.message);
                    if (bonus)
                    {
                        isBonus = "BONUS";
                    }
                    else
                    {
                        isBonus = "NO_BONUS";
                    }
                    CheckBonus();
                    GoBackPreviousPage(firstPage);
                }
                else
                {
                    dialog.CreateNegativelDialog(parentDialog, response.status.message);
                }
            });
    }

    /// <summary>
    /// Only asks the server whether a withdrawal is allowed. Showing the withdraw page is the sole
    /// success result.
    /// </summary>
    private void CheckWithdraw()
    {
        RestClientHelper.AddHeader();
        Proyecto26.RestClient.Post<WithdrawCheckModel>("https://api-prod.game-service.example/auto/withdraw/check", "")
            .Then(response =>
            {
                if (response.status.code.Equals(StatusCode.Success))
                {
                    GoBackPreviousPage(WithdrawPage);
                }
                else
                {
                    dialog.CreateNegativelDialog(parentDialog, response.status.message);
                }
            });
    }

    /// <summary>
    /// Sends the withdrawal request with an empty body. The confirm dialog is removed before the
    /// result is shown.
    /// </summary>
    private void Withdraw()
    {
        RestClientHelper.AddHeader();
        Proyecto26.RestClient.Post<WithdrawCheckModel>("https://api-prod.game-service.example/auto/withdraw", "")
            .Then(response =>
            {
                // Looks up the child named "FullDialog(Clone)" under parentDialog. Find returns
                // null when no such child exists, so that child must still be present when this
                // response arrives.
                Destroy(parentDialog.transform.Find("FullDialog(Clone)").gameObject);
                if (response.status.code.Equals(StatusCode.Success))
                {
                    GoBackPreviousPage(completedPage);
                }
                else
                {
                    dialog.CreateNegativelDialog(parentDialog, response.status.message);
                }
            });
    }

    /// <summary>
    /// Fills the withdraw-side user fields and refreshes the bonus state from the server's bonus
    /// string.
    /// </summary>
    private void CallDepositUser()
    {
        RestClientHelper.AddHeader();
        Proyecto26.RestClient.Post<DepositWithdrawProfileModel>("https://api-prod.game-service.example/auto/profile", "")
            .Then(response =>
            {
                if (response.status.code.Equals(StatusCode.Success))
                {
                    userAccountText.text= BankAccFormatter(response.data.accountNumber);
                    // Uses the bank name from the response as the sprite name inside the bank icon
                    // sheet.
                    userBankImage.sprite = SpriteUtility.GetSpriteFromSpriteSheet(pathIconBank, response.data.bankName);
                    userAccountId.text = response.data.username;
                    isBonus = response.data.bonus;
                    CheckBonus();
                }
                else
                {
                    dialog.CreateNegativelDialog(parentDialog, response.status.message);
                }
            });
    }

    /// <summary>
    /// Fills the deposit page with the banker's account name, formatted number and bank icon, and
    /// keeps the raw number for copying.
    /// </summary>
    private void CallDepositBanker()
    {
        RestClientHelper.AddHeader();
        Proyecto26.RestClient.Post<DepositWithdrawModel>("https://api-prod.game-service.example/auto/deposit/info", "")
            .Then(response =>
            {
                if (response.status.code.Equals(StatusCode.Success))
                {
                    GoBackPreviousPage(DepositPage);
                    bankerAccountText.text = BankAccFormatter(response.data.accountNumber);
                    bankerNameText.text = response.data.accountName;
                    bankerBankImage.sprite = SpriteUtility.GetSpriteFromSpriteSheet(pathIconBank, response.data.bankName);
                    bankerAccount = response.data.accountNumber;
                }
                else
                {
                    dialog.CreateNegativelDialog(parentDialog, response.status.message);
                }
            });
    }

    /// <summary>
    /// On failure the label keeps the "-" placeholder set before the request.
    /// </summary>
    private void GetUserBalance()
    {
        userBalanceText.text = "-";
        RestClientHelper.AddHeader();
        Proyecto26.RestClient.Post<UserDataModel>("https://api-prod.game-service.example/user/profile", "")
            .Then(response =>
            {
                if (response.status.code.Equals(StatusCode.Success))
                {
                    // The same formatted balance with a " THB" suffix goes to the first page and
                    // to both withdraw balance labels.
                    userBalanceText.text = AmountUtility.MoneyFormatter(response.data.wallet.balance) + " THB";
                    withdrawBalance.text = AmountUtility.MoneyFormatter(response.data.wallet.balance) + " THB";
                    currentWithdrawBalance.text = AmountUtility.MoneyFormatter(response.data.wallet.balance) + " THB";
                }
                else
                {
                    dialog.CreateNegativelDialog(parentDialog, response.status.message);
                }
            });
    }

    private void Language()
    {
        // Uses exact equality, so only the value "th-TH" selects Thai labels. Any other setting,
        // including other Thai variants, falls through to English.
        if (AllSetting.SettingVelvimex.Language == "th-TH")
        {
            headerText[0].text = "กรุณาฝากเข้าบัญชีด้านล่าง";
            headerText[1].text = "ถอนเงิน";
            headerText[2].text = "สำเร็จ";
            headerText[3].text = "ถอนเงิน";
            headerText[4].text = "ตั้งค่าบัญชี";

            depositText.text = "ฝากเงิน";
            withdrawText.text = "ถอนเงิน";
            settingAccountText.text = "ตั้งค่าบัญชี";

            DepositTexts[0].text = "คุณจะต้องโอนเงินจากบัญชี";
            DepositTexts[1].text = "มาที่บัญชีของเราเท่านั้น";
            DepositTexts[2].text = "* มิฉะนั้นการฝากจะล้มเหลว *";
            DepositCopyText.text = "คัดลอก";

            withdrawInWithdrawText.text = "ถอนเงิน";
            cancelInWithdrawText.text = "ยกเลิก";
            moneyToUserAccText.text = "เงินจำนวนนี้จะถูกถอนเข้าบัญชีของคุณ";

            transactionText.text = "คำขอถอนเงินได้ดำเนินการแล้ว";
            closeTransactionText.text = "ปิด";

            errorWithdrawTexts[0].text = "* คุณไม่สามารถถอนได้เนื่องจาก *";
            errorWithdrawTexts[1].text = "จำนวนเทิร์นของประเภทสล็อต";
            errorWithdrawTexts[2].text = "ต้องมากกว่าหรือเท่ากับ";
            errorWithdrawTexts[3].text = "เทิร์นปัจจุบันของคุณคือ";
            closeErrorText.text = "ปิด";

            bonusPageTexts[0].text = "ตั้งค่าการรับโบนัส";
            bonusPageTexts[1].text = "เครดิตของคุณจะต้องน้อยกว่า 5 บาท\nจึงจะแก้ไขได้";
            acceptBonusTexts.text = "รับโบนัส";
            decineBonusTexts.text = "ไม่รับโบนัส";

        }
        else
        {
            headerText[0].text = "Please transfer to below bank account";
            headerText[1].text = "Withdraw";
            headerText[2].text = "Completed";
            headerText[3].text = "Withdraw";
            headerText[4].text = "Account setting";

            depositText.text = "Deposit";
            withdrawText.text = "Withdraw";
            settingAccountText.text = "Account setting";

            DepositTexts[0].text = "You MUST transfer by this account";
            DepositTexts[1].text = "To our bank account";
            DepositTexts[2].text = "* Otherwise your transaction will be error *";
            DepositCopyText.text = "Copy";

            withdrawInWithdrawText.text = "Withdraw";
            cancelInWithdrawText.text = "Cancel";
            moneyToUserAccText.text = "Money will withdraw to your account";

            transactionText.text = "Transaction in progress";
            closeTransactionText.text = "Close";

            errorWithdrawTexts[0].text = "Cannot withdraw because";
            errorWithdrawTexts[1].text = "Your slot turnover";
            errorWithdrawTexts[2].text = "Must equal or above";
            errorWithdrawTexts[3].text = "Your turnover is";
            closeErrorText.text = "Close";

            bonusPageTexts[0].text = "Bonus setting";
            bonusPageTexts[1].text = "Your balance must be lower than\n 5 Baht for changing a setting";
            acceptBonusTexts.text = "Bonus";
            decineBonusTexts.text = "No bonus";
        }
    }

    /// <summary>
    /// Puts a hyphen before the characters at indexes 3, 4 and 9. For example, "1234567890" becomes
    /// "123-4-56789-0", and "1234" becomes "123-4". Characters after index 9 are appended without
    /// further hyphens. accountNumber must not be null, because ToCharArray is called on it.
    /// </summary>
    private static string BankAccFormatter(string accountNumber)
    {
        var formattedAccountNumber = "";
        var accountNumberChars = accountNumber.ToCharArray();
        for (var i = 0; i < accountNumberChars.Length; i++)
        {
            if (i == 3 || i == 4 || i == 9)
            {
                formattedAccountNumber += "-" + accountNumberChars[i].ToString();
            }
            else
            {
                formattedAccountNumber += accountNumberChars[i].ToString();
            }
        }

        return formattedAccountNumber;
    }

    /// <summary>
    /// Destroys every child of content. Unity's Destroy takes effect after the current update, so
    /// the children can still be enumerated while the loop runs.
    /// </summary>
    private void RemovePrefabs(Transform content)
    {
        foreach (Transform child in content)
        {
            Destroy(child.gameObject);
        }
    }
}
