using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the music tracks of the MusicLibrary. One instance is kept across scene loads.
/// </summary>
public class MusicManager : MonoBehaviour
{
    public static MusicManager Instance;

    public AudioSource musicSource;
    public MusicLibrary musicLibrary;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void PlayMusic(string trackName, float fade)
    {
        Debug.Log("Music: " + trackName);
        StartCoroutine(ChangeTrack(musicLibrary.GetClipFromName(trackName), fade));
    }

    /// <summary>
    /// The old track fades out in the first half of the time and the new one fades in during the
    /// second half, back to the volume the settings gave.
    /// </summary>
    private IEnumerator ChangeTrack(AudioClip clip, float fade)
    {
        float volume = musicSource.volume;
        float half = fade / 2f;
        for (float elapsed = 0f; elapsed < half; elapsed += Time.deltaTime)
        {
            musicSource.volume = Mathf.Lerp(volume, 0f, elapsed / half);
            yield return null;
        }

        musicSource.clip = clip;
        musicSource.Play();

        for (float elapsed = 0f; elapsed < half; elapsed += Time.deltaTime)
        {
            musicSource.volume = Mathf.Lerp(0f, volume, elapsed / half);
            yield return null;
        }
        musicSource.volume = volume;
    }
}
