/*
 * Holds the host character's lines and animates its portrait. Setters fill lists of questions and
 * self-talk with parallel facial and emotion codes, plus start, single and end quotes and a
 * standing-picture filename. GetQuestion and GetTalkingAlone return a line by index and, as a side
 * effect, change the face; GetTalkingAlone also asks PuReController to play the matching emotion
 * effect. Voice methods build clip names from fixed prefixes and the character ID, then hand them
 * to V2ResourceManager and AudioManager. Expression children, a token-guarded blink loop and
 * DOTween entrance and sway sequences animate the portrait without any mirroring.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using AudioSystem;
using V2Load;
using fentaNor;

public class PuReHost : MonoBehaviour 
{
    /// <summary>
    /// Defaults to 0, so names built before SetCharID use character 0.
    /// </summary>
    private int m_charID = 0;

    private List<string> m_questions = new List<string>();
    /// <summary>
    /// m_selfTalking, m_facialCodes and m_emotionalCodes are indexed together by GetTalkingAlone,
    /// so they need matching order. m_questions has no codes of its own.
    /// </summary>
    private List<string> m_selfTalking = new List<string>();

    private List<int> m_facialCodes = new List<int>();
    private List<int> m_emotionalCodes = new List<int>();

    private string m_startQuoate = string.Empty;
    private string m_singleQuoate = string.Empty;
    private string m_endQuote = string.Empty;

    /// <summary>
    /// Prefixes for voice clip names. The character ID is appended to each, and the question and
    /// self-talk names also get a take number.
    /// </summary>
    private string k_startVoiceFileName = "pure_start_chara_";
    private string k_endVoiceFileName = "pure_finish_chara_";
    private string k_onemanDisplay = "pure_lonely_chara_";
    private string k_questionVoice = "pure_question_chara_";
    private string k_talkBySelfVoice = "pure_onlytalk_";


    private const string charSDFilename = "chara_sd_";
    private int currentQuestionID = 0;

    /// <summary>
    /// Standing-picture image assigned in the Inspector and filled by SetSpriteForTachiE.
    /// </summary>
    [SerializeField]private Image m_tachiE;
    private Sequence m_entranceSeq;
    private Sequence m_idleSeq;
    /// <summary>
    /// Each PlayBlinkingAnimation call increments this, and only the loop holding the latest value
    /// keeps running.
    /// </summary>
    private int m_blinkToken = 0;
    private string m_tachiEFileNAme = string.Empty;
    /// <summary>
    /// Static and shared by every host. Z tilts between -5 and 3 degrees with no Y turn, so the
    /// host is not mirrored.
    /// </summary>
    private static Vector3 m_rotationRight = new Vector3(0, 0, 3.0f);
    private static Vector3 m_rotationLeft = new Vector3(0, 0, -5.0f);

    public GameObject GetCharacterObj() { return this.gameObject; }

    /// <summary>
    /// Returns only a suffix word; the voice methods below build their full names themselves.
    /// </summary>
    public string GetVoiceFileName(bool _isInit) 
    {
        if (_isInit) { return "start"; }
        return "finish";
    }

    public void PlayVoiceStart(UnityAction _callback){
        // For example, character 5 gives "pure_start_chara_5". Finish and lonely names follow the
        // same shape, with no take number.
        string _str = k_startVoiceFileName + m_charID;
        voicePlayer(ref _str, _callback);
    }

    public void PlayVoiceFinish(UnityAction _callback) {
        string _str = k_endVoiceFileName + m_charID;
        voicePlayer(ref _str, _callback);
    }

    public void PlayVoiceLonely(UnityAction _callback) {
        string _str = k_onemanDisplay + m_charID;
        voicePlayer(ref _str, _callback);
    }

    public void PlayVoiceQuestion(UnityAction _callback) 
    {
        // Integer Random.Range excludes the maximum, so _id is 1 or 2. Character 5 gives
        // "pure_question_chara_5_1" or "pure_question_chara_5_2".
        int _id = Random.Range(1, 3);
        string _str = k_questionVoice + m_charID + "_" + _id;
        voicePlayer(ref _str, _callback);
    }

    public void PlayVoiceOnlyTalk(UnityAction _callback)
    {
        int _id = Random.Range(1, 3);
        // This prefix has no "chara_", so character 5 gives "pure_onlytalk_5_1" or
        // "pure_onlytalk_5_2".
        string _str = k_talkBySelfVoice + m_charID + "_" + _id;
        voicePlayer(ref _str, _callback);
    }

    private void voicePlayer(ref string _filename, UnityAction _callback)
    {
        // Lambdas can't capture ref parameters, hence the local copy. A null callback is allowed.
        // The loaded object is cast to AudioClip, so any other type throws.
        string filename = _filename;

        V2ResourceManager.Instance.GetObject(
                filename, (Object obj) =>
                {
                    AudioManager.Instance.PlayVoice((AudioClip)obj, () => { if (_callback != null) { _callback(); } });
                }, false);
    }


    public void SetEndQuote(string _quote) { m_endQuote = _quote; }
    public string GetEndQuote() {  return m_endQuote; }
    public void SetStartQuote(string _quote) { m_startQuoate = _quote; }
    public string GetStartQuote() { return m_startQuoate; }
    public void SetFacial(int _value) { m_facialCodes.Add(_value); }
    public void SetEmotion(int _value) { m_emotionalCodes.Add(_value); }
    public void SetSingleQuote(string _quote) { m_singleQuoate = _quote; }
    public string GetSingleQuote() { return m_singleQuoate; }
    public void SetQuestion(ref string _question) { m_questions.Add(_question); }
    public void SetSelfQuestion(ref string _statement) { m_selfTalking.Add(_statement); }
    public void SetTachiEFilename(ref string _filename) { m_tachiEFileNAme = _filename; }

    /// <summary>
    /// Call after SetTachiEFilename, since the sprite is looked up by the stored name at the time
    /// of this call.
    /// </summary>
    public void SetSpriteForTachiE() { m_tachiE.sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(m_tachiEFileNAme); }
    
    public string GetSDCharFileName(string _emotion)
    {
        // For example, character 5 with "cry" gives "chara_sd_5_cry".
        return charSDFilename + m_charID.ToString() + "_" + _emotion;
    }

    public void SetCharID(int _id) { m_charID = _id; }

    public int GetCharID()
    {
        return m_charID;
    }

    /// <summary>
    /// Random.Range(4, 5) always yields 4, so every question shows the smile child for 2.3 s.
    /// Unlike GetTalkingAlone, no emotion effect plays.
    /// </summary>
    public string GetQuestion(int _id) 
    {
        int facialid = Random.Range(4, 5);
        StartCoroutine(changeFacialAnswer(facialid));//controlling facial expression

        return m_questions[_id]; 
    }

    public int GetQuestionID()
    {
        return currentQuestionID;
    }

    /// <summary>
    /// _id must be valid in all three parallel lists. Each call also changes the face and plays the
    /// emotion effect with the flag set to true, so repeated calls repeat both.
    /// </summary>
    public string GetTalkingAlone(int _id)
    {
        string _ret = m_selfTalking[_id];
        int _facial = m_facialCodes[_id];
        StartCoroutine(changeFacialAnswer(_facial));//controlling facial expression

        int _emotion = m_emotionalCodes[_id];

        // Logs the three list counts that the shared index depends on.
        Debug.Log("count self " + m_selfTalking.Count + "count facial " + m_facialCodes.Count  + "emotion self " + m_emotionalCodes.Count);

        SingletonMonoBehaviour<PuReController>.
            Instance.PlayEmotion(_emotion, this.gameObject.GetComponent<RectTransform>().localPosition, true);


        return _ret;
    }

    //動作系
    public void PlayEntranceAnimation(ref Vector2 _moveTo)
    {
        // The ref parameter can't be used inside the lambdas, so x and y are copied to locals. The
        // joined tween outside the lambdas reads _moveTo directly.
        float _x = _moveTo.x;
        float _y = _moveTo.y;

        // The sequence loops a 0.2 s rise of 15 units as a bob. Its OnStart runs a 3 s elastic x
        // move, then a 0.1 s y move whose completion kills the sequence.
        m_entranceSeq = DOTween.Sequence().OnStart(() =>
        {
            this.gameObject.GetComponent<RectTransform>().DOLocalMoveX(_x, 3.0f).
            SetEase(Ease.OutElastic).OnComplete(() =>
            {
                this.gameObject.GetComponent<RectTransform>().DOLocalMoveY(_y, 0.1f).OnComplete(() =>
                {
                    m_entranceSeq.Kill();
                });
            });
        });

        m_entranceSeq.Join(this.gameObject.GetComponent<RectTransform>()
            .DOLocalMoveY(_moveTo.y + 15f, 0.2f)).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
        m_entranceSeq.Play();
    }

    /// <summary>
    /// Needs at least six children in order normal, sleep, angry, cry, smile, star. The blink and
    /// facial coroutines use these indexes.
    /// </summary>
    public void SetCharacterFacial()
    {
        Image normal = this.gameObject.transform.GetChild(0).GetComponent<Image>();
        normal.sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(GetSDCharFileName("normal"));

        Image sleep = this.gameObject.transform.GetChild(1).GetComponent<Image>();
        sleep.sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(GetSDCharFileName("sleep"));

        Image angry = this.gameObject.transform.GetChild(2).GetComponent<Image>();
        angry.sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(GetSDCharFileName("angry"));

        Image cry = this.gameObject.transform.GetChild(3).GetComponent<Image>();
        cry.sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(GetSDCharFileName("cry"));

        Image smile = this.gameObject.transform.GetChild(4).GetComponent<Image>();
        smile.sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(GetSDCharFileName("smile"));

        Image star = this.gameObject.transform.GetChild(5).GetComponent<Image>();
        star.sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(GetSDCharFileName("star"));
    }

    //blink while she is talking
    public IEnumerator PlayBlinkingAnimation(bool _canBlink)
    {
        // Incrementing ends any older blink loop at its next check. A call with false only does
        // this and restores the open eyes.
        int token = ++m_blinkToken;
        Transform blink = this.gameObject.transform.GetChild(1);
        Transform mainImg = this.gameObject.transform.GetChild(0);

        if (_canBlink == false)
        {
            blink.gameObject.SetActive(false);
            mainImg.gameObject.SetActive(true);
            yield break;
        }

        // One blink length per call, between 0.1 and 0.3 s, each followed by 3 s with eyes open.
        float _sec = Random.Range(0.1f, 0.3f);

        // This loops until the coroutine is stopped or another call to this method begins.
        while (_canBlink && token == m_blinkToken)
        {
            mainImg.gameObject.SetActive(false);
            blink.gameObject.SetActive(true);

            yield return new WaitForSeconds(_sec);

            mainImg.gameObject.SetActive(true);
            blink.gameObject.SetActive(false);

            yield return new WaitForSeconds(3.0f);//wait for certain amount of time in order to blink again
            yield return null;
        }
    }

    /// <summary>
    /// Integer Random.Range excludes its maximum. _id 0 always shows child 4 (smile) with emotion
    /// 2, and any other _id shows child 2 (angry) with emotion 6, for one second.
    /// </summary>
    public IEnumerator ChangeFacialResult(int _id)
    {
        StartCoroutine(PlayBlinkingAnimation(false));

        int facialid = 0;
        int emotionid = 0;
        if (_id == 0) { facialid = Random.Range(4, 5); emotionid = 2; }
        else { facialid = Random.Range(2, 3); emotionid = 6; }

        SingletonMonoBehaviour<PuReController>.
        Instance.PlayEmotion(emotionid, this.gameObject.GetComponent<RectTransform>().localPosition, true);

        this.gameObject.transform.GetChild(facialid).gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        this.gameObject.transform.GetChild(facialid).gameObject.SetActive(false);
        StartCoroutine(PlayBlinkingAnimation(true));
    }

    /// <summary>
    /// Codes 0 and 3 change nothing. Codes 1, 2, 4 and 5 show children 2, 3, 4 and 5 for 2.3 s, and
    /// an unlisted code leaves facialid at 0.
    /// </summary>
    private IEnumerator changeFacialAnswer(int _id)
    {
        if (_id == 0 || _id == 3) { yield break; }
        StartCoroutine(PlayBlinkingAnimation(false));

        int facialid = 0;
        switch (_id)
        {
            case 1:facialid = 2;break;
            case 2:facialid = 3;break;
            case 4:facialid = 4;break;
            case 5:facialid = 5;break;
        }

        this.gameObject.transform.GetChild(facialid).gameObject.SetActive(true);
        yield return new WaitForSeconds(2.3f);
        this.gameObject.transform.GetChild(facialid).gameObject.SetActive(false);
        StartCoroutine(PlayBlinkingAnimation(true));
    }

    /// <summary>
    /// The sequence yoyo-loops only the Y squash to 0.96. The tilt tweens start from OnStart
    /// outside m_idleSeq: a 1 s turn to the left tilt, then an endless yoyo with the right tilt.
    /// </summary>
    public void PlaySwayAnimation()
    {
        m_idleSeq = DOTween.Sequence().OnStart(() =>
        {
            this.gameObject.GetComponent<RectTransform>().DOLocalRotate(m_rotationLeft, 1.0f).SetEase(Ease.Linear).OnComplete(() =>
            {
                this.gameObject.GetComponent<RectTransform>().DOLocalRotate(m_rotationRight, 1.0f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            });
        });

        m_idleSeq.Join(this.gameObject.GetComponent<RectTransform>().DOScaleY(0.96f, 0.5f)).OnComplete(() =>
        {
            this.gameObject.GetComponent<RectTransform>().DOScaleY(1f, 0.25f);
        }).SetLoops(-1, LoopType.Yoyo);

        m_idleSeq.Play();
    }
}
