/*
 * Drives three exposed AudioMixer parameters from linear 0 to 1 values, converting each to
 * decibels and saving the linear value in PlayerPrefs under the same key; Start only checks and
 * logs whether the three parameters exist.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    
    [SerializeField] private AudioMixer audioMixer;

    private void Start()
    {
        if (audioMixer == null)
        {
            Debug.LogError("AudioMixer = NULL!");
            return;
        }

        // Проверяем и выводим все параметры
        bool masterExists = audioMixer.GetFloat("MasterVolume", out float master);
        bool musicExists = audioMixer.GetFloat("MusicVolume", out float music);
        bool sfxExists = audioMixer.GetFloat("SFXVolume", out float sfx);

        Debug.Log($"MasterVolume существует: {masterExists}");
        Debug.Log($"MusicVolume существует: {musicExists}");
        Debug.Log($"SFXVolume существует: {sfxExists}");

        if (!masterExists || !musicExists || !sfxExists)
        {
            Debug.LogError("❌ ОДИН ИЗ ПАРАМЕТРОВ НЕ СУЩЕСТВУЕТ! Проверь имена в AudioMixer!");
        }
    }

    public void SetMasterVolume(float value)
    {
        //Мастер админ по звуку от 0.0001 до 1
        Debug.Log("Master = " + value);

        if (value <= 0f)
            value = 0.0001f;

        // Log10(value) * 20 turns linear gain into decibels: 1 gives 0 dB, 0.5 about -6 dB, and
        // the 0.0001 floor gives -80 dB, which avoids Log10(0), negative infinity.
        audioMixer.SetFloat("MasterVolume", Mathf.Log10(value) * 20);
        audioMixer.GetFloat("MasterVolume", out float current);
        Debug.Log(current);

        // The linear value is what gets saved, so the settings panel can put it straight back on a
        // slider.
        PlayerPrefs.SetFloat("MasterVolume", value);
    }

    public void SetMusicVolume(float value)
    {
        if (value <= 0f)
            value = 0.0001f;

        audioMixer.SetFloat("MusicVolume", Mathf.Log10(value) * 20);

        PlayerPrefs.SetFloat("MusicVolume", value);
    }

    public void SetSFXVolume(float value)
    {
        if (value <= 0f)
            value = 0.0001f;

        audioMixer.SetFloat("SFXVolume", Mathf.Log10(value) * 20);
        PlayerPrefs.SetFloat("SFXVolume", value);
    }
}
