using System;
using System.Collections.Generic;
using Reusable.Models;

namespace Valralix.Models
{
    /// <summary>
    /// Sent with the socket's "authenticate" event.
    /// </summary>
    [Serializable]
    public class AuthSocket
    {
        public string token;
    }

    /// <summary>
    /// Payload of the socket's "updatePlayerBalance" event.
    /// </summary>
    [Serializable]
    public class PlayerBalanceModel
    {
        public Data data;

        [Serializable]
        public class Data
        {
            public string message;
            public UserModel.WalletModel wallet;
        }
    }

    /// <summary>
    /// Reply of game/list.
    /// </summary>
    [Serializable]
    public class PreLoadModel
    {
        public Status status;
        public List<PreloadDataResponse> data;
    }

    /// <summary>
    /// One game of the lobby list.
    /// </summary>
    [Serializable]
    public class PreloadDataResponse
    {
        public string _id;
        public string code;
        public string type;
        public string kind;
        public string partner;
        public string orientation;
        public bool isFavorite;
        public ImageSet image;
        public LandscapeImageSet landscapeImage;
        public UrlSet url;
        public SizeSet size;

        [Serializable]
        public class ImageSet
        {
            public string large;
            public string normal;
        }

        [Serializable]
        public class LandscapeImageSet
        {
            public string large;
            public string normal;
        }

        [Serializable]
        public class UrlSet
        {
            public string real;
        }

        [Serializable]
        public class SizeSet
        {
            public string portrait;
        }
    }

    /// <summary>
    /// Status of a redeem reply (DataRedeem): the Status shape under its own type.
    /// </summary>
    [Serializable]
    public class StatusPreLoadDataResponse : Status
    {
    }

    [Serializable]
    public class GameDetailRequest
    {
        public string gameId;
    }

    /// <summary>
    /// Reply of game/get/dragon: the launch URL of a game.
    /// </summary>
    [Serializable]
    public class GameDetailModel
    {
        public Status status;
        public Data data;

        [Serializable]
        public class Data
        {
            public string url;
        }
    }

    [Serializable]
    public class FavoriteRequest
    {
        public string game;
        public bool isFavorite;
    }

    /// <summary>
    /// Reply of favorite/add: the user's favourites, nested twice under the same key.
    /// </summary>
    [Serializable]
    public class FavoriteModel
    {
        public Status status;
        public Data data;

        [Serializable]
        public class Data
        {
            public Favorites favorites;
        }

        [Serializable]
        public class Favorites
        {
            public List<Favorite> favorites;
        }

        [Serializable]
        public class Favorite
        {
            public string game;
            public bool isFavorite;
        }
    }

    /// <summary>
    /// Reply of angpow/status.
    /// </summary>
    [Serializable]
    public class FeatureModel
    {
        public Status status;
        public Data data;

        [Serializable]
        public class Data
        {
            public bool isActiveAngpow;
            public List<Feature> features;
        }

        [Serializable]
        public class Feature
        {
            public string name;
            public int status;
        }
    }

    /// <summary>
    /// Reply of game/redeem/user (GET) and game/redeem (PUT, with a DetailRedeem body).
    /// </summary>
    [Serializable]
    public class GiftModel
    {
        public Status status;
        public GiftDataResponse data;
    }

    /// <summary>
    /// The gifts still to redeem; after a redeem also the credited amount and the new balance.
    /// </summary>
    [Serializable]
    public class GiftDataResponse
    {
        public List<Redeem> redeems;
        public double amount;
        public double balance;

        [Serializable]
        public class Redeem
        {
            public string _id;
            public Gift gift;
        }

        [Serializable]
        public class Gift
        {
            public string name;
            public string description;
            public double amount;
        }
    }

    [Serializable]
    public class AirtimesModel
    {
    }
}
