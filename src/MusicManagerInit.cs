/*
 * Requests the looping menu music with its background clip on Awake; MusicManager plays it only
 * when the active scene is named "Menu".
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class MusicManagerInit : MonoBehaviour
{
    public AudioMixerGroup MusicGroup;
    public AudioMixerGroup SFXGroup;

    public AudioClip backgroundClip;

    void Awake()
    {
        MusicManager.PlayMenuMusic(backgroundClip);
    }
}
