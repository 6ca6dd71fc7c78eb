/*
 * Runs a one-time introduction each time this object is enabled until the "Deck_tutorial" flag in
 * PlayerPrefs reads 1. If the key is missing or 0, it waits briefly and plays a scripted character
 * dialogue. When that dialogue ends, its callback opens two tutorial slides. The flag becomes 1
 * only in the slides' completion callback, so an interrupted run shows the tutorial again on the
 * next enable.
 */
using UnityEngine;
using fentaNor;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class DeckTutorial : MonoBehaviour
{

    private void OnEnable()
    {
        StartCoroutine(DeckSelectionTutorial());
    }

    public IEnumerator DeckSelectionTutorial()
    {
        // A missing key and a stored 0 are treated the same, and the key is created so it exists
        // from then on.
        if(!PlayerPrefs.HasKey("Deck_tutorial")||PlayerPrefs.GetInt("Deck_tutorial")==0)
        {
            PlayerPrefs.SetInt("Deck_tutorial", 0);
            // Waits a tenth of a second before opening the dialogue.
            yield return new WaitForSeconds(0.1f);
            OpenSenseiHelp();
        }
    }

    private void OpenSenseiHelp()
    {
        // Each entry gives the text, character image and voice clip for one dialogue page, in
        // display order.
        List<KyaraDialogueInfo> _infos = new List<KyaraDialogueInfo>();
        KyaraDialogueInfo _info;

        _info = new KyaraDialogueInfo();
        // The pink colour opened by IFCode.ColorStartPink lasts until the literal </color> tag,
        // and \n sets the line breaks.
        _info.kyara_serifu = "偉いな、\n早速" + IFCode.ColorStartPink + "『インプロ』</color>に来たか。\nさすが特待生だな。" + "\n……『インプロ』とは\nなにかって？";
        _info.kyara_img_name = "tutorial_chara_8";
        _info.kyara_audio_name = "alt_voice_chara_30_9";
        _infos.Add(_info);

        _info.kyara_serifu = "まー、一言で言えば\n" + IFCode.ColorStartPink + "『台本のない即興劇』、</color>" + "\nだな。";
        _info.kyara_img_name = "tutorial_chara_3";
        // An empty audio name marks a page with no voice clip.
        _info.kyara_audio_name = string.Empty;
        _infos.Add(_info);

        _info.kyara_serifu = "参加者全員の\n" + IFCode.ColorStartPink + "アドリブ</color>によって\n完成していく劇" + "。\n何が起こるか" + "分からなくて\nワクワクしないか〜？";
        _info.kyara_img_name = "tutorial_chara_1";
        _info.kyara_audio_name = "alt_voice_chara_30_11";
        _infos.Add(_info);
        _info.kyara_serifu = "ま、声優志望にとっちゃ" + "\n能力を上げるための\n"  + IFCode.ColorStartPink + "一番の近道"  + "</color>だと思ってくれていい" + "\n……どうだ〜？" + "\nワクワクするだろ？";
        _info.kyara_img_name = "tutorial_chara_1";
        _info.kyara_audio_name = "alt_voice_chara_30_11";
        _infos.Add(_info);

        _info.kyara_serifu = "さて、とりあえず。\n学園中の生徒が\nこのインプロの\n"  + IFCode.ColorStartPink + "ホスト（主催者）</color>をやっている";
        _info.kyara_img_name = "tutorial_chara_3";
        _info.kyara_audio_name = string.Empty;
        _infos.Add(_info);
        _info.kyara_serifu = "まずは好きな\n" + IFCode.ColorStartPink + "ホスト</color>のところで\n" + "５人メンバーを集めること。";
        _info.kyara_img_name = "tutorial_chara_1";
        _info.kyara_audio_name = "alt_voice_chara_30_5";
        _infos.Add(_info);
        _info.kyara_serifu = IFCode.ColorStartPink + "ミッション</color>を達成すると" + "\nご褒美があるから\n頑張ってみなさい";
        _info.kyara_img_name = "tutorial_chara_1";
        _info.kyara_audio_name = "alt_voice_chara_30_11";
        _infos.Add(_info);
        _info.kyara_serifu = "ミッションには" + "\n" + IFCode.ColorStartPink + "隠しミッション</color>もあるが……" + "\nまあ、いいや" + "\n案ずるより産むが易し！だ";
        _info.kyara_img_name = "tutorial_chara_1";
        _info.kyara_audio_name = string.Empty;
        _infos.Add(_info);
        // The controller receives the whole page list plus a callback, which chains straight into
        // the slide sequence.
        SingletonMonoBehaviour<KyaraOverSceneDialogueController>.Instance.Initialize(_infos, () => {
            OpenTutorialSlidesImpro();
        });
    }

    public void OpenTutorialSlidesImpro()
    {
        List<string> _paths = new List<string>();
        _paths.Add("tutorial_impro_1");
        _paths.Add("tutorial_impro_2");
        
        SingletonMonoBehaviour<SlideWinController>.Instance.Initialize(_paths, () => {
            // Only finishing the slides marks the tutorial as seen.
            PlayerPrefs.SetInt("Deck_tutorial", 1);
        });
    }
}
