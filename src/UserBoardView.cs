using DG.Tweening;
using Reusable.Models;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

/// <summary>
/// Shows the user's name, balance, currency and avatar; refreshed through static events.
/// </summary>
public class UserBoardView : MonoBehaviour
{
    [SerializeField]
    private Text nameText;
    [SerializeField]
    private Text balanceText;
    [SerializeField]
    private Image userAvatar;
    [SerializeField]
    private Text currencyText;

    /// <summary>
    /// Static events are shared by every UserBoardView instance.
    /// </summary>
    public static ChangeUserModelEvent ChangeUserModelEvent = new ChangeUserModelEvent();
    public static ChangeUserAvatarEvent ChangeUserAvatar = new ChangeUserAvatarEvent();

    private void Awake()
    {
        // UpdateContent reads profile and wallet without null checks, so a null model or part throws there.
        ChangeUserModelEvent.AddListener(UpdateContent);

        ChangeUserAvatar.AddListener(UpdateAvatar);
    }

    private void OnDestroy()
    {
        // Removes only this view's listeners from the shared events; other live views keep theirs.
        ChangeUserModelEvent.RemoveListener(UpdateContent);
        ChangeUserAvatar.RemoveListener(UpdateAvatar);
    }

    private void UpdateContent(UserModel userModel)
    {
        nameText.text = userModel.profile.nickname;
        balanceText.text = AmountUtility.MoneyFormatter(userModel.wallet.balance);
        // The currency label is always "THB", whatever the wallet holds.
        currencyText.text = "THB";
    }

    void UpdateAvatar(int index)
    {
        userAvatar.sprite = Utility.GetCircleProfile(index);
    }
}
/// <summary>
/// Defines the <see cref="ChangeUserModelEvent" />.
/// </summary>
public class ChangeUserModelEvent : UnityEngine.Events.UnityEvent<UserModel>
{
}

public class ChangeUserAvatarEvent : UnityEngine.Events.UnityEvent<int>
{
}
