// The start's card-squeeze widget, which no scene holds.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The card-squeeze widget, which no scene holds: made from its layout and dealt face down.</summary>
    public static card CreateCard(uint number)
    {
        card widget = Object.Instantiate(Host.LoadPrefab("Card")).GetComponent<card>();
        // The deck's faces, as the Inspector would hold them (a layout holds no sprite assets).
        widget.cardsDeck = Enumerable.Range(0, 52).Select(i => Resources.Load<Sprite>("Cards/Card_" + i)).ToArray();
        widget.init(number, 0f, 0f, 200f, 300f, 0.5f, 0.1f, 70U);
        return widget;
    }
}
