/*
 * Cycles a label through a fixed list of language codes, saving the choice to the "GameLang"
 * preference and reloading translations through Localizer.Init on each change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguageSelector : MonoBehaviour
{    
    List<string> languages = new List<string>{"EN", "PT", "FR", "ES", "DE"};
    int index;
    void Start(){
        string curLang = PlayerPrefs.GetString("GameLang");
        // A saved code that matches none of the list, including an empty one, leaves index at 0,
        // so "EN" is shown.
        for(int i=0; i<languages.Count; i++){
            if(curLang == languages[i]){
                index = i;
                break;
            }
        }

        GetComponent<Text>().text = languages[index];
    }

    public void ChangeLangRight(){
        index = (index + 1) % languages.Count;
        UpdateLang();
    }

    public void ChangeLangLeft(){
        // Adding Count before the modulo keeps the result non-negative: from 0 with five codes, (0
        // - 1 + 5) % 5 gives 4, which is "DE".
        index = (index - 1 + languages.Count) % languages.Count;
        UpdateLang();
    }

    void UpdateLang(){
        string lang = languages[index];
        GetComponent<Text>().text = lang;
        PlayerPrefs.SetString("GameLang", lang);
        Localizer.Init(lang);
    }
}
