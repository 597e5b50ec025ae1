/*
 * Toggles music muting through the "MusicMuted" preference and the AudioSource on the object named
 * "MusicDJ". It swaps the button between its muted sprite and its original sprite, and spins the
 * button once per press.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MuteButton : MonoBehaviour
{
    public float spinDuration = 0.25f;
    public Sprite mutedImage;
    Sprite unmutedImage;

    void Awake(){
        // The sprite assigned in the scene is kept as the unmuted image before it may be replaced.
        unmutedImage = GetComponent<Image>().sprite;
        if(PlayerPrefs.GetInt("MusicMuted") == 1){
            GetComponent<Image>().sprite = mutedImage;
        }
    }

    void OnEnable() {
        // A spin cut short by disabling leaves the button tilted; this straightens it.
        transform.eulerAngles = new Vector3(0, 0, 0);
    }

    public void Mute() {
        if (PlayerPrefs.GetInt("MusicMuted") == 1)
        {
            GameObject.Find("MusicDJ").GetComponent<AudioSource>().mute = false;
            GetComponent<Image>().sprite = unmutedImage;
            PlayerPrefs.SetInt("MusicMuted", 0);
        }
        else
        {
            GameObject.Find("MusicDJ").GetComponent<AudioSource>().mute = true;
            GetComponent<Image>().sprite = mutedImage;
            PlayerPrefs.SetInt("MusicMuted", 1);
        }
        StartCoroutine (Spinner ());
    }

    IEnumerator Spinner() {
        transform.eulerAngles = new Vector3(0,0,0);
        float startRotation = transform.eulerAngles.z;
        float endRotation = startRotation + 360.0f;
        float t = 0.0f;
        while ( t < spinDuration ){
            t += Time.deltaTime;
            // The angle runs from 0 to 360 over spinDuration: with 0.25 s, at t = 0.1 it is 144
            // degrees. Lerp clamps past the end, and the modulo keeps each value below 360.
            float zRotation = Mathf.Lerp(startRotation, endRotation, t / spinDuration) % 360.0f;
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, zRotation);
            yield return null;
        }
        // Finishes on exactly one full turn, whatever time the last frame reached.
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, endRotation);
    }
}
