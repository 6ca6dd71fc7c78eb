/*
 * Sound settings panel. The sliders work on a 0–100 scale while AudioManager takes 0–1, so values
 * are multiplied by 100 when read and divided by 100 when set. Each slider handler pushes the new
 * volume at once and refreshes the number texts and their underlines. The "Before" fields hold the
 * volumes from opening or from the last Save, for CancelChange to restore.
 */
using UnityEngine;
using UnityEngine.UI;
using fentaNor;
using AudioSystem;

public class SoundSetUp : MonoBehaviour {
    public Slider BGMSlider;
    public Slider SESlider;
    public Slider VoiceSlider;

    //サウンドの音量によって変わるテキスト
    public Text BGMText;
    public Text SEText;
    public Text VoiceText;

    //サウンド設定テキストの下の線
    public LineUnderText BGMLine;
    public LineUnderText SELine;
    public LineUnderText VoiceLine;

    //現在の音量、変更する際の音量、変更前の音量
    float BGMVolume;
    float SEVolume;
    float VoiceVolume;
    float BGMVolumeBefore;
    float SEVolumeBefore;
    float VoiceVolumeBefore;

    void Start () {
        Intitialize();
    }

    /// <summary>
    /// サウンド設定ウィンドウを開いた際に初期化
    /// </summary>
    public void Intitialize(){
        // A stored BGM volume of 0.15 gives a slider value of 15.
        BGMVolumeBefore = AudioManager.Instance.GetVolume_BGM() * 100;
        SEVolumeBefore = AudioManager.Instance.GetVolume_SE() * 100;
        VoiceVolumeBefore = AudioManager.Instance.GetVolume_Voice() * 100;
        BGMVolume = BGMVolumeBefore;
        SEVolume = SEVolumeBefore;
        VoiceVolume = VoiceVolumeBefore;
        BGMSlider.value = BGMVolume;
        SESlider.value = SEVolume;
        VoiceSlider.value = VoiceVolume;

        ChangeText();
    }

    /// <summary>
    /// デフォルトに戻すボタンを押して下記の音量を代入
    /// </summary>
    public void SetDefault(){
        BGMSlider.value = 15.0f;
        SESlider.value = 30.0f;
        VoiceSlider.value = 60.0f;
        BGMVolume = 15;
        SEVolume = 30;
        VoiceVolume = 60;
        // The defaults 15, 30 and 60 reach AudioManager as 0.15, 0.3 and 0.6.
        AudioManager.Instance.SetVolume(BGMSlider.value / 100, SESlider.value / 100, VoiceSlider.value / 100);

        ChangeText();
    }

    /// <summary>
    /// 閉じるをおした時の変更前の音量
    /// </summary>
    public void CancelChange(){
        // Only the slider values are set here; no volume setter or text update is called directly.
        BGMSlider.value = BGMVolumeBefore;
        SESlider.value = SEVolumeBefore;
        VoiceSlider.value = VoiceVolumeBefore;
    }

    /// <summary>
    /// BGMスライドが操作された時にテキストと音量を変更
    /// </summary>
    public void ChangeBGMVolume(){
        BGMVolume = BGMSlider.value;
        AudioManager.Instance.SetBGMVolume(BGMSlider.value / 100);
        ChangeText();
    }

    /// <summary>
    /// SEスライドが操作された時にテキストと音量を変更
    /// </summary>
    public void ChangeSEVolume(){
        SEVolume = SESlider.value;
        AudioManager.Instance.SetSEVolume(SESlider.value / 100);
        ChangeText();
    }

    /// <summary>
    /// Voiceスライドが操作された時にテキストと音量を変更
    /// </summary>
    public void ChangeVoiceVolume(){
        VoiceVolume = VoiceSlider.value;
        AudioManager.Instance.SetVoiceVolume(VoiceSlider.value / 100);
        ChangeText();
    }

    /// <summary>
    /// テキストの変更
    /// </summary>
    private void ChangeText(){
        // Prefixing an empty string turns the float into text, so 15 shows as "15".
        BGMText.text = "" + BGMVolume;
        SEText.text = "" + SEVolume;
        VoiceText.text = "" + VoiceVolume;
        // Redrawn because the underline width follows the character count; going from "5" to "100"
        // triples it.
        BGMLine.DrawLine();
        SELine.DrawLine();
        VoiceLine.DrawLine();
    }

    /// <summary>
    /// 保存する時の音量
    /// </summary>
    public void Save(){
        // Commits the working volumes as the values a later CancelChange returns to.
        BGMVolumeBefore = BGMVolume;
        SEVolumeBefore = SEVolume;
        VoiceVolumeBefore = VoiceVolume;
    }
}
