/*
 * Closes the credits panel: fires the animator trigger, waits twenty fixed steps for the
 * animation, then deactivates this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreditsScript : MonoBehaviour
{
    public Animator animator;
    public void CloseButton()
    {
        animator.SetTrigger("Opened");
        StartCoroutine(Closing());

    }

    IEnumerator Closing()
    {
        for (int i = 0; i < 20; i++)
        {
            yield return new WaitForFixedUpdate();
        }

        gameObject.SetActive(false);
    }
}
