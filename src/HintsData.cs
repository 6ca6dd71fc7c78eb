/*
 * Builds the in-game hint dialogues. Each public DispHint_ method fills a new
 * List<KyaraDialogueInfo> with entries, each holding an image name, an audio name and a text, and
 * then passes that list to KyaraOverSceneDialogueController.Instance.Initialize. That call is the
 * only place the data leaves the method. The methods share no fields: one local KyaraDialogueInfo,
 * kdi, is overwritten field by field and added once per entry, so the list order follows the
 * source order. DispHint_Home is the only method that chains a follow-up step, DispHintSlide_Home,
 * which opens SlideWinController with two slide keys; every other method passes null. Highlighted
 * phrases are spliced into the text between IFCode.ColorStartPink and IFCode.ColorEnd.
 */
using UnityEngine;
using System.Collections.Generic;
using fentaNor;
/// <summary>
/// A MonoBehaviour that keeps no state of its own. Every method is public except the slide step.
/// Each call builds its list from scratch, so calling a hint twice does not stack entries from an
/// earlier call.
/// </summary>
public class HintsData : MonoBehaviour
{

	/// <summary>
	/// ほーむヒント
	/// </summary>
	public void DispHint_Home()
	{
		//イラストセリフはここで

		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		// This single KyaraDialogueInfo is refilled and added again for all six entries below.
		// Every block sets all three fields before its Add. A new block must do the same, or it
		// keeps whatever the previous entry left in kdi.
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();
		// The image names in this class all start with "tutorial_". The remaining parts vary per
		// entry, and the image can change between entries of the same method, as it does on the
		// fourth entry here.
		kdi.kyara_img_name = "tutorial_arata_main";
		kdi.kyara_audio_name = "alt_voice_chara_1_7";
		// The \n escapes split the text into short lines inside the literal. Pieces are joined
		// with +, so a source line break adds nothing to the text. Only a \n does.
		kdi.kyara_serifu = "ハテナボタンを押すと、\n" +
			"こうやってヒントが\n" +
			"表示されるよ。\n" +
			"わからないことがあったら\n" +
			"ヒントボタンを押してみて！";

		// List.Add appends, so this entry is first. Moving a whole block moves its place in the
		// sequence that Initialize receives.
		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_arata_main";
		kdi.kyara_audio_name = "";
		// The phrase between IFCode.ColorStartPink and IFCode.ColorEnd is the highlighted part. In
		// this method each start value is closed by its end value before the next highlighted
		// phrase opens, and a new highlight should keep that pairing.
		kdi.kyara_serifu = "ホームに表示される声優は\n" +
			"学生寮のユニット編成にある\n" +
			IFCode.ColorStartPink + "推しメン編成" + IFCode.ColorEnd + "で変更が\n" +
			"できるんだ！";

		kyara_dig.Add(kdi);
		kdi.kyara_img_name = "tutorial_arata_main";
		// The third entry has two separate highlighted phrases plus a third on the next line, so
		// three start/end pairs are joined into one string.
		kdi.kyara_audio_name = "alt_voice_chara_1_9";
		// The dangling semicolon on its own line below ends the whole concatenation. Each piece
		// above belongs to this one assignment.
		kdi.kyara_serifu = "画面右の" +
			IFCode.ColorStartPink + "MAPボタン" + IFCode.ColorEnd + "からは\n" +
			IFCode.ColorStartPink + "スポットトーク" + IFCode.ColorEnd + "が見れるよ！\n" +
			"俺たちの" +
			IFCode.ColorStartPink + "日常" + IFCode.ColorEnd + "を覗けちゃうんだ"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_arata_laugh1";
		// This entry switches to a different image name than the entries around it. The image is
		// chosen per entry, not once per method.
		kdi.kyara_audio_name = "alt_voice_chara_1_8";
		kdi.kyara_serifu = "左側の" +
			IFCode.ColorStartPink + "Twiineボタン" + IFCode.ColorEnd + "からは\n" +
			"声優たちの" +
			IFCode.ColorStartPink + "つぶやき" + IFCode.ColorEnd + "が見れるよ。\n" +
			"俺のつぶやき見てくれると\n"
			+ "嬉しいな！"
			;
		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_arata_main";
		kdi.kyara_audio_name = "";
		// The fifth and sixth entries both point to the same highlighted place. Their order
		// matters because the sixth text begins with まずは, following on from the fifth.
		kdi.kyara_serifu = "最初にどこに行こうか迷っちゃう\n" +
			"けど、迷ったらとりあえず\n" +
			IFCode.ColorStartPink + "スタジオ" + IFCode.ColorEnd + "へ！"
			;
		kyara_dig.Add(kdi);
		kdi.kyara_img_name = "tutorial_arata_laugh2";
		kdi.kyara_audio_name = "alt_voice_chara_1_6";
		kdi.kyara_serifu = "まずはスタジオで、インプロと\n" +
			"オーディションをプレイして\n" +
			IFCode.ColorStartPink + "ストーリー" + IFCode.ColorEnd + "を読もう！"
			;
		kyara_dig.Add(kdi);

		// The second argument hands control onward to DispHintSlide_Home. In this class, this
		// callback is the only reference to the private slide method, so the slides can only
		// follow the home dialogue.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, DispHintSlide_Home);
	}

	/// <summary>
	/// スライド2枚
	/// </summary>
	void DispHintSlide_Home()
	{
		//スライドのテキストはここで

		List<string> slide_texts = new List<string>();
		// Slide keys are plain strings and go into the list in display order: "hint_home_1" first,
		// then "hint_home_2". Renaming or reordering them changes what
		// SlideWinController.Initialize receives.
		slide_texts.Add("hint_home_1");
		slide_texts.Add("hint_home_2");
		// Passing null here chains nothing after the slides. The sequence ends: home dialogue,
		// then two slides, then stop.
		SlideWinController.Instance.Initialize(slide_texts, null);
	}

