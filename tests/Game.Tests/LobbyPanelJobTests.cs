// Jobs of the main lobby's panels: profile popup, nickname, avatar, gifts, transactions, history, wallet.
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Opens the lobby's panels against the test server, reading the server's record for a token
/// through User to confirm that each action reached it, and editing that state directly to set up
/// cases. Rows counts a list's children, giving -1 when the list object is missing. RowTexts reads
/// every Text in one row in hierarchy order, and SelectSprite reads the picker button's sprite to
/// tell a chosen avatar from one that is only browsed. Dialogs are found as prefab clones under
/// each panel's parentDialog. Network failures are produced by pointing Host.ServerUrl at an
/// unreachable port.
/// </summary>
public class LobbyPanelJobTests : LobbyTest
{
    [Fact]
    public void ProfilePopupShowsNicknameUsernameAndBalance()
    {
        Enter();
        // The balance is lowered on the server after entering, so the popup must fetch it fresh:
        // 5,000 - 1,000 = 4,000, shown with THB.
        Server.State.ChangeBalance(User("token-alice"), -1000, "Withdrawn elsewhere.");
        Do("tap ProfilePlayer/profilePlayerButton");
        Until(() => TextOf("ProfilePlayer/userBalance") == "4,000.00 THB", "the balance in the popup");
        Assert.Equal("Alice", TextOf("ProfilePlayer/nickName"));
        Assert.Equal("alice", TextOf("ProfilePlayer/userName"));
    }

    [Fact]
    public void ChangingTheNicknameUpdatesThePopupAndShowsTheServersMessage()
    {
        Enter();
        Do("tap ProfilePlayer/profilePlayerButton");
        Until(() => TextOf("ProfilePlayer/nickName") == "Alice", "the profile popup");
        // Opening the change-name form closes the profile popup.
        Do("tap ChangeName/changeNameButton");
        Assert.Null(GameObject.Find("ProfilePlayer/profilePlayerContainer"));
        Do("type ChangeName/inputName Alicia");
        // One step runs after typing so that the field's text is in place before confirm is
        // tapped.
        Host.Step(0.05f);
        Do("tap ChangeName/confirmNameButton");
        Until(() => TextOf("ChangeName/parentDialog/NoPositiveDialog(Clone)/DialogText") == "Your nickname is now Alicia.", "the server's message");
        Assert.Equal("Alicia", TextOf("ProfilePlayer/nickName"));
        // The server's record changes too, not only the popup.
        Assert.Equal("Alicia", User("token-alice").nickname);
        Do("tap ChangeName/parentDialog/NoPositiveDialog(Clone)/NegativeButton");
        // Closing the success dialog closes the change-name form as well.
        Until(() => GameObject.Find("ChangeName/parentDialog/NoPositiveDialog(Clone)") == null
            && GameObject.Find("ChangeName/changeNameContainer") == null, "the dialog and the form closed");
    }

    [Fact]
    public void AnEmptyNicknameCannotBeSentAndARefusedOneShowsTheServersMessage()
    {
        Enter();
        Do("tap ChangeName/changeNameButton");
        Host.Step(0.05f);
        // With an empty field, confirm cannot be tapped at all.
        Assert.Equal("confirmNameButton cannot be tapped", Do("tap ChangeName/confirmNameButton"));
        // The space and punctuation make the server refuse the name, so the stored nickname stays
        // unchanged.
        Do("type ChangeName/inputName bad name!");
        Host.Step(0.05f);
        Do("tap ChangeName/confirmNameButton");
        Until(() => TextOf("ChangeName/parentDialog/NegativeDialog(Clone)/DialogText") == "A nickname has 1 to 16 characters, letters or digits only.", "the refusal");
        Assert.Equal("Alice", User("token-alice").nickname);
    }

