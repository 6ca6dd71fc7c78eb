/*
 * Runs the audition skill cutscene as one coroutine chain: a banner intro, then the player
 * member's skill panel, then the rival's, and finally hands both members' summed skill stats to
 * the battle window's total calculation. Each phase waits on the shared isSkipSkillWin flag and
 * clears it before going on, so the flag works as a one-shot advance signal that timers, voice-end
 * callbacks or outside code can raise. The members shown are those at manager.matchNum in each
 * team list.
 */
using System.Collections;
using System.Collections.Generic;
using AudioSystem;
using fentaNor;
using UnityEngine;
using Data;
using LitJson;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using V2Load;

public class AuditionSkillWindow : MonoBehaviour
{
	#region Serialize

	[SerializeField]
	private Button skipBtn;
	[SerializeField]
	private Image whiteBg;
	private AuditionSceneManager manager;

	[SerializeField]
	private GameObject  skillObi_par;


	[Header("〇自分")]
	[SerializeField]
	private CanvasGroup ourCg;
	[SerializeField]
	private GameObject   ourPar;
	[SerializeField]
	private Text ourSerif;
	[SerializeField]
	private S3UIChild ourBg;
	[SerializeField]
	private S3UIChild ourChara;
	[SerializeField]
	private S3UIChild ourSkillNameFrame;
	[SerializeField]
	private S3UIChild ourSkillDescFrame;
	[SerializeField]
	private Text ourTxtSkillName;
	[SerializeField]
	private Text ourTxtSkillDesc;
	private AudioSource ourAudio;

	[Header("〇ライバル")]
	[SerializeField]
	private CanvasGroup rivCg;
	[SerializeField]
	private GameObject rivPar;
	[SerializeField]
	private Text rviSerif;
	[SerializeField]
	private S3UIChild rivBg;
	[SerializeField]
	private S3UIChild rivChara;
	[SerializeField]
	private S3UIChild rivSkillNameFrame;
	[SerializeField]
	private S3UIChild rivSkillDescFrame;
	[SerializeField]
	private Text rivTxtSkillName;
	[SerializeField]
	private Text rivTxtSkillDesc;
	private AudioSource rivAudio;


	#endregion

	/// <summary>
	/// Tweens started by the intro; CompMoveList jumps them to their end values when the intro ends
	/// and empties the list.
	/// </summary>
	private List<Tweener> movingList = new List< Tweener >();
	/// <summary>
	/// Public so outside code such as a skip button can end the current phase; each phase sets it
	/// back to false after resuming.
	/// </summary>
	public bool isSkipSkillWin { get; set; }


	public IEnumerator WindowFlow()
	{
		gameObject.SetActive( true );
		manager = SingletonMonoBehaviour<AuditionSceneManager>.Instance;
		Init();

		yield return StartCoroutine( SkillObiCo() );

		yield return StartCoroutine( OurSkillCo() );

		yield return StartCoroutine( RivSkillCo() );

		// Sum of the three skill parameters, so 10 + 20 + 30 gives 60; the same matchNum indexes
		// both lists, so this match's pair is compared.
		int ourSkillTotal = ( manager.ourMember [manager.matchNum].param_Skill_1
			+ manager.ourMember [manager.matchNum].param_Skill_2
			+ manager.ourMember [manager.matchNum].param_Skill_3 );
		int rivSkillTotal = ( manager.rivalMember [manager.matchNum].param_Skill_1
			+ manager.rivalMember [manager.matchNum].param_Skill_2
			+ manager.rivalMember [manager.matchNum].param_Skill_3 );

		yield return StartCoroutine( SingletonMonoBehaviour<AuditionSceneManager>.Instance.buttleWindow.CalcTotal( ourSkillTotal, rivSkillTotal ) );

		gameObject.SetActive( false );

		yield return null;
	}

