using System;
using Valralix.Models;

namespace Reusable.Models
{
    /// <summary>
    /// The user as the main lobby, the user board and the Br lobby read it. Its profile and wallet
    /// shapes are also used by the other replies that carry a profile or a wallet.
    /// </summary>
    [Serializable]
    public class UserModel
    {
        public string _id;
        public string username;
        public ProfileModel profile;
        public WalletModel wallet;

        [Serializable]
        public class ProfileModel
        {
            public string nickname;
            public int avatar;
        }

        [Serializable]
        public class WalletModel
        {
            public double balance;
        }
    }

    /// <summary>
    /// Reply of user/profile.
    /// </summary>
    [Serializable]
    public class UserDataModel
    {
        public Status status;
        public UserModel data;
    }

    [Serializable]
    public class NameUpdateBodyRequest
    {
        public string nickname;
    }

    [Serializable]
    public class NickNameResponse
    {
        public Status status;
        public Data data;

        [Serializable]
        public class Data
        {
            public string nickname;
        }
    }

    [Serializable]
    public class AvatarListResponse
    {
        public AvatarListModel data;
    }

    [Serializable]
    public class AvatarListModel
    {
        public AvatarModel[] avatars;

        [Serializable]
        public class AvatarModel
        {
            public int code;
            public string name;
            public bool isSelectable;
        }
    }

    [Serializable]
    public class AvatarUpdateBodyRequest
    {
        public int code;
    }

    [Serializable]
    public class AvatarUpdateResponse
    {
        public Data data;

        [Serializable]
        public class Data
        {
            public int avatar;
        }
    }
}