    [Fact]
    public void PickingAnAvatarSavesItAndRefreshesTheUserBoard()
    {
        Enter();
        // A second board view, destroyed, leaves this one listening.
        Object.Destroy(Object.Instantiate(Object.FindObjectOfType<UserBoardView>()).gameObject);
        // One step lets the Destroy complete before the picker opens.
        Host.Step(0.05f);
        Do("tap moreButton");
        Do("tap avatarsButton");
        // The picker lists the server's eleven avatars.
        Until(() => Rows("SelectAvatars/avatarSelectPopup/scrollSnap/Content") == 11, "the server's avatars");
        Assert.Equal("Prayut", RowTexts("SelectAvatars/avatarSelectPopup/scrollSnap/Content", 0)[0]);
        // selected_en-EN marks the avatar already in use, and browsing to another shows
        // select_en-EN.
        Assert.Equal("selected_en-EN", SelectSprite());
        Text[] board = Object.FindObjectOfType<UserBoardView>().gameObject.GetComponentsInChildren<Text>();
        // The board's texts are blanked, so finding them filled again proves that the board
        // refreshed after the selection.
        foreach (Text text in board)
        {
            text.text = "";
        }
        Do("tap SelectAvatars/avatarSelectPopup/nextAvatar");
        Assert.Equal("select_en-EN", SelectSprite());
        Do("tap SelectAvatars/avatarSelectPopup/selectButton");
        Until(() => SelectSprite() == "selected_en-EN", "the avatar chosen");
        Assert.Equal(1, User("token-alice").avatar);
        Assert.Contains(board, t => t.text == "Alice");
        Assert.Contains(board, t => t.text == "THB");
        // The board shows the same sprite instance that Utility.GetCircleProfile returns for
        // avatar 1.
        Assert.Same(Utilities.Utility.GetCircleProfile(1), GameObject.Find("UserBoard/userAvatar").GetComponent<Image>().sprite);
        // Avatar 4 is not selectable.
        for (int i = 0; i < 3; i++)
        {
            // Three more nexts move from avatar 1 to avatar 4.
            Do("tap SelectAvatars/avatarSelectPopup/nextAvatar");
        }
        Assert.Equal("selectButton cannot be tapped", Do("tap SelectAvatars/avatarSelectPopup/selectButton"));

        // Closed, the picker opens again from More.
        Do("tap SelectAvatars/closeAvatarSelectButton");
        // Closing plays out over half a second, after which the popup is gone.
        Host.RunFor(0.5f);
        Assert.Null(GameObject.Find("SelectAvatars/avatarSelectPopup"));
        Do("tap moreButton");
        Host.RunFor(0.1f);
        // A list without Yingluk: the fifth avatar, Wonder Woman, is sent by her code, 5, not her place.
        Server.State.Data["avatars"].AsArray().RemoveAt(1);
        Do("tap avatarsButton");
        Until(() => Rows("SelectAvatars/avatarSelectPopup/scrollSnap/Content") == 10, "the avatars again");
        Do("tap SelectAvatars/avatarSelectPopup/selectButton");
        Until(() => SelectSprite() == "selected_en-EN", "Wonder Woman chosen");
        // The saved value is the avatar's code from the server entry, not its position in the
        // list.
        Assert.Equal(5, User("token-alice").avatar);
    }

    [Fact]
    public void RedeemingAGiftShowsTheAmountAndTheNewBalanceAndShrinksTheList()
    {
        Enter();
        // On entry the lobby already knows of two gifts and shows the notification dot.
        Until(() => Rows("Gift/giftContent") == 2 && GameObject.Find("Gift/notificationDot") != null, "the gifts and the dot");
        Do("tap Gift/giftButton");
        Until(() => Rows("Gift/giftContent") == 2, "the gift list");
        // A row's texts read name, label, description and amount, in that order.
        Assert.Equal(new[] { "Welcome gift", "Amount", "Thank you for joining", "100.00" }, RowTexts("Gift/giftContent", 0));
        Do("tap Gift/giftContent/GiftItem(Clone)/RedeemButton");
        Until(() => TextOf("Gift/amount") == "+100.00", "the redeemed amount");
        // 5,000 + 100 = 5,100, matched by the server's stored balance.
        Assert.Equal("5,100.00", TextOf("Gift/userBalanceTextUpdate"));
        Until(() => Rows("Gift/giftContent") == 1, "the shorter list");
        Assert.Equal("Daily login", RowTexts("Gift/giftContent", 0)[0]);
        Assert.Equal(5100, User("token-alice").balance);
    }

