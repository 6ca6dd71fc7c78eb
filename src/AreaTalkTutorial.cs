/*
 * Plays a one-time area-talk tutorial each time the component is enabled, gated by the PlayerPrefs
 * integer "SpotTalk_tutorial". A missing key or a stored 0 starts a seven-line character dialogue.
 * OpenSenseiHelp hands that list to KyaraOverSceneDialogueController with OpenTutorialSlides as
 * its follow-up, and OpenTutorialSlides hands three slide names to SlideWinController with a
 * callback that stores 1. Any other stored value only logs, so the tutorial repeats on every
 * enable until that last callback has run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AreaTalkTutorial : MonoBehaviour
{
    void OnEnable()
    {
        DetectStorytutorial();
    }

	//まだチュートリアルを遊んでいなかったら再生する
	public void DetectStorytutorial()
	{
		// Any stored value other than 0, not only 1, counts as already seen and skips the
		// tutorial.
		if (!PlayerPrefs.HasKey("SpotTalk_tutorial") || PlayerPrefs.GetInt("SpotTalk_tutorial") == 0)
		{
			// Writing 0 creates the key on a first run; it stays 0 until the slides' completion
			// callback stores 1.
			PlayerPrefs.SetInt("SpotTalk_tutorial", 0);
			OpenSenseiHelp();
		}
		else
		{
			Debug.Log("<color=Cyan> No Tutorial!!!!!!!</color>");
		}
	}

	//先生の解説を再生する
	void OpenSenseiHelp()
	{
		var kyaraDialogueList = new List<KyaraDialogueInfo>();

		KyaraDialogueInfo kd;

		kd = new KyaraDialogueInfo ();
		kd.kyara_serifu = "うおっと、特待生\nいつの間に\n" + IFCode.ColorStartPink + "学園の外</color>に？";
		kd.kyara_img_name = "tutorial_chara_5";
		kd.kyara_audio_name = "alt_voice_chara_30_10";

		kyaraDialogueList.Add (kd);
        kd.kyara_serifu = "特待生はこの街に\n来たばかりだろ\nま、俺が軽く紹介してやろう\n" + IFCode.ColorStartPink + "広い街</color>だから\n最初はみんな迷うんだ";
		kd.kyara_img_name = "tutorial_chara_1";
		kd.kyara_audio_name = string.Empty;

		kyaraDialogueList.Add (kd);
		kd.kyara_serifu = "見ての通り、ここは\n自然いっぱいの学園都市で\n二次元カルチャーは\nなんでもござれ、だ";
		kd.kyara_img_name = "tutorial_chara_3";
		kd.kyara_audio_name = "alt_voice_chara_30_4";

		kyaraDialogueList.Add (kd);
		kd.kyara_serifu = "要は声優を目指す\nウチの生徒にとっちゃ\n最高の街\nそれがここ、" + IFCode.ColorStartPink + "十王子市</color>なんだ。\n俺は好きだぜ、この街の空気";
		kd.kyara_img_name = "tutorial_chara_4";
		kd.kyara_audio_name = string.Empty;

		kyaraDialogueList.Add (kd);
		kd.kyara_serifu = "さて、この街のいたるところに\n" + IFCode.ColorStartPink + "宝石が丘の生徒</color>がいるぜ。\n生徒たちのトークを読むと\n" + IFCode.ColorStartPink + "ユニットランク</color>が上がり\n" + IFCode.ColorStartPink + "ユニットストーリー</color>が解放される";
		kd.kyara_img_name = "tutorial_chara_1";
		kd.kyara_audio_name = "alt_voice_chara_30_11";

		kyaraDialogueList.Add (kd);
        kd.kyara_serifu = "生徒たちの普段の顔を\nしっかり知ってみて欲しい";
		kd.kyara_img_name = "tutorial_chara_3";
		kd.kyara_audio_name = string.Empty;

		kyaraDialogueList.Add (kd);
		kd.kyara_serifu = "さあ、特待生\nお前の出番だ。\n片っ端から、声をかけてきな";
		kd.kyara_img_name = "tutorial_chara_3";
		kd.kyara_audio_name = "alt_voice_chara_30_8";

		kyaraDialogueList.Add (kd);

		// OpenTutorialSlides is passed as the follow-up action, so the slides are reached only
		// through the dialogue controller.
		KyaraOverSceneDialogueController.Instance.Initialize (kyaraDialogueList, OpenTutorialSlides);
	}

	//チュートリアルのスライドを表示する
	void OpenTutorialSlides()
	{
        var kyaraSp = new List<string>();

		kyaraSp.Add ("tutorial_sptalk_1");
		kyaraSp.Add ("tutorial_sptalk_2");
		kyaraSp.Add ("tutorial_sptalk_3");

        // The key is set inside the completion callback rather than when the tutorial starts, so
        // leaving before this callback runs makes the tutorial play again on the next enable.
        SlideWinController.Instance.Initialize(kyaraSp, () => { PlayerPrefs.SetInt("SpotTalk_tutorial", 1); });
    }
}
