/*
 * Keeps a single audio object alive across scene loads, attaches an AudioSource to each entry in
 * sounds, starts the sound named Music, and plays sounds looked up by name.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using System;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;
    public AudioMixer am;

    public Sound[] sounds;

    void Awake()
    {
         if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.loop = s.loop;
        }
    }
    void Start()
    {
        Play("Music");   
    }

    void SetVolume (float vol)
    {
        // Maps a mixer level in decibels to listener volume as 1 + vol/80: -80 gives 0, -40 gives
        // 0.5, 0 gives 1.
        AudioListener.volume = 1f - -vol / 80f;
    }

    public void Play(string sound)
    {
        Sound s = Array.Find(sounds, item => item.name == sound);
        if (s == null)
        {
            Debug.LogWarning("Sound: " + sound + " not found!");
            return;
        }
        s.source.volume = s.volume;
        s.source.pitch = s.pitch;
        s.source.Play();
    }
}
