/*
 * Awake gives the object its own AudioSource. PlayOneShot plays the first clip whose name matches
 * and does nothing for an unknown name.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
    [SerializeField] private List<AudioClip> clips;

    private AudioSource audioSource;

    private void Awake()
    {
        audioSource = gameObject.AddComponent<AudioSource>();
    }

    public void PlayOneShot(string clipName)
    {
        AudioClip clip = clips.Find(item => item.name == clipName);
        if (clip != null)
        {
            audioSource.PlayOneShot(clip);
        }
    }
}
