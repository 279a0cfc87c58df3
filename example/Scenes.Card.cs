// The start's card-squeeze widget, which no scene holds.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The card-squeeze widget, which no scene holds: made from its layout and dealt face down.</summary>
    public static card CreateCard(uint number)
    {
        card widget = Object.Instantiate(Host.LoadPrefab("Card")).GetComponent<card>();
        widget.init(number, 0f, 0f, 200f, 300f, 0.5f, 0.1f, 70U);
        return widget;
    }
}
