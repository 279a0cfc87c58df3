/*
 * Runs the lobby history board, which has a daily summary list, a per-date detail list split into
 * bet and transaction tabs, and a single-entry view. Turning on the history toggle fetches the
 * summaries once and caches them in historyModel. Clicking a day fetches that day's details for
 * the current tab type into historyDetailModel. previousPage records which list the Back button
 * should rebuild, and Back redraws from the cached lists without a new request. Every list rebuild
 * first destroys the rows found by the HistoryContent tag, and Update reapplies the label texts
 * every frame for the current language.
 */
using System;
using System.Collections.Generic;
using Helpers;
using Proyecto26;
using Reusable.Models;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Utilities;
using Constants;

public class HistoryController : BaseLobbyController
{
    public Toggle btnHistory;
    public Toggle toggleBet;
    public Toggle toggleTransaction;
    public GameObject textTitle;
    public GameObject historyPrefab;
    public GameObject historyPrefabSecondPage;
    public GameObject historyThirdPage;
    public GameObject historyContainer;
    public Button btnCloseHistory;
    public Button btnBack;
    public GameObject historyContent;
    public GameObject historyTextFirstPage;
    public GameObject historyTextSecondPage;
    public Text[] textHistory;
    public GameObject nothingContent;
    public GameObject loadingContent;

    /// <summary>
    /// Gate that makes the history toggle fetch only once per opening. It is reset to true when the
    /// board is closed, either by the close button or by Back from the summary page.
    /// </summary>
    private bool isEnableHistory = true;
    private bool isToggleBet = true;
    /// <summary>
    /// Target of the Back button: NOTPAGE closes the board, FIRSTPAGE returns to the summary list
    /// and SECONDPAGE returns to the detail list. Each page sets the value for its own Back, so the
    /// detail page stores FIRSTPAGE.
    /// </summary>
    private string previousPage;
    /// <summary>
    /// Date of the last requested detail page. The bet and transaction tabs reuse it to refetch the
    /// same day with the other type.
    /// </summary>
    private string date;

    private List<Reusable.Models.HistoryModel> historyModel;
    private List<Reusable.Models.HistoryDetailDataModel> historyDetailModel;
    
    private Color loseColor = new Color(232f / 255f, 116f / 255f, 114f / 255f);
    private Color winColor = new Color(0f / 255f, 255f / 255f, 150f / 255f);
    
    void Start()
    {
        InitListener();
    }
    
    
    void Update()
    {
        // Runs every frame, so a language change in settings shows without reopening the board.
        // textHistory must hold at least 17 labels.
        Language();
    }


    private void InitListener()
    {
        btnHistory.onValueChanged.AddListener(
            isOn =>
            {
                // A fetch starts only when the toggle turns on while the gate is open; turning it
                // off does nothing here.
                if (isOn && isEnableHistory)
                {
                    isEnableHistory = false;
                    GetHistory();
                }
            }
        );

        //Close tab History 
        btnCloseHistory.onClick.AddListener(() =>
        {
            // The bet tab is reset without notify, so closing the board starts no detail request.
            // Bet is left non-interactable so that it acts as the selected tab the next time the
            // tabs appear.
            toggleBet.SetIsOnWithoutNotify(true);
            toggleTransaction.isOn = false;
            toggleBet.interactable = false;
            toggleTransaction.interactable = true;
            
            OpenHistoryBoard(false);
            isEnableHistory = true;
        });

        toggleBet.onValueChanged.AddListener(
            isOn =>
            {
                if (isOn)
                {
                    // The selected tab is locked so it cannot be clicked off, and the other tab is
                    // unlocked so the user can switch to it.
                    toggleBet.interactable = false;
                    toggleTransaction.interactable = true;
                    HistorySecondPage(date, "BET");
                }
            });

        toggleTransaction.onValueChanged.AddListener(
            isOn =>
            {
                if (isOn)
                {
                    toggleTransaction.interactable = false;
                    toggleBet.interactable = true;
                    HistorySecondPage(date, "TRANSACTION");
                }
            });

        btnBack.onClick.AddListener(OnClickBackPage);
    }
    
