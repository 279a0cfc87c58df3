using System;

namespace Valralix.Models
{
    [Serializable]
    public class GameConfigRequest
    {
        public int majorVersion;
        public int minorVersion;
        public int patchVersion;
        public string platform;
    }

    /// <summary>
    /// Reply of preload/fetch.
    /// </summary>
    [Serializable]
    public class GameConfigResponse
    {
        public GameConfigModel data;
    }

    [Serializable]
    public class GameConfigModel
    {
        public int majorVersion;
        public string url;
        public GameData[] games;
    }

    /// <summary>
    /// A downloadable game: its bundles are at assetVersion/assetUrl.
    /// </summary>
    [Serializable]
    public class GameData
    {
        public string _id;
        public string assetUrl;
        public int assetVersion;
        public bool isDefault;
        public bool IsOnline;
        public bool IsOnMaintenance;
        public bool IsComingSoon;
    }

    /// <summary>
    /// A game with the names of its lobby and gameplay scene bundles (WebGL loader).
    /// </summary>
    [Serializable]
    public class WebGlGameData : GameData
    {
        public string LobbySceneBundle;
        public string GameplaySceneBundle;
    }

    /// <summary>
    /// The lobby entry a game card shows.
    /// </summary>
    [Serializable]
    public class BaseGamesResponse
    {
        public string _id;
        public int players;
        public bool isFavorite;

        public string GetGameID()
        {
            return _id;
        }
    }

    /// <summary>
    /// Reply of auth/fetchUrlVersion.
    /// </summary>
    [Serializable]
    public class FetchUrlModel
    {
        public Status status;
        public Data data;

        [Serializable]
        public class Data
        {
            public string url;
        }
    }
}
