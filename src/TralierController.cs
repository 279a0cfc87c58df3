/*
 * Plays the intro video, then loads "LoginScene" through the loading scene, either two seconds
 * after the clip's length or when skip is pressed. On first launch the skip button is hidden; on
 * later launches it becomes usable three unscaled seconds after start. The first-launch flag is
 * stored only when the timed route runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class TralierController : MonoBehaviour
{
    [SerializeField] private VideoPlayer videoPlayer;
    [SerializeField] private Button skipButton;

    private float delaySkip = 3.0f;
    private double secToWait;
    private bool isLoginFirst;

    private void Start()
    {
        isLoginFirst = PlayerPrefs.GetInt("IsFirstOpenApp", 0) != 1;

        if (isLoginFirst)
        {
            skipButton.gameObject.SetActive(false);
        }
       
        skipButton.interactable = false;
        skipButton.onClick.AddListener(SkipVideo);

        secToWait = videoPlayer.clip.length;
        StartCoroutine(RouteToLoading());
    }

    private void Update()
    {
        delaySkip -= Time.unscaledDeltaTime;

        if (delaySkip <= 0 && !isLoginFirst)
        {
            skipButton.interactable = true;
        }
    }

    private System.Collections.IEnumerator RouteToLoading()
    {
        yield return new WaitForSeconds((float)secToWait + 2f);
        GoToLoadScreen();

        PlayerPrefs.SetInt("IsFirstOpenApp", 1);
    }

    public void SkipVideo()
    {
        videoPlayer.Stop();
        GoToLoadScreen();
    }

    private void GoToLoadScreen()
    {
        LoadingSceneScript.StartLoadingScene("VelvimexLoadScreen", "LoginScene");
    }
}
