using AudioSystem;
using fentaNor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The options window over every scene (under OverScenes; MenuOptionOpener opens and closes it): the
/// volumes of the BGM, the sound effects and the voices, and the light mode of the effects (PlayerPrefs
/// "low_end", which the gacha effect reads). The settings take effect when the window closes.
/// </summary>
public class MenuOptionManager : SingletonMonoBehaviour<MenuOptionManager>
{
    [SerializeField] private GameObject OptionWindow;
    [SerializeField] private Slider BgmSlider;
    [SerializeField] private Slider SeSlider;
    [SerializeField] private Slider VoiceSlider;
    [SerializeField] private Toggle LowEndToggle;

    public void Open()
    {
        AudioManager audio = AudioManager.Instance;
        BgmSlider.value = audio.GetVolume_BGM();
        SeSlider.value = audio.GetVolume_SE();
        VoiceSlider.value = audio.GetVolume_Voice();
        LowEndToggle.isOn = PlayerPrefs.GetInt("low_end") == 1;
        PublicMethodStory.SetPopUpOpen(OptionWindow);
    }

    public void Close()
    {
        AudioManager.Instance.SetVolume(BgmSlider.value, SeSlider.value, VoiceSlider.value);
        PlayerPrefs.SetInt("low_end", LowEndToggle.isOn ? 1 : 0);
        PlayerPrefs.Save();
        PublicMethodStory.SetPopUpClose(OptionWindow);
    }
}
