/*
 * Inspector settings for one named clip, with volume limited to 0–1 and pitch to 0.1–3.
 */
using UnityEngine;

[System.Serializable]
public class Sound
{
    public string name;

    public AudioClip clip;

    public bool loop;

    [HideInInspector]
    public AudioSource source;

    [Range(0f, 1f)]
    public float volume = 0.75f;

    [Range(0.1f, 3f)]
    public float pitch = 1f;
}
