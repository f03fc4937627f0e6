/*
 * Plays a random music clip at a stored volume that ignores the listener volume, so the music and
 * sound settings stay independent. Start applies the stored sound volume to the listener and to
 * NGUI. Update lowers the music toward 0.4 while a special runs and brings it back to the stored
 * level afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class Music : MonoBehaviour {

    public static Music instance;

    public List<AudioClip> clips;
    private float musicVolume;

    void Awake()
    {

        instance = this;
        audio.ignoreListenerVolume = true;

        SetVolume(PlayerPrefs.GetFloat("MusicVolume", 1f));
    }

    void Start()
    {

        AudioListener.volume = PlayerPrefs.GetFloat("SoundVolume", 1f);
        NGUITools.soundVolume = PlayerPrefs.GetFloat("SoundVolume", 1f);

        if (clips != null && clips.Count > 0)
        {

            audio.clip = clips[Random.Range(0, clips.Count)];
            audio.Play();     
        }
    }

    void Update()
    {

        // Both fades move at 0.6 per second, so lowering the music from 1.0 to 0.4 takes one
        // second.
        if (SpecialsManager.instance != null && SpecialsManager.instance.IsSpecialRunning() && this.audio.volume > 0.4f)
        {
            audio.volume = Mathf.MoveTowards(audio.volume, 0.4f, 0.6f * Time.deltaTime);
        }
        else if (SpecialsManager.instance != null && !SpecialsManager.instance.IsSpecialRunning() && this.audio.volume < this.musicVolume)
        {
            this.audio.volume = Mathf.MoveTowards(audio.volume, this.musicVolume, 0.6f * Time.deltaTime);
        }
    }

    public void SetVolume(float val)
    {

        // musicVolume is the level that Update restores after a special.
        this.musicVolume = this.audio.volume = val;
    }

    public void Pause()
    {

        audio.Pause();
    }

    public void Resume()
    {

        audio.Play();
    }
}
