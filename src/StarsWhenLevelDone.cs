/*
 * Shows the current level's saved star count on the completion image and hides child objects to
 * match. Three stars keep every child, two hide the first half, and any other value hides all of
 * them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StarsWhenLevelDone : MonoBehaviour
{
    public Sprite starOne;
    public Sprite starTwo;
    public Sprite starThree;

    void Start()
    {
        Scene currentScene = SceneManager.GetActiveScene();
        int value = PlayerPrefs.GetInt("Stars Level " + currentScene.buildIndex.ToString());

        switch (value)
        {
            case 2:
            GetComponent<Image>().sprite = starTwo;
            // Uses integer halving: with six children, children 0 to 2 are hidden; with five, only
            // 0 and 1.
            for(int i = 0; i < transform.childCount/2; i++){
                transform.GetChild(i).gameObject.SetActive(false);
            }
            break;
            case 3:
            GetComponent<Image>().sprite = starThree;              
            break;
            // Also taken for 0 and for values above 3, so an unrated level shows one star.
            default:            
            GetComponent<Image>().sprite = starOne;
            for(int i = 0; i < transform.childCount; i++){
                transform.GetChild(i).gameObject.SetActive(false);
            }
            break;
        }
    }
}
