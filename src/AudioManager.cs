/*
 * Keeps one audio object alive across scenes, with one AudioSource per configured sound, and plays
 * or stops those sounds by name. The first instance survives scene loads, and any later copy
 * destroys itself and points GameMaster.audioManager back at the survivor.
 */
using UnityEngine;
using System;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;

    public static AudioManager instance;


    void Awake()
    {
        if (instance == null)
            instance = this;
        else
        {
            // A duplicate removes its own object and returns before the loop below, so only the
            // first instance ever adds AudioSources.
            Destroy(gameObject);
            GameMaster.audioManager = instance;
            return;
        }
        DontDestroyOnLoad(gameObject);

        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;
        }
    }

    public void Play (string name)
    {
        // Array.Find returns the first sound with a matching name; an unknown name only logs a
        // warning.
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Sound: " + name + " not found!");
            return;
        }
        s.source.Play();
    }

    public void Stop(string name)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Sound: " + name + " not found!");
            return;
        }
        s.source.Stop();
    }
}
