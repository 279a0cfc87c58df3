/*
 * Shows the avatars fetched from the server in a snap-scrolling strip and lets the user choose
 * one. SendGetAvatarList downloads the list, creates one AvatarItemUI per entry under the content
 * transform, rebuilds the scroll snap and then refreshes the select button for CurrentIndex.
 * UpdateSelectButton records the index the user is on and styles the button against the user's
 * current avatar. SendChangeAvatar posts the chosen code and, on success, stores the returned
 * avatar in the shared user model and rebroadcasts it through UserBoardView's static events. Most
 * methods read userModel, so they rely on InitUserModel having assigned it.
 */
using DG.Tweening;
using Proyecto26;
using Reusable.Models;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Utilities.Localization;

public class AvatarItemUI : MonoBehaviour
{
    [SerializeField]
    private Image picImage;
    [SerializeField]
    private Text nameText;
    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// The sprite is looked up from the avatar's numeric code, and the name is shown as received.
    /// </summary>
    public void UpdateView(AvatarListModel.AvatarModel avatarModel)
    {
        picImage.sprite = Utilities.Utility.GetFrontAvatar(avatarModel.code);
        nameText.text = avatarModel.name;
    }

}
public class AvatarSelect : MonoBehaviour
{
    [SerializeField]
    private HorizontalScrollSnap scrollSnap;
    [SerializeField]
    private AvatarItemUI avatarItemPrefab;
    [SerializeField]
    private RectTransform avatarContentTransform;
    [SerializeField]
    private Button selectButton;
    [SerializeField]
    private SelectButton selectButtonSprites;
    [SerializeField]
    private Image markImage;
    [SerializeField]
    private Button closeButton;
    public Button CloseButton => closeButton;

    /// <summary>
    /// Filled by SendGetAvatarList; index i here matches index i of avatarItems and is the index
    /// used by CurrentIndex.
    /// </summary>
    private AvatarListModel.AvatarModel[] avatarModels;
    private AvatarItemUI[] avatarItems;

    public Transform AvatarContentTransform => avatarContentTransform;

    /// <summary>
    /// Starts at 0, is set only by UpdateSelectButton, and is the index SendChangeAvatar sends.
    /// </summary>
    public int CurrentIndex { get; private set; }

    // Start is called before the first frame update
    void Start()
    {
        SetUserAvatar();
    }

    UserModel userModel;
    /// <summary>
    /// Takes the model from the first BaseLobbyController found in the scene; if there is none, it
    /// logs an error and leaves userModel as it was.
    /// </summary>
    public void InitUserModel()
    {
        IUserModel userModelSource = FindObjectOfType<BaseLobbyController>();
        if (userModelSource == null)
        {
            Utilities.ConsoleLog.Error("User model is null");
            return;
        }
        userModel = userModelSource.UserModel;
        SetUserAvatar();
    }

    /// <summary>
    /// Broadcasts the current user model and its avatar to every UserBoardView listening on the static event.
    /// </summary>
    void SetUserAvatar()
    {
        UserBoardView.ChangeUserModelEvent.Invoke(userModel);
        UserBoardView.ChangeUserAvatar.Invoke(userModel.profile.avatar);
    }

    /// <summary>
    /// Makes the button and mark transparent, so they stay hidden until UpdateSelectButton runs for
    /// a selectable avatar.
    /// </summary>
    private void OnDisable()
    {
        selectButton.image.color = Color.clear;
        markImage.color = Color.clear;
    }

    /// <summary>
    /// The sprite set depends on the current language. For example, if the user's avatar is 3 and
    /// the model's code is 3, the button gets SelectedSprite, otherwise NormalSprite.
    /// </summary>
    public void UpdateSelectButton(int currentIdx)
    {
        var model = avatarModels[currentIdx];
        CurrentIndex = currentIdx;
        if (userModel.profile.avatar == model.code)
        {
            selectButton.image.sprite = selectButtonSprites.GetSprite(AllSetting.SettingVelvimex.Language).SelectedSprite;
        }
        else
        {
            selectButton.image.sprite = selectButtonSprites.GetSprite(AllSetting.SettingVelvimex.Language).NormalSprite;
        }
        if (model.isSelectable)
        {
            selectButton.interactable = true;
            selectButton.image.color = Color.white;
            markImage.color = Color.white;
        }
        else
        {
            // A non-selectable avatar makes the button unclickable and transparent, so the sprite
            // picked above is not visible.
            selectButton.interactable = false;
            selectButton.image.color = Color.clear;
            markImage.color = Color.clear;
        }
    }
    public void SendGetAvatarList(System.Action onComplete)
    {
        Helpers.RestClientHelper.AddHeader();
        RestClient.Get<AvatarListResponse>("https://api.lobby.example/game/avatar")
        .Then((response) =>
        {
            // The avatar array from the response is kept as is, and one UI item is created per
            // entry in the same order.
            int responseCount = response.data.avatars.Length;
            avatarModels = response.data.avatars;
            avatarItems = new AvatarItemUI[responseCount];
            for (int i = 0; i < avatarItems.Length; i++)
            {
                avatarItems[i] = Instantiate(avatarItemPrefab, AvatarContentTransform, false);
                avatarItems[i].gameObject.SetActive(true);
                avatarItems[i].UpdateView(avatarModels[i]);
            }
            // This runs after the items are instantiated, so that InitialiseChildObjectsFromScene
            // picks up the new children.
            UpdateScrollView();
            UpdateSelectButton(CurrentIndex);
            onComplete?.Invoke();
            // Clears the captured callback after its single call.
            onComplete = null;
        })
        .Catch((error) =>
        {
            // On failure, only a log is written, and avatarModels and the existing items are left
            // unchanged.
            Utilities.ConsoleLog.ErrorWithTitle("Exception", error.Message, ":");
        });
    }
    /// <summary>
    /// The snap object is activated first, then it rescans its children, lays them out and updates
    /// which ones are visible.
    /// </summary>
    void UpdateScrollView()
    {
        scrollSnap.gameObject.SetActive(true);
        scrollSnap.InitialiseChildObjectsFromScene();
        scrollSnap.UpdateLayout();
        scrollSnap.UpdateVisible();
    }
    public void SendChangeAvatar()
    {
        AvatarUpdateBodyRequest requestBody = new AvatarUpdateBodyRequest();
        // Sends the code of the avatar at CurrentIndex, not an index.
        requestBody.code = avatarModels[CurrentIndex].code;
        Helpers.RestClientHelper.AddHeader();
        RestClient.Post<AvatarUpdateResponse>("https://api.lobby.example/game/avatar/select", requestBody).Then((respone) =>
        {
            // Stores the avatar the server returned, then broadcasts it and restyles the button,
            // which now shows SelectedSprite for this index.
            userModel.profile.avatar = respone.data.avatar;
            SetUserAvatar();
            UpdateSelectButton(CurrentIndex);
        });
    }
}
