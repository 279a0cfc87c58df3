/*
 * Shows the player's pending gifts in a popup and redeems them against the game server. Start
 * wires the buttons and runs a silent fetch, so the notification dot and the Get All button
 * reflect pending gifts before the popup is opened. Each fetch or successful redeem clears the
 * list and rebuilds one row per redeem through Content, which also rebuilds the requestAll batch
 * from dataRedeems. Redeeming one gift or all of them runs PutDataRedeem, which shows the reward
 * popup with the new balance and rebuilds the list from the redeem reply itself, with no second
 * fetch.
 */
using System.Collections;
using System.Collections.Generic;
using Valralix.Models;
using Helpers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Proyecto26;
using Utilities;
using Debug = UnityEngine.Debug;
using GiftRedeem = Valralix.Models.DetailRedeem;
using Constants;

public class GiftController : MonoBehaviour
{
    
  #region Gift-content

    [Header("Gift content")]
    public Text amount;
    public Text userBalanceTextUpdate;
    public GameObject giftBgContainer;
    public GameObject giftPopupContainer;
    public GameObject giftItemPrefabs;
    public GameObject giftContent;
    public Transform giftContentTransform;
    public Button giftButton;
    public Button closeGiftButton;
    public Button getAllGiftButton;
    public GameObject loadingContainer;
    public AudioSource coinAnimation;
    public GameObject notificationDot;

    /// <summary>
    /// Batch request for Get All. Content replaces it on every rebuild, and its coupons list is the
    /// dataRedeems instance itself, so it holds whatever ids dataRedeems holds.
    /// </summary>
    private GiftRedeem requestAll = new GiftRedeem();
    /// <summary>
    /// Coupon ids of every row currently shown. It must be cleared before Content runs, or ids from
    /// the previous list would be repeated in the Get All request.
    /// </summary>
    private List<string> dataRedeems = new List<string>();
    
  #endregion

    void Start()
    {
        InitListener();
        var sound = coinAnimation.GetComponent<AudioSource>();
        // Passing false keeps the loading overlay and popup hidden, so this fetch only sets the
        // dot and the Get All button.
        GetGift(false);
    }

    private void InitSocket()
    {

    }

    private void InitListener()
    {
        
        giftButton.onClick.AddListener(()=>
        {
            GetGift(true);
        });
        
        closeGiftButton.onClick.AddListener(ClosePopup);
        
        // requestAll is read when the button is clicked, not when the listener is added, so the
        // click sends the ids from the latest rebuild.
        getAllGiftButton.onClick.AddListener(() =>
        {
            StartCoroutine(PutDataRedeem(giftPopupContainer,true,requestAll));
        });
    }

    private void GetGift(bool isClick)
    {
        // Old rows and ids are dropped before the request, so a failed fetch leaves the list empty
        // rather than stale.
        RemovePrefabs(giftContentTransform);
        dataRedeems.Clear();
        
        if (isClick) {
            AllPopup.Popup.SetActive(loadingContainer, true);
            AllPopup.Popup.SetActive(giftBgContainer, true);
        }

        RestClientHelper.AddHeader();
        RestClient.Get<GiftModel>("https://api.gameserver.example/game/redeem/user").Then(response =>
        {
            // The loading overlay is only shown for a click, so only then is it hidden here; the
            // Catch path does the same.
            if (isClick) { AllPopup.Popup.SetActive(loadingContainer, false); }
            if (response.status.code == StatusCode.Success)
            {
                Content(response.data);

                if (response.data.redeems.Count > 0)
                {
                    getAllGiftButton.GetComponent<Image>().color = Color.white;
                    getAllGiftButton.enabled = true;
                    notificationDot.SetActive(true);
                }
                else
                {
                    // With nothing to redeem, Get All is greyed and disabled until a later fetch
                    // brings gifts.
                    getAllGiftButton.GetComponent<Image>().color = new Color(100f / 255f, 100f / 255f, 100f / 255f);
                    getAllGiftButton.enabled = false;
                    notificationDot.SetActive(false);
                }
            }
            else { Debug.Log("ERROR"); }
        }).Catch(error =>
        {
            if (isClick) { AllPopup.Popup.SetActive(loadingContainer, false); }
            Debug.Log(error.Message);
        });
    }

    private void ClosePopup()
    {
        giftBgContainer.SetActive(false);
    }
    
    public void Content(GiftDataResponse response)
    {
        foreach (var data in response.redeems)
        {

            // A one-id list per row lets that row's button redeem just its own coupon.
            List<string> itemCoupons = new List<string>();
            itemCoupons.Add(data._id);

            dataRedeems.Add(data._id);
            
            GameObject tempItemList = Instantiate(giftItemPrefabs);
            tempItemList.transform.SetParent(giftContent.transform, false);
            // The indices follow the prefab's Text children in hierarchy order: name, the Amount
            // label, description, then the formatted amount. Reordering the prefab shifts them.
            var text = tempItemList.GetComponentsInChildren<Text>();
            text[0].text = data.gift.name;
            text[1].text = "Amount";
            text[2].text = data.gift.description;
            text[3].text = AmountUtility.MoneyFormatter(double.Parse(data.gift.amount.ToString()));
            
            
            GiftRedeem requestSingle = new GiftRedeem
            {
                coupons = itemCoupons
            };
            tempItemList.GetComponentInChildren<Button>().onClick.AddListener(()=>
            {
                StartCoroutine(PutDataRedeem(giftPopupContainer,true,requestSingle));
            });
        }
        
        requestAll = new GiftRedeem
        {
            coupons = dataRedeems
        };
    }

    private void RemovePrefabs(Transform content)
    {
        foreach (Transform child in content)
        {
            Destroy(child.gameObject);
        }
    }

   
    /// <summary>
    /// Hides the container five seconds after the reply arrives, whether or not the redeem
    /// succeeds.
    /// </summary>
    IEnumerator PutDataRedeem(GameObject container,bool isActived, GiftRedeem request)
    {
        bool isAnswered = false;
        RestClient.Put<GiftModel>("https://api.gameserver.example/game/redeem", request).Then(response =>
        {
            isAnswered = true;
            if (response.status.code == StatusCode.Success)
            {
                // With isActived true, the reward popup is shown only when the redeem succeeds.
                container.SetActive(isActived);
                // Play animation gift
                coinAnimation.Play();
                amount.text = "+" + AmountUtility.MoneyFormatter(double.Parse(response.data.amount.ToString()));
                userBalanceTextUpdate.text = AmountUtility.MoneyFormatter(response.data.balance);

                // The reply carries the remaining redeems, so the list is rebuilt from it. The ids
                // are cleared first so that requestAll does not keep coupons that were already
                // redeemed.
                RemovePrefabs(giftContentTransform);
                dataRedeems.Clear();
                Content(response.data);

                // Unlike GetGift, this leaves the Get All button's colour and enabled state
                // unchanged.
                if (response.data.redeems.Count > 0)
                {
                    notificationDot.SetActive(true);
                }
                else
                {
                    notificationDot.SetActive(false);
                }
            }
            else
            {
                Debug.Log(response.status.code);
                Debug.Log(response.status.message);
            }
        });

        // The wait starts when the reply arrives, so a slow reply cannot reopen the container
        // after it was hidden.
        yield return new WaitUntil(() => isAnswered);
        yield return new WaitForSeconds(5);
        container.SetActive(false);
    }
}
