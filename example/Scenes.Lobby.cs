// The start's scene registration for the main lobby: MainLobbyScene (landscape) and MainLobbyVerticalScene (portrait),
// the same objects in both; the scene's name alone picks the layout in the code.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnitySocketIO;

public static partial class Scenes
{
    static partial void RegisterLobby()
    {
        Host.RegisterScene("MainLobbyScene", () => BuildLobby(false), LobbyClosed);
        Host.RegisterScene("MainLobbyVerticalScene", () => BuildLobby(true), LobbyClosed);
    }

    // What the panels show as they open and hide as they close starts hidden: profile and nickname popups, the gift
    // popup with its background, the loading overlays, the transactions' tabs, the history board, its tabs and panels,
    // the wallet's background. The pages inside the history board, the wallet and the transactions panel are set as
    // these open.
    static readonly string[] LobbyClosed =
    {
        "profilePlayerContainer", "changeNameContainer", "giftBgContainer", "giftPopupContainer", "loadingContainer",
        "toggleGroupTransactionContainer", "historyContainer", "nothingContent", "loadingContent", "toggleBet", "toggleTransaction",
        "depositBgContainer"
    };

    static void BuildLobby(bool vertical)
    {
        Root<SocketIOController>("SocketIO");
        Dialog dialog = Root<Dialog>("Dialog");
        dialog.fullDialogPrefab = Host.LoadPrefab("FullDialog");
        dialog.noPositiveDialogPrefab = Host.LoadPrefab("NoPositiveDialog");
        dialog.negativeDialogPrefab = Host.LoadPrefab("NegativeDialog");
        dialog.DealMeInDialogPrefab = Host.LoadPrefab("DealMeInDialog");

        // Dialogs open inside the Dialog object: a later balance push rewrites the first Text under it.
        MainLobbyScript lobby = Root<MainLobbyScript>("MainLobby");
        lobby.parentDialog = dialog.gameObject;
        // The tabs are one toggle group, Home on as the scene opens.
        Toggles(lobby, "homeButton", "singleButton", "multiButton", "gameCardButton", "gameHitButton", "favoriteButton", "liveCasinoButton");
        lobby.homeButton.isOn = true;
        // Pages are made under a content object and added to the scroll snap that shows that content.
        if (vertical)
        {
            lobby.vSsScroll = new[]
            {
                LobbySnap<VerticalScrollSnap>(lobby, "homeScroll"), LobbySnap<VerticalScrollSnap>(lobby, "singleScroll"),
                LobbySnap<VerticalScrollSnap>(lobby, "otherScroll")
            };
            lobby.homeContent = lobby.vSsScroll[0].transform.Find("Content").gameObject;
            lobby.singleContent = lobby.vSsScroll[1].transform.Find("Content").gameObject;
            lobby.otherContent = lobby.vSsScroll[2].transform.Find("Content").gameObject;
        }
        else
        {
            lobby.hSsScroll = new[] { LobbySnap<HorizontalScrollSnap>(lobby, "gameScroll") };
            lobby.otherContent = lobby.hSsScroll[0].transform.Find("Content").gameObject;
        }
        lobby.gameCardPage = lobby.gameCardPageLarge = lobby.normalCardPage = Host.LoadPrefab("GameCardPage");
        lobby.largeGameSelectPrefab = lobby.normalGameSelectPrefab = lobby.gameSelect = Host.LoadPrefab("GameSelect");
        lobby.smallContent = Host.LoadPrefab("SmallContent");

        FeatureController feature = Root<FeatureController>("Feature");
        feature.parentDialog = dialog.gameObject;
        feature.featureContainer = Child(feature, "featureContainer");
        feature.featureContainer.AddComponent<Animator>();
        string[] slots = { "Rolling", "BlessingTree", "Login", "Rankings", "InviteFriend", "Esiimsi" };
        feature.menu = new GameObject[slots.Length];
        for (int i = 0; i < slots.Length; i++)
        {
            feature.menu[i] = Child(feature.featureContainer.transform, slots[i]);
            Child(feature.menu[i].transform, "ComingSoon").SetActive(false);
            Child(feature.menu[i].transform, "Notification").SetActive(false);
        }

        // The lobby's promotion button and popup are the promotion controller's.
        PromotionLobbyController promotion = Root<PromotionLobbyController>("Promotion");
        promotion.parentDialog = dialog.gameObject;
        promotion.promotionContainer = lobby.promotionContainer = Child(promotion, "promotionContainer");
        promotion.promotionContainer.SetActive(false);
        promotion.promotionButton = lobby.promotionButton = Child(promotion, "promotionButton").AddComponent<Button>();
        promotion.HSS = Child(promotion.promotionContainer.transform, "banners").AddComponent<HorizontalScrollSnap>();
        promotion.promotionPageButton = Host.LoadPrefab("PromotionPage");

        // The more-options overlay and its background are closed until More is tapped; the settings panel in it and
        // its close button are the settings controller's too.
        MoreOptionController moreOption = Root<MoreOptionController>("MoreOption");
        moreOption.moreOptionBgContainer = Child(moreOption, "moreOptionBgContainer");
        moreOption.overlayMoreOptionContainer = Child(moreOption, "overlayMoreOptionContainer");
        moreOption.moreOptionBgContainer.SetActive(false);
        moreOption.overlayMoreOptionContainer.SetActive(false);
        SettingController setting = Root<SettingController>("Setting");
        setting.settingContainer = moreOption.settingContainer = Child(moreOption, "settingContainer");
        setting.closeSettingButton = moreOption.closeSettingButton = Child(moreOption.settingContainer.transform, "closeSettingButton").AddComponent<Button>();
        // The language pair is a toggle group too.
        Toggles(setting, "thButton", "enButton");
        // The More button clicks when sound is on.
        moreOption.moreButton = Child(moreOption, "moreButton").AddComponent<Button>();
        moreOption.moreButton.onClick.AddListener(setting.PlayClickAudio);

        Root<SoundController>("Sound");
        Root<ShowInfoAirtimeController>("ShowInfoAirtime");
        Root<UserBoardView>("UserBoard");
        AddLobbyPanels(moreOption);
    }

    /// <summary>A scroll snap under the lobby with the child "Content" that holds its pages.</summary>
    static T LobbySnap<T>(Component parent, string name) where T : ScrollSnapBase
    {
        T snap = Child(parent, name).AddComponent<T>();
        Child(snap, "Content");
        return snap;
    }
}