    [Fact]
    public void GetAllRedeemsEveryGiftAndWithNoneLeftItIsDisabled()
    {
        Enter();
        Until(() => Rows("Gift/giftContent") == 2, "the gifts");
        Do("tap Gift/getAllGiftButton");
        // Both gifts together: 100 + 25.50 = 125.50, giving a balance of 5,125.50.
        Until(() => TextOf("Gift/amount") == "+125.50", "the amount of both gifts");
        Assert.Equal("5,125.50", TextOf("Gift/userBalanceTextUpdate"));
        Until(() => Rows("Gift/giftContent") == 0 && GameObject.Find("Gift/notificationDot") == null, "the empty list without the dot");
        Do("tap Gift/giftButton");
        Until(() => !GameObject.Find("Gift/getAllGiftButton").GetComponent<Button>().enabled, "get all disabled");
        // Every gift for user u1 is gone from the server.
        Assert.DoesNotContain(Server.State.Gifts, g => g.user == "u1");
        // A new gift enables it again.
        lock (Server.State.Lock)
        {
            Server.State.Gifts.Add(new Gift { _id = "c9", user = "u1", name = "Bonus", description = "A new gift", amount = 10 });
        }
        Do("tap Gift/giftButton");
        Until(() => Rows("Gift/giftContent") == 1 && GameObject.Find("Gift/getAllGiftButton").GetComponent<Button>().enabled, "get all enabled");
    }

    [Fact]
    public void TransactionsListTheDailyTotalsWithTheSignOfWinOrLose()
    {
        Enter();
        Do("tap moreButton");
        Do("tap transactionToggle");
        Until(() => Rows("Transactions/transactionContent") == 2, "the daily rows");
        // Each row reads date, bet, win, loss and balance. A win fills only the win column and a
        // loss only the loss column, and the later day comes first.
        Assert.Equal(new[] { "2024-05-02", "500.00", "+450.00", "", "5,000.00" }, RowTexts("Transactions/transactionContent", 0));
        Assert.Equal(new[] { "2024-05-01", "500.00", "", "-110.00", "4,890.00" }, RowTexts("Transactions/transactionContent", 1));
        // Closed, they open again from More.
        Do("tap transactionBgContainer/closeTransactionButton");
        // Closing clears the list, so it holds zero rows, not -1.
        Host.RunFor(0.5f);
        Assert.Equal(0, Rows("Transactions/transactionContent"));
        Do("tap moreButton");
        Host.RunFor(0.1f);
        Do("tap transactionToggle");
        Until(() => Rows("Transactions/transactionContent") == 2, "the daily rows again");
        // Reopening from More shows the panel and both rows again.
        Assert.NotNull(GameObject.Find("Transactions/transactionBgContainer"));
    }

    [Fact]
    public void HistoryShowsTheDaysThenADaysBetsOrTransactionsAndGoesBack()
    {
        Enter();
        Do("tap History/btnHistory");
        Until(() => Rows("History/historyContent") == 2, "the days");
        // A day row reads date, bet, win and balance.
        Assert.Equal(new[] { "2024-05-02", "500.00", "+450.00", "5,000.00" }, RowTexts("History/historyContent", 0));
        Do("tap History/historyContent/HistoryItem(Clone)");
        Until(() => Rows("History/historyContent") == 1 && RowTexts("History/historyContent", 0)[0] == "Baccarat", "the day's bets");
        // A bet row reads game, bet, win, balance and time.
        Assert.Equal(new[] { "Baccarat", "500.00", "+450.00", "5,340.00", "2024-05-02 20:41:03" }, RowTexts("History/historyContent", 0));
        // A withdraw among the day's transactions is a loss.
        Do("tap History/toggleTransaction");
        // toggleTransaction switches the same list to the day's transactions.
        Until(() => Rows("History/historyContent") == 1 && RowTexts("History/historyContent", 0)[0] == "WITHDRAW", "the day's transactions");
        Assert.Equal("-340.00", RowTexts("History/historyContent", 0)[2]);
        // Back from the transactions shows the days, not the day's bets.
        Do("tap History/btnBack");
        Until(() => Rows("History/historyContent") == 2 && RowTexts("History/historyContent", 1)[0] == "2024-05-01", "the days again");
        // After a second the list still holds both days, so no late reload replaces them.
        Host.RunFor(1f);
        Assert.Equal(2, Rows("History/historyContent"));
        // The next day's transactions can still be opened.
        Do("tap History/historyContent/HistoryItem(Clone)");
        Until(() => Rows("History/historyContent") == 1 && RowTexts("History/historyContent", 0)[0] == "Baccarat", "the day's bets again");
        Do("tap History/toggleTransaction");
        Until(() => Rows("History/historyContent") == 1 && RowTexts("History/historyContent", 0)[0] == "WITHDRAW", "the day's transactions again");
    }

