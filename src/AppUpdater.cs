/*
 * Drives an in-app update panel for an UpdateDownloader. InitDownloader must run before the
 * download button is pressed, because the click starts the downloader's coroutine on this
 * component. While a download runs, LateUpdate polls the downloader's progress each frame into the
 * slider and the labels. The finished event then swaps the download button for the install button,
 * which hands off to the downloader's install call.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AppUpdater : MonoBehaviour
{
    public Slider progressBar;
    public Button instalButton;
    public Button downloadButton;
    public Text progressText;
    public Text stateText;

    private UpdateDownloader _downloader;
    private bool _isDownloading;

    public event Action OnRestartButtonClicked;

    private void Awake()
    {
        UpdateText("", "New version is available!");

        downloadButton.onClick.AddListener(() =>
                                               {
                                                   OnClickDownload();
                                               });
        downloadButton.gameObject.SetActive(true);

        instalButton.onClick.AddListener(() =>
                                             {
                                                 OnClickInstall();
                                             });
        instalButton.gameObject.SetActive(false);

        _isDownloading = false;
        progressBar.value = 0;
    }

    public void InitDownloader(string updateUrl)
    {
        _downloader = new UpdateDownloader(updateUrl);
        // Subscribed here and removed in OnDestroy, so the downloader does not keep calling into a
        // destroyed panel.
        _downloader.DownloadFinished += Downloader_DownloadFinished;
    }

    private void OnDestroy()
    {
        if (_downloader != null) { _downloader.DownloadFinished -= Downloader_DownloadFinished; }
    }

    private void LateUpdate()
    {
        if (_downloader != null)
        {
            if (_isDownloading)
            {
                if (progressBar != null) { progressBar.value = _downloader.Progress; }
                // Progress runs from 0 to 1, so a value of 0.374 shows as "37 %".
                UpdateText(string.Format("{0:0} %", _downloader.Progress*100), "Downloading..");
            }
        }
    }

    private void Downloader_DownloadFinished()
    {
        UpdateText("", "New version downloaded");
        downloadButton.gameObject.SetActive(false);
        instalButton.gameObject.SetActive(true);
        _isDownloading = false;
    }

    private void OnClickDownload()
    {
        StartCoroutine(_downloader.DownloadUpdate());

        downloadButton.gameObject.SetActive(false);
        // The coroutine is hosted by this component, and the flag that turns on progress polling
        // is set only while the object itself is active.
        if (gameObject.activeSelf) { _isDownloading = true; }
    }

    private void OnClickInstall()
    {
        if (_downloader != null)
        {
            _downloader.InstallApk();
        }
    }

    private void UpdateText(string progress, string state)
    {
        progressText.text = progress;
        stateText.text = state;
    }
}
