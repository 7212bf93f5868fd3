/*
 * Finds clips in sounds by their asset name and plays them. One-shots on soundSource may overlap
 * each other, while clipSource holds one clip at a time that can loop and can be stopped.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the game's named sounds: one-shots on soundSource, looping clips on clipSource.
/// </summary>
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so when several managers exist, the last one awoken is the one reached through
    /// instance.
    /// </summary>
    public static AudioManager instance;

    public AudioClip[] sounds;
    public AudioClip sawClip;
    public AudioClip logFallClip;
    public AudioSource soundSource;
    public AudioSource clipSource;

    void Awake()
    {
        instance = this;
    }

    AudioClip Find(string name)
    {
        // Gives the first clip whose name matches exactly, or null when none does.
        return sounds.FirstOrDefault(clip => clip.name == name);
    }

    public void PlaySound(string name)
    {
        soundSource.PlayOneShot(Find(name));
    }

    public void PlaySoundClip(string name, bool loop)
    {
        // Replaces the clip clipSource was playing, including a looping one.
        clipSource.clip = Find(name);
        clipSource.loop = loop;
        clipSource.Play();
    }

    public void StopSoundClip()
    {
        clipSource.Stop();
    }

    public void PlaySawClip()
    {
        soundSource.PlayOneShot(sawClip);
    }

    public void PlayLogFallClip()
    {
        soundSource.PlayOneShot(logFallClip);
    }
}