    [Fact]
    public void ANetworkErrorHidesEachPanelsLoadingAndShowsOrLogsIt()
    {
        Enter();
        string server = Host.ServerUrl;
        // The working URL is kept so it can be restored before the nickname is sent again.
        Host.ServerUrl = "http://127.0.0.1:1";
        Do("tap Gift/giftButton");
        // The gift and transaction panels only hide their loading on failure; the history panel
        // also shows the error.
        Until(() => GameObject.Find("Gift/loadingContainer") == null, "the gifts' loading hidden");
        Do("tap Gift/closeGiftButton");
        Do("tap moreButton");
        Do("tap transactionToggle");
        Until(() => GameObject.Find("Transactions/loadingContainer") == null, "the transactions' loading hidden");
        Do("tap transactionBgContainer/closeTransactionButton");
        Do("tap History/btnHistory");
        Until(() => TextOf("History/parentDialog/NegativeDialog(Clone)/DialogText") == "Cannot connect to destination host"
            && GameObject.Find("History/loadingContent") == null, "the history's error");
        // The nickname the error refused can be sent again.
        Do("tap ChangeName/changeNameButton");
        // The nickname request fails the same way and shows the error in the form's dialog.
        Do("type ChangeName/inputName Alicia");
        Host.Step(0.05f);
        Do("tap ChangeName/confirmNameButton");
        Until(() => TextOf("ChangeName/parentDialog/NegativeDialog(Clone)/DialogText") == "Cannot connect to destination host", "the nickname's error");
        Host.ServerUrl = server;
        Do("tap ChangeName/parentDialog/NegativeDialog(Clone)/NegativeButton");
        // The field still holds the typed name, so confirm sends it again once the server is back.
        Do("tap ChangeName/confirmNameButton");
        Until(() => User("token-alice").nickname == "Alicia", "the nickname sent again");
    }

    [Fact]
    public void AUserWithNothingSeesNoWalletNoGiftsAndAnEmptyHistory()
    {
        // This user has no wallet, no gifts and no history.
        Enter(token: "token-carol");
        Until(() => GameObject.Find("DepositWithdraw/btnDepositWithdraw") == null, "the wallet button hidden");
        Until(() => GameObject.Find("Gift/notificationDot") == null
            && !GameObject.Find("Gift/getAllGiftButton").GetComponent<Button>().enabled, "no dot and get all disabled");
        // Back while the history loads closes the board.
        Do("tap History/btnHistory");
        // Back is tapped before the history has loaded, and it closes the board at once.
        Do("tap History/btnBack");
        Assert.Null(GameObject.Find("History/historyContainer"));
        Do("tap History/btnHistory");
        // Reopened and loaded, the empty history shows the nothing panel and zero rows.
        Until(() => GameObject.Find("History/nothingContent") != null, "the nothing panel");
        Assert.Equal(0, Rows("History/historyContent"));
    }

