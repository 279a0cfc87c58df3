/*
 * Shows a daily transaction history popup. Turning the toggle on fetches the daily log list and
 * fills the scroll content with one row per day. Close resets the toggle, clears the rows and
 * hides every container; return rebuilds the daily list. TypeTransaction lists one day's entries
 * of one type with either the second or the other row prefab. Rows are filled by the position of
 * their Text children, so each prefab's child order decides which field lands where.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Utilities;
using Proyecto26;
using AllPopup;
using Valralix.Models;
using System;
using Helpers;
using Delegate;
using Constants;

public class TransactionsController : MonoBehaviour
{
    [Header("Others")]
    public GameObject moreOptionsBgContainer;
    public GameObject overlayMoreOptions;

    #region "DailyTransaction content"
    [Header("DailyTransaction content")]
    public Toggle transactionToggle;
    public GameObject firstItemTransactionPrefabs;
    public GameObject secondItemTransactionPrefabs;
    public GameObject otherItemTransactionPrefabs;
    public GameObject transactionContent;
    public GameObject firstTransactionText;
    public GameObject secondTransactionText;
    public GameObject toggleGroupTransactionContainer;
    public GameObject firstHeaderIconTransactionText;
    public GameObject secondHeaderIconTransactionText;
    public Transform scrollViewTransaction;
    public GameObject closeTransactionButton;
    public GameObject returnTransactionButton;
    public GameObject transactionBgContainer;
    public GameObject loadingContainer;

	#endregion

	private bool returnPage;
 
    void Start()
    {
        InitListener();
    }

    private void InitListener()
    {
		// Only switching on opens the popup; switching off is handled in FixedUpdate and
		// ClosePopup.
		transactionToggle.onValueChanged.AddListener(delegate (bool isOn) {
			if (isOn) {
				OpenPopup(transactionBgContainer, false);
			}
		});

		closeTransactionButton.GetComponent<Button>().onClick.AddListener(ClosePopup);
		returnTransactionButton.GetComponent<Button>().onClick.AddListener(() => {
			TransactionReturnPage();
		});
	}

	private void OpenPopup(GameObject containerActive, bool isHideMoreOption)
	{
		#region "Section Transaction"
		TransactionDaily();
		ViewUtility.GameView.SetActive(returnTransactionButton, false);
		ViewUtility.GameView.SetActive(closeTransactionButton, true);

		ViewUtility.GameView.SetActive(firstTransactionText, true);
		ViewUtility.GameView.SetActive(firstHeaderIconTransactionText, true);

		ViewUtility.GameView.SetActive(secondTransactionText, false);
		ViewUtility.GameView.SetActive(secondHeaderIconTransactionText, false);

		RemovePrefabs(scrollViewTransaction);
		#endregion


		Popup.SetActive(containerActive, true);
	}

	private void FixedUpdate()
	{
		// Runs every physics tick, so an off toggle or an inactive overlay always closes the
		// popup, even while a request is pending. An inactive overlay also forces the toggle off.
		if (!transactionToggle.isOn)
		{
			ViewUtility.GameView.SetActive(transactionBgContainer, false);
		}

		if (!overlayMoreOptions.activeSelf)
		{
			ViewUtility.GameView.SetActive(transactionBgContainer.gameObject, false);
			transactionToggle.isOn = false;
		}
	}

	private void ClosePopup()
	{
		#region "Setup General"
		// Setting isOn to false raises onValueChanged with false, which the listener ignores, so
		// closing never reopens the popup.
		transactionToggle.isOn = false;
		RemovePrefabs(scrollViewTransaction);
		#endregion

		#region "Transaction Section"
		ViewUtility.GameView.SetActive(toggleGroupTransactionContainer, false);
		
		ViewUtility.GameView.SetActive(firstTransactionText.gameObject, false);
		ViewUtility.GameView.SetActive(secondTransactionText.gameObject, false);
		#endregion

		ViewUtility.GameView.SetActive(transactionBgContainer, false);
		ViewUtility.GameView.SetActive(moreOptionsBgContainer, false);
		ViewUtility.GameView.SetActive(overlayMoreOptions, false);
		returnPage = false;
	}

	#region "Transaction Controller"
	private void TransactionDaily()
	{
		Popup.SetActive(loadingContainer, true);
		Popup.SetActive(loadingContainer, true);
		RestClientHelper.AddHeader();
		var request = RestClient.Post<TransactionResponse>("https://api.gamehub.example/game/transaction/logs", "");
		request.Then(response =>
		{
			Popup.SetActive(loadingContainer, false);
			// A non-success status only logs and adds no rows. The loader is hidden in both the
			// reply and Catch, so it does not stay up after an answer or an error.
			if (response.status.code == StatusCode.Success)
			{
				foreach (var item in response.data.transactionLogs)
				{
					var prefabs = Instantiate(firstItemTransactionPrefabs); 
					prefabs.transform.SetParent(transactionContent.transform, false);

					// Text children in hierarchy order: 0 date, 1 turnover, 2 win/lose when not
					// negative, 3 win/lose when negative, 4 balance.
					var itemResult = prefabs.GetComponentsInChildren<Text>();

					#region            
					itemResult[0].text = item.date;
					// Amounts pass through ToString and double.Parse before formatting, so each
					// value's string form must parse as a double in the current culture.
					itemResult[1].text = AmountUtility.MoneyFormatter(double.Parse(item.turnover.ToString()));

					// Win/lose goes to one of two fields by sign, and zero counts as a win. For
					// example, 0 shows "+" before the formatted 0, while -50 goes to index 3 with
					// no added sign.
					if (item.winlose < 0)
					{
						itemResult[3].text = AmountUtility.MoneyFormatter(double.Parse(item.winlose.ToString()));
					}
					else
					{
						itemResult[2].text = "+" + AmountUtility.MoneyFormatter(double.Parse(item.winlose.ToString()));
					}

					itemResult[4].text = AmountUtility.MoneyFormatter(double.Parse(item.balance.ToString()));
					#endregion
				}

			}
			else
			{
				Debug.Log("ERROR");
			}
		}).Catch(error =>
		{
			Popup.SetActive(loadingContainer, false);
			Debug.Log(error.Message);
		});
	}

	private void TransactionReturnPage()
	{
		returnPage = true;
		ViewUtility.GameView.SetActive(firstHeaderIconTransactionText, true);
		ViewUtility.GameView.SetActive(secondHeaderIconTransactionText, false);

		ViewUtility.GameView.SetActive(closeTransactionButton, true);
		ViewUtility.GameView.SetActive(returnTransactionButton, false);

		ViewUtility.GameView.SetActive(firstTransactionText, true);
		ViewUtility.GameView.SetActive(secondTransactionText, false);
		ViewUtility.GameView.SetActive(toggleGroupTransactionContainer, false);
		RemovePrefabs(scrollViewTransaction);
		// Back to the daily view: restores the first headers and the close button, hides the type
		// toggles, clears the rows and fetches the daily list again.
		TransactionDaily();
		returnPage = false;
	}

	/// <summary>
	/// Switches to the detail view for one date and stores the date in DateDelegate.Date. Which
	/// texts show, and which layout is fetched, depend on the prefab passed; any other prefab
	/// changes only the headers, the buttons and the stored date.
	/// </summary>
	private void ToggleGroupTransactionController(string date, string typeTransaction, GameObject prefabs)
	{
		DateDelegate.Date = date;
		ViewUtility.GameView.SetActive(firstHeaderIconTransactionText, false);
		ViewUtility.GameView.SetActive(secondHeaderIconTransactionText, true);

		ViewUtility.GameView.SetActive(closeTransactionButton, false);
		ViewUtility.GameView.SetActive(returnTransactionButton, true);

		if (prefabs.Equals(secondItemTransactionPrefabs))
		{
			ViewUtility.GameView.SetActive(toggleGroupTransactionContainer, true);
			ViewUtility.GameView.SetActive(firstTransactionText, false);
			ViewUtility.GameView.SetActive(secondTransactionText, true);
            TypeTransaction(date, typeTransaction, secondItemTransactionPrefabs);
        }
		else if (prefabs.Equals(otherItemTransactionPrefabs))
		{
			ViewUtility.GameView.SetActive(toggleGroupTransactionContainer, true);
			ViewUtility.GameView.SetActive(firstTransactionText, false);
			ViewUtility.GameView.SetActive(secondTransactionText, false);
			TypeTransaction(date, typeTransaction, otherItemTransactionPrefabs);
		}
	}

	protected void TypeTransaction(string date, string typeTransaction, GameObject prefabs)
	{
		RemovePrefabs(scrollViewTransaction);
		ViewUtility.GameView.SetActive(loadingContainer, true);
		// Sends the chosen date and type as the body, unlike the daily request, which posts an
		// empty string.
		var request = RestClient.Post<TpyeTransactionResponse>("https://api.gamehub.example/game/transaction/logs/types", new TransactionRequestBody
		{
			date = date,
			type = typeTransaction
		});
		request.Then(response =>
		{
			ViewUtility.GameView.SetActive(loadingContainer, false);
			if (response.status.code == StatusCode.Success)
			{
				// Row numbers start at 1 and count every entry of the reply.
				int indexNo = 1;
				foreach (var item in response.data.transactionLogs)
				{
					if (prefabs.Equals(secondItemTransactionPrefabs))
                    {
						var secondPrefabs = Instantiate(prefabs);
						secondPrefabs.transform.SetParent(transactionContent.transform, false);

						// Second layout: 0 gameName.th, 1 turnover, 2 or 3 win/lose by sign, 4
						// balance, 5 time, 6 row number.
						var itemResult = secondPrefabs.GetComponentsInChildren<Text>();
						#region
						itemResult[0].text = item.gameName.th;
						itemResult[6].text = indexNo + "";
						itemResult[1].text = AmountUtility.MoneyFormatter(double.Parse(item.turnover.ToString()));

						if (item.winlose < 0)
						{
							itemResult[3].text = AmountUtility.MoneyFormatter(double.Parse(item.winlose.ToString()));
						}
						else
						{
							itemResult[2].text = "+" + AmountUtility.MoneyFormatter(double.Parse(item.winlose.ToString()));
						}

						itemResult[4].text = AmountUtility.MoneyFormatter(double.Parse(item.balance.ToString()));
						itemResult[5].text = item.time;
						#endregion
					}
					else
                    {
						var prefabsOther = Instantiate(prefabs);
						prefabsOther.transform.SetParent(transactionContent.transform, false);

						// Other layout: 0 name joined with gameName.th, 1 or 2 amount by sign with
						// "+" on zero, 3 balance, 4 time, 5 row number.
						var itemResult = prefabsOther.GetComponentsInChildren<Text>();
						#region
						itemResult[0].text = item.name + item.gameName.th;
						itemResult[5].text = indexNo + "";
						if (item.amount < 0)
						{
							itemResult[2].text = AmountUtility.MoneyFormatter(double.Parse(item.amount.ToString()));
						}
						else
						{
							itemResult[1].text = "+" + AmountUtility.MoneyFormatter(double.Parse(item.amount.ToString()));
						}

						itemResult[3].text = AmountUtility.MoneyFormatter(double.Parse(item.balance.ToString()));
						itemResult[4].text = item.time;
						#endregion	
					}
					indexNo++;
				}
			}
			else
			{
				Debug.Log(response.status.message);
			}
		}).Catch(error =>
		{
			ViewUtility.GameView.SetActive(loadingContainer, false);
			Debug.Log(error.Message);
		});
	}

	private void RemovePrefabs(Transform content)
	{
		// Iterating a Transform visits only its direct children. Destroy takes effect at the end
		// of the frame, so the loop is not disturbed by removals.
		foreach (Transform child in content)
		{
			Destroy(child.gameObject);
		}
	}
	#endregion
}
