/*
 * Initializes Localizer with a saved or system-derived language code and keeps the tutor's parent
 * alive across scene loads. After the splash screen finishes, it loads the saved level, or scene 1
 * if none is valid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;

public class GameInit : MonoBehaviour
{
    public GameObject tutor;
    private void Start()
    {
        //Localizar initialize
        string currentLang = PlayerPrefs.GetString("GameLang");
        // GetString yields an empty string when the key is absent, so this branch runs on first
        // launch; unlisted system languages fall back to "EN".
        if (currentLang.Equals(""))
        {
            switch (Application.systemLanguage){
                case SystemLanguage.Portuguese: currentLang = "PT"; break;
                case SystemLanguage.German: currentLang = "DE"; break;
                case SystemLanguage.French: currentLang = "FR"; break;
                case SystemLanguage.Spanish: currentLang = "ES"; break;
                default: currentLang = "EN"; break;
            }
            PlayerPrefs.SetString("GameLang",currentLang);
            Localizer.Init(currentLang);
        }
        else
        {
            Localizer.Init(currentLang);
        }

        //DontDestroy tutor
        DontDestroyOnLoad(tutor.transform.parent);

        StartCoroutine(LateStart());
    }

    private IEnumerator LateStart()
    {
        yield return new WaitUntil(() => SplashScreen.isFinished);
        int lvl = PlayerPrefs.GetInt("LastLevel");
        // A missing key reads as 0, and an index beyond the build list cannot load, so both reset
        // to scene 1; e.g. LastLevel 7 with five scenes loads 1.
        if (lvl == 0 || lvl >= SceneManager.sceneCountInBuildSettings)
        {
            PlayerPrefs.SetInt("LastLevel", 1);
            SceneManager.LoadScene(1);
        }
        else
        {
            SceneManager.LoadScene(lvl);
        }
    }
}
