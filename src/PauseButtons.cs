/*
 * Drives the pause screen: moving to the next or previous level, resuming play, and opening the
 * tutorial, credits, settings and exit panels. It borrows StatusChecker's object lists with their
 * roles swapped, so resuming reverses what pausing did. EventManager's enabled flag marks whether
 * play is running. Level changes set the "Pause" preference so the loaded scene starts paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseButtons : MonoBehaviour
{
    public Animator transitor;
    public GameObject eventManager;
    public GameObject pauser;
    List<GameObject> objsToHide;
    List<GameObject> objsToShow;
    public GameObject PrevBtn;
    public GameObject NextBtn;
    public GameObject tutorial;
    public GameObject credits;
    public GameObject settings;
    public GameObject exit;
    void Start(){
        try{
        // If "HowToPlayCanvas" is not found, the exception is swallowed and tutorial keeps its
        // inspector value.
        tutorial = GameObject.Find("HowToPlayCanvas").transform.GetChild(0).gameObject;
        }catch{}
        StatusChecker stCh = pauser.GetComponent<StatusChecker>();
        // Swapped: what StatusChecker shows when pausing is what resuming hides, and the reverse.
        objsToHide = stCh.objsToShow;
        objsToShow = stCh.objsToHide;

        // At build index 1 or lower the previous button is made invisible and unclickable.
        if(SceneManager.GetActiveScene().buildIndex <= 1){
            PrevBtn.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            PrevBtn.GetComponent<Button>().interactable = false;
        }
        // "LastLevel" caps forward navigation; at or beyond it, the next button is disabled the
        // same way.
        if(SceneManager.GetActiveScene().buildIndex >= PlayerPrefs.GetInt("LastLevel")){
            NextBtn.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            NextBtn.GetComponent<Button>().interactable = false;
        }
    }
    public void NextLevel(){
        StartCoroutine(NextLevelLaunch());
    }
    IEnumerator NextLevelLaunch(){
        transitor.SetTrigger("Transition");
        yield return new WaitForSeconds(0.3f);
        // Set just before loading so a StatusChecker in the new scene starts it in the pause
        // state.
        PlayerPrefs.SetInt("Pause", 1);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void PreviousLevel(){
        StartCoroutine(PreviousLevelLauch());
    }
    IEnumerator PreviousLevelLauch(){
        transitor.SetTrigger("Transition");
        yield return new WaitForSeconds(0.3f);
        PlayerPrefs.SetInt("Pause", 1);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }

    public void ResumeGame(){
        // An enabled EventManager is what Update here treats as play running.
        eventManager.GetComponent<EventManager>().enabled = true;
        foreach(GameObject btn in objsToShow){
            // Gameplay objects start at zero scale and grow in ResumeAnimation, while pause
            // objects start at full size and shrink.
            btn.transform.localScale = new Vector3(0, 0, 1);
            btn.SetActive(true);
        }
        foreach(GameObject btn in objsToHide){
            btn.transform.localScale = new Vector3(1, 1, 1);
            btn.SetActive(true);
        }
        StartCoroutine(ResumeAnimation());
    }

    IEnumerator ResumeAnimation(){
        // Runs ten fixed steps, and the camera size drops by 0.3 on each, 3 in total, matching the
        // 3 added by StatusChecker.SetPause. Pause objects lose 0.1 scale per step and are
        // deactivated once they reach 0, while gameplay objects gain 0.1 up to full size.
        for(int i = 0; i < 10; i++){
            Camera.main.orthographicSize -= 0.3f;

            foreach(GameObject btn in objsToHide){            
                btn.transform.localScale -= new Vector3(0.1f, 0.1f, 0);
                if(btn.transform.localScale.x <= 0){
                    btn.SetActive(false);
                }
            }
            foreach(GameObject btn in objsToShow){
                if(btn.transform.localScale.x <= 1)
                    btn.transform.localScale += new Vector3(0.1f, 0.1f, 0);
            }
            yield return new WaitForFixedUpdate();
        }
    }

    public void OpenTutor(){
        StartCoroutine(OpenTutorAnimation());
    }

    IEnumerator OpenTutorAnimation(){
        tutorial.SetActive(true);
        // 25 steps of 0.04 raise the panel's alpha by 1 in total, fading it in from transparent.
        for(int i = 0; i < 25; i++){
            tutorial.GetComponent<CanvasGroup>().alpha += 0.04f;
            yield return new WaitForFixedUpdate();
        }
    }

    public void OpenCredits(){
        credits.SetActive(true);
    }

    public void OpenSettins(){
        settings.SetActive(true);
    }


    void Update(){
        if(Input.GetKeyUp(KeyCode.Escape)){
            // During play Escape opens the pause screen. While paused, it closes the first open
            // panel in the order credits, settings, tutorial, exit, and with none open it shows
            // the exit panel.
            if(eventManager.GetComponent<EventManager>().enabled){
                GetComponent<Buttons>().Pause();
            }else{
                if(credits.activeSelf){
                    credits.GetComponent<CreditsScript>().CloseButton();
                }else if(settings.activeSelf){
                    settings.GetComponent<CreditsScript>().CloseButton();
                }else if(tutorial.activeSelf){
                    tutorial.GetComponent<TutorialScript>().ExitBtn();
                }else if(exit.activeSelf){
                    exit.GetComponent<CreditsScript>().CloseButton();
                }else{
                    exit.SetActive(true);
                }
            }
        }
    }
}
