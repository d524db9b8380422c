/*
 * Plays named sounds configured in the inspector. Awake gives each Sound with a non-empty name its
 * own AudioSource on this object, set up with clip, volume, start time and loop. PlaySound and
 * StopSound use the first Sound whose name matches and ignore unknown names. The mute methods
 * switch every AudioSource on this GameObject.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Sound
{
    public string name;

    public AudioClip clip;

    [Range(0, 1)]
    public float lautstaerke;

    [Header("Sound starten ab Sekunde")]
    public float time;

    public bool loop;

    /// <summary>
    /// Assigned in Awake; stays null for sounds with an empty name.
    /// </summary>
    [HideInInspector] public AudioSource audioSource;
}


public class SoundManager : MonoBehaviour
{
    public Sound[] sounds;

    void Awake()
    {
        foreach (Sound sound in sounds)
        {
            // Entries with an empty name get no AudioSource and so cannot be played.
            if (sound.name != "")
            {
                sound.audioSource = gameObject.AddComponent<AudioSource>();

                sound.audioSource.clip = sound.clip;
                sound.audioSource.time = sound.time;
                sound.audioSource.volume = sound.lautstaerke;
                sound.audioSource.loop = sound.loop;
                sound.audioSource.playOnAwake = false;
            }

        }
    }

    public void PlaySound(string name)
    {
        Sound sound = Array.Find(sounds, sound => sound.name == name);
        if (sound == null)
        {
            return;
        }
        // The start offset is set again before each play, because playback advances the source's
        // time.
        sound.audioSource.time = sound.time;
        sound.audioSource.Play();
    }

    public void StopSound(string name)
    {
        Sound sound = Array.Find(sounds, sound => sound.name == name);
        if (sound == null)
        {
            return;
        }
        sound.audioSource.Stop();
    }

    public void AlleSoundsMute()
    {
        AudioSource[] audioSources = GetComponents<AudioSource>();

        foreach (var item in audioSources)
        {
            item.mute = true;
        }
    }

    public void AlleSoundsUnMute()
    {
        AudioSource[] audioSources = GetComponents<AudioSource>();

        foreach (var item in audioSources)
        {
            item.mute = false;
        }
    }
}