    private void OnClickBackPage()
    {
        // previousPage must already have been set by GetHistory or a page builder, because Equals
        // is called on it.
        if (previousPage.Equals("FIRSTPAGE"))
        {
            // Returns to the summary list: the tabs are reset without a detail request, and the
            // cached summaries are redrawn without a new fetch.
            toggleTransaction.isOn = false;
            toggleBet.SetIsOnWithoutNotify(true);
            toggleBet.interactable = true;
            toggleTransaction.interactable = true;
            SetHistory();
        }
        else if (previousPage.Equals("SECONDPAGE"))
        {
            SetHistorySecondPage();
        }
        else
        {
            // Back from the summary list closes the board and reopens the gate, so the next
            // toggle-on fetches fresh data.
            toggleTransaction.isOn = false;
            toggleBet.isOn = true;
            toggleBet.interactable = true;
            ViewUtility.GameView.SetActive(historyContainer, false);
            isEnableHistory = true;
        }
    }

    private void GetHistory()
    {
        ViewUtility.GameView.SetActive(textTitle, true);
        ViewUtility.GameView.SetActive(loadingContent, true);
        ViewUtility.GameView.SetActive(historyTextFirstPage, true);
        ViewUtility.GameView.SetActive(historyTextSecondPage, false);
        ViewUtility.GameView.SetActive(historyThirdPage, false);

        OpenHistoryBoard(true);
        RemoveAllHistoryContent();
        // The summary list is the top page, so Back from here closes the board.
        previousPage = "NOTPAGE";

        RestClientHelper.AddHeader();
        RestClient.Post<HistoryDataModel>("https://api.gameserver.example/history/get", "").Then(response =>
        {
            // The loading indicator is hidden on both the reply path and the Catch path. Failures
            // appear as a negative dialog through dialog and parentDialog.
            ViewUtility.GameView.SetActive(loadingContent, false);
            if (response.status.code.Equals(StatusCode.Success))
            {
                historyModel = response.data;
                SetHistory();
            }
            else
            {
                dialog.CreateNegativelDialog(parentDialog, response.status.message);
            }
        }).Catch(error =>
        {
            ViewUtility.GameView.SetActive(loadingContent, false);
            dialog.CreateNegativelDialog(parentDialog, error.Message);
        });
    }

    private void SetHistory()
    {
        ViewUtility.GameView.SetActive(textTitle, true);
        ViewUtility.GameView.SetActive(historyTextFirstPage, true);
        ViewUtility.GameView.SetActive(historyTextSecondPage, false);
        ViewUtility.GameView.SetActive(historyThirdPage, false);
        // The tabs stay hidden on the summary page; only HistorySecondPage shows them.
        ViewUtility.GameView.SetActive(toggleBet.gameObject, false);
        ViewUtility.GameView.SetActive(toggleTransaction.gameObject, false);
        previousPage = "NOTPAGE";

        RemoveAllHistoryContent();
        if (historyModel.Count != 0)
        {
            ViewUtility.GameView.SetActive(nothingContent, false);
            foreach (HistoryModel item in historyModel)
            {
                // Text indices follow the prefab's hierarchy order: 0 date, 1 turnover, 2 win/lose
                // (set by SetColorMoney), 3 balance.
                var tempItemList = Instantiate(historyPrefab, historyContent.transform);
                SetColorMoney(tempItemList, item.WinLose);
                tempItemList.GetComponentsInChildren<Text>()[0].text = item.date;
                tempItemList.GetComponentsInChildren<Text>()[1].text =
                    AmountUtility.MoneyFormatter(item.turnover);
                tempItemList.GetComponentsInChildren<Text>()[3].text = AmountUtility.MoneyFormatter(item.balance);
                // Each loop iteration captures its own item, so each row's button opens its own
                // date, always on the bet tab.
                tempItemList.GetComponentsInChildren<Button>()[0].onClick.AddListener(() =>
                {
                    HistorySecondPage(item.date, "BET");
                });
            }
        }
        else
        {
            ViewUtility.GameView.SetActive(nothingContent, true);
        }
    }
    
