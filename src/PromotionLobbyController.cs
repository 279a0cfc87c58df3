/*
 * Loads the promotion banners once at start and shows them in a horizontal snap scroller with
 * previous and next arrows. Start wires the buttons, then LoadImage posts for the promotion list.
 * If any promotions arrive, the popup opens, the image URLs are stored and a coroutine downloads
 * each one into a sprite on a new page button added to the scroller. With none, the promotion
 * button is disabled and the popup hidden. Update re-checks the arrows each frame against the
 * scroller page and countPromotion.
 */
using System.Collections;
using System.Collections.Generic;
using Valralix.Models;
using Helpers;
using Proyecto26;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class PromotionLobbyController : BaseGameController
{

    public Button closePromotionButton;
    public GameObject promotionContainer;
    public GameObject promotionPageButton;
    public Button promotionButton;
    public HorizontalScrollSnap HSS;
    public GameObject prevButton;
    public GameObject nextButton;

    private bool firstText = true;
    private GameObject[] buttonPromotion;
    private string[] imagePromotion;
    private int countPromotion;
    private bool isEnablePromotion = true;
    private bool checkPromotionImage = false;
    private bool isFirstLoadImage = true;
    private bool isDialogShowing = false;

    private void Start()
    {
        this.InitListener();
        this.LoadImage();
    }

    private void Update()
    {
        CheckPageButton();
    }

    private void InitListener()
    {
        prevButton.GetComponent<Button>().onClick.AddListener(() =>
        {
            HSS.PreviousScreen();
        });
        nextButton.GetComponent<Button>().onClick.AddListener(() =>
        {
            HSS.NextScreen();
        });
        closePromotionButton.onClick.AddListener(ClosePromotion);
        promotionButton.onClick.AddListener(() =>
        {
            // countPromotion stays 0 until the response arrives, so a click before then shows the
            // "No Promotion" dialog.
            if (countPromotion > 0)
            {
                AllPopup.Popup.SetActive(promotionContainer, true);
            }
            else
            {
                dialog.CreateNegativelDialog(parentDialog, "No Promotion", CloseDialog);
            }
        });
    }

    private void ClosePromotion()
    {
        AllPopup.Popup.SetActive(promotionContainer, false);
    }

    private void LoadImage()
    {
        // checkPromotionImage becomes true right after the first request is sent, so later calls
        // send no further request.
        if(checkPromotionImage == false)
        {
            RestClientHelper.AddHeader();
            RestClient.Post<PromotionModel>("https://backend.lobby.example/auto/promotion", "{}")
                .Then(response =>
                {
                    if (response.data.Count > 0)
                    {
                        AllPopup.Popup.SetActive(promotionContainer, true);
                        countPromotion = response.data.Count;

                        imagePromotion = new string[countPromotion];
                        buttonPromotion = new GameObject[countPromotion];

                        for (int i = 0; i < response.data.Count; i++)
                        {
                            imagePromotion[i] = response.data[i].img;
                        }
                        // The coroutine is started by its name as a string, so renaming
                        // LoadImageFromInternet means changing this string too.
                        StartCoroutine("LoadImageFromInternet");
                    }
                    else
                    {
                        // With the Button component disabled its onClick no longer fires.
                        promotionButton.enabled = false;
                        AllPopup.Popup.SetActive(promotionContainer, false);
                    }
                    isFirstLoadImage = false;
                });
        }
        checkPromotionImage = true;
    }

    IEnumerator LoadImageFromInternet()
    {
        // Each iteration waits for its own download before starting the next, so the banners reach
        // the scroller in response order.
        for (int i = 0; i < countPromotion; i++)
        {
            buttonPromotion[i] = Instantiate(promotionPageButton);

            // The page button is instantiated before its image loads and joins the scroller only
            // after its sprite is set.
            WWW www = new WWW(imagePromotion[i]);
            yield return www;

            Texture2D tex = www.texture;

            // The rect covers the whole texture and the pivot Vector2.zero places it at the
            // bottom-left corner.
            buttonPromotion[i].GetComponent<Image>().sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), Vector2.zero);
            // The request is released once its texture has been taken.
            www.Dispose();
            HSS.AddChild(buttonPromotion[i]);
        }
    }

    /// <summary>
    /// Arrows hide at the ends: page 0 hides previous, last page hides next. With one banner or
    /// none, next hides too.
    /// </summary>
    private void CheckPageButton()
    {
        int currentImage = HSS.CurrentPage;

        if (currentImage == 0)
        {
            ViewUtility.GameView.SetActive(prevButton, false);
            ViewUtility.GameView.SetActive(nextButton, countPromotion > 1);
        }
        else if (currentImage > 0 && currentImage < countPromotion - 1)
        {
            // For example, with 4 banners, pages 1 and 2 show both arrows and page 3 takes the
            // next branch.
            ViewUtility.GameView.SetActive(prevButton, true);
            ViewUtility.GameView.SetActive(nextButton, true);
        }
        else if (currentImage == countPromotion - 1)
        {
            // With one banner, page 0 already matched the first branch. With none, countPromotion
            // - 1 is -1 and no page reaches this branch.
            ViewUtility.GameView.SetActive(prevButton, true);
            ViewUtility.GameView.SetActive(nextButton, false);
        }
    }

    private void CloseDialog()
    {
        isDialogShowing = false;
        // The dialog is found by its instantiated clone name under parentDialog, and
        // isDialogShowing is cleared only here.
        Destroy(parentDialog.transform.Find("NegativeDialog(Clone)").gameObject);
    }

}