	/// <summary>
	/// Three entries about the present box and the IP box, all with images sharing one
	/// "tutorial_shin_" prefix. Nothing is chained after them.
	/// </summary>
	public void DispHint_Present()
	{
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();
		kdi.kyara_img_name = "tutorial_shin_laugh1";
		kdi.kyara_audio_name = "alt_voice_chara_3_1";
		// The line break sits inside the highlighted span, between ColorStartPink and ColorEnd.
		// The phrase wraps without the highlight being closed first.
		kdi.kyara_serifu = "プレゼントBOXには" +
		IFCode.ColorStartPink + "受け取り\n期限" + IFCode.ColorEnd + "があるからプレゼントが\n消える前に受け取れよ！";

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_shin_main";
		kdi.kyara_audio_name = "alt_voice_chara_3_6";
		kdi.kyara_serifu = "IPBOXにはフレンドから\n" +
		"送られてきた" + IFCode.ColorStartPink + "IP" + IFCode.ColorEnd + "が入ってるぞ。\n" +
		"IPが満タンの状態だと受け\n取れないから注意な！";

		kyara_dig.Add(kdi);
		// Every field is reset before this Add, including the audio name, so nothing from the
		// second entry's clip name remains.
		kdi.kyara_img_name = "tutorial_shin_laugh2";
		kdi.kyara_audio_name = "";
		kdi.kyara_serifu = "そうそう、一括で受け取ると\n" +
		"IPBOX内のIPを" + IFCode.ColorStartPink + "全て受け取る" + IFCode.ColorEnd + "\n" +
		"ことになるから必要以上にIPを\n" +
		"受け取らないよう気をつける\n" +
		"こと。いいな？";
		kyara_dig.Add(kdi);


		// Initialize gets null as its follow-up, so this dialogue closes without opening another
		// window.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}

	/// <summary>
	/// Three entries on daily, weekly and event tasks. The second entry states the reset times as
	/// two separate highlighted phrases.
	/// </summary>
	public void DispHint_Work()
	{
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();
		kdi.kyara_img_name = "tutorial_aoi_main";
		kdi.kyara_audio_name = "alt_voice_chara_12_5";
		// Two highlighted phrases are joined by plain text on the following line, and each opens
		// and closes on its own source line.
		kdi.kyara_serifu = "おしごとには、\n" +
		IFCode.ColorStartPink + "デイリーおしごと" + IFCode.ColorEnd + "と\n" +
		IFCode.ColorStartPink + "ウィークリーおしごと" + IFCode.ColorEnd + "がある。\n" +
		"それぞれこなすことで\n" +
		"色々なアイテムが手に入るそうだ";

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_aoi_main";
		kdi.kyara_audio_name = "";
		// The times are written with full-width digits inside the highlighted text. Changing them
		// changes only the text shown, not any timing in this class.
		kdi.kyara_serifu = "デイリーおしごとは" +
		IFCode.ColorStartPink + "毎日朝４時" + IFCode.ColorEnd + "、\n" +
		"ウィークリーおしごとは\n" +
		IFCode.ColorStartPink + "毎週月曜日の朝４時" + IFCode.ColorEnd + "に更新される";

		kyara_dig.Add(kdi);
		kdi.kyara_img_name = "tutorial_aoi_laugh";
		kdi.kyara_audio_name = "alt_voice_chara_12_6";
		kdi.kyara_serifu = "期間限定でしか挑戦できない\n" +
		IFCode.ColorStartPink + "イベントおしごと" + IFCode.ColorEnd + "もある。\n" +
		"見逃さないよう気をつけるんだな";

		kyara_dig.Add(kdi);


		// Same ending as the other single-step hints: the list plus a null follow-up.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}

	/// <summary>
	/// Two entries on the starter tasks. The first names the reward and the second says what
	/// unlocks afterwards.
	/// </summary>
	public void DispHint_FreshmanWork()
	{
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();

		kdi.kyara_img_name = "tutorial_mamoru_main";
		kdi.kyara_audio_name = "alt_voice_chara_4_12";
		// The highlight opens after "全部終わると、" and closes before the \n that follows "特別なカード". The
		// break therefore falls outside the highlighted span.
		kdi.kyara_serifu = "宝石が丘学園に慣れるために\n" +
		"最初にやってもらう課題だよ。\n" +
		"全部終わると、" +
		IFCode.ColorStartPink + "特別なカード" + IFCode.ColorEnd + "が\n" +
		"貰えるんだ";

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_mamoru_laugh";
		kdi.kyara_audio_name = "";
		// The + at the start of the line continues the expression from the line above. The
		// highlight closes before the trailing "できるよう\nになるよ".
		kdi.kyara_serifu = "新入生おしごとが終わると、\n"
		+ IFCode.ColorStartPink + "通常のおしごとに挑戦" + IFCode.ColorEnd + "できるよう\nになるよ"
		;

		kyara_dig.Add(kdi);

		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}

	/// <summary>
	/// Two entries on sending and receiving IP between friends. The second entry refers to the same
	/// IP box that DispHint_Present describes.
	/// </summary>
	public void DispHint_Friend()
	{
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();

		kdi.kyara_img_name = "tutorial_tsubaki_main";
		kdi.kyara_audio_name = "alt_voice_chara_6_2";
		// The second highlight spans a \n ("自分の\nIPも１人につき３回復"), so the highlighted phrase covers
		// two displayed lines.
		kdi.kyara_serifu = "フレンドになると、" +
		IFCode.ColorStartPink + "１日１回" + IFCode.ColorEnd + "IP\n" +
		"を送れるよ。IPを送ると" +
		IFCode.ColorStartPink + "自分の\nIPも１人につき３回復" + IFCode.ColorEnd + "するから\n毎日送った方がいいんじゃない？";

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_tsubaki_laugh1";
		kdi.kyara_audio_name = "";
		// Leading + operators carry this three-line concatenation. Removing one would break the
		// expression rather than drop a line.
		kdi.kyara_serifu = "フレンドから送られたIPは、\n"
		+ IFCode.ColorStartPink + "プレゼントBOXのIPBOX" + IFCode.ColorEnd + "に\n送られるよ。自分のIPが、\n"
		+ IFCode.ColorStartPink + "MAXじゃない時" + IFCode.ColorEnd + "にしか受け取れ\nないから注意して";

		kyara_dig.Add(kdi);


		// No follow-up; this list ends the hint.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}

	//みんなのヒント
	public void DispHint_SpotTalk()
	{
		// Four entries on the spot-talk feature. Images alternate among several "tutorial_shiroh_"
		// names while the text builds from what it is, to what reading it raises, to when new
		// talks appear.
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();
		kdi.kyara_img_name = "tutorial_shiroh_wink";
		kdi.kyara_audio_name = "alt_voice_chara_18_2";
		// The text begins directly with IFCode.ColorStartPink. The highlight is the very first
		// piece of the string, with no plain text before it.
		kdi.kyara_serifu =
		IFCode.ColorStartPink + "スポットトーク" + IFCode.ColorEnd + "では、\n" +
		"いろんな場所にいるみんなの\n" +
		"会話を見ることができるんだ☆";

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_shiroh_main";
		kdi.kyara_audio_name = "";
		kdi.kyara_serifu = "スポットトークを読むと、\n" +
		"そのメンバーの所属する\n" +
		"ユニットの" + IFCode.ColorStartPink + "ユニットランク" + IFCode.ColorEnd + "と、\n" +
		IFCode.ColorStartPink + "ユーザーランク" + IFCode.ColorEnd + "が上げられるよ！"
		;
		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_shiroh_main";
		kdi.kyara_audio_name = "alt_voice_chara_18_15";
		// Two highlighted words sit side by side, separated only by the plain "や", so two
		// start/end pairs appear on one source line.
		kdi.kyara_serifu =
		IFCode.ColorStartPink + "インプロ" + IFCode.ColorEnd + "や" + IFCode.ColorStartPink + "オーディション" + IFCode.ColorEnd + "を\n" +
		"するとスポットトークに\n" +
		"表示される声優たちの場所が\n" +
		"変わるから、新しいトークが\n" +
		"読めるようになるよ";

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_shiroh_laugh";
		kdi.kyara_audio_name = "alt_voice_chara_18_12";
		kdi.kyara_serifu =
		"スポットトークに出てくる\n" +
		"声優たちは、" +
		IFCode.ColorStartPink + "インプロのホスト" + IFCode.ColorEnd + "が\n" +
		"解放されると増えていくみたい！\n" +
		"みんなの日常を\n" +
		"覗き見しちゃおう☆"
		;

		kyara_dig.Add(kdi);


		// Passing null ends the sequence after the fourth entry.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}

	/// <summary>
	/// Four entries introducing the story categories. The first three each open on or contain one
	/// highlighted category name, and the fourth names a preferred one.
	/// </summary>
	public void DispHint_StoryChoice()
	{
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();

		kdi.kyara_img_name = "tutorial_chihiro_main";
		kdi.kyara_audio_name = "alt_voice_chara_11_1";
		// This text runs over five \n-separated lines, with the highlighted category name on its
		// own source line in the middle.
		kdi.kyara_serifu = "ここからそれぞれのストーリーを\n" +
		"読むことができるんだ。\n" +
		IFCode.ColorStartPink + "メインストーリー" + IFCode.ColorEnd + "では、\n" +
		"特待生が入学してからの\n" +
		"宝石が丘学園での物語が";

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_chihiro_laugh1";
		kdi.kyara_audio_name = "";
		kdi.kyara_serifu = IFCode.ColorStartPink + "ユニットストーリー" + IFCode.ColorEnd + "では、\n" +
		"学園に存在する６つのユニットの\n" +
		"結成秘話が語られている";

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_chihiro_suggestive";
		kdi.kyara_audio_name = "alt_voice_chara_11_15";
		// The image and audio here differ from the first two entries, and the text again leads
		// with a highlighted name.
		kdi.kyara_serifu = IFCode.ColorStartPink + "オフレコストーリー" + IFCode.ColorEnd + "は\n" +
		"カードの親密度を上げると\n" +
		"解放することができるんだ。\n" +
		"他のストーリーでは見られない\n" +
		"表情が見られるかもな"
		;
		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_chihiro_main";
		kdi.kyara_audio_name = "alt_voice_chara_11_13";
		kdi.kyara_serifu = "どれから読んだらいいか\n" +
		"迷うよな。\n" +
		"俺のオススメは、そうだな…\n" +
		"推しユニットを見つけるための\n" +
		"ユニットストーリーだ"
		;
		kyara_dig.Add(kdi);

		// Null follow-up; the four entries are the whole hint.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}

	/// <summary>
	/// Two entries: how stories are unlocked, then how progressing the main story relates to
	/// unlocking hosts.
	/// </summary>
	public void DispHint_MainStory()
	{
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();
		kdi.kyara_img_name = "tutorial_ren_main";
		kdi.kyara_audio_name = "alt_voice_chara_7_9";
		kdi.kyara_serifu = "ストーリーは" +
		IFCode.ColorStartPink + "ユーザーランク" + IFCode.ColorEnd + "を\n" +
		"上げることで解放される。\n" +
		"ランク上げは\n" +
		IFCode.ColorStartPink + "インプロ" + IFCode.ColorEnd + "がオススメだ"
		;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_ren_laugh1";
		kdi.kyara_audio_name = "";
		// The literal "メインストーリーを進めると \n" has a space before its line break. That space is part of
		// the text passed on.
		kdi.kyara_serifu = "メインストーリーを進めると \n" +
		IFCode.ColorStartPink + "インプロのホスト" + IFCode.ColorEnd + "もどんどん解放\n" +
		"されてくぞ。逆に言えば新しい\n" +
		"ホストを解放したいときはメイン\n" +
		"を進めるのがいいってことだな"
		;
		kyara_dig.Add(kdi);



		// The blank lines above do not affect the list. Only the two Add calls do.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}

	/// <summary>
	/// Three entries on unit ranks. The third combines the two highlighted sources named in the
	/// first two.
	/// </summary>
	public void DispHint_UnitStory()
	{
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();
		kdi.kyara_img_name = "tutorial_tomoe_main";
		kdi.kyara_audio_name = "alt_voice_chara_28_7";
		// Two highlighted phrases sit in one entry, on separate source lines with plain text
		// between them.
		kdi.kyara_serifu = "ユニットストは" +
		IFCode.ColorStartPink + "ユニットランク" + IFCode.ColorEnd + "を\n" +
		"あげることで解放されるよ♪\n" +
		"ランクはそれぞれのユニットの\n" + 
		"スタジオで行う" + IFCode.ColorStartPink + "オーディション" + IFCode.ColorEnd + "で\n" +
		"あげることができるよ♡";

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_tomoe_main";
		kdi.kyara_audio_name = "";
		// The \n inside "ユニットランク\n経験値" falls within the highlight, so both displayed lines of that
		// phrase are marked.
		kdi.kyara_serifu = IFCode.ColorStartPink + "スポットトーク" + IFCode.ColorEnd + "を読むことでも、\n" +
		"出てきた子が所属する\n" +
		"ユニットの" + IFCode.ColorStartPink + "ユニットランク\n経験値" + IFCode.ColorEnd + "を獲得できるよ♪"
		;
		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_tomoe_laugh";
		kdi.kyara_audio_name = "alt_voice_chara_28_14";
		kdi.kyara_serifu = IFCode.ColorStartPink + "オーディション" + IFCode.ColorEnd + "と\n" + 
		IFCode.ColorStartPink + "スポットトーク" + IFCode.ColorEnd + "で\n" +
		"ユニットランクを上げて、\n" +
		"ユニットストーリーを読もう！"
		;
		kyara_dig.Add(kdi);

		// Null follow-up; nothing opens after this dialogue.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}

	/// <summary>
	/// Two entries on event stories, the first with two highlighted phrases and the second with
	/// none.
	/// </summary>
	public void DispHint_EventStory()
	{
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();

		kdi.kyara_img_name = "tutorial_sora_main";
		kdi.kyara_audio_name = "alt_voice_chara_19_20";
		// The first highlight wraps across a \n ("イベントアイテム\nを集めることで解放"). The second opens at the
		// end of one source line and closes on the next.
		kdi.kyara_serifu = "イベント期間に" + IFCode.ColorStartPink + "イベントアイテム\nを集めることで解放" + IFCode.ColorEnd + "されるよ。\n" +
		"イベント中に解放した\n" +
		"ストーリーは、" + IFCode.ColorStartPink + "いつでも\n" +
		"読み返せる" + IFCode.ColorEnd + "んだ"
		;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_sora_laugh2";
		kdi.kyara_audio_name = "";
		kdi.kyara_serifu = "イベントに参加して、俺たちの\n" +
		"限定ストーリーを解放してみて"
		;

		kyara_dig.Add(kdi);

		// Ends with the list and a null follow-up, like the other single-step hints.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}

	/// <summary>
	/// Four entries on raising intimacy and unlocking its cap. The last two build on each other,
	/// going from needing the cap raised to how it is raised.
	/// </summary>
	public void DispHint_OffRecoStory()
	{
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();
		kdi.kyara_img_name = "tutorial_momose_suggestive";
		kdi.kyara_audio_name = "alt_voice_chara_13_10";
		kdi.kyara_serifu = "カードの" + IFCode.ColorStartPink + "親密度" + IFCode.ColorEnd + "を上げると\n" +
		"次のお話が読めるようになるよ。\n" +
		"親密度を上げる方法は色々だけど\n" +
		IFCode.ColorStartPink + "差し入れ" + IFCode.ColorEnd + "をするのがオススメ♪";

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_momose_laugh1";
		kdi.kyara_audio_name = "alt_voice_chara_13_4";
		kdi.kyara_serifu = "差し入れアイテムは散策や\n" +
		"オーディションで手に入る\n" +
		"みたい。\n" +
		"俺も君からの差し入れ欲しいな〜";

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_momose_main";
		kdi.kyara_audio_name = "";
		// Two highlighted phrases in a row ("親密度の上限" and "解放") are kept separate, with plain "を\n"
		// between them.
		kdi.kyara_serifu = "あ、オフレコストーリーを\n" +
		"全部読むためには、\n" +
		"カードの" + IFCode.ColorStartPink + "親密度の上限" + IFCode.ColorEnd + "を\n" +
		IFCode.ColorStartPink + "解放" + IFCode.ColorEnd + "しないといけないんだ";

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_momose_laugh1";
		kdi.kyara_audio_name = "alt_voice_chara_13_5";
		kdi.kyara_serifu = "親密度の上限の解放には、\n" +
		"学生寮で" + IFCode.ColorStartPink + "CVレッスン" + IFCode.ColorEnd + "をして\n" +
		IFCode.ColorStartPink + "クラスアップ" + IFCode.ColorEnd + "する必要があるから\n" +
		"一緒にレッスン頑張ろうね"
		;
		kyara_dig.Add(kdi);

		// Null follow-up; this list is the whole hint.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}

	// 学生寮
	public void DispHint_Dorm()
	{
		// Five entries giving a tour of the dormitory's sub-screens. Each one after the first
		// leads with a highlighted section name.
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();

		kdi.kyara_img_name = "tutorial_midori_main";
		kdi.kyara_audio_name = "alt_voice_chara_21_4";
		kdi.kyara_serifu = "ここではユニットの編成や、\n" +
		"カードの育成ができるんだ";

		kyara_dig.Add(kdi);
		// The image name here repeats the first entry's, but it is still assigned explicitly, as
		// every block in this class does.
		kdi.kyara_img_name = "tutorial_midori_main";
		kdi.kyara_audio_name = "";
		kdi.kyara_serifu = IFCode.ColorStartPink + "ユニット編成" + IFCode.ColorEnd + "では\n" +
		"インプロとオーディションに\n" +
		"挑戦するユニットとか、\n" +
		"ホームに表示される\n" +
		"推しメンユニットを変更できるよ"
		;

		kyara_dig.Add(kdi);


		kdi.kyara_img_name = "tutorial_midori_laugh2";
		// This audio name is used again by the fifth entry. The same clip name may appear more
		// than once in one list.
		kdi.kyara_audio_name = "alt_voice_chara_21_3";
		kdi.kyara_serifu = IFCode.ColorStartPink + "レッスン" + IFCode.ColorEnd + "ではct.や審査スキルを\n" +
		"上げて、カードを強くできるよ。\n" +
		IFCode.ColorStartPink + "CVレッスン" + IFCode.ColorEnd + "でも専用のアイテム\n" +
		"を使ってカードを強くできるんだ";

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_midori_laugh1";
		kdi.kyara_audio_name = "alt_voice_chara_21_2";
		// The highlight here wraps over a \n, covering "５回やると" and "カードの絵柄が変わる" as one span.
		kdi.kyara_serifu = "あ、CVレッスンは" + IFCode.ColorStartPink + "５回やると\n" +
		"カードの絵柄が変わる" + IFCode.ColorEnd + "んだって。\n" +
		"ワクワクするよね！"
		;

		kyara_dig.Add(kdi);


		kdi.kyara_img_name = "tutorial_midori_main";
		kdi.kyara_audio_name = "";
		// Two highlighted section names appear in one entry, with plain text between them on a
		// separate source line.
		kdi.kyara_serifu = IFCode.ColorStartPink + "差し入れ" + IFCode.ColorEnd + "ではアイテムを差し入れ\n" +
		"することで親密度とインプロ値を\n" +
		"上げたり…あと、" + IFCode.ColorStartPink + "リテイク" + IFCode.ColorEnd + "では\n" +
		"手持ちのカードとレアピースを\n" +
		"交換できるみたいだ"
		;

		kyara_dig.Add(kdi);


		kdi.kyara_img_name = "tutorial_midori_main";
		kdi.kyara_audio_name = "alt_voice_chara_21_3";
		kdi.kyara_serifu = "そうそう、\n" +
		IFCode.ColorStartPink + "声優一覧" + IFCode.ColorEnd + "では今持ってるカードを\n" +
		"全部見られるんだ。\n" +
		"ソートの条件を変更すると探しや\n" +
		"すくなるから、試してみてね"
		;
		kyara_dig.Add(kdi);

		// Null follow-up after the fifth entry.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}


	// ユニット編成（推しメン以外）
	public void DispHint_UnitChoice()
	{
		// Two entries on unit formation. Both audio names here appear again in DispHint_Shop.
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();

		kdi.kyara_img_name = "tutorial_mikado_suggestive";
		kdi.kyara_audio_name = "alt_voice_chara_16_15";
		// The text mentions a limit of five units. The number lives only in this string, and
		// nothing in this class enforces it.
		kdi.kyara_serifu = "ここでインプロ・\n" +
		"オーディション・推しメンの\n" +
		IFCode.ColorStartPink + "ユニット変更" + IFCode.ColorEnd + "ができる。\n" +
		"インプロとオーディションの\n" +
		"ユニットは５つまで編成可能だ"
		;

		kyara_dig.Add(kdi);


		kdi.kyara_img_name = "tutorial_mikado_laugh1";
		kdi.kyara_audio_name = "alt_voice_chara_16_7";
		kdi.kyara_serifu = "推しメンで、ホームに表示される\n" +
		"メンバーを変更できるぞ。\n" +
		"レアリティが高いカードを選べば\n" +
		IFCode.ColorStartPink + "特別なボイス" + IFCode.ColorEnd + "を喋るからいろんな\n" +
		"カードを試す方がお得だ！"
		;

		kyara_dig.Add(kdi);


		// Null follow-up; two entries in total.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}

	public void DispHint_Lesson()
	{
		// Three entries on lessons: what the screen does, the item picker, and where the required
		// pieces come from.
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();

		kdi.kyara_img_name = "tutorial_yuna_main";
		kdi.kyara_audio_name = "alt_voice_chara_2_2";
		// The last two source lines each hold one full highlighted phrase followed by plain text
		// and a \n.
		kdi.kyara_serifu = "ここでは手持ちのカードか\n" + 
		"アイテムを使って、俺たちを\n" +
		"育成できる。\n" +
		IFCode.ColorStartPink + "同一カード" + IFCode.ColorEnd + "がレッスン相手だと\n" +
		IFCode.ColorStartPink + "必ず審査スキルが上がる" + IFCode.ColorEnd + "んだ"
		;
		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_yuna_main";
		kdi.kyara_audio_name = "";
		kdi.kyara_serifu = "右上の" + IFCode.ColorStartPink + "アイテム選択" + IFCode.ColorEnd + "を押すと\n" +
		"レッスン専用の" + IFCode.ColorStartPink + "アイテム" + IFCode.ColorEnd + "を\n" +
		"選べる。\n" +
		"手っ取り早くct.を上げたいなら、\n" +
		"アイテムを使うのがオススメかな"
		;

		kyara_dig.Add(kdi);


		kdi.kyara_img_name = "tutorial_yuna_laugh";
		kdi.kyara_audio_name = "alt_voice_chara_2_4";
		// Four highlighted words appear in one text, each bracketed by its own start/end pair.
		// Adding a fifth needs both values again.
		kdi.kyara_serifu = "それからレッスンには" + IFCode.ColorStartPink + "ピース" + IFCode.ColorEnd + "も\n" +
		"必要だからな。ピースは\n" +
		IFCode.ColorStartPink + "インプロ" + IFCode.ColorEnd + "や" +
		IFCode.ColorStartPink + "オーディション" + IFCode.ColorEnd + "、\n" +
		"それから" + IFCode.ColorStartPink + "散策" + IFCode.ColorEnd + "で手に入るよ"
		;
		kyara_dig.Add(kdi);


		// Null follow-up after the third entry.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}

	public void DispHint_CVLesson()
	{
		// Four entries on the CV lesson: how to get items, a daily source, what five lessons do,
		// and how to revert the artwork.
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();

		kdi.kyara_img_name = "tutorial_ohta_main";
		kdi.kyara_audio_name = "alt_voice_chara_9_10";
		kdi.kyara_serifu = "CVレッスンアイテムを使って、\n" +
		"カードを" + IFCode.ColorStartPink + "強化" + IFCode.ColorEnd + "できるよ〜！\n" +
		"CVレッスンアイテムは\n" +
		"インプロでゲット☆するか、\n" +
		"ショップで購入できるそうです！"
		;

		kyara_dig.Add(kdi);
		kdi.kyara_img_name = "tutorial_ohta_laugh";
		kdi.kyara_audio_name = "";

		kdi.kyara_serifu = "曜日インプロでは、\n" +
		"それぞれのユニットの\n" +
		"CVレッスンアイテムが\n" +
		"手に入るから、どんどん集めて\n" +
		"いざレッスン☆"
		;

		kyara_dig.Add(kdi);
		kdi.kyara_img_name = "tutorial_ohta_wow";
		kdi.kyara_audio_name = "alt_voice_chara_9_12";
		// The count "5" here uses an ASCII digit, while other texts use full-width digits. The
		// characters are passed on exactly as written.
		kdi.kyara_serifu = "CVレッスンを" + IFCode.ColorStartPink + "5回" + IFCode.ColorEnd + "すると、\n" +
		"なんと！カードが" + IFCode.ColorStartPink + "クラスアップ" + IFCode.ColorEnd + "！\n" +
		"更に親密度とct.の上限もアップ！\n" +
		"SR以上のカードは" + IFCode.ColorStartPink + "イラストが\nかっこよく変わる" + IFCode.ColorEnd + "から必見です！"
		;

		kyara_dig.Add(kdi);
		kdi.kyara_img_name = "tutorial_ohta_main";
		kdi.kyara_audio_name = "alt_voice_chara_9_5";
		// The highlight covers only the single character "前". A start/end pair can wrap very short
		// spans.
		kdi.kyara_serifu = "もしクラスアップ" + IFCode.ColorStartPink + "前" + IFCode.ColorEnd + "のイラストに\n" +
		"戻したくなったらカード詳細で\n" + IFCode.ColorStartPink + "変更" + IFCode.ColorEnd + "できるからね〜！"
		;

		kyara_dig.Add(kdi);


		// Null follow-up; four entries in total.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}

	//差し入れ
	public void DispHint_Inserting()
	{
		// Two entries on gifting items. The second lists three sources inside a single highlighted
		// span.
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();

		kdi.kyara_img_name = "tutorial_haruto_laugh";
		kdi.kyara_audio_name = "alt_voice_chara_24_3";
		kdi.kyara_serifu = IFCode.ColorStartPink + "差し入れ" + IFCode.ColorEnd + "をすると親密度と\n" +
		"インプロ値を上げられるぞ！\n" +
		"ソートで「好きなもの」にして\n" +
		"みんなのフェイバリットを\n" +
		"チェックしてくれ☆"
		;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_haruto_main";
		kdi.kyara_audio_name = "alt_voice_chara_24_14";
		// The highlight closes before the \n that follows it. Only "インプロ・オーディション・散策" is marked,
		// not the line break.
		kdi.kyara_serifu = "差し入れするアイテムは\n"
			+ IFCode.ColorStartPink + "インプロ・オーディション・散策" + IFCode.ColorEnd + "\nで手に入れることができるぞ！\n"
			+ "散策ではレアなアイテムが\nゲットできるみたいだ☆"
			;

		kyara_dig.Add(kdi);
		// Initialize is called right after the second Add, with null as the follow-up.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}

	//リテイク
	public void DispHint_Retake()
	{
		// Two entries on the retake exchange and card locking. Both highlights in the first entry
		// warn about the trade.
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();

		kdi.kyara_img_name = "tutorial_inori_laugh2";
		kdi.kyara_audio_name = "alt_voice_chara_5_4";
		kdi.kyara_serifu = "リテイクでは、手持ちのカードを\n" +
		IFCode.ColorStartPink + "レアピースと交換" + IFCode.ColorEnd + "できるんです。\n" +
		"でも引き換えたカードは\n" +
		IFCode.ColorStartPink + "なくなってしまう" + IFCode.ColorEnd + "ので\n注意してくださいね！"
		;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_inori_laugh1";
		kdi.kyara_audio_name = "";
		// The image changes between the two entries while the text continues the same topic.
		kdi.kyara_serifu = "間違えてリテイクしないように\n" +
		"大事なカードには" + IFCode.ColorStartPink + "ロック" + IFCode.ColorEnd + "をかけて\n" +
		"おくといいですよ！\n" +
		"お、俺のカードも…ぜひ…！！"
		;

		kyara_dig.Add(kdi);
		// Null follow-up; this list ends the hint.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}

	//声優一覧
	public void DispHint_VoiceActorList()
	{
		// Two entries on the card list. The first has two highlighted spans that each contain a
		// \n.
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();

		kdi.kyara_img_name = "tutorial_rikka_laugh2";
		kdi.kyara_audio_name = "alt_voice_chara_17_8";
		// Three pieces are joined with leading + operators. Each highlight spans a line break
		// ("学生寮の上限\n人数", "「＋」を\n押す").
		kdi.kyara_serifu = "ここは手持ちのカードを全て確認\nできる場所だ。もし"
			+ IFCode.ColorStartPink + "学生寮の上限\n人数" + IFCode.ColorEnd + "を増やしたい場合は"
			+ IFCode.ColorStartPink + "「＋」を\n押す" + IFCode.ColorEnd + "とクラウンスターを使って\n増やせるから試してみてくれ"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_rikka_laugh1";
		kdi.kyara_audio_name = "";
		kdi.kyara_serifu = "特定のカードを探したい場合は\n" +
			IFCode.ColorStartPink + "「ソート機能」" + IFCode.ColorEnd + "が便利だ。\n"
			+ IFCode.ColorStartPink + "「絞り込み」" + IFCode.ColorEnd + "をすると、さらに\n探しやすくなるぞ"
			;

		kyara_dig.Add(kdi);
		// Null follow-up after the second entry.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}

	//スタジオ
	public void DispHint_Studio()
	{
		// Five entries on the studio screen, moving from where to go, to what to play first, to
		// what each studio gives.
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();

		kdi.kyara_img_name = "tutorial_sawa_main";
		kdi.kyara_audio_name = "alt_voice_chara_22_6";
		// The three quoted studio names are highlighted as a single span rather than three
		// separate ones.
		kdi.kyara_serifu = "ここからは\n" +
			IFCode.ColorStartPink + "「日常」「曜日」「イベント」" + IFCode.ColorEnd + "\n"
			+ "それぞれのスタジオに移動して、\n"
			+ "インプロやオーディションを\n"
			+ "プレイできるみたいだね";

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_sawa_main";
		kdi.kyara_audio_name = "";
		kdi.kyara_serifu = "迷ったらとりあえずユーザーラン\n"
			+ "クが上がりやすい" + IFCode.ColorStartPink + "インプロ" + IFCode.ColorEnd + "かね。\n"
			+ "ユーザーランクを上げるとメイン\nストーリーが解放されてくよ";

		kyara_dig.Add(kdi);


		kdi.kyara_img_name = "tutorial_sawa_suggestive";
		kdi.kyara_audio_name = "alt_voice_chara_22_11";
		// Two highlighted studio names appear in one text, with the items for each named in plain
		// text.
		kdi.kyara_serifu = IFCode.ColorStartPink + "「日常」スタジオ" + IFCode.ColorEnd + "ではCV\n"
			+ "レッスンで使う台本アイテム。\n"
			+ IFCode.ColorStartPink + "「曜日」スタジオ" + IFCode.ColorEnd + "では\n"
			+ "ピアスやリング、ブレスレットが\n"
			+ "手に入りやすいんだ";

		kyara_dig.Add(kdi);


		kdi.kyara_img_name = "tutorial_sawa_main";
		kdi.kyara_audio_name = "";
		kdi.kyara_serifu = "インプロでカードを成長させたら\n" +
			IFCode.ColorStartPink + "オーディション" + IFCode.ColorEnd + "に挑戦！\n"
			+ "オーディションでは\n"
			+ "ユニットランクを上げられるよ";

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_sawa_laugh2";
		kdi.kyara_audio_name = "alt_voice_chara_22_14";
		kdi.kyara_serifu = "インプロとオーディションで\n"
			+ "カードを成長させながら、\n"
			+ "ストーリーも読んでいこうな！"
			;
		kyara_dig.Add(kdi);

		// Null follow-up after the fifth entry.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}

	//ホスト選択
	public void DispHint_HostChoice()
	{
		// Two entries on host selection: how hosts unlock and what each host rewards.
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();

		kdi.kyara_img_name = "tutorial_nanao_laugh1";
		kdi.kyara_audio_name = "alt_voice_chara_14_4";
		// This highlight opens on one source line and closes on the next, so it covers
		// "メインストーリーを\n読み進めると" including the break.
		kdi.kyara_serifu = "ホストは" + IFCode.ColorStartPink + "メインストーリーを\n"
			+ "読み進めると" + IFCode.ColorEnd + "解放されるんだ。\n"
			+ "ってことで、まずは好きなホスト\n"
			+ "のとこでインプロをやって、\n"
			+ "ユーザーランクをあげよー！"
			;

		kyara_dig.Add(kdi);


		kdi.kyara_img_name = "tutorial_nanao_laugh2";
		kdi.kyara_audio_name = "";
		kdi.kyara_serifu = "ホスト毎に設定された\n"
			+ IFCode.ColorStartPink + "ミッション・スコア・熟練度" + IFCode.ColorEnd + "を\n"
			+ "クリアで報酬がもらえるってさ！\n"
			+ "こういうのって全部達成させて、\n"
			+ "100％目指したくなるよなー";

		kyara_dig.Add(kdi);

		// Null follow-up; this list ends the hint.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}

	//デッキ選択
	public void DispHint_DeckChoice()
	{
		// Seven entries on the deck screen. The fifth and sixth must stay adjacent and in order,
		// because the sixth explains the hidden mission that the fifth introduces and ends on "…".
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();

		kdi.kyara_img_name = "tutorial_ann_main";
		kdi.kyara_audio_name = "alt_voice_chara_29_3";
		// The first highlight ends with "\n声優" before ColorEnd, so the highlighted span covers two
		// displayed lines.
		kdi.kyara_serifu =
			"インプロでスコアを上げるコツは\n"
			+ IFCode.ColorStartPink + "ct.が高くて、パラメータが高い\n声優"
			+ IFCode.ColorEnd + "で挑戦することとー\n"
			+ IFCode.ColorStartPink + "ホストと同じユニット・属性の\nカード" + IFCode.ColorEnd + "で挑戦することだよー"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_ann_main";
		kdi.kyara_audio_name = "";
		// A tab precedes + IFCode.ColorEnd on one line. Whitespace outside string literals does
		// not reach the text.
		kdi.kyara_serifu =
			"あとは"
			+ IFCode.ColorStartPink + "ホストと同じキャラで挑戦\nすること"
			+ IFCode.ColorEnd + "と、"
			+ IFCode.ColorStartPink + "FEVER状態"	+ IFCode.ColorEnd + "でプレイ\nすること、かな〜\n"
			+ "がんばろー"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_ann_laugh";
		kdi.kyara_audio_name = "alt_voice_chara_29_1";
		kdi.kyara_serifu = 
			IFCode.ColorStartPink + "熟練度"	+ IFCode.ColorEnd + "はそのホストのステージで\n"
			+ IFCode.ColorStartPink + "インプロ" + IFCode.ColorEnd + "をすると上がって\nいくよー\n"
			+ "熟練度が上がると、スコアも\n"
			+ "上がりやすくなるからねー"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_ann_laugh";
		kdi.kyara_audio_name = "";
		kdi.kyara_serifu =
			"インプロが終わった後、最も活躍\n"
			+ "した声優が"
			+ IFCode.ColorStartPink + "MVP" + IFCode.ColorEnd + "に選ばれるよー\n"
			+ "スコアが上がりやすい条件を満た\n"
			+ "している声優ほど選ばれやすくて\n"
			+ IFCode.ColorStartPink + "もらえる経験値がUP" + IFCode.ColorEnd + "するんだー"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_ann_main";
		kdi.kyara_audio_name = "alt_voice_chara_29_11";
		kdi.kyara_serifu =
			IFCode.ColorStartPink + "ミッション" + IFCode.ColorEnd + "を達成すると、報酬を\n"
			+ "獲得できるよ〜\n"
			+ "一つだけ伏せられた\n"
			+ IFCode.ColorStartPink + "隠しミッション" + IFCode.ColorEnd + "があるんだけど…"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_ann_main";
		kdi.kyara_audio_name = "alt_voice_chara_29_6";
		// This text continues from the previous entry's trailing "…". Splitting or reordering the
		// pair breaks the thought across unrelated entries.
		kdi.kyara_serifu =
			"これは達成するまで内容が\n"
			+ "明かされないミッションなんだ〜\n"
			+ "ヒントは…"
			+ IFCode.ColorStartPink + "色々なメンバーで" + IFCode.ColorEnd + "\n"
			+ "インプロを試してみることー\n"
			+ "そうすれば達成できるからねー"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_ann_main";
		kdi.kyara_audio_name = "";
		kdi.kyara_serifu =
			"どのメンバーでインプロをすれば\nいいのか困ったら、"
			+ IFCode.ColorStartPink + "おすすめ編成" + IFCode.ColorEnd + "\n"
			+ "をタップしてみてー！レアリティ\n"
			+ "が高くてインプロ値がMAXに\n"
			+ "近い声優が編成されるからー"
			;

		kyara_dig.Add(kdi);

		// Null follow-up after the seventh entry.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}

	//ライバル選択
	public void DispHint_RivalChoice()
	{
		// Eleven entries, the longest list here, on leagues, rewards and winning in auditions. The
		// audio name on the third entry is repeated on the ninth.
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();

		kdi.kyara_img_name = "tutorial_ramma_main";
		kdi.kyara_audio_name = "alt_voice_chara_25_4";
		kdi.kyara_serifu =
			"オーディションでライバルと対戦\n"
			+ "してリーグポイントを獲得すると\n"
			+ IFCode.ColorStartPink + "リーグ階級" + IFCode.ColorEnd + "を上げられるのだ！\n"
			+ "リーグ階級を上げると豪華なアイ\n"
			+ "テムが貰えますぞ！"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_ramma_laugh";
		kdi.kyara_audio_name = "";
		// Emoticon characters are plain text inside the literal and are passed through with the
		// rest of the string.
		kdi.kyara_serifu =
			"リーグは毎月切り替わるのだ！\n"
			+ "開催中のリーグは"
			+ IFCode.ColorStartPink + "リーグ詳細ボタ\nン" + IFCode.ColorEnd + "から確認できますぞ(＊^口^＊)\n"
			+ "他にも現在の階級とか、\n"
			+ "報酬も確認できるのだ！"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_ramma_laugh";
		kdi.kyara_audio_name = "alt_voice_chara_25_7";
		kdi.kyara_serifu =
			IFCode.ColorStartPink + "達成報酬" + IFCode.ColorEnd + "はリーグ階級が上がった\n"
			+ "時に獲得できて、\n"
			+ IFCode.ColorStartPink + "終了報酬" + IFCode.ColorEnd + "はリーグが終わった後に\n"
			+ "獲得できるようですな！"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_ramma_akire";
		kdi.kyara_audio_name = "alt_voice_chara_25_2";
		kdi.kyara_serifu =
			"ちなみにリーグが変わると、階級\n"
			+ "は１から再スタートなのだ。\n"
			+ "リーグが開催されてない時は、\n"
			+ "オーディションはできなくなる\n"
			+ "から注意ですぞ（•̀口•́☆）！"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_ramma_main";
		kdi.kyara_audio_name = "";
		// The \n escapes fall inside the highlighted span, breaking the three skill names across
		// displayed lines while the highlight stays open.
		kdi.kyara_serifu =
			"ライバルに勝つためには、"
			+ IFCode.ColorStartPink + "リーダ\nースキル、審査スキル、リンクス\nキル" + IFCode.ColorEnd + "が重要ですぞ！\n"
			+ "得意な相手、苦手な相手もある\n"
			+ "から、頑張って見極めるのだ〜！"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_ramma_main";
		kdi.kyara_audio_name = "alt_voice_chara_25_10";
		kdi.kyara_serifu =
			"負けそうになっても、\nなんと" 
			+ IFCode.ColorStartPink + "仲良しの声優が助けてくれ\nる" + IFCode.ColorEnd + "こともあるから、最後まで諦め\nずに頑張るのだ(＊´口｀＊)！\n"
			+ "諦めたらそこで試合終（以下略）"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_ramma_laugh";
		kdi.kyara_audio_name = "alt_voice_chara_25_12";
		kdi.kyara_serifu =
			"編成したカードの声優が"
			+ IFCode.ColorStartPink + "所属する\nユニット" + IFCode.ColorEnd + "のステージでオーディシ\nョンに挑戦すると、さらに"
			+ IFCode.ColorStartPink + "有利" + IFCode.ColorEnd + "に\nなりますぞ！\n"
			+ "頑張れ特待生さん(＊＞▽＜)∩"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_ramma_laugh";
		kdi.kyara_audio_name = "";
		kdi.kyara_serifu =
			"ライバル欄の"
			+ IFCode.ColorStartPink + "星の数" + IFCode.ColorEnd + "は\nその"
			+ IFCode.ColorStartPink + "ライバルの強さ" + IFCode.ColorEnd + "なんですぞ！\n"
			+ "星の数が多いほど\n"
			+ "勝った時にExcellentとか、\n"
			+ "良い評価を貰いやすいのだ！"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_ramma_main";
		kdi.kyara_audio_name = "alt_voice_chara_25_7";
		kdi.kyara_serifu =
			"オーディションで良い評価を\n貰うと、"
			+ IFCode.ColorStartPink + "リーグポイントも\nたくさん獲得できる" + IFCode.ColorEnd + "んですぞ！\n"
			+ "強敵と戦って、どんどん\nリーグ階級を上げるのだ！"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_ramma_main";
		kdi.kyara_audio_name = "";
		// This text uses a tab before + IFCode.ColorEnd. The highlight still closes right after
		// "\n貰えるアイテムが増える".
		kdi.kyara_serifu =
			"1回のオーディションで"
			+ IFCode.ColorStartPink + "勝利した\nメンバーが多い" + IFCode.ColorEnd + "と、"
			+ IFCode.ColorStartPink + "\n貰えるアイテムが増える"	+ IFCode.ColorEnd + "のだ！"
			;
		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_ramma_laugh";
		kdi.kyara_audio_name = "alt_voice_chara_25_1";
		kdi.kyara_serifu =
			"さらにさらに、\n"
			+ "星の数が多い" + IFCode.ColorStartPink + "強敵に勝てば" + IFCode.ColorEnd + "\nより"
			+ IFCode.ColorStartPink + "レアなアイテム" + IFCode.ColorEnd + "が\nゲットできますぞ！\n"
			+ "挑戦あるのみ(`・口・´)☆"
			;
		kyara_dig.Add(kdi);

		// Null follow-up after the eleventh entry.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}

	public void DispHint_EventTop()
	{
		// Seven entries on the event top screen. The first two form one sentence, and entries five
		// to seven cover the event shop and bonus cards.
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();

		kdi.kyara_img_name = "tutorial_kasumi_main";
		kdi.kyara_audio_name = "alt_voice_chara_8_1";
		// This text ends with "と、" and is finished by the next entry. The two blocks must stay
		// adjacent and in this order.
		kdi.kyara_serifu =
			"イベントTOPでは、\n"
			+ "開催中のイベントのランキングや\n"
			+ "報酬を確認できるよ。報酬には\n"
			+ "一定数イベントアイテムを\n"
			+ "集めると貰える"
			+ IFCode.ColorStartPink + "累計報酬" + IFCode.ColorEnd + "と、"
			;
		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_kasumi_main";
		kdi.kyara_audio_name = "";
		kdi.kyara_serifu =
			"イベント終了時のランキングに\n"
			+ "応じて貰える"
			+ IFCode.ColorStartPink + "ランキング報酬" + IFCode.ColorEnd + "が\nあるから上位目指して頑張ろうな"
			;
		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_kasumi_laugh";
		kdi.kyara_audio_name = "alt_voice_chara_8_6";
		// The text opens with a \n, so it starts with a line break before any visible characters.
		kdi.kyara_serifu =
			"\n累計報酬の中には、"
			+ IFCode.ColorStartPink + "イベント\n限定のストーリー" + IFCode.ColorEnd + "もあるから\nぜひ読んでほしいな"
			;
		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_kasumi_main";
		kdi.kyara_audio_name = "";
		kdi.kyara_serifu =
			"イベントアイテムは\nイベント限定のインプロや\n公開収録をするとGETできるよ"
			;
		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_kasumi_main";
		kdi.kyara_audio_name = "alt_voice_chara_8_4";
		kdi.kyara_serifu =
			"集めたイベントアイテムは、\n"
			+ IFCode.ColorStartPink + "イベントショップ" + IFCode.ColorEnd + "で他のアイテム\nと交換することができるんだ。\n"
			+ IFCode.ColorStartPink + "交換期限" + IFCode.ColorEnd + "があるから\n"
			+ "引き換えるのを忘れないでね"
			;
		kyara_dig.Add(kdi);


		kdi.kyara_img_name = "tutorial_kasumi_main";
		kdi.kyara_audio_name = "";
		kdi.kyara_serifu =
			"特効一覧では開催中のイベントで\n"
			+"より力を発揮するカードが確認\nできるよ。"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_kasumi_laugh";
		kdi.kyara_audio_name = "alt_voice_chara_8_13";
		kdi.kyara_serifu =
			"特効は"
			+ IFCode.ColorStartPink + "カードを育てると\n強化" + IFCode.ColorEnd + "できるから、詳しくは\n特効一覧をチェックしてね"
			;

		kyara_dig.Add(kdi);

		// Null follow-up after the seventh entry.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);

	}

	public void DispHint_Recording()
	{
		// Five entries on public recordings: cost and reward, yield, difficulty stars, bonus
		// recordings, and link skills.
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();

		kdi.kyara_img_name = "tutorial_cosmo_main";
		kdi.kyara_audio_name = "alt_voice_chara_20_1";
		// Three highlights appear in one text. Two of them, "成功" and "イベントアイテム", sit on the same
		// source line with plain text between their pairs.
		kdi.kyara_serifu =
			"公開収録はイベントインプロ中に\n発生します。\n"
			+ IFCode.ColorStartPink + "AP" + IFCode.ColorEnd + "を消費して挑戦できますよ。\n"
			+ IFCode.ColorStartPink + "成功" + IFCode.ColorEnd + "すると" + IFCode.ColorStartPink + "イベントアイテム" + IFCode.ColorEnd + "を\n"
			+ "獲得できるんです"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_cosmo_laugh";
		kdi.kyara_audio_name = "";
		kdi.kyara_serifu =
			"イベントインプロより\n"
			+ IFCode.ColorStartPink + "たくさん獲得" + IFCode.ColorEnd + "できることも\nあるみたいです。\n"
			+ "どちらも頑張って\nアイテムを集めましょうね"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_cosmo_main";
		kdi.kyara_audio_name = "alt_voice_chara_20_7";
		kdi.kyara_serifu =
			"収録によって、成功に必要な\n"
			+ IFCode.ColorStartPink + "盛り上がり" + IFCode.ColorEnd + "と"
			+ IFCode.ColorStartPink + "アイテムの獲得数" + IFCode.ColorEnd + "が\n変わります。\n"
			+ "収録名の横にある星の数が\n"
			+ "多いほど、盛り上がりが必要です"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_cosmo_kanashi";
		kdi.kyara_audio_name = "";
		kdi.kyara_serifu =
			"成功時には"
			+ IFCode.ColorStartPink + "追加収録" + IFCode.ColorEnd + "が\n発生することがあります。\n"
			+ "難易度は高いのですが…\n"
			+ "たくさんのアイテムが貰える\n"
			+ IFCode.ColorStartPink + "チャンス" + IFCode.ColorEnd + "です"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_cosmo_laugh";
		kdi.kyara_audio_name = "alt_voice_chara_20_4";
		kdi.kyara_serifu =
			"そうそう、公開収録でも\n"
			+ "オーディションと同じように\n"
			+ IFCode.ColorStartPink + "リンクスキル" + IFCode.ColorEnd + "が使えますよ。\n"
			+ "ぜひ色々な組み合わせを\n"
			+ "試してみてくださいね"
			;

		kyara_dig.Add(kdi);


		// Null follow-up; five entries in total.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);

	}

	//インプロ画面
	public void DispHint_ImproPlay()
	{
		// Seven entries describing the play states in order, from FEVER and HAPPY up through their
		// SUPER forms to HEAVEN and EUPHORIA. Each entry builds on the one before it.
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();

		kdi.kyara_img_name = "tutorial_hotaru_main";
		kdi.kyara_audio_name = "alt_voice_chara_15_2";
		// The highlight wraps only the word FEVER. The surrounding plain text explains when it
		// triggers.
		kdi.kyara_serifu = "左上のFEVERゲージが溜まる\n"
			+ "と、" + IFCode.ColorStartPink + "FEVER" + IFCode.ColorEnd + "が発動するんだ。\n"
			+ "FEVER中はユーザーランクや\n"
			+ "俺たちの能力が上がりやすく\n"
			+ "なって" + IFCode.ColorStartPink + "スコアも加算" + IFCode.ColorEnd + "されるみたい";

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_hotaru_kanashi";
		kdi.kyara_audio_name = "";
		kdi.kyara_serifu = "インプロ中はハッピー\n"
			+ "クローバーが落ちることも\n"
			+ "あるらしいよ。左上の\n"
			+ "ハッピークローバーが３つ\n"
			+ "溜まると"
			+ IFCode.ColorStartPink + "HAPPY" + IFCode.ColorEnd + "が発動するんだ"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_hotaru_kanashi";
		kdi.kyara_audio_name = "alt_voice_chara_15_4";
		kdi.kyara_serifu = IFCode.ColorStartPink + "HAPPY中" + IFCode.ColorEnd + "は１度に消費するIPが\n"
			+ "減少するから\n"
			+ "インプロを進めるチャンスだね"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_hotaru_laugh2";
		kdi.kyara_audio_name = "";
		// The level names SUPER FEVER and SUPER HAPPY appear unhighlighted here and highlighted in
		// the next entry.
		kdi.kyara_serifu = "FEVERとHAPPYはそれぞれ\n"
			+ IFCode.ColorStartPink + "ADLIB CHANCE" + IFCode.ColorEnd + "によって\n"
			+ "SUPER FEVERと\n"
			+ "SUPER HAPPY\n"
			+ "にレベルアップできるんだ"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_hotaru_kanashi";
		kdi.kyara_audio_name = "alt_voice_chara_15_8";
		kdi.kyara_serifu = IFCode.ColorStartPink + "SUPER HAPPY" + IFCode.ColorEnd + "では\n"
			+ "さらに消費IPが減少して、\n"
			+ IFCode.ColorStartPink + "SUPER FEVER" + IFCode.ColorEnd + "では\n"
			+ "アイテムのドロップ数が上がるよ"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_hotaru_kanashi";
		kdi.kyara_audio_name = "";
		kdi.kyara_serifu = "SUPER FEVERと\n"
			+ "SUPER HAPPYが同時に\n"
			+ "発動すると" + IFCode.ColorStartPink + "HEAVEN" + IFCode.ColorEnd + "に\n"
			+ "レベルアップするんだ"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_hotaru_laugh2";
		kdi.kyara_audio_name = "alt_voice_chara_15_9";
		kdi.kyara_serifu = "HEAVENの上には\n"
			+ IFCode.ColorStartPink + "EUPHORIA" + IFCode.ColorEnd + "もあるから\n"
			+ "俺と一緒に目指してみようか"
			;

		kyara_dig.Add(kdi);

		// Null follow-up after the seventh entry.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}

	//散策
	public void DispHint_WalkPreparation()
	{
		// Five entries on walks: pairing, duration, good and bad places, and what to do with found
		// gift items.
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();

		kdi.kyara_img_name = "tutorial_azuki_laugh1";
		kdi.kyara_audio_name = "alt_voice_chara_23_4";
		kdi.kyara_serifu = IFCode.ColorStartPink + "散策" + IFCode.ColorEnd + "では、ペアを組んで色々な\n"
			+ "場所に出かけられるのじゃ。\n"
			+ "お土産に何か" + IFCode.ColorStartPink + "アイテム" + IFCode.ColorEnd + "を持って\n"
			+ "帰ってくるからの！"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_azuki_main";
		kdi.kyara_audio_name = "";
		kdi.kyara_serifu = "ペアごとに" + IFCode.ColorStartPink + "散策時間が変わる" + IFCode.ColorEnd + "ぞ。\n"
			+ "せっかちなペアじゃと短いし、\n"
			+ "のんびりしたペアじゃと\n"
			+ "長くなってしまうんじゃ"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_azuki_main";
		kdi.kyara_audio_name = "alt_voice_chara_23_10";
		kdi.kyara_serifu = "それぞれ" + IFCode.ColorStartPink + "得意な場所と苦手な\n場所" + IFCode.ColorEnd + "があって、アイテム発見の\n"
			+ IFCode.ColorStartPink + "確率" + IFCode.ColorEnd + "も変わる。\n"
			+ "おれもできれば得意なところに\n"
			+ "行きたいものじゃな…"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_azuki_laugh2";
		kdi.kyara_audio_name = "";
		// Three highlights appear in one text, two of them on the same source line separated by
		// "から".
		kdi.kyara_serifu = IFCode.ColorStartPink + "差し入れ" + IFCode.ColorEnd + "にぴったりのアイテムが\n"
			+ "見つかった時は、\n"
			+ IFCode.ColorStartPink + "学生寮" + IFCode.ColorEnd + "から" + IFCode.ColorStartPink + "プレゼント" + IFCode.ColorEnd + "すれば\n"
			+ "みんな喜ぶぞ"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_azuki_laugh1";
		kdi.kyara_audio_name = "alt_voice_chara_23_8";
		// Start and end values are spread over separate source lines here. This changes nothing in
		// the joined string, since + joins them as if written together.
		kdi.kyara_serifu = "差し入れをもらうと、" 
			+ IFCode.ColorStartPink + "親密度" 
			+ IFCode.ColorEnd + "と\n"
			+ IFCode.ColorStartPink + "インプロ値" 
			+ IFCode.ColorEnd + "が上がるのじゃ。\n"
			+ "どんどん散策に行って\n"
			+ "アイテムを見つけようぞ！"
			;

		kyara_dig.Add(kdi);

		// Null follow-up after the fifth entry.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}

	//スカウト画面
	public void DispHint_Scout()
	{
		// Five entries on the scout screen. The images reuse the "tutorial_tsubaki_" prefix also
		// used in DispHint_Friend.
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();

		kdi.kyara_img_name = "tutorial_tsubaki_laugh1";
		kdi.kyara_audio_name = "alt_voice_chara_6_5";
		kdi.kyara_serifu = "ここは、新しいカードを\n"
			+ "手に入れることができる場所。\n"
			+ "スカウトの種類によって\n"
			+ "手に入れられるカードが\n"
			+ "変わるから間違えないでよね"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_tsubaki_main";
		kdi.kyara_audio_name = "";
		kdi.kyara_serifu = "期間限定のスカウトもあるから\n"
			+ "見逃さないように気をつけて"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_tsubaki_main";
		kdi.kyara_audio_name = "alt_voice_chara_6_1";
		kdi.kyara_serifu = "チケットスカウトでは、チケット\n"
			+ "の種類によって、行うスカウトが\n"
			+ "変化するよ"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_tsubaki_laugh1";
		kdi.kyara_audio_name = "";
		// Two highlights appear, the second closing at the very end of the text. No visible
		// character follows its ColorEnd.
		kdi.kyara_serifu = "スカウトチケットを持ってれば\n"
			+ IFCode.ColorStartPink + "特別なスカウト" + IFCode.ColorEnd + "ができるし、\n"
			+ "チケットを持っている間であれば\n"
			+ IFCode.ColorStartPink + "いつでもスカウトできるよ" + IFCode.ColorEnd + ""
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_tsubaki_laugh1";
		kdi.kyara_audio_name = "alt_voice_chara_6_4";
		kdi.kyara_serifu = "スカウトが沢山ある場合は、\n"
			+ "画面の左側をスクロールして\n"
			+ "表示を切り替えて。\n"
			+ "チケットスカウトは、一番下\n"
			+ "だからスクロールしてよね"
			;

		kyara_dig.Add(kdi);

		// Null follow-up after the fifth entry.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}

	//メニュー
	public void DispHint_Menu()
	{
		// A single entry, the shortest list in this class, with one highlighted phrase that spans
		// a line break.
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();

		kdi.kyara_img_name = "tutorial_rei_laugh1";
		kdi.kyara_audio_name = "alt_voice_chara_26_4";
		kdi.kyara_serifu = "メニューでは色々な設定を\n"
			+ "したり、" + IFCode.ColorStartPink + "ショップでアイテムを\n購入" + IFCode.ColorEnd + "したりすることができます。\n"
			+ "是非気になるボタンを押して\n"
			+ "確認してみてくださいね"
			;

		kyara_dig.Add(kdi);

		// Initialize receives a one-element list and a null follow-up.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}

	//プロフィール
	public void DispHint_Profile()
	{
		// Four entries on the profile screen: editable names and titles, where comments show,
		// hiding the birthday, and how titles are earned.
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();

		kdi.kyara_img_name = "tutorial_rin_main";
		kdi.kyara_audio_name = "alt_voice_chara_10_1";
		// Four highlights appear in one text, each on its own source line with the plain text that
		// follows it.
		kdi.kyara_serifu = IFCode.ColorStartPink + "プロフィール" + IFCode.ColorEnd + "では、ストーリーで\n"
			+ "表示される" + IFCode.ColorStartPink + "名前" + IFCode.ColorEnd + "や他のフレンド\n"
			+ "などから見られる" + IFCode.ColorStartPink + "ユーザー名" + IFCode.ColorEnd + "を\n" 
			+ "変更できるし、" + IFCode.ColorStartPink + "獲得した称号" + IFCode.ColorEnd + "も\n"
			+ "ここで付け替えられるでござるよ"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_rin_laugh1";
		kdi.kyara_audio_name = "";
		kdi.kyara_serifu = "ここで設定した" + IFCode.ColorStartPink + "コメント" + IFCode.ColorEnd + "や称号は\n"
			+ "フレンドにも表示されるし、\n"
			+ IFCode.ColorStartPink + "イベントのランキング画面" + IFCode.ColorEnd + "でも\n"
			+ "表示されるでござる"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_rin_laugh1";
		kdi.kyara_audio_name = "alt_voice_chara_10_10";
		kdi.kyara_serifu =
			"ご友人にプロフィールを見せたい\n"
			+ "場合は誕生日を非表示にすること\n"
			+ "もできるでござるよ"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_rin_laugh2";
		kdi.kyara_audio_name = "";
		kdi.kyara_serifu =
			IFCode.ColorStartPink + "称号" + IFCode.ColorEnd + "は"
			+ IFCode.ColorStartPink + "ランクを上げたり" + IFCode.ColorEnd + "、\n"
			+ IFCode.ColorStartPink + "CVレッスン" + IFCode.ColorEnd + "をしたり…色々な\n"
			+ "ところで獲得できるから、\n"
			+ "色々と試してみて欲しいでござる"
			;

		kyara_dig.Add(kdi);

		// Null follow-up after the fourth entry.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}

	//所持アイテム
	public void DispHint_HaveItem()
	{
		// Four entries on the item list: using items, jumping from a description, where items
		// drop, and the shop.
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();

		kdi.kyara_img_name = "tutorial_sairi_kanashi";
		kdi.kyara_audio_name = "alt_voice_chara_27_8";
		kdi.kyara_serifu =
			"ここでは持っているアイテムを\n確認できます。\n"
			+ "アイテムはここから" + IFCode.ColorStartPink + "使う" + IFCode.ColorEnd + "ことも\n"
			+ "できますよ！たくさんあって\n迷っちゃいますよね…ぐすっ"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_sairi_main";
		kdi.kyara_audio_name = "";
		kdi.kyara_serifu =
			"アイテムのアイコンを押すと\n"
			+ "説明が表示されます。\n"
			+ "使い方に困った時は、\n" + IFCode.ColorStartPink + "アイテム説明から使用箇所へ\n移動" + IFCode.ColorEnd + "もできますよ"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_sairi_main";
		kdi.kyara_audio_name = "alt_voice_chara_27_5";
		// The highlight "オーディションか散策" is followed by "、\n" outside the span, and the second
		// highlight names a separate source.
		kdi.kyara_serifu =
			"差し入れアイテムは\n"
			+IFCode.ColorStartPink + "オーディションか散策" + IFCode.ColorEnd + "、\n"
			+ "CVレッスンアイテムなら\n"
			+ IFCode.ColorStartPink + "インプロ" + IFCode.ColorEnd + "で手に入りやすいです！"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_sairi_laugh";
		kdi.kyara_audio_name = "alt_voice_chara_27_4";
		kdi.kyara_serifu =
			"ショップで買えるアイテムもある\n"
			+ "ので、まずは"
			+ IFCode.ColorStartPink + "ショップを確認" + IFCode.ColorEnd + "して\n"
			+ "みてくださいね！"
			;
		kyara_dig.Add(kdi);

		// Null follow-up after the fourth entry.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}

	//ショップ
	public void DispHint_Shop()
	{
		// Seven entries on the shop. Its first and fifth audio names repeat those used in
		// DispHint_UnitChoice.
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();

		kdi.kyara_img_name = "tutorial_mikado_main";
		kdi.kyara_audio_name = "alt_voice_chara_16_15";
		kdi.kyara_serifu =
			"ショップではピースやレアピース\n"
			+ "などで色々な" + IFCode.ColorStartPink + "アイテム" + IFCode.ColorEnd + "が\n"
			+ IFCode.ColorStartPink + "交換できる" + IFCode.ColorEnd + "ぞ"
			;

		kyara_dig.Add(kdi);
		kdi.kyara_img_name = "tutorial_mikado_suggestive";
		kdi.kyara_audio_name = "";
		kdi.kyara_serifu =
			"ただし！"
			+ IFCode.ColorStartPink + "交換期間" + IFCode.ColorEnd + "があり、期間が\n過ぎると引き換えできなくなる。\n"
			+ "欲しいアイテムがあるなら早めに\nゲットだ"
			;

		kyara_dig.Add(kdi);
		kdi.kyara_img_name = "tutorial_mikado_suggestive";
		kdi.kyara_audio_name = "alt_voice_chara_16_6";
		// Two highlights are spread over separate source lines, each closed before the plain text
		// that follows.
		kdi.kyara_serifu =
			"ショップは定期的に更新される。\n"
			+ "たまに"
			+ IFCode.ColorStartPink + "お得に交換できる" + IFCode.ColorEnd + "ことも\n"
			+ "あるから、"
			+ IFCode.ColorStartPink + "お知らせ" + IFCode.ColorEnd + "をこまめに\n"
			+ "チェック！"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_mikado_laugh1";
		kdi.kyara_audio_name = "";
		kdi.kyara_serifu =
			"レアピースショップでは\n"
			+ IFCode.ColorStartPink + "手に入りにくいアイテム" + IFCode.ColorEnd + "が\n"
			+ "ゲットできてオススメだ"
			;
		kyara_dig.Add(kdi);
		kdi.kyara_img_name = "tutorial_mikado_main";
		kdi.kyara_audio_name = "alt_voice_chara_16_7";
		kdi.kyara_serifu =
			"レアピースは学生寮の"
			+ IFCode.ColorStartPink + "リテイク" + IFCode.ColorEnd + "や\n"
			+ IFCode.ColorStartPink + "おしごと" + IFCode.ColorEnd + "などで獲得できるぞ"
			;
		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_mikado_main";
		kdi.kyara_audio_name = "alt_voice_chara_16_8";
		kdi.kyara_serifu =
			IFCode.ColorStartPink + "期間限定イベントショップ" + IFCode.ColorEnd + "では\n"
			+ "集めたイベントアイテムを他の\n"
			+ "アイテムと交換できる。\n"
			+ "イベントアイテムの累計獲得数は\n"
			+ "変わらないから遠慮なく交換だ！"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_mikado_suggestive";
		kdi.kyara_audio_name = "";
		// This text refers back to the previous entry's event shop ("これも"), so the pair must stay
		// in this order.
		kdi.kyara_serifu =
			"これも期間限定だから引き換え\n"
			+ "忘れがないようにな！"
			;

		kyara_dig.Add(kdi);

		// Null follow-up after the seventh entry.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}

	//ホーム背景
	public void DispHint_HomeBg()
	{
		// Three entries on home backgrounds: changing them, where they come from, and how they
		// vary by time of day.
		List<KyaraDialogueInfo> kyara_dig = new List<KyaraDialogueInfo>();
		KyaraDialogueInfo kdi = new KyaraDialogueInfo();

		kdi.kyara_img_name = "tutorial_ann_main";
		// This audio name, and the one on the third entry, also appear in DispHint_DeckChoice,
		// which uses the same image-name prefix.
		kdi.kyara_audio_name = "alt_voice_chara_29_1";
		kdi.kyara_serifu =
			"ここではホーム画面に表示する\n"
			+ IFCode.ColorStartPink + "背景" + IFCode.ColorEnd + "を変更できるよ〜"
			;

		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_ann_laugh";
		kdi.kyara_audio_name = "";
		kdi.kyara_serifu =
			"背景は"
			+ IFCode.ColorStartPink + "イベントの報酬" + IFCode.ColorEnd + "だったり\n"
			+ IFCode.ColorStartPink + "ショップで購入" + IFCode.ColorEnd + "ができるから\n"
			+ "好みの背景に設定してー\n"
			+ "楽しんでみてねー"
			;
		kyara_dig.Add(kdi);

		kdi.kyara_img_name = "tutorial_ann_main";
		kdi.kyara_audio_name = "alt_voice_chara_29_11";
		kdi.kyara_serifu =
			"設定した背景は\n"
			+ IFCode.ColorStartPink + "時間帯によって変化" + IFCode.ColorEnd + "するよー\n"
			+ "同じ場所でも違う表情があるから\n"
			+ "色々試してみてね〜"
			;
		kyara_dig.Add(kdi);

		// Null follow-up; three entries end this hint.
		KyaraOverSceneDialogueController.Instance.Initialize(kyara_dig, null);
	}
}
