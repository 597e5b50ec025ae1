/*
 * Sets its Text to the current locale's value for LocalizationKey and refreshes on every
 * LocalizationChanged. It uses ExtendedFont for any language other than "EN".
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start and Localize read GetComponent&lt;Text&gt; directly, so a Text component is required on
/// the same object.
/// </summary>
[RequireComponent(typeof(Text))]
public class TranslatedText : MonoBehaviour {
    public string LocalizationKey;
    public Font ExtendedFont;
    Font DefaultFont;

    public void Start() {
        DefaultFont = GetComponent<Text>().font;
        Localize();
        Localizer.LocalizationChanged += Localize;
    }

    public void OnDestroy() {
        // The static event would otherwise keep calling this component after it is destroyed.
        Localizer.LocalizationChanged -= Localize;
    }

    private void Localize() {
        GetComponent<Text>().text = Localizer.locale[LocalizationKey];
        if(PlayerPrefs.GetString("GameLang") != "EN"){
            GetComponent<Text>().font = ExtendedFont;
        }else{
            GetComponent<Text>().font = DefaultFont;
        }
    }
}
