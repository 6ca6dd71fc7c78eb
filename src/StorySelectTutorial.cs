/*
 * Drives the story-select tutorial through chained character dialogues and slide windows. Each
 * step builds its content and passes the next step as the completion callback to
 * KyaraOverSceneDialogueController or SlideWinController. StorySelectTutorial1 leads to slides 1
 * to 6, then to StorySelectTutorial1_1, which then shows the Tutorial1 panel. Progress is kept in
 * the PlayerPrefs key StorySelect_tutorial: StorySelectTutorial2 stores 2 when it starts, while
 * StorySelectTutorial4 and OpenTutorialSlides10 store 11 when they end.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using fentaNor;

public class StorySelectTutorial : SingletonMonoBehaviour<StorySelectTutorial>
{

	/// <summary>
	/// This panel is shown when the StorySelectTutorial1_1 dialogue finishes.
	/// </summary>
	public GameObject Tutorial1;
	/// <summary>
	/// OpenTutorial2 makes this object's Button non-interactable.
	/// </summary>
	public GameObject Tutorial2Close;


	public void StorySelectTutorial1(){
		// One dia variable is refilled and added for each line, and each entry sets the text,
		// portrait image and voice clip; some entries set the audio name to an empty string.
		var diaList = new List<KyaraDialogueInfo>();
		var dia = new KyaraDialogueInfo();
		dia.kyara_serifu ="順調に進んでるな？\nここはストーリーの宝庫だ"; dia.kyara_img_name="tutorial_chara_3"; dia.kyara_audio_name="alt_voice_chara_30_8";diaList.Add(dia);
		// The pink terms are built by joining IFCode.ReturnColorStringPink results into the line.
		dia.kyara_serifu = "生徒たちの思い出の詰まった\n"+IFCode.ReturnColorStringPink("ユニットストーリー")+"や\nカードの親密度をあげれば\n"+IFCode.ReturnColorStringPink("オフレコストーリー") + "も読める";dia.kyara_img_name="tutorial_chara_6"; dia.kyara_audio_name="";diaList.Add(dia);
		dia.kyara_serifu ="ま、色々あるから\n頑張ってみな"; dia.kyara_img_name="tutorial_chara_1"; dia.kyara_audio_name="alt_voice_chara_30_11";diaList.Add(dia);

		// The completion callback opens the slide window, which continues the chain.
		SingletonMonoBehaviour<KyaraOverSceneDialogueController>.Instance.Initialize(diaList,()=> OpenTutorialSlides());
	}

	public void OpenTutorialSlides(){
		// These are the names of the six slides passed to the slide window.
		var diaList = new List<string>(){
			"tutorial_story_1",
			"tutorial_story_2",
			"tutorial_story_3",
			"tutorial_story_4",
			"tutorial_story_5",
			"tutorial_story_6"
		};

		// When the slides end, the second dialogue starts.
		SingletonMonoBehaviour<SlideWinController>.Instance.Initialize(diaList,()=>StorySelectTutorial1_1());
	}
	/// <summary>
	/// This shorter run shows only the last two slides of the full set, and finishing it stores
	/// step 11, the same value StorySelectTutorial4 stores.
	/// </summary>
	public void OpenTutorialSlides10(){
		var diaList = new List<string>(){
			"tutorial_story_5",
			"tutorial_story_6"
		};

		SingletonMonoBehaviour<SlideWinController>.Instance.Initialize(diaList,()=> PlayerPrefs.SetInt ("StorySelect_tutorial", 11));
	}

	public void StorySelectTutorial4(){
		var diaList = new List<KyaraDialogueInfo>();
		var dia = new KyaraDialogueInfo();
		dia.kyara_serifu ="よし、ユニスト読了\nおつかれさん。\nどうだー？ワクワクしたかー？"; dia.kyara_img_name="tutorial_chara_3"; dia.kyara_audio_name="alt_voice_chara_30_8";diaList.Add(dia);
		dia.kyara_serifu = "「次の話が読みたくなった」？\nあー…\nユニストを読み進めるためには\n"+IFCode.ReturnColorStringPink("ユニットランク")+"を上げる必要がある"; dia.kyara_img_name="tutorial_chara_5"; dia.kyara_audio_name="alt_voice_chara_30_9";diaList.Add(dia);
		dia.kyara_serifu ="ユーザーランクとは別の、\nユニットごとの\n６つのランクのことだ"; dia.kyara_img_name="tutorial_chara_1"; dia.kyara_audio_name="";diaList.Add(dia);
		dia.kyara_serifu ="ユニットランクを上げるには\n"+IFCode.ReturnColorStringPink("オーディション")+"か\n"+IFCode.ReturnColorStringPink("スポットトーク")+"を進めればいい。"; dia.kyara_img_name="tutorial_chara_8"; dia.kyara_audio_name="alt_voice_chara_30_13";diaList.Add(dia);
		// kyara_img_name is not assigned here, so this entry keeps the value set on the line
		// above.
		dia.kyara_serifu ="特に"+IFCode.ReturnColorStringPink("スポットトーク")+"はオススメだ\n生徒たちの会話を覗きながら\nユニットランクも上げられる\nまさに一石二鳥だな"; dia.kyara_audio_name="";diaList.Add(dia);
		dia.kyara_serifu ="ただし\n１度見たスポットトークでは\nユニットランクは上昇しないから\n注意するように"; dia.kyara_img_name="tutorial_chara_8"; dia.kyara_audio_name="alt_voice_chara_30_10";diaList.Add(dia);
		dia.kyara_serifu ="じゃ、次の授業でな。\n遅刻すんなよ？"; dia.kyara_img_name="tutorial_chara_3"; dia.kyara_audio_name="alt_voice_chara_30_12";diaList.Add(dia);

		// Step 11 is written only when this dialogue completes; until then the stored step stays
		// unchanged.
		SingletonMonoBehaviour<KyaraOverSceneDialogueController>.Instance.Initialize(diaList, () =>   {PlayerPrefs.SetInt ("StorySelect_tutorial", 11);});
	}

	public void StorySelectTutorial1_1(){
		// This follows the same list-building pattern as StorySelectTutorial1, and these six lines
		// run after the slides.
		var diaList = new List<KyaraDialogueInfo>();
		var dia = new KyaraDialogueInfo();
		dia.kyara_serifu ="特待生、お前に\n一つ大事なことを言い忘れた。"; dia.kyara_img_name="tutorial_chara_8"; dia.kyara_audio_name="alt_voice_chara_30_5";diaList.Add(dia);
		dia.kyara_serifu ="ストーリーを進めるにしても\n何から読むか迷うだろー？\nそこで、だ。"; dia.kyara_img_name="tutorial_chara_8"; dia.kyara_audio_name="alt_voice_chara_30_22";diaList.Add(dia);
		dia.kyara_serifu ="まずは\n"+IFCode.ReturnColorStringPink("ユニットストーリー")+"から\n進めてみな。"; dia.kyara_img_name="tutorial_chara_1"; dia.kyara_audio_name="";diaList.Add(dia);
		dia.kyara_serifu ="ユニットストーリー\n通称"+IFCode.ReturnColorStringPink("ユニスト")+"では\nウチを代表する６ユニットの\n"+IFCode.ReturnColorStringPink("結成秘話") + "を知ることができる";dia.kyara_img_name="tutorial_chara_1"; dia.kyara_audio_name="";diaList.Add(dia);
		dia.kyara_serifu ="覚悟しとけよ？\n明るいだけじゃない\n青春てんこ盛りだ。"; dia.kyara_img_name="tutorial_chara_6"; dia.kyara_audio_name="alt_voice_chara_30_11";diaList.Add(dia);
		dia.kyara_serifu ="時系列で言えば\nメインストーリーは"+IFCode.ReturnColorStringPink("ユニストの後") + "\nの話だから、\nまずユニストで\"推し\"を見つけな\nいいな？これは俺との約束だ。"; dia.kyara_img_name="tutorial_chara_3"; dia.kyara_audio_name="alt_voice_chara_30_10";diaList.Add(dia);
		// This ends the chain by activating the Tutorial1 panel.
		SingletonMonoBehaviour<KyaraOverSceneDialogueController>.Instance.Initialize(diaList, () =>   OpenTutorial1());
	}

	/// <summary>
	/// The close button of the second panel is made non-interactable before the dialogue starts.
	/// Nothing here turns it back on. The step is stored as 2, which the end of a story read moves
	/// on to 4.
	/// </summary>
	public void StorySelectTutorial2(){
		// The step is stored before the dialogue is shown, so it is saved even if the dialogue is
		// never finished.
		PlayerPrefs.SetInt ("StorySelect_tutorial", 2);
		OpenTutorial2();
		var diaList = new List<KyaraDialogueInfo>();
		var dia = new KyaraDialogueInfo();
		dia.kyara_serifu ="ユニストは、どのユニットから\n進めてもOKだ。\n……でもいざ選ぶとなると\n迷うだろ？\n今回だけオススメを伝授しよう"; dia.kyara_img_name="tutorial_chara_3"; dia.kyara_audio_name="alt_voice_chara_30_9";diaList.Add(dia);
		dia.kyara_serifu =IFCode.ReturnColorStringPink("Hot-blood") + "は目を離せない\n宝石が丘でも特に\nストイックで一匹狼な奴らだしな"; dia.kyara_img_name="tutorial_chara_1"; dia.kyara_audio_name="alt_voice_chara_30_7";diaList.Add(dia);
		dia.kyara_serifu =IFCode.ReturnColorStringPink("Re:Fly") + "も必見だな\nウチでも特に変人が集まった\n先輩後輩ユニットだ"; dia.kyara_img_name="tutorial_chara_6"; dia.kyara_audio_name="";diaList.Add(dia);
		dia.kyara_serifu =IFCode.ReturnColorStringPink("エメ☆カレ") + "もおすすめだ\nアイドル声優の表も裏も\n痛いほど感じると思うぜ"; dia.kyara_img_name="tutorial_chara_8"; dia.kyara_audio_name="alt_voice_chara_30_23";diaList.Add(dia);
		dia.kyara_serifu =IFCode.ReturnColorStringPink("MAISY") + "は要注目だ\n幼馴染たちってのには\nどうも弱くてね"; dia.kyara_img_name="tutorial_chara_6"; dia.kyara_audio_name="";diaList.Add(dia);
		dia.kyara_serifu =IFCode.ReturnColorStringPink("Prid's") + "も注目の的だな\n文句なしの実力トップだが\n実は色々抱えまくってるぞ"; dia.kyara_img_name="tutorial_chara_8"; dia.kyara_audio_name="alt_voice_chara_30_13";diaList.Add(dia);
		dia.kyara_serifu =IFCode.ReturnColorStringPink("drop") + "も見逃せないな\nウチの問題児集団だが、\nこれも可愛いもんなんだ。"; dia.kyara_img_name="tutorial_chara_1"; dia.kyara_audio_name="";diaList.Add(dia);
		dia.kyara_serifu ="要は全部オススメだな！\nま、俺にとっちゃみんな\n大事な可愛い生徒たちだから\nまずは直感でユニットを選んでみな"; dia.kyara_img_name="tutorial_chara_3"; dia.kyara_audio_name="alt_voice_chara_30_11";diaList.Add(dia);
		// With a null callback, nothing follows this dialogue from here.
		SingletonMonoBehaviour<KyaraOverSceneDialogueController>.Instance.Initialize(diaList, null);
	}

	public void OpenTutorial1(){
		// The activation is null-checked, so an unassigned Tutorial1 is skipped.
		PublicMethodStory.SetActiveIfExists(Tutorial1,true);
	}

	public void OpenTutorial2(){
		// The button stays visible but ignores clicks, and GetComponent here expects
		// Tutorial2Close to carry a Button.
		Tutorial2Close.GetComponent<Button> ().interactable = false;
	}



	public void StorySelectTutorial5(){
	}

	public void StorySelectTutorial6(){
	}

	public void StorySelectTutorial7(){
	}

	public void StorySelectTutorial8(){
	}

}
