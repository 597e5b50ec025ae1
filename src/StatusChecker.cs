/*
 * Puts the level into its pause state: EventManager is disabled, the camera zooms out by 3, and
 * the two object lists swap visibility. Start does this at once when the "Pause" preference is 1,
 * clearing it first so it applies to a single load.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatusChecker : MonoBehaviour
{
    [HideInInspector]
    public Camera cam;
    [HideInInspector]
    public float camSize;
    public GameObject eventManager;
    public List<GameObject> objsToHide;
    public List<GameObject> objsToShow;
    void Start()
    {
        cam = Camera.main;
        camSize = cam.orthographicSize;

        if(PlayerPrefs.GetInt("Pause") == 1){
            PlayerPrefs.SetInt("Pause", 0);
            SetPause();
        }
    }    

    public void SetPause(){
        eventManager.GetComponent<EventManager>().enabled = false;
        // PauseButtons.ResumeAnimation takes the same 3 back off in ten steps, so the two amounts
        // must stay equal.
        cam.orthographicSize += 3f;
        foreach(GameObject btn in objsToHide){
            btn.SetActive(false);
        }
        foreach(GameObject btn in objsToShow){
            btn.SetActive(true);
        }
    }
}
