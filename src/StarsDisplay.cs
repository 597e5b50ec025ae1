/*
 * Shows the star sprite saved for the current level under "Stars Level <build index>" each time
 * the object is enabled. The image is hidden when no rating from 1 to 3 is stored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StarsDisplay : MonoBehaviour
{
    public Sprite starOne;
    public Sprite starTwo;
    public Sprite starThree;

    void OnEnable()
    {
        // Restores full opacity first, since an earlier enable may have left the image
        // transparent.
        GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        Scene currentScene = SceneManager.GetActiveScene();
        int value = PlayerPrefs.GetInt("Stars Level " + currentScene.buildIndex.ToString());

        switch (value)
        {
            case 1:            
            GetComponent<Image>().sprite = starOne;
            break;
            case 2:                
            GetComponent<Image>().sprite = starTwo;
            break;
            case 3:                
            GetComponent<Image>().sprite = starThree;  
            break;
            // Also covers 0, which GetInt returns when the level has no saved stars.
            default:
            GetComponent<Image>().color = new Color(1,1,1,0);
            break;
        }
    }
}
