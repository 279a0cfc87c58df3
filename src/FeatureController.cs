/*
 * Shows the lobby's feature menu and its status badges. On Awake it applies the system sleep
 * setting and gives io the lobby socket settings. On Start it requests the feature status once:
 * when the response marks features active, each known feature name is mapped to a fixed slot in
 * menu and that slot's ComingSoon and Notification children are toggled from the status number.
 * The tab button opens and closes the feature container through its Animator, choosing vertical or
 * horizontal clips from the active scene's name.
 */
using Valralix.Models;
using Constants;
using Helpers;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class FeatureController : BaseLobbyController
{
    public Button btnTabFeatrue;
    /// <summary>
    /// Slots are indexed by GetStatusFeature's mapping, which uses indexes 0 to 5. Each element
    /// needs children named "ComingSoon" and "Notification".
    /// </summary>
    public GameObject[] menu;
    public GameObject featureContainer;
    /// <summary>
    /// Tracks which clip to play next. It starts closed, so the first click plays a turn-on clip.
    /// </summary>
    private bool isTabOpen = false;
    private Scene currentScene;

    // Use this for initialization
    void Awake()
    {
        // Lets the device sleep according to its own system setting.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        io.SetSocket(Constants.SocketConstants.GetLobbySocketSetting());
    }

    private void Start()
    {
        InitListener();
    }

    private void InitListener()
    {
        btnTabFeatrue.onClick.AddListener(TabAnimation);
        // The status request is sent once, when listeners are wired in Start.
        GetStatusFeature();
    }

    private void GetStatusFeature()
    {
        Helpers.RestClientHelper.AddHeader();
        Proyecto26.RestClient.Get<FeatureModel>("https://api-prod.game-service.example/angpow/status")
            .Then(respone =>
            {
                if (respone.status.code.Equals(StatusCode.Success))
                {
                    // When features are inactive, the whole container is hidden and no badge is
                    // touched.
                    if (respone.data.isActiveAngpow)
                    {
                        ViewUtility.GameView.SetActive(featureContainer.gameObject, true);
                        // The slot order differs from the case order: Rolling→0, BlessingTree→1,
                        // Login→2, Rankings→3, "Invite a Friend"→4, Esiimsi→5. Names match exactly
                        // and case-sensitively. Unknown names are skipped, and a repeated name
                        // updates the same slot again.
                        for (var i = 0; i < respone.data.features.Count; i++)
                        {
                            switch (respone.data.features[i].name)
                            {
                                case "Rolling":
                                    CheckStatusFeature(0, respone.data.features[i].status);
                                    break;
                                case "Login":
                                    CheckStatusFeature(2, respone.data.features[i].status);
                                    break;
                                case "BlessingTree":
                                    CheckStatusFeature(1, respone.data.features[i].status);
                                    break;
                                case "Rankings":
                                    CheckStatusFeature(3, respone.data.features[i].status);
                                    break;
                                case "Invite a Friend":
                                    CheckStatusFeature(4, respone.data.features[i].status);
                                    break;
                                case "Esiimsi":
                                    CheckStatusFeature(5, respone.data.features[i].status);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    else
                    {
                        ViewUtility.GameView.SetActive(featureContainer.gameObject, false);
                        return;
                    }
                }
                else
                {
                    dialog.CreateNegativelDialog(parentDialog, respone.status.message);
                }
            })
            ;
    }

    /// <summary>
    /// Status 0 shows only ComingSoon and status 1 shows neither badge. Any other value, for
    /// example 2 or -1, shows the item's Notification and also the Notification child of the tab
    /// button. No code here hides the tab badge again.
    /// </summary>
    private void CheckStatusFeature(int position, int status)
    {
        switch (status)
        {
            case 0:
                ViewUtility.GameView.SetActive(menu[position].transform.Find("ComingSoon").gameObject, true);
                ViewUtility.GameView.SetActive(menu[position].transform.Find("Notification").gameObject, false);
                break;
            case 1:
                ViewUtility.GameView.SetActive(menu[position].transform.Find("ComingSoon").gameObject, false);
                ViewUtility.GameView.SetActive(menu[position].transform.Find("Notification").gameObject, false);
                break;
            default:
                ViewUtility.GameView.SetActive(menu[position].transform.Find("ComingSoon").gameObject, false);
                ViewUtility.GameView.SetActive(menu[position].transform.Find("Notification").gameObject, true);
                //Check Notification
                ViewUtility.GameView.SetActive(btnTabFeatrue.transform.Find("Notification").gameObject, true);
                break;
        }
    }

    private void TabAnimation()
    {
        // The scene is read on each click, so the clip choice follows whichever scene is active at
        // that moment.
        currentScene = SceneManager.GetActiveScene();

        // Only this exact scene name uses the vertical clips. Every other scene uses the
        // horizontal ones.
        if (currentScene.name == "MainLobbyVerticalScene")
        {
            if (!isTabOpen)
            {
                featureContainer.GetComponent<Animator>().Play("TurnOnFeature");
                isTabOpen = true;

            }
            else
            {
                featureContainer.GetComponent<Animator>().Play("TurnOffFeature");
                isTabOpen = false;

            }
        }
        else
        {
            if (!isTabOpen)
            {
                featureContainer.GetComponent<Animator>().Play("TurnOnFeatureHorizontal");
                isTabOpen = true;

            }
            else
            {
                featureContainer.GetComponent<Animator>().Play("TurnOffFeatureHorizontal");
                isTabOpen = false;

            }
        }
    }
}