    private void SetColorMoney(GameObject prefab, double amount)
    {
        // Writes to Text index 2 of the given object. A negative amount gets the loss colour with
        // no sign added. Zero and positive amounts get the win colour and a leading plus, so 0
        // shows as a plus amount.
        if (amount < 0)
        {
            prefab.GetComponentsInChildren<Text>()[2].color = loseColor;
            prefab.GetComponentsInChildren<Text>()[2].text = AmountUtility.MoneyFormatter(amount);
        }
        else
        {
            prefab.GetComponentsInChildren<Text>()[2].color = winColor;
            prefab.GetComponentsInChildren<Text>()[2].text = "+" + AmountUtility.MoneyFormatter(amount);
        }
    }

    private void HistorySecondPage(string dataDate, string type)
    {
        // The date is stored before the request, so a tab switch during loading still targets this
        // date.
        date = dataDate;
        ViewUtility.GameView.SetActive(loadingContent, true);
        RemoveAllHistoryContent();

        ViewUtility.GameView.SetActive(textTitle, false);
        ViewUtility.GameView.SetActive(historyTextFirstPage, false);
        ViewUtility.GameView.SetActive(historyTextSecondPage, true);
        ViewUtility.GameView.SetActive(toggleBet.gameObject, true);
        ViewUtility.GameView.SetActive(toggleTransaction.gameObject, true);
        ViewUtility.GameView.SetActive(historyThirdPage, false);

        HistoryDetailRequest request = new HistoryDetailRequest
        {
            date = dataDate,
            type = type
        };
        
        RestClientHelper.AddHeader();
        RestClient.Post<HistoryDetailModel>("https://api.gameserver.example/history/date", request).Then(
            response =>
            {
                ViewUtility.GameView.SetActive(loadingContent, false);
                if (response.status.code.Equals(StatusCode.Success))
                {
                    historyDetailModel = response.data;
                    SetHistorySecondPage();
                }
                else
                {
                    dialog.CreateNegativelDialog(parentDialog, response.status.message);
                }
            }).Catch(error =>
            {
                ViewUtility.GameView.SetActive(loadingContent, false);
                dialog.CreateNegativelDialog(parentDialog, error.Message);
            });
    }

    private void SetHistorySecondPage()
    {
        ViewUtility.GameView.SetActive(historyTextFirstPage, false);
        ViewUtility.GameView.SetActive(historyTextSecondPage, true);
        ViewUtility.GameView.SetActive(historyThirdPage, false);

        RemoveAllHistoryContent();
        // Back from the detail page returns to the summary list.
        previousPage = "FIRSTPAGE";

        if (historyDetailModel.Count != 0)
        {
            ViewUtility.GameView.SetActive(nothingContent, false);
            foreach (HistoryDetailDataModel item in historyDetailModel)
            {
                var tempItemList = Instantiate(historyPrefabSecondPage, historyContent.transform);

                // A withdrawal has its WinLose negated before colouring, so a WinLose of 200
                // becomes -200 and shows as a loss. All other names keep their sign.
                if (item.name == "WITHDRAW")
                {
                    SetColorMoney(tempItemList, (item.WinLose * -1));
                }
                else
                {
                    SetColorMoney(tempItemList, item.WinLose);
                }

                // Indices: 0 name, 1 bet, 2 win/lose, 3 balance, 4 timestamp. The second-page
                // prefab needs at least five Text children.
                tempItemList.GetComponentsInChildren<Text>()[0].text = item.name;
                tempItemList.GetComponentsInChildren<Text>()[1].text = AmountUtility.MoneyFormatter(item.bet);

                tempItemList.GetComponentsInChildren<Text>()[3].text = AmountUtility.MoneyFormatter(item.balance);
                tempItemList.GetComponentsInChildren<Text>()[4].text = item.timestamp;
            }
        }
        else
        {
            ViewUtility.GameView.SetActive(nothingContent, true);
        }
    }