	/// <summary>
	/// Resets every panel to hidden and opaque, since the previous run left the parents inactive
	/// and the CanvasGroups faded toward 0, and clears the flag so a leftover true cannot end the
	/// first wait at once; the skip button is shown again because RivSkillCo hides it.
	/// </summary>
	private void Init()
	{
		ourCg.gameObject.SetActive( false );
		ourBg.gameObject.SetActive( false );
		ourPar.SetActive( true );
		ourChara.gameObject.SetActive( false );
		ourSkillNameFrame.gameObject.SetActive( false );
		ourSkillDescFrame.gameObject.SetActive( false );
		ourCg.alpha = 1;
		rivCg.gameObject.SetActive( false );
		rivBg.gameObject.SetActive( false );
		rivPar.SetActive( true );
		rivChara.gameObject.SetActive( false );
		rivSkillNameFrame.gameObject.SetActive( false );
		rivSkillDescFrame.gameObject.SetActive( false );
		rivCg.alpha = 1;
		isSkipSkillWin = false;

		skipBtn.gameObject.SetActive(true);

		StopCoroutine( SkillObiCo() );
		StopCoroutine( OurSkillCo() );
		StopCoroutine( RivSkillCo() );
		StopCoroutine( DispSkillObiPar() );

	}

	//スキル遷移前の演出を表示
	public IEnumerator SkillObiCo()
	{
		// Fades the white background out over 2.4 s, then back in over 0.3 s; the tween is listed
		// so it can be finished at once when the intro ends.
		movingList.Add
		(
			whiteBg.DOFade( 0, 2.4f )
				.OnComplete
				( 
					()=>{ whiteBg.DOFade( 1, 0.3f ); } 
				)
		);

		// Raises the flag on its own after 1 s + 1.8 s = 2.8 s, so the intro ends even without a
		// tap.
		var obiCo = StartCoroutine( DispSkillObiPar() );

		yield return new WaitUntil( ()=> isSkipSkillWin );
		// Stopped in case the wait ended early from outside; left running, it would later set the
		// flag during OurSkillCo and cut that phase short.
		StopCoroutine( obiCo );
		isSkipSkillWin = false;
		CompMoveList();
		skillObi_par.SetActive( false );
		yield return null;
	}


	/// <summary>
	/// Shows the banner, plays the banner sound effect after 1 s and signals the end 1.8 s later;
	/// SkillObiCo, not this method, hides the banner.
	/// </summary>
	private IEnumerator DispSkillObiPar() {
		skillObi_par.SetActive( true );
		yield return new WaitForSeconds( 1f );
		var fileName = "audition_obi_se";
		SingletonMonoBehaviour<AuditionSceneManager>.Instance.PlaySe( fileName );
		yield return new WaitForSeconds (1.8f);
		isSkipSkillWin = true;
	}

	/// <summary>
	/// Null entries are logged instead of completed; the list is cleared either way so the next run
	/// starts empty.
	/// </summary>
	private void CompMoveList()
	{
		for( var i = 0 ; i < movingList.Count; i++ )
		{
			if( movingList [i] != null )
			{
				movingList [i].Complete();
				Debug.Log( "Complete:" + movingList [i] );
			}
			else
			{
				Debug.LogError( "nullである！：" + movingList [i] );
			}
		}
		movingList.Clear();
	}

	//自分スキル演出
	public IEnumerator OurSkillCo()
	{
		//テキスト設定
		ourTxtSkillName.text = manager.ourMember [manager.matchNum].skillName;
		ourTxtSkillDesc.text = manager.ourMember [manager.matchNum].skillDesc;

		//data_voiceテーブル候補:510～517：入場, 520～527：技
		TotalDataTake 	takeData					= SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
		// The voice id comes from VoiceTableData using the fixed "520" key, the member's card id
		// and "1"; that id's DisplayText becomes the speech line, with each <endl> marker turned
		// into a line break.
		var             ourVoiceId                      = takeData.TakeInt( "VoiceTableData", "VoiceID", "520", manager.ourMember [manager.matchNum].cardId.ToString(), "1" );
		var ourSerifAll = takeData.Take( "VoiceTableData", "DisplayText", ourVoiceId.ToString() ).Replace( "<endl>", "\n" );
		var serif = ourSerifAll;
		ourSerif.text = serif;
		Debug.Log( "serif：" + serif );


		//スプライトの変更（上半身）
		var ourFileName = manager.ourMember [manager.matchNum].fileName_Sozai;
		// The sprite arrives through a callback, so the character opens only once it has loaded,
		// possibly after the rest of the panel.
		SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite( ourFileName, ( obj ) =>
		{
			ourChara.GetComponent<Image>().sprite = obj;
			ourChara.Open();
		} );

		ourCg.gameObject.SetActive( true );
		ourBg.Open();
		ourSkillNameFrame.Open();
		ourSkillDescFrame.Open();


		//SEを鳴らしたい
		string fileName = "audition_skill_se";
		SingletonMonoBehaviour<AuditionSceneManager>.Instance.PlaySe( fileName );


		var ourCardId       = manager.ourMember [manager.matchNum].cardId;
		var voiceOurFile = AudioManager.GetVoiceFileName( 520, ourCardId, 1 );
		// Marks the phase as over: a voice that loads after that is not played, and a voice that
		// ends after that does not raise the flag for the next phase.
		bool ourDone = false;
		// Cleared so StopVoice below runs only when this run's voice actually started.
		ourAudio = null;
		SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject( voiceOurFile, ( obj ) =>
		{
			if( ourDone ) return;
			ourAudio = SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice
				( ( AudioClip ) obj, () =>
				{					
					// Finishing the voice ends this phase; the button check keeps callbacks from
					// raising the flag once RivSkillCo has hidden the skip button.
					if( !ourDone && skipBtn.gameObject.activeSelf ){
						isSkipSkillWin = true;
					}
				} );
		} );

		yield return new WaitUntil( () => isSkipSkillWin );
		ourDone = true;
		isSkipSkillWin = false;
		if( ourAudio != null )
			SingletonMonoBehaviour<AudioManager>.Instance.StopVoice( ourAudio, false, null, false );
		ourPar.SetActive( false );
		// The fade is not awaited, so RivSkillCo starts while this panel is still fading.
		ourCg.DOFade( 0, 0.2f );

		yield return null;
	}

