/*
 * Holds the game list passed to SetData and, under each game's id in PlayerPrefs, the asset url
 * and version last saved for that game. DownloadedModel reads that record and falls back to
 * version -1 when none is stored. The version checks build on it: a positive saved version means
 * the game is downloaded, and a saved version below the list's version means an update is due.
 * When testJson holds text, lookups by id and the default games come from that JSON instead of the
 * set list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

using Valralix.Models;
using Valralix.Core;

using System;

/// <summary>
/// Responsible for keeping up to date loaded games configuration file
/// </summary>
public class GameDataManager : Singleton<GameDataManager>
{
    GameData[] gameData;
    [Serializable]
    public struct DownloadedGameModel
    {
        public string assetUrl;
        public int assetVersion;
        public string id;
    }

    /// <summary>
    /// Empty means the set list is used; TestData fills it and ResetTestData empties it.
    /// </summary>
    string testJson = "";

    public void SetData(GameData[] gameDatas)
    {
        gameData = gameDatas;
        Debug.Log($"Game data set: {gameDatas.Length}");
    }
    
    public GameData GetData(string gameId)
    {
        if (!string.IsNullOrEmpty(testJson))
        {
            return Array.Find(TestData(testJson), (data) => data._id == gameId);
        }
        if (gameData == null)
        {
            return null;
        }
        return Array.Find<GameData>(gameData, (data) => data._id == gameId);
    }

    public void SaveGameVersion(string id)
    {
        var data = GetData(id);
        if (data == null)
        {
            Debug.Log("Game data wasn't loaded in WebGL");
            return;
        }
        var downloadGame = new DownloadedGameModel
        {
            assetUrl = data.assetUrl,
            assetVersion = data.assetVersion,
            id = data._id
        };
        // Stored as JSON under the game's own id, then written out with Save.
        PlayerPrefs.SetString(id, JsonUtility.ToJson(downloadGame));
        PlayerPrefs.Save();
        
    }

    DownloadedGameModel DownloadedModel(string id)
    {
        // Returned when nothing is saved; a version of -1 counts as not downloaded.
        DownloadedGameModel model = new DownloadedGameModel
        {
            id = "",
            assetVersion = -1,
            assetUrl = ""
        };

        string savedData = PlayerPrefs.GetString(id, "");

        if (string.IsNullOrEmpty(savedData))
        {
            return model;
        }

        model = JsonUtility.FromJson<DownloadedGameModel>(savedData);
        return model;
    }

    internal DownloadedGameModel[] GetLoaded()
    {
        List<DownloadedGameModel> loaded = new List<DownloadedGameModel>();

        // Requires SetData first; default games are skipped, and only games with a positive saved
        // version are returned.
        for (int i = 0; i < gameData.Length; i++)
        {
            if (!gameData[i].isDefault)
            {
                var downloaded = DownloadedModel(gameData[i]._id);
                if (downloaded.assetVersion > 0)
                {
                    loaded.Add(downloaded);
                }
            }
           
        }
        return loaded.ToArray();
    }

#pragma warning disable IDE0060 // Remove unused parameter
    IEnumerable<DownloadedGameModel> GetLoadedGameDatas(GameData[] gameDatas)
    {
        foreach (var item in gameDatas)
        {
            if (!item.isDefault)
            {
                var downloaded = DownloadedModel(item._id);
                if (downloaded.assetVersion > 0)
                {
                    yield return downloaded;
                }
            }

           
        }
    }
#pragma warning restore IDE0060 // Remove unused parameter

    /// <summary>
    /// Gets the saved game version in the PlayerPrefs
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int SavedVersion(string id)
    {
        return DownloadedModel(id).assetVersion;
    }

    public string CachedAssetUrl(string id)
    {
        return DownloadedModel(id).assetUrl;
    }

    public bool IsRequiredUpdate(GameData gameData)
    {
        bool isRequiredUpdate = false;
        int version = DownloadedModel(gameData._id).assetVersion;
        // An update applies only to a game already downloaded: a saved 2 against a list 3 gives
        // true, while a saved -1 gives false, which IsNeedToDownload covers instead.
        if (version < gameData.assetVersion && version > 0)
        {
            isRequiredUpdate = true;
        }
        return isRequiredUpdate;
    }

    public bool IsNeedToDownload(GameData gameData)
    {
        bool isNeedToDownload = false;
        if (DownloadedModel(gameData._id).assetVersion <= 0)
        {
            isNeedToDownload = true;
        }
        return isNeedToDownload;
    }

    internal GameData[] GetDefaultGames()
    {
        // The set list must be non-empty even when test data is in use.
        if (gameData == null || gameData.Length == 0)
        {
            return new GameData[0];
        }
        if (!string.IsNullOrEmpty(testJson))
        {
            Debug.Log("Get test defaults");
            return Array.FindAll(TestData(testJson), (gd) => gd.isDefault);
        }

        return Array.FindAll(gameData, (gd) => gd.isDefault);

    }

    public void ResetTestData() => testJson = "";

    public GameData[] TestData(string json)
    {
        // Once testJson is non-empty, the argument is ignored until ResetTestData; otherwise the
        // argument is stored as testJson.
        if (!string.IsNullOrEmpty(testJson))
        {
            json = testJson;
        }
        else
        {
            testJson = json;
        }
        return JsonUtility.FromJson<GameConfigResponse>(testJson).data.games;
    }

}
