/*
 * Holds the one audio manager that every static call goes through, via the lazily resolved
 * Instance. Instance finds an existing manager or creates one from a Resources prefab. Awake gives
 * that instance one music AudioSource and three SFX AudioSources, routed to the assigned mixer
 * groups. The static helpers then play, pause, pitch and seek the music source, pick free SFX
 * sources and set mixer volumes.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;
using UnityEngine.SceneManagement;

public class MusicManager : MonoBehaviour
{
    private static MusicManager _instance = null;
	
	[HideInInspector]
	public AudioSource MusicSource;
	
    private AudioSource[] SFXSources;
    public AudioMixerGroup MusicGroup;
    public AudioMixerGroup SFXGroup;

	public static bool IsInit = false;

    public SFX[] sfxs;

    /// <summary>
    /// Unlike Instance, this check never creates a manager.
    /// </summary>
    public static bool isActive { get { return _instance != null; } }

    public static MusicManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // Search for existing instance.
                _instance = (MusicManager)FindObjectOfType(typeof(MusicManager));

                // Create new instance if one doesn't already exist.
                if (_instance == null)
                {
                    // Requires a prefab at Resources/General/MusicManager that has a MusicManager
                    // component.
                    GameObject go = (GameObject)Instantiate(Resources.Load("General/MusicManager", typeof(GameObject)));
                    _instance = go.GetComponent<MusicManager>();
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// Writes through Instance, so the sources go on whichever manager the static reference
    /// resolves to, not always on this component.
    /// </summary>
    void Awake()
    {
        Instance.MusicGroup = MusicGroup;
        Instance.SFXGroup = SFXGroup;

        Instance.SFXSources = new AudioSource[3];

        // Runs Length + 1 times: index 0 creates the music source, and indices 1 to 3 fill SFX
        // slots 0 to 2.
        for (int i = 0; i < Instance.SFXSources.Length + 1; i++)
        {
            if (i == 0)
            {
                Instance.MusicSource = Instance.gameObject.AddComponent<AudioSource>();
                Instance.MusicSource.outputAudioMixerGroup = MusicGroup;
            }
            else
            {
                Instance.SFXSources[i - 1] = Instance.gameObject.AddComponent<AudioSource>();
                Instance.SFXSources[i - 1].outputAudioMixerGroup = SFXGroup;
            }
        }

        Instance.sfxs = sfxs;
        IsInit = true;
    }

    public static void PlayMenuMusic(AudioClip clip)
    {
        if (SceneManager.GetActiveScene().name == "Menu")
        {
            PlayMusic(clip, true);
        }
    }

    /// <summary>
    /// Muting always sets −80 dB. Unmuting restores 0 dB only when the "Music" pref is 1, and that
    /// pref defaults to 1 when unset.
    /// </summary>
    public static void MuteMusic(bool value)
    {
        bool musicOn = PlayerPrefs.GetInt("Music", 1) == 1;

        if (value)
        {
            // Requires the mixer to expose a "MusicVolume" parameter.
            MusicManager.Instance.MusicGroup.audioMixer.SetFloat("MusicVolume", -80f);
        }
        else
        {
            if (musicOn)
            {
                MusicManager.Instance.MusicGroup.audioMixer.SetFloat("MusicVolume", 0);
            }
            else
            {
                MusicManager.Instance.MusicGroup.audioMixer.SetFloat("MusicVolume", -80f);
            }
        }
    }

    public static void MuteSFX(bool value)
    {
        if (value)
        {
            MusicManager.Instance.SFXGroup.audioMixer.SetFloat("SFXVolume", -80f);
        }
        else
        {
            MusicManager.Instance.SFXGroup.audioMixer.SetFloat("SFXVolume", 0);
        }
    }

    public static bool IsPlay()
    {
        return MusicManager.Instance.MusicSource.isPlaying;
    }

    public static bool IsMute()
    {
        // Reads the source's own mute flag, not the mixer level set by MuteMusic.
        return MusicManager.Instance.MusicSource.mute;
    }

    /// <summary>
    /// Resets pitch to 1 on every call. With a null clip, the current clip and its loop setting are
    /// replayed.
    /// </summary>
    public static void PlayMusic(AudioClip clip = null, bool loop = false)
    {
        ChangePitch(1);

        if (clip != null)
        {
            MusicManager.Instance.MusicSource.clip = clip;
            MusicManager.Instance.MusicSource.loop = loop;
        }

        MusicManager.Instance.MusicSource.Play();
    }

    public static void ChangePitch(float pitch)
    {
        MusicManager.Instance.MusicSource.pitch = pitch;
    }

    #region SFX
    public static void PlaySFX(SfxType type)
    {
        AudioClip clip = GetSFX(type);

        if (clip != null)
        {
            // Uses the first idle source. When all three are busy, the sound is dropped.
            for (int i = 0; i < Instance.SFXSources.Length; i++)
            {
                if (!Instance.SFXSources[i].isPlaying)
                {
                    Instance.SFXSources[i].PlayOneShot(clip);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns the clip of the first entry whose type matches; when none does, logs an error and
    /// returns null.
    /// </summary>
    public static AudioClip GetSFX(SfxType type)
    {
        foreach (SFX sfx in Instance.sfxs)
        {
            if (sfx.type == type)
            {
                return sfx.clip;
            }
        }

        Debug.LogError("SFX with type \"" + type + "\" not found");

        return null;
    }
    #endregion SFX

    /// <summary>
    /// Sets the playback position in seconds on the new clip when one is given, otherwise on the
    /// current clip.
    /// </summary>
    public static void ChangeTimeMusic(float time, AudioClip clip = null)
    {
        if (clip != null)
        {
            MusicManager.Instance.MusicSource.clip = clip;
        }
        MusicManager.Instance.MusicSource.time = time;
    }

    public static AudioSource GetMusicAudioSource()
    {
        return MusicManager.Instance.MusicSource;
    }

    public static void StopMusic()
    {
        if (Instance)
        {
            Instance.MusicSource.Stop();
        }
    }

    public static void StopAllSFX()
    {
        if (Instance)
        {
            foreach (AudioSource sfx in Instance.SFXSources)
            {
                sfx.Stop();
            }
        }
    }

    public static void PauseMusic(bool value)
    {
        if (value)
        {
            MusicManager.Instance.MusicSource.Pause();
        }
        else
        {
            MusicManager.Instance.MusicSource.UnPause();
        }
    }
}

[Serializable]
public class SFX
{
    public AudioClip clip;
    public SfxType type = SfxType.CLICK_NIGATIVE;
}
