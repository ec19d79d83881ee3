/*
 * A persistent singleton that plays background music and sound effects by list index through two
 * separate AudioSources. Other scripts reach it through the static instance and pick tracks or
 * effects by position in the music and clips lists. On startup it runs a coroutine that logs each
 * music clip's loading state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SoundFX
{
    public string soundName;
    public AudioClip clip;
}

public class AudioHandler : MonoBehaviour
{
    public static AudioHandler instance;
    public List<SoundFX> clips = new List<SoundFX>();
    public List<AudioClip> music = new List<AudioClip>();
    public AudioSource SFXSource;
    public AudioSource MusicSource;

    private void Awake()
    {
        // A second handler in a later scene removes its own GameObject, so the first one stays as
        // the shared instance.
        if (instance != null && instance != this)
        {
            Destroy(transform.gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this);
        }

        StartCoroutine(LoadAudio());
    }

    public void PlayMusic(int index)
    {
        // Stopping first makes the new clip start from its beginning, even when the same index is
        // requested again.
        MusicSource.Stop();
        MusicSource.clip = music[index];
        MusicSource.Play();
    }

    public void PlaySFX(int index)
    {
        // PlayOneShot lets effects overlap on the one source; StopAllSFX cuts every one of them at
        // once.
        SFXSource.PlayOneShot(clips[index].clip);
    }

    public void StopAllSFX() {
        SFXSource.Stop();
    }

    private IEnumerator LoadAudio()
    {
        foreach (AudioClip audio in music)
        {
            // Checks once per frame until the clip leaves the Loading state, then moves on to the
            // next clip.
            while (audio.loadState == AudioDataLoadState.Loading)
            {
                Debug.Log("AudioClip " + audio.name + " is still loading.");
                yield return null;
            }

            Debug.Log("AudioClip " + audio.name + " loaded.");
        }
    }
}
