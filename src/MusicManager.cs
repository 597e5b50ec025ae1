/*
 * Plays the clips in musicList one after another and keeps this object across scene loads.
 * "LastTrack" remembers which clip comes next, so play continues in order on the next launch.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public List<AudioClip> musicList;

    void Awake()
    {
        if(PlayerPrefs.GetInt("MusicMuted") == 1)
            GetComponent<AudioSource>().mute = true;
        DontDestroyOnLoad(gameObject);
        DJ();        
    }

    void DJ(){
        int lastTrackId = PlayerPrefs.GetInt("LastTrack");
        // Wraps the stored counter: with three clips, a stored 4 plays clip 1 and saves 2.
        lastTrackId = lastTrackId % musicList.Count;
        AudioSource source = gameObject.GetComponent<AudioSource>();
        source.clip = musicList[lastTrackId];
        source.Play();
        lastTrackId++;
        PlayerPrefs.SetInt("LastTrack", lastTrackId);
        // Schedules the next track for when this clip's length has elapsed.
        Invoke("DJ", source.clip.length);
    }
}
