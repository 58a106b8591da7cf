/*
 * Connects the music and effects sliders to the audio sources of the scene's MusicManager and
 * SoundManager. Start restores each saved volume, defaulting to 0.5. Each slider change then
 * writes the new volume to its source and to PlayerPrefs, and the listeners are removed on
 * destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeSettings : MonoBehaviour
{
    public Slider musicVolumeSlider;
    public Slider sfxVolumeSlider;
    private SoundManager audioManager;
    private MusicManager musicManager;

    void Start()
    {
        musicManager = FindObjectOfType<MusicManager>();
        audioManager = FindObjectOfType<SoundManager>();

        // Control del volumen de la música
        if (musicManager != null && musicManager.musicSource != null)
        {
            float savedVolume = PlayerPrefs.GetFloat("MusicVolume", 0.5f);
            musicManager.musicSource.volume = savedVolume;
            // The slider is set before its listener is added, so this restore does not trigger
            // SetVolume and rewrite the stored value.
            musicVolumeSlider.value = savedVolume;
            musicVolumeSlider.onValueChanged.AddListener(SetVolume);
        }
        else
        {
            Debug.LogWarning("MusicManager o AudioSource no encontrado.");
        }

        // Control del volumen de efectos de sonido (SFX)
        if (audioManager != null && audioManager.sfxSource != null)
        {
            float savedSFXVolume = PlayerPrefs.GetFloat("SFXVolume", 0.5f);
            audioManager.sfxSource.volume = savedSFXVolume;
            sfxVolumeSlider.value = savedSFXVolume;
            sfxVolumeSlider.onValueChanged.AddListener(SetSFXVolume);
        }
        else
        {
            Debug.LogWarning("AudioManager o AudioSource no encontrado.");
        }
    }

    public void SetVolume(float volume)
    {
        // Does nothing when no manager or source was found, so the volume is then neither applied
        // nor saved.
        if (musicManager != null && musicManager.musicSource != null)
        {
            musicManager.musicSource.volume = volume;
            PlayerPrefs.SetFloat("MusicVolume", volume);
        }
    }

    public void SetSFXVolume(float volume)
    {
        if (audioManager != null && audioManager.sfxSource != null)
        {
            audioManager.sfxSource.volume = volume;
            PlayerPrefs.SetFloat("SFXVolume", volume);
        }
    }

    void OnDestroy()
    {
        // Both listeners are removed even if Start skipped adding one; removing an absent listener
        // has no effect.
        musicVolumeSlider.onValueChanged.RemoveListener(SetVolume);
        sfxVolumeSlider.onValueChanged.RemoveListener(SetSFXVolume);
    }
}
