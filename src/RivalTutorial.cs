/*
 * Shows a tutorial when this object is enabled: the rival-selection flow when Flag is 0 and the
 * PuRe slides when Flag is 1, with any other Flag doing nothing. Each flow is gated by a
 * PlayerPrefs key that is created as 0 and only becomes 1 in the completion callback of its last
 * slide window. The tutorial therefore reappears on every enable until that callback runs. The
 * rival flow chains a character dialogue into a slide window through the dialogue's completion
 * callback.
 */
using System.Collections;
using System.Collections.Generic;
using fentaNor;
using UnityEngine;

public class RivalTutorial : MonoBehaviour
{
    /// <summary>
    /// Read only in OnEnable, so it must be set before the object is enabled.
    /// </summary>
    public int Flag;

    /// <summary>
    /// Runs on every enable, so the PlayerPrefs check repeats each time the object is shown.
    /// </summary>
    private void OnEnable()
    {
        if (Flag == 0)
        {
            StartCoroutine(RivalSelectionTutorial());
        }
        else if (Flag == 1)
        {
            StartCoroutine(PuReTutorial());
        }
    }

    public IEnumerator PuReTutorial()
    {
        //PlayerPrefsの確認、関数の呼び出し
        if (!PlayerPrefs.HasKey("PuRe_tutorial") || PlayerPrefs.GetInt("PuRe_tutorial") == 0)
        {
            // Writing 0 makes the key exist without marking completion; only the slide callback
            // sets it to 1.
            PlayerPrefs.SetInt("PuRe_tutorial", 0);
            // Defers opening by 0.1 seconds of scaled time after enable.
            yield return new WaitForSeconds(0.1f);
            OpenTutorialSlides();//チュートリアルを開く
        }
    }

    public IEnumerator RivalSelectionTutorial()
    {
        //PlayerPrefsの確認、関数の呼び出し
        if (!PlayerPrefs.HasKey("Rival_tutorial") || PlayerPrefs.GetInt("Rival_tutorial") == 0)
        {
            PlayerPrefs.SetInt("Rival_tutorial", 0);
            yield return new WaitForSeconds(0.1f);
            OpenSenseiHelp();
        }
    }

