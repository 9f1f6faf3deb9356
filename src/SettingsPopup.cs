using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The settings popup: its sliders show and set the sound and music volumes, kept in the player's save.
/// </summary>
public class SettingsPopup : FallAnimationPopup
{
    [Header("Settings of popup window")]
    [SerializeField] private Slider soundSlider;
    [SerializeField] private Slider musicSlider;

    protected override void Init()
    {
        base.Init();

        soundSlider.value = PlayerData.SoundVolume;
        musicSlider.value = PlayerData.MusicVolume;
    }

    public void SetSoundVolume(float value)
    {
        PlayerData.SoundVolume = value;
        SoundController.Volume = value;
    }

    public void SetMusicVolume(float value)
    {
        PlayerData.MusicVolume = value;
        MainMusicController.Volume = value;
    }
}