	//ライバルスキル演出
	public IEnumerator RivSkillCo()
	{
		//テキスト設定

		rivTxtSkillName.text = manager.rivalMember [manager.matchNum].skillName;
		rivTxtSkillDesc.text = manager.rivalMember [manager.matchNum].skillDesc;

		//data_voiceテーブル候補:510～517：入場, 520～527：技
		TotalDataTake	takeData						= SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
		var             rivVoiceId                        = takeData.TakeInt( "VoiceTableData", "VoiceID", "520", manager.rivalMember [manager.matchNum].cardId.ToString(), "1" );
		var rivSerifAll = takeData.Take( "VoiceTableData", "DisplayText", rivVoiceId.ToString() ).Replace( "<endl>", "\n" );
		var serif = rivSerifAll;
		rviSerif.text = serif;
		Debug.Log( "reval_serif：" + serif );


		//スプライトの変更（上半身）
		var rivFileName = manager.rivalMember [manager.matchNum].fileName_Sozai;
		SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite( rivFileName, ( obj ) =>
		{
			rivChara.GetComponent<Image>().sprite = obj;
			rivChara.Open();
		} );


		rivCg.gameObject.SetActive( true );
		rivBg.Open();
		// Opened now as well as in the sprite callback, so the character shows before its sprite
		// arrives.
		rivChara.Open();
		rivSkillNameFrame.Open();
		rivSkillDescFrame.Open();


		//SEを鳴らしたい
		string fileName = "audition_skill_se";
		SingletonMonoBehaviour<AuditionSceneManager>.Instance.PlaySe( fileName );


		var rivCardId       = manager.rivalMember [manager.matchNum].cardId;

		var voiceRivFile = AudioManager.GetVoiceFileName( 520, rivCardId, 1 );
		// Same voice flow as OurSkillCo: the voice ending raises the flag while the skip button is
		// shown.
		SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject( voiceRivFile, ( obj ) =>
		{
			rivAudio = SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice
				( ( AudioClip ) obj, () =>
				{
					if( skipBtn.gameObject.activeSelf ){
						isSkipSkillWin = true;
					}
				}  );
		} );

		yield return new WaitUntil( () => isSkipSkillWin );

		isSkipSkillWin = false;
		SingletonMonoBehaviour<AudioManager>.Instance.StopVoice( rivAudio, false, null, false );
		// Hiding the button keeps later voice callbacks from raising the flag after the cutscene;
		// Init shows it again on the next run.
		skipBtn.gameObject.SetActive(false);
		rivPar.SetActive( false );

		bool isFinish = false;
		// Only the 0.4 s CanvasGroup fade is awaited; the 0.3 s background fade ends before it.
		rivCg.DOFade( 0, 0.4f ).OnComplete( ()=>isFinish = true );
		whiteBg.DOFade(0 , 0.3f);
		yield return new WaitUntil( ()=>{ return isFinish; } );

		yield return null;
	}
}