    [Fact]
    public void WalletShowsTheHouseAccountCopiesItAndWithdraws()
    {
        // The clipboard is cleared first so that the copy is proven by the test.
        GUIUtility.systemCopyBuffer = "";
        Enter();
        Do("tap DepositWithdraw/btnDepositWithdraw");
        Until(() => TextOf("DepositWithdraw/userBalanceText") == "5,000.00 THB"
            && TextOf("DepositWithdraw/userAccountText") == "123-4-56789-0", "the balance and the user's account");
        Do("tap DepositWithdraw/btnDeposit");
        Until(() => TextOf("DepositWithdraw/bankerAccountText") == "555-0-00111-2", "the house account");
        Assert.NotNull(GameObject.Find("depositBgContainer/DepositPage"));
        Assert.Equal("Velvimex Co., Ltd.", TextOf("DepositWithdraw/bankerNameText"));
        Do("tap DepositWithdraw/btnCopy");
        // The copied text is the house account's digits without the dashes, and a dialog confirms
        // the copy.
        Assert.Equal("5550001112", GUIUtility.systemCopyBuffer);
        Assert.Equal("Copied", TextOf("DepositWithdraw/parentDialog/NegativeDialog(Clone)/DialogText"));
        Do("tap DepositWithdraw/btnDepositBack");
        Do("tap DepositWithdraw/btnWithdraw");
        Until(() => GameObject.Find("depositBgContainer/WithdrawPage") != null, "the withdraw page");
        Do("tap DepositWithdraw/btnWithdrawConfirm");
        Assert.Equal("Do you want to withdraw ?", TextOf("DepositWithdraw/parentDialog/FullDialog(Clone)/DialogText"));
        // Accepting the confirmation withdraws the whole balance, leaving 0 on the server.
        Do("tap DepositWithdraw/parentDialog/FullDialog(Clone)/PositiveButton");
        Until(() => GameObject.Find("depositBgContainer/completedPage") != null
            && GameObject.Find("DepositWithdraw/parentDialog/FullDialog(Clone)") == null, "the completed page");
        Assert.Equal(0, User("token-alice").balance);
    }

    [Fact]
    public void WalletShowsTheServersRefusalsAndBonusAnswers()
    {
        Enter(token: "token-bob");
        Do("tap DepositWithdraw/btnDepositWithdraw");
        // This user's balance is 3.50.
        Until(() => TextOf("DepositWithdraw/userBalanceText") == "3.50 THB", "bob's balance");
        Do("tap DepositWithdraw/btnWithdraw");
        Until(() => TextOf("DepositWithdraw/parentDialog/NegativeDialog(Clone)/DialogText")
            == "The turnover is not reached yet: play 800.00 THB more to withdraw.", "the withdraw refusal");
        // The server refuses the withdraw, so the withdraw page never opens.
        Assert.Null(GameObject.Find("depositBgContainer/WithdrawPage"));
        Do("tap DepositWithdraw/parentDialog/NegativeDialog(Clone)/NegativeButton");
        Do("tap DepositWithdraw/btnSettingAcc");
        // Decline is disabled because the user's current choice is no bonus.
        Until(() => !GameObject.Find("DepositWithdraw/btnBonusDecine").GetComponent<Button>().enabled, "bob's choice: no bonus");
        Do("tap DepositWithdraw/btnBonusAccept");
        Until(() => TextOf("DepositWithdraw/parentDialog/NoPositiveDialog(Clone)/DialogText") == "You will receive the bonus.", "the bonus answer");
        Assert.Equal("BONUS", User("token-bob").bonus);
        // Once accepted, the server stores BONUS and the accept button becomes disabled.
        Assert.False(GameObject.Find("DepositWithdraw/btnBonusAccept").GetComponent<Button>().enabled);
        Do("tap DepositWithdraw/parentDialog/NoPositiveDialog(Clone)/NegativeButton");
        // A deposit of 100 lifts the balance above 5, so the server refuses the change and BONUS
        // stays.
        Server.State.ChangeBalance(User("token-bob"), 100, "Deposit.");
        Do("tap DepositWithdraw/btnSettingAcc");
        Do("tap DepositWithdraw/btnBonusDecine");
        Until(() => TextOf("DepositWithdraw/parentDialog/NegativeDialog(Clone)/DialogText")
            == "The bonus choice can change only while the balance is under 5 THB.", "the bonus refusal");
        Assert.Equal("BONUS", User("token-bob").bonus);
    }

    User User(string token)
    {
        // Reads the record without taking Server.State.Lock.
        return Server.State.ByToken(token);
    }

    static int Rows(string content)
    {
        // Returns -1 when the list object is missing or inactive, which tells it apart from an
        // empty list.
        return GameObject.Find(content)?.transform.childCount ?? -1;
    }

    static string[] RowTexts(string content, int row)
    {
        // Throws when the list is missing or the row index is out of range.
        return GameObject.Find(content).transform.GetChild(row).gameObject.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
    }

    static string SelectSprite()
    {
        // Returns null when the button has no sprite.
        return GameObject.Find("SelectAvatars/avatarSelectPopup/selectButton").GetComponent<Image>().sprite?.name;
    }
}
