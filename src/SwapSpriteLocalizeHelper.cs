/*
 * At Start, picks the Thai sprite set when the system language is Thai and the English set
 * otherwise, then applies it to the Button as a sprite-swap transition.
 */
using UnityEngine;
using UnityEngine.UI;
using Utilities.Localization;

[RequireComponent(typeof(Button))]
public class SwapSpriteLocalizeHelper : MonoBehaviour
{
    [SerializeField]
    SpriteSwapButton swapSpriteLocalized;

    void Localize()
    {
        SystemLanguage systemLanguage = Application.systemLanguage;

        if (swapSpriteLocalized != null)
        {
            string language = "";

            // English, Russian and every other language fall to "en-EN"; only Thai gets "th-TH".
            switch (systemLanguage)
            {
                case SystemLanguage.English:
                case SystemLanguage.Russian:
                default:
                    language = "en-EN";
                    break;
                case SystemLanguage.Thai:
                    language = "th-TH";
                    break;
            }

            var localized = swapSpriteLocalized.Sprites(language);
            // If no set is found for the language, the button is left unchanged.
            if (localized == null)
            {
                Debug.LogWarning("Non language not setted in non play mode.");
                return;
            }

            var button = gameObject.GetComponent<Button>();
            button.transition = Selectable.Transition.SpriteSwap;
            // spriteState is a struct copy, so it is edited and then assigned back for the change
            // to take effect.
            var spriteState = button.spriteState;
            spriteState.highlightedSprite = localized.HighlightedSprite;
            spriteState.pressedSprite = localized.PressedSprite;
           button.image.sprite = localized.NormalSprite;
            button.spriteState = spriteState;
        }
    }

    void Start()
    {
        Localize();
    }
}
