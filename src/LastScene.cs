/*
 * Returns to the previous scene in build order when a button or Escape calls PreviousLevel,
 * playing the transition animation first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LastScene : MonoBehaviour
{
    public Animator transitor;
    private void Start() {
        PlayerPrefs.SetInt("Pause", 0);
    }
    public void PreviousLevel(){
        StartCoroutine(PreviousLevelLauch());
    }
    IEnumerator PreviousLevelLauch(){
        // Set before loading so a StatusChecker in the loaded scene opens it already paused; Start
        // clears the flag again when this scene begins.
        PlayerPrefs.SetInt("Pause", 1);
        transitor.SetTrigger("Transition");
        yield return new WaitForSeconds(0.3f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }
    void Update(){
        if(Input.GetKeyUp(KeyCode.Escape)){
            PreviousLevel();
        }
    }
}
