/*
 * Connects three volume sliders to AudioManager and a button that opens the settings panel, which
 * starts hidden. Opening the panel loads saved volumes from PlayerPrefs, defaulting to 0.75, into
 * the sliders without firing their change events, so opening alone writes nothing to the mixer.
 * TestSetVolume sets all three channels to 0.5.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour
{
    [SerializeField] private AudioManager audioManager;

    [Header("Слайдеры MinValue 0.0001, MaxValue 1")]

    [SerializeField] private Slider masterSlider;
    [SerializeField] private Slider musicSlider;
    [SerializeField] private Slider sfxSlider;
    [SerializeField] private GameObject settingsPanel;

    [SerializeField] private Button openSettingsButton;

    private void Start()
    {
    }

    public void TestSetVolume()
    {
        Debug.Log("=== ТЕСТ ГРОМКОСТИ ===");

        audioManager.SetMasterVolume(0.5f);
        audioManager.SetMusicVolume(0.5f);
        audioManager.SetSFXVolume(0.5f);

        Debug.Log("Громкость установлена на 0.5 (50%)");
        Debug.Log("Проверь ползунки в AudioMixer - они должны быть на -6dB");
    }

    private void Awake()
    {
        // Each slider change passes its raw value to the matching AudioManager setter, which
        // raises values at or below 0 to 0.0001 and saves them.
        if (masterSlider != null)
            masterSlider.onValueChanged.AddListener(audioManager.SetMasterVolume);

        if (musicSlider != null)
            musicSlider.onValueChanged.AddListener(audioManager.SetMusicVolume);

        if (sfxSlider != null)
            sfxSlider.onValueChanged.AddListener(audioManager.SetSFXVolume);
        
        if (openSettingsButton != null)
            openSettingsButton.onClick.AddListener(OpenPanel);

        if (settingsPanel != null)
            settingsPanel.SetActive(false);
    }

    public void OpenPanel()
    {
        if (settingsPanel != null)
            settingsPanel.SetActive(true);
        // Открываем панель
        settingsPanel.SetActive(true);

        // Обновляем значения слайдеров из сохранений
        masterSlider.SetValueWithoutNotify(PlayerPrefs.GetFloat("MasterVolume", 0.75f));
        musicSlider.SetValueWithoutNotify(PlayerPrefs.GetFloat("MusicVolume", 0.75f));
        sfxSlider.SetValueWithoutNotify(PlayerPrefs.GetFloat("SFXVolume", 0.75f));
    }
}