    private void HistoryThirdPage(HistoryDetailDataModel data)
    {
        // Back from the single-entry view rebuilds the detail list from historyDetailModel.
        previousPage = "SECONDPAGE";
        RemoveAllHistoryContent();

        ViewUtility.GameView.SetActive(historyTextFirstPage, false);
        ViewUtility.GameView.SetActive(historyTextSecondPage, false);
        ViewUtility.GameView.SetActive(historyThirdPage, true);

        // The single-entry view is a fixed object rather than a spawned row, so its texts are
        // overwritten in place.
        SetColorMoney(historyThirdPage, data.WinLose);
        historyThirdPage.GetComponentsInChildren<Text>()[0].text = data.name;
        historyThirdPage.GetComponentsInChildren<Text>()[1].text = AmountUtility.MoneyFormatter(data.bet);
        historyThirdPage.GetComponentsInChildren<Text>()[3].text = AmountUtility.MoneyFormatter(data.balance);
    }

    private void RemoveAllHistoryContent()
    {
        // Searches tagged objects across the whole scene, not only under historyContent. Callers
        // run it before instantiating rows, so new rows are not caught, and Destroy takes effect
        // at the end of the frame.
        var allHistoryObject = GameObject.FindGameObjectsWithTag("HistoryContent");
        foreach (var item in allHistoryObject)
        {
            Destroy(item.gameObject);
        }
    }

    private void Language()
    {
        // Any language other than th-TH falls back to English.
        if (AllSetting.SettingVelvimex.Language == "th-TH")
        {
            textHistory[0].text = "ประวัติ";
            textHistory[1].text = "วัน/เดือน/ปี";
            textHistory[2].text = "ยอดเล่น";
            textHistory[3].text = "ได้/เสีย";
            textHistory[4].text = "ยอดคงเหลือ";
            textHistory[5].text = "ชื่อเกมส์";
            textHistory[6].text = "ยอดเล่น";
            textHistory[7].text = "ได้/เสีย";
            textHistory[8].text = "ยอดคงเหลือ";
            textHistory[9].text = "เวลา";
            textHistory[10].text = "ไม่มีประวัติการเล่น";
            textHistory[11].text = "ชื่อเกมส์";
            textHistory[12].text = "ยอดเล่น";
            textHistory[13].text = "ได้/เสีย";
            textHistory[14].text = "ยอดคงเหลือ";
            textHistory[15].text = "ประวัติการเล่น";
            textHistory[16].text = "ฝาก-ถอน";
        }
        else
        {
            textHistory[0].text = "History";
            textHistory[1].text = "Date";
            textHistory[2].text = "Turnover";
            textHistory[3].text = "Win/Lose";
            textHistory[4].text = "Balance";
            textHistory[5].text = "Title";
            textHistory[6].text = "Turnover";
            textHistory[7].text = "Win/Lose";
            textHistory[8].text = "Balance";
            textHistory[9].text = "Time";
            textHistory[10].text = "There is no a record";
            textHistory[11].text = "Title";
            textHistory[12].text = "Turnover";
            textHistory[13].text = "Win/Lose";
            textHistory[14].text = "Balance";
            textHistory[15].text = "Game History";
            textHistory[16].text = "Deposit-Withdraw";
        }
    }

    private void OpenHistoryBoard(bool isOpen)
    {
        ViewUtility.GameView.SetActive(historyContainer, isOpen);
    }
}
