/*
 * Process-wide registry of RemoteGameLoader instances keyed by their GameId, so a game's loader
 * can be looked up again.
 */
using System.Collections.Generic;
using Valralix.Core;
using UnityEngine;

public class RemoteGameLoadManager : Singleton<RemoteGameLoadManager>
{
    public void AddToQueue(RemoteGameLoader remoteGameLoader)
    {
        // Dictionary.Add throws if a loader with the same GameId is already registered.
        downloadingQueue.Add(remoteGameLoader.GameId,remoteGameLoader);
    }

    private Dictionary<string, RemoteGameLoader> downloadingQueue = new Dictionary<string, RemoteGameLoader>();

    public RemoteGameLoader GetLoader(string gameId)
    {
        RemoteGameLoader gameLoader = null;

        // A missing id leaves gameLoader null, so callers get null rather than an exception.
        downloadingQueue.TryGetValue(gameId, out gameLoader);

        return gameLoader;
    }
}