    private void OpenSenseiHelp()
    {
        // Thirteen dialogue lines are queued in order, each with a speaker image and voice clip
        // name, and the dialogue controller receives the whole list at once.
        List<KyaraDialogueInfo> kyara_info = new List<KyaraDialogueInfo>();
        KyaraDialogueInfo kyara;
        kyara = new KyaraDialogueInfo();

        kyara.kyara_serifu = "ついに来たな、特待生！\n" + IFCode.ColorStartPink
            + "オーディション</color>は声優としての\n正念場…才能、努力、資質が\n問われる一発勝負だ";
        kyara.kyara_img_name = "tutorial_chara_3";
        kyara.kyara_audio_name = "alt_voice_chara_30_11";
        kyara_info.Add(kyara);

        kyara.kyara_serifu = "ここでは声優としての\n力量が問われるぞ。\n披露した演技によっては\nExcellentなどの\n"
            + IFCode.ColorStartPink + "評価</color>がつくこともあるからな";
        kyara.kyara_img_name = "tutorial_chara_3";
        kyara.kyara_audio_name = "";
        kyara_info.Add(kyara);

        kyara.kyara_serifu = IFCode.ColorStartPink + "オーディション</color>は\n"
            + IFCode.ColorStartPink + "５人</color>のオーディションユニットを\n組んで挑むんだ";
        kyara.kyara_img_name = "tutorial_chara_1";
        kyara.kyara_audio_name = "alt_voice_chara_30_11";
        kyara_info.Add(kyara);

        kyara.kyara_serifu = "先頭から順番に５回戦を行い\n"
            + IFCode.ColorStartPink + "１人ずつ勝敗が判定されるぞ</color>";
        kyara.kyara_img_name = "tutorial_chara_1";
        kyara.kyara_audio_name = "";
        kyara_info.Add(kyara);

        kyara.kyara_serifu = "先頭の生徒が" + IFCode.ColorStartPink + "リーダー</color>で\n"
            + IFCode.ColorStartPink + "リーダースキル</color>"
            + IFCode.ColorStartPink + "</color>を発揮する。\n戦う相手によっては\n"
            + IFCode.ColorStartPink + "相性</color>もあるから注意しな";
        kyara.kyara_img_name = "tutorial_chara_3";
        kyara.kyara_audio_name = "alt_voice_chara_30_11";
        kyara_info.Add(kyara);

        kyara.kyara_serifu = "オーディションを勝利すると\n"
            + IFCode.ColorStartPink + "開催中のリーグの</color>\n"
            + IFCode.ColorStartPink + "階級</color>をアップできる。\n"
            + "リーグってのは……ま、声優の\nランクだと思ってくれていい";
        kyara.kyara_img_name = "tutorial_chara_3";
        kyara.kyara_audio_name = "alt_voice_chara_30_13";
        kyara_info.Add(kyara);

        kyara.kyara_serifu = "リーグは" + IFCode.ColorStartPink + "毎月</color>、開催する。\n"
            + "階級は" + IFCode.ColorStartPink + "２０段階</color>あって\n"
            + "階級が上がれば、\n仕事も来やすいってわけだ";
        kyara.kyara_img_name = "tutorial_chara_3";
        kyara.kyara_audio_name = "";
        kyara_info.Add(kyara);

        kyara.kyara_serifu = "ワクワクしてきたか〜？\n"
            + IFCode.ColorStartPink + "階級</color>が上がるごとに\n"
            + IFCode.ColorStartPink + "豪華ボーナス</color>もあるから\n頑張ってみな";
        kyara.kyara_img_name = "tutorial_chara_3";
        kyara.kyara_audio_name = "alt_voice_chara_30_13";
        kyara_info.Add(kyara);

        kyara.kyara_serifu = "……準備OKだな？\n"
            + "ま、心配なら\n" + IFCode.ColorStartPink + "インプロ</color>で基礎を鍛えた\n"
            + "生徒たちで臨むのがベストだ";
        kyara.kyara_img_name = "tutorial_chara_3";
        kyara.kyara_audio_name = "alt_voice_chara_30_9";
        kyara_info.Add(kyara);

        kyara.kyara_serifu = "ライバル欄の"
            + IFCode.ColorStartPink + "星の数</color>が気になる？\n"
            + "いいところに気がついたな\n"
            + "あれはライバルの" + IFCode.ColorStartPink + "強さ</color>を\n"
            + "表しているんだ。\n"
            + "星の数が多いほど強い相手になる";
        kyara.kyara_img_name = "tutorial_chara_1";
        kyara.kyara_audio_name = "alt_voice_chara_30_12";
        kyara_info.Add(kyara);

        kyara.kyara_serifu = "強い相手に勝つと何があるかって？\n"
            + "そうだな、良い" + IFCode.ColorStartPink + "評価</color>が\n"
            + "貰いやすくなって\n"
            + "リーグ階級が上がりやすくなるぞ";
        kyara.kyara_img_name = "tutorial_chara_3";
        kyara.kyara_audio_name = "";
        kyara_info.Add(kyara);

        kyara.kyara_serifu = "あとは…そうだな\n"
            + "勝った人数に応じて\n貰えるアイテムが増える。\n"
            + "さらに強い相手に勝つと貰える\nアイテムもグレードアップだ";
        kyara.kyara_img_name = "tutorial_chara_3";
        kyara.kyara_audio_name = "";
        kyara_info.Add(kyara);

        kyara.kyara_serifu = "よし。まずは右側から\nオーディションで戦う\n"
            + IFCode.ColorStartPink + "ライバル</color>を選んでみな";
        kyara.kyara_img_name = "tutorial_chara_1";
        kyara.kyara_audio_name = "alt_voice_chara_30_11";
        kyara_info.Add(kyara);

        // The audition slides open only after the dialogue controller invokes this callback, so
        // completion is recorded only once both parts finish.
        SingletonMonoBehaviour<KyaraOverSceneDialogueController>.Instance.Initialize(kyara_info, () => {
            OpenTutorialSlidesAudition();
        });
    }

    /// <summary>
    ///プロデューサーレース_チュートリアル
    /// </summary>
    public void OpenTutorialSlides()
    {
        // Slide resource names are shown in list order. The completion callback sets PuRe_tutorial
        // to 1, so later enables skip this flow.
        var slides = new List<string>();
        slides.Add("event_pu_re_tutorial_1");
        slides.Add("event_pu_re_tutorial_2");
        slides.Add("event_pu_re_tutorial_3");
        slides.Add("event_pu_re_tutorial_4");
        slides.Add("event_pu_re_tutorial_5");

        SingletonMonoBehaviour<SlideWinController>.Instance.Initialize(slides, () => {
            PlayerPrefs.SetInt("PuRe_tutorial", 1);
        });
    }

    /// <summary>
    ///オーディション_チュートリアル
    /// </summary>
    public void OpenTutorialSlidesAudition()
    {
        var slides = new List<string>();
        slides.Add("tutorial_audition_1");
        slides.Add("tutorial_audition_2");
        slides.Add("tutorial_audition_3");
        slides.Add("tutorial_audition_4_1");
        slides.Add("tutorial_audition_4_2");

        // Setting Rival_tutorial to 1 here ends the rival flow. Until this runs, each enable
        // replays both the dialogue and the slides.
        SingletonMonoBehaviour<SlideWinController>.Instance.Initialize(slides, () => {
            PlayerPrefs.SetInt("Rival_tutorial", 1);
        });
    }
}
