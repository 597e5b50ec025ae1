/*
 * Shows a localized word followed by the active scene's build index, such as the key's text plus "
 * 3". It rebuilds the text whenever Localizer raises LocalizationChanged.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelByScene : MonoBehaviour {
    public string LocalizationKey;
    public Font ExtendedFont;
    Font DefaultFont;

    public void Start() {
        // Captured before the first Localize so the original font can be restored after
        // ExtendedFont has been applied.
        DefaultFont = GetComponent<Text>().font;
        Localize();
        Localizer.LocalizationChanged += Localize;
    }

    public void OnDestroy() {
        // The event is static and outlives the scene, so the handler is removed when this object
        // is destroyed.
        Localizer.LocalizationChanged -= Localize;
    }

    private void Localize() {
        GetComponent<Text>().text = Localizer.locale[LocalizationKey] + " " + SceneManager.GetActiveScene().buildIndex;
        if(PlayerPrefs.GetString("GameLang") != "EN"){
            GetComponent<Text>().font = ExtendedFont;
        }else{
            GetComponent<Text>().font = DefaultFont;
        }
        
    }
}
