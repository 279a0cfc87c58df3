/*
 * At Start, sets the Image sprite to the entry that SingleSpriteLocalized.Localize picks from the
 * serialized per-language array.
 */
using UnityEngine;
using UnityEngine.UI;
using Utilities.Localization;

[RequireComponent(typeof(Image))]
public class SpriteLocalizeHelper : MonoBehaviour
{
    [SerializeField]
    [Tooltip("For each language need sprite")]
    private SingleSpriteLocalized[] sprites;

    private Image image;

    void Awake()
    {
        image = GetComponent<Image>();
    }

    void Start()
    {
        image.sprite = SingleSpriteLocalized.Localize(sprites);
    }
}
