/*
 * Backs the settings panel. Two sliders set the SFX and music volumes exposed on an AudioMixer,
 * and two tabs switch between audio and controls views.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SettingsScript : MonoBehaviour
{
    private AudioManager audioManager;
    [SerializeField] private GameObject audioSettings;
    [SerializeField] private GameObject controlsSettings;

    //audio settings
    [SerializeField] private AudioMixer audioMixer;
    [SerializeField] private Slider sfxSlider;
    [SerializeField] private Slider musicSlider;
    
    void Start()
    {
        audioManager = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioManager>();

        float volumeValue;

        audioMixer.GetFloat("volumeSFX", out volumeValue);
        // Mixer volumes are in decibels and the slider is linear, so 10^(dB/20) converts between
        // them. For example, -20 dB sets the slider to 0.1.
        sfxSlider.value = Mathf.Pow(10, volumeValue / 20);

        audioMixer.GetFloat("volumeMusic", out volumeValue);
        musicSlider.value = Mathf.Pow(10, volumeValue / 20);

        // Opening on the audio tab also plays a click.
        AudioSettings();
    }

    public void AudioSettings() {
        audioSettings.SetActive(true);
        controlsSettings.SetActive(false);

        audioManager.PlaySFX(audioManager.click);
    }

    public void ControlsSettings() {
        audioSettings.SetActive(false);
        controlsSettings.SetActive(true);

        audioManager.PlaySFX(audioManager.click);
    }

    //sfx
    public void SetSFXVolume()
    {
        float volume = sfxSlider.value;
        // Inverse of the conversion in Start. For example, slider 0.5 gives about -6 dB and 1
        // gives 0 dB.
        audioMixer.SetFloat("volumeSFX", Mathf.Log10(volume) * 20);
        audioManager.PlaySFX(audioManager.click);
    }

    public void SetMusicVolume()
    {
        float volume = musicSlider.value;
        audioMixer.SetFloat("volumeMusic", Mathf.Log10(volume) * 20);
        audioManager.PlaySFX(audioManager.click);
    }

    public void CloseSettings() 
    {
        // Hides the whole settings object; the menus' HideSettings calls swap panels instead.
        gameObject.SetActive(false);
    }
}
