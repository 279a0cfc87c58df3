// The start's scene registration for the main lobby's panels: profile popup, nickname, avatar picker, gifts,
// transactions, history and wallet. Everything not set here comes from the engine's scene-data rule.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Utilities.Localization;

public static partial class Scenes
{
    static partial void AddLobbyPanels(MoreOptionController moreOption)
    {
        ProfilePlayerController profile = Root<ProfilePlayerController>("ProfilePlayer");
        profile.profilePlayerContainer = Child(profile, "profilePlayerContainer");
        profile.nickName = Child(profile, "nickName").AddComponent<Text>();

        ChangeNameController changeName = Root<ChangeNameController>("ChangeName");
        // The success dialog is made under parentDialog and destroyed from dialogContainer: one object.
        changeName.parentDialog = changeName.dialogContainer = Child(changeName, "parentDialog");
        // The change button of the profile popup: it hides that popup and writes the new nickname into it.
        changeName.profilePlayerContainer = profile.profilePlayerContainer;
        changeName.textProfilePlayer = profile.nickName.gameObject;

        AddAvatarPicker(moreOption);

        GiftController gift = Root<GiftController>("Gift");
        // Rows are added to giftContent and cleared from giftContentTransform: one object.
        gift.giftContent = Child(gift, "giftContent");
        gift.giftContentTransform = gift.giftContent.transform;
        gift.giftItemPrefabs = Host.LoadPrefab("GiftItem");
        // The coins play in the popup that shows the redeemed amount.
        gift.giftPopupContainer = Child(gift, "giftPopupContainer");
        gift.coinAnimation = Child(gift.giftPopupContainer.transform, "coinAnimation", typeof(AudioSource)).GetComponent<AudioSource>();

        TransactionsController transactions = Root<TransactionsController>("Transactions");
        // Its toggle sits in the More-options overlay, which its close button closes.
        transactions.transactionToggle = Child(moreOption.moreOptionBgContainer.transform, "transactionToggle").AddComponent<Toggle>();
        transactions.moreOptionsBgContainer = moreOption.moreOptionBgContainer;
        transactions.overlayMoreOptions = moreOption.overlayMoreOptionContainer;
        // Rows are added to transactionContent and cleared from scrollViewTransaction: one object.
        transactions.transactionContent = Child(transactions, "transactionContent");
        transactions.scrollViewTransaction = transactions.transactionContent.transform;
        transactions.firstItemTransactionPrefabs = Host.LoadPrefab("TransactionItem");
        // The panel holds its header: it closes with it.
        transactions.transactionBgContainer = Panel(transactions, "transactionBgContainer", "firstTransactionText", "secondTransactionText",
            "toggleGroupTransactionContainer", "firstHeaderIconTransactionText", "secondHeaderIconTransactionText", "closeTransactionButton",
            "returnTransactionButton");

        HistoryController history = Root<HistoryController>("History");
        history.historyPrefab = Host.LoadPrefab("HistoryItem");
        history.historyPrefabSecondPage = Host.LoadPrefab("HistoryDetailItem");
        history.textHistory = Texts(history, "textHistory", 17);
        // The board holds its pages: they close with it.
        history.historyContainer = Panel(history, "historyContainer", "textTitle", "historyTextFirstPage", "historyTextSecondPage", "historyThirdPage");
        // BET and TRANSACTION are one toggle group; the BET tab starts chosen, as the close button leaves it.
        Toggles(history, "toggleBet", "toggleTransaction");
        history.toggleBet.isOn = true;
        history.toggleBet.interactable = false;

        DepositWithdrawController wallet = Root<DepositWithdrawController>("DepositWithdraw");
        wallet.headerText = Texts(wallet, "headerText", 5);
        wallet.DepositTexts = Texts(wallet, "DepositTexts", 3);
        wallet.errorWithdrawTexts = Texts(wallet, "errorWithdrawTexts", 4);
        wallet.bonusPageTexts = Texts(wallet, "bonusPageTexts", 2);
        // The background holds the pages: they close with it.
        wallet.depositBgContainer = Panel(wallet, "depositBgContainer", "firstPage", "DepositPage", "WithdrawPage", "completedPage",
            "errorWithdrawPage", "settingBonusPage");
    }

    /// <summary>The avatar picker: a carousel of the server's avatars, closed until its toggle in the More-options
    /// overlay opens it; its close button closes the overlay.</summary>
    static void AddAvatarPicker(MoreOptionController moreOption)
    {
        SelectAvatarsController avatars = Root<SelectAvatarsController>("SelectAvatars");
        avatars.avatarsButton = Child(moreOption.moreOptionBgContainer.transform, "avatarsButton").AddComponent<Toggle>();
        avatars.moreOptionsBgContainer = moreOption.moreOptionBgContainer;
        avatars.overlayMoreOptions = moreOption.overlayMoreOptionContainer;
        GameObject popup = Child(avatars, "avatarSelectPopup");
        popup.SetActive(false);
        AvatarSelect picker = popup.AddComponent<AvatarSelect>();
        avatars.avatarSelectPopup = picker;
        HorizontalScrollSnap carousel = Child(picker, "scrollSnap").AddComponent<HorizontalScrollSnap>();
        Button select = Child(picker, "selectButton").AddComponent<Button>();
        select.gameObject.AddComponent<Image>();
        Host.SetField(picker, "scrollSnap", carousel);
        Host.SetField(picker, "avatarContentTransform", Child(carousel, "Content").transform);
        Host.SetField(picker, "avatarItemPrefab", Host.LoadPrefab("AvatarItem").GetComponent<AvatarItemUI>());
        Host.SetField(picker, "selectButton", select);
        SelectButton sprites = new SelectButton();
        Host.SetField(sprites, "sprites", new[] { SelectSprites("th-TH"), SelectSprites("en-EN") });
        Host.SetField(picker, "selectButtonSprites", sprites);
        // The scene's persistent calls: a page change of the carousel and the select button.
        carousel.OnSelectionPageChangedEvent.AddListener(picker.UpdateSelectButton);
        select.onClick.AddListener(picker.SendChangeAvatar);
        // The carousel's previous and next buttons.
        Child(picker, "previousAvatar").AddComponent<Button>().onClick.AddListener(carousel.PreviousScreen);
        Child(picker, "nextAvatar").AddComponent<Button>().onClick.AddListener(carousel.NextScreen);
    }

    static SelectButton.ButtonSprites SelectSprites(string language)
    {
        return new SelectButton.ButtonSprites
        {
            language = language,
            NormalSprite = new Sprite { name = "select_" + language },
            SelectedSprite = new Sprite { name = "selected_" + language }
        };
    }

    /// <summary>The labels of an array the code fills by index.</summary>
    static Text[] Texts(Component owner, string name, int count)
    {
        GameObject list = Child(owner, name);
        Text[] texts = new Text[count];
        for (int i = 0; i < count; i++)
        {
            texts[i] = Child(list.transform, name + i).AddComponent<Text>();
        }
        return texts;
    }

    /// <summary>A panel under the owner holding the named parts (a "...Button" part with its Button), each put in the
    /// owner's field of that name, so that they close with it.</summary>
    static GameObject Panel(Component owner, string name, params string[] parts)
    {
        GameObject panel = Child(owner, name);
        foreach (string part in parts)
        {
            Host.SetField(owner, part, Child(panel.transform, part, part.EndsWith("Button") ? new[] { typeof(Button) } : System.Type.EmptyTypes));
        }
        return panel;
    }
}
