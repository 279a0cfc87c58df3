/*
 * Downloads an Android update package and installs it through a Java plugin. The constructor binds
 * the Unity player class, the current activity and the plugin object. DownloadUpdate, run as a
 * coroutine by its host, buffers the whole response, writes it to persistent storage and raises
 * DownloadFinished. After that, InstallApk hands the saved file path to the plugin.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using System.IO;
using Utilities;
using UnityEngine.iOS;

public class UpdateDownloader

{
    #region Events

    public event Action<float> ProgressUpdated;
    public event Action DownloadFinished;

    #endregion

    #region Properties

    public float Progress
    {
        get
        {
            // Before DownloadUpdate has started there is no request, so progress reads 0.
            if (updateReq == null) { return 0f; }
            return updateReq.downloadProgress;
        }
    }

    public UnityWebRequest CurrentRequest
    {
        get
        {
            return updateReq;
        }
    }

    public bool IsDownloading
    {
        get
        {
            return CurrentRequest != null && !CurrentRequest.isDone;
        }
    }

    #endregion


    #region Fields

    private readonly string       downloadUrl;
    private          string       fullpathOfUpdate;
    private          UnityWebRequest updateReq;

    #endregion
    #region Android Packaging

    private AndroidJavaClass unityPlayerClass;
    private AndroidJavaObject currentActivity;
    private AndroidJavaObject ourTargetPluginJavaObject;
    private const string targetPluginFQCN = "com.valralix.utils.AppUpdater";

    #endregion

    public UpdateDownloader(string updateUrl)
    {
        downloadUrl = updateUrl;
        AndroidSetup();
    }

    void AndroidSetup()
    {
        unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity  = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        ourTargetPluginJavaObject = new AndroidJavaObject(targetPluginFQCN);
    }

    public IEnumerator DownloadUpdate()


    {
        using (updateReq = new UnityWebRequest(downloadUrl))
        {
            updateReq.downloadHandler = new DownloadHandlerBuffer();

            yield return updateReq.SendWebRequest();

            // On an HTTP or network error the failure is logged, and the coroutine ends without
            // writing a file or raising DownloadFinished.
            if(updateReq.isHttpError|| updateReq.isNetworkError)
            {
                ConsoleLog.Error(updateReq.error+"\n, with code:"+updateReq.responseCode);
                yield break;
            }

            yield return null;

            string[] splitted = downloadUrl.Split('?');

            // The file name is the URL text after the first '?' (up to any second one), plus
            // ".apk": a URL ending in "?abc" is saved as abc.apk in persistentDataPath.
            fullpathOfUpdate = Application.persistentDataPath + Path.DirectorySeparatorChar + splitted[1] + ".apk";

            if (updateReq != null && updateReq.downloadHandler != null) { File.WriteAllBytes(fullpathOfUpdate, updateReq.downloadHandler.data); }

            // Listeners are told before the plugin's install check runs, and the check's result is
            // not used.
            if (DownloadFinished != null)
            {
                DownloadFinished();
            }

            ourTargetPluginJavaObject.CallStatic<bool>("CanPackageInstall");
        }
    }

    

    public void InstallApk()
    {
        // Valid only after a successful DownloadUpdate; before that, the path passed is null.
        ourTargetPluginJavaObject.CallStatic ("InstallApk", fullpathOfUpdate);
    }

    public void OpenUrl()

    {
        Application.OpenURL(fullpathOfUpdate);
    }
}
