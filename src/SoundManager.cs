/*
 * Keeps one persistent sound-effect player reachable through the static instance, and later copies
 * destroy themselves. Clips play as one-shots on the shared source, optionally at a random pitch.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioSource sfxSource;
    public float lowPitchRange = 0.95f;
    public float highPitchRange = 1.05f;
 
    public static SoundManager instance = null;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        } else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    public void PlaySingle(AudioClip clip)
    {
        sfxSource.clip = clip;
        sfxSource.PlayOneShot(clip);
    }

    public void RandomizeSfx(AudioClip clip)
    {
        float randomPitch = Random.Range(lowPitchRange, highPitchRange);
        sfxSource.clip = clip;
        // The pitch stays on the source after this call, so later PlaySingle calls play at it too.
        sfxSource.pitch = randomPitch;
        sfxSource.PlayOneShot(clip);
    }
}
