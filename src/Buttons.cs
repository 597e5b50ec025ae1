/*
 * Runs the in-level buttons: restart, undo and pause. Restart plays the transition animation and
 * then reloads the scene by build index, and undo is passed on to EventManager.StepBack. Pause
 * switches off EventManager and reuses the two object lists that Start copies from the
 * StatusChecker on pauser. Over ten fixed steps it shrinks one list away, grows the other in and
 * zooms the camera out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Buttons : MonoBehaviour
{
    public Animator transitor;
    public GameObject eventManager;
    public GameObject pauser;
    /// <summary>
    /// These are the same list instances the StatusChecker holds, so later changes there are seen
    /// here. Pause needs Start to have filled them first.
    /// </summary>
    private List<GameObject> objsToHide;
    private List<GameObject> objsToShow;

    void Start()
    {
        StatusChecker pauseScript = pauser.GetComponent<StatusChecker>();
        objsToHide = pauseScript.objsToHide;
        objsToShow = pauseScript.objsToShow;
    }

    public void RestartLevel()
    {
        StartCoroutine(Restarter());
    }

    IEnumerator Restarter()
    {
        transitor.SetTrigger("Transition");
        yield return new WaitForSeconds(0.3f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void StepBack()
    {
        eventManager.GetComponent<EventManager>().StepBack();
    }

    public void Pause()
    {
        EventManager eventScript = eventManager.GetComponent<EventManager>();

        // Disabling the component stops its Update input handling and runs its OnDisable, which
        // hides the panel arrows.
        eventScript.enabled = false;

        foreach (GameObject iter in objsToShow)
        {
            iter.transform.localScale = new Vector3(0f, 0f, 1f);
            iter.SetActive(true);
        }

        foreach (GameObject iter in objsToHide)
        {
            iter.transform.localScale = new Vector3(1f, 1f, 1f);
            iter.SetActive(true);
        }

        StartCoroutine(PauseAnimation());
    }

    IEnumerator PauseAnimation()
    {
        // Ten steps of 0.1 take hidden objects from scale 1 to about 0 and shown objects from 0 to
        // about 1. The camera size grows by 3 in total.
        for (int i = 0; i < 10; i++)
        {
            foreach (GameObject iter in objsToHide)
            {
                iter.transform.localScale -= new Vector3(0.1f, 0.1f, 0f);
                if (iter.transform.localScale.x <= 0)
                {
                    iter.SetActive(false);
                }
            }

            foreach (GameObject iter in objsToShow)
            {
                if (iter.transform.localScale.x <= 1)
                {
                    iter.transform.localScale += new Vector3(0.1f, 0.1f, 0f);
                }
            }

            Camera.main.orthographicSize += 0.3f;

            yield return new WaitForFixedUpdate();
        }
    }
}
