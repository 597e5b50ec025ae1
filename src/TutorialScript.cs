/*
 * Runs a tutorial panel that steps through video clips, each with a localized caption, and fades
 * the panel out on exit. Enabling resets to the first clip. NextVid and PrevVid change the shared
 * index, set the arrow buttons for the new position, then restart LoadVid. LoadVid shows a loading
 * texture until the player reports the clip prepared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TutorialScript : MonoBehaviour
{
    public List<VideoClip> videos;
    public Text textPlaceholder;
    public VideoPlayer videoPlayer;
    /// <summary>
    /// Index into videos, shared by the buttons and LoadVid. Hiding each arrow at its end of the
    /// list keeps the index in range.
    /// </summary>
    int current = 0;
    public GameObject prevButton;
    public GameObject nextButton;
    public Texture loading, vidTexture;
    public Font ExtendedFont, DefaultFont;

    void OnEnable()
    {
        current = 0;
        StartCoroutine(LoadVid());
        // The first clip has no predecessor, so previous is both made transparent and disabled.
        prevButton.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        prevButton.GetComponent<Button>().interactable = false;
        nextButton.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        nextButton.GetComponent<Button>().interactable = true;
    }

    IEnumerator LoadVid()
    {
        // Caption keys are 1-based, so the clip at index 2 reads "Tutor3".
        textPlaceholder.text = Localizer.locale["Tutor" + (current + 1).ToString()];
        if (PlayerPrefs.GetString("GameLang") != "EN")
        {
            textPlaceholder.font = ExtendedFont;
        }
        else
        {
            textPlaceholder.font = DefaultFont;
        }
        videoPlayer.GetComponent<RawImage>().texture = loading;
        videoPlayer.clip = videos[current];
        // Child 0 is visible only while the clip prepares.
        videoPlayer.transform.GetChild(0).gameObject.SetActive(true);
        // Waits 30 frames before polling isPrepared.
        for (int i=0;i<30;i++)
        {
            yield return null; //delay for preventing hangs
        }
        // Blocks until the player is prepared; if preparation never completes, the loading texture
        // stays.
        yield return new WaitUntil(() => videoPlayer.isPrepared);
        videoPlayer.transform.GetChild(0).gameObject.SetActive(false);
        videoPlayer.GetComponent<RawImage>().texture = vidTexture;
    }

    public void NextVid()
    {
        current += 1;
        // Next is hidden on reaching the last index. With 3 clips, moving to index 2 gives 2 < 2,
        // which is false.
        if(current < videos.Count-1)
        {
            nextButton.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            nextButton.GetComponent<Button>().interactable = true;
        }
        else
        {
            nextButton.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            nextButton.GetComponent<Button>().interactable = false;
        }
        prevButton.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        prevButton.GetComponent<Button>().interactable = true;
        StartCoroutine(LoadVid());
    }

    public void PrevVid()
    {
        current -= 1;
        if (current > 0)
        {
            prevButton.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            prevButton.GetComponent<Button>().interactable = true;
        }
        else
        {
            prevButton.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            prevButton.GetComponent<Button>().interactable = false;
        }
        nextButton.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        nextButton.GetComponent<Button>().interactable = true;
        StartCoroutine(LoadVid());
    }

    public void ExitBtn()
    {
        StartCoroutine(ExitAnimation());
    }

    IEnumerator ExitAnimation()
    {
        // Twenty-five steps of 0.04 take alpha from 1 to 0 before the panel is deactivated.
        for (int i = 0; i < 25; i++)
        {
            GetComponent<CanvasGroup>().alpha -= 0.04f;
            yield return new WaitForFixedUpdate();
        }
        gameObject.SetActive(false);
    }
}
