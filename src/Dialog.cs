/*
 * Builds modal dialogs by instantiating one of four prefabs under a given parent, writing the
 * message into a child named DialogText and wiring click listeners to children named
 * PositiveButton and NegativeButton. When no action is supplied, the negative button gets a
 * default listener that destroys the dialog. The positive button never closes the dialog by
 * itself, so any closing on confirm is left to the caller's action.
 */
using Reusable.Models;
using Valralix.Models;
using Valralix.Core;
using Promise = RSG.Promise;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Dialog : MonoBehaviour
{
    public GameObject fullDialogPrefab;
    public GameObject noPositiveDialogPrefab;
    public GameObject negativeDialogPrefab;
    public GameObject DealMeInDialogPrefab;

    /// <summary>
    /// The positive button runs the caller's action, and the negative button destroys this dialog.
    /// </summary>
    public void CreateFullDialog(GameObject parentObject, string textString, UnityAction action)
    {
        GameObject dialog = Instantiate(fullDialogPrefab);
        // With worldPositionStays set to false, the prefab keeps its local layout relative to the
        // new parent instead of its world placement.
        dialog.transform.SetParent(parentObject.transform, false);

        SetText(dialog, textString);
        SetPositiveAction(dialog, action);
        SetNegativeAction(dialog, () =>
        {
            CancelDialog(dialog);
        });
    }

    /// <summary>
    /// Creates the full dialog multi action.
    /// </summary>
    /// <param name="parentObject">The parent object<see cref="GameObject"/>.</param>
    /// <param name="textString">The text string<see cref="string"/>.</param>
    /// <param name="action">The action<see cref="UnityAction"/>.</param>
    /// <param name="cancelAction">The cancel action<see cref="UnityAction"/>.</param>
    public void CreateFullDialogMultiAction(GameObject parentObject, string textString, UnityAction action, UnityAction cancelAction)
    {
        // Neither button destroys the dialog here; both buttons run only the actions the caller
        // supplies.
        GameObject dialog = Instantiate(fullDialogPrefab);
        dialog.transform.SetParent(parentObject.transform, false);

        SetText(dialog, textString);
        SetPositiveAction(dialog, action);
        SetNegativeAction(dialog, cancelAction);
    }
    /// <summary>
    /// Only the negative button is wired; a null action means the button simply closes the dialog.
    /// </summary>
    public void CreateDealMeInDialog(GameObject parentObject, string textString, UnityAction action)
    {
        GameObject dialog = Instantiate(DealMeInDialogPrefab);
        dialog.transform.SetParent(parentObject.transform, false);
        SetText(dialog, textString);
        if (action == null)
        {
            SetNegativeAction(dialog, () =>
            {
                CancelDialog(dialog);
            }
            );
        }
        else
        {
            SetNegativeAction(dialog, action);
        }
    }
    /// <summary>
    /// Same wiring as the deal-me-in dialog, but built from the prefab that has no positive button.
    /// </summary>
    public void CreateNoPositivelDialog(GameObject parentObject, string textString, UnityAction action = null)
    {
        GameObject dialog = Instantiate(noPositiveDialogPrefab);
        dialog.transform.SetParent(parentObject.transform, false);
        SetText(dialog, textString);
        if (action == null)
        {
            SetNegativeAction(dialog, () =>
            {
                CancelDialog(dialog);
            }
            );
        }
        else
        {
            SetNegativeAction(dialog, action);
        }
    }

    /// <summary>
    /// Same wiring again, using the negative-only prefab.
    /// </summary>
    public void CreateNegativelDialog(GameObject parentObject, string textString, UnityAction action = null)
    {
        GameObject dialog = Instantiate(negativeDialogPrefab);
        dialog.transform.SetParent(parentObject.transform, false);
        SetText(dialog, textString);
        if (action == null)
        {
            SetNegativeAction(dialog, () =>
            {
                CancelDialog(dialog);
            }
            );
        }
        else
        {
            SetNegativeAction(dialog, action);
        }
    }


    private void SetText(GameObject go, string textString)
    {
        // Without a slash in the name, Transform.Find searches only direct children. If the prefab
        // has no child with this exact name, the call returns null and the next access throws.
        go.transform.Find("DialogText").GetComponent<Text>().text = textString;
    }

    private void SetNegativeAction(GameObject go, UnityAction action)
    {
        // AddListener appends to any listeners already set up on the prefab's button; they go away
        // when the dialog object is destroyed.
        go.transform.Find("NegativeButton").GetComponent<Button>().onClick.AddListener(action);

    }

    private void SetPositiveAction(GameObject go, UnityAction action)
    {
        go.transform.Find("PositiveButton").GetComponent<Button>().onClick.AddListener(action);

    }
    public void CancelDialog(GameObject go)
    {
        // Unity performs Destroy after the current update loop, so the dialog remains until the
        // end of the frame.
        Destroy(go);
    }
}
