/*
 * Holds one guest character's script data and animates its portrait. Setters fill parallel lists
 * of answers, facial codes and emotion codes, plus link-skill data, and getters read them back by
 * index. GetAnswer ties the lists together: it shows the face for an answer's facial code, asks
 * PuReController to play that answer's emotion effect, and then returns the text. Expressions are
 * child images of this object that get switched on and off, while PlayBlinkingAnimation runs a
 * blink loop guarded by a token so that only the newest loop keeps going. DOTween sequences slide
 * the guest in and sway it, and voice clips are loaded by name through V2ResourceManager and
 * played by AudioManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using V2Load;
using fentaNor;
using AudioSystem;
using UnityEngine.Events;

public class PuReGuest :  MonoBehaviour
{
    /// <summary>
    /// Stays -1 until SetUniqueID is called.
    /// </summary>
    private int m_id = -1;
    private int m_charID;
    /// <summary>
    /// m_answers, m_facialCodes and m_emotionalCodes are parallel. GetAnswer reads the same index
    /// from all three, so the setters must be called in matching order, one of each per answer.
    /// </summary>
    private List<string> m_answers = new List<string>();

    private List<int> m_facialCodes = new List<int>();
    private List<int> m_emotionalCodes = new List<int>();

    private string m_linkSkillName = string.Empty;
    private Vector2 m_finalDestination;

    private string m_supportText = string.Empty;
    private string m_linkSkillParamValue = string.Empty;
    private int m_linkSkillParam;
    /// <summary>
    /// m_linkSkill collects IDs from SetLinkSkillCharID and m_linkSkillID collects IDs from
    /// SetLinkSkillID. They are separate lists, read by GetLinkSkillArray and GetLinkKeys.
    /// </summary>
    private List<int> m_linkSkill = new List<int>();
    private List<int> m_linkSkillID = new List<int>();
    private List<int> m_linkParam = new List<int>();
    private List<string> m_linkParamValue= new List<string>();
    private List<string> m_linkskillTitle = new List<string>();

    private Sequence m_entranceSeq;
    private Sequence m_idleSeq;
    /// <summary>
    /// Each PlayBlinkingAnimation call raises this value, and a running blink loop exits once it no
    /// longer matches the value that loop took at its start.
    /// </summary>
    private int m_blinkToken = 0;

    private const string charSDFilename = "chara_sd_";
    private const string m_maruSDFilename = "chara_sd_maru_icon_";
    /// <summary>
    /// Static, so every guest shares these tilt targets. The -180 on Y turns the image around so it
    /// appears mirrored, and Z swings between -5 and 3 degrees.
    /// </summary>
    private static Vector3 m_rotationRight = new Vector3(0, -180, 3.0f);
    private static Vector3 m_rotationLeft = new Vector3(0, -180, -5.0f);

    private int m_pointUpAmount = 0;
    private int m_linkBonusAmount = 0;

    private  bool m_hasLinkSkill = false;
    private  bool m_isAudience = false;

    private const string k_supportVoiceFileName = "pure_ainote_chara_";
    private const string k_underbar = "_";
    private const string k_answerVoice = "pure_answer_chara_";

    public void SetUniqueID(int _id) { m_id = _id; }
    public void SetAudienceFlag(bool _flag) { m_isAudience = _flag; }
    public void SetLinkSkillID(int _id) { m_linkSkillID.Add(_id); }
    public void SetCharID(int _id) { m_charID = _id; }
    public void SetMoveToDestination(ref Vector2 _to)
    {
        m_finalDestination = _to;
    }

    public void SetAnswer(ref string _answer) { m_answers.Add(_answer); }

    public void SetLinkParam(int _param) { m_linkParam.Add(_param); }
    /// <summary>
    /// Indexes follow the order of SetLinkParam calls; an index past the count throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public int GetLinkParam1(int _id)
    {
        return m_linkParam[_id];
    }

    /// <summary>
    /// Example: SetParamValue("10") stores "+10", and GetLinkParamValue1(0) then returns "+10%".
    /// </summary>
    public void SetParamValue(string _value) { m_linkParamValue.Add("+" + _value); }
    public string GetLinkParamValue1(int _id)
    {
        return (m_linkParamValue[_id] +"%");
    }

    public void SetSupportAnswer(ref string _support) 
    {
        m_supportText = _support;
    }

    public void SetFacial(int _value) { m_facialCodes.Add(_value);  }
    public void SetEmotion(int _value) { m_emotionalCodes.Add(_value);  }

    public void SetLinkSkillCharID(int _id) { m_linkSkill.Add(_id); Debug.Log("add link id " + _id + " my-char-id " + m_charID); }

    /// <summary>
    /// Stores only the sum. For example, SetPointUp(30, 20) makes GetPointUp return 50, and the two
    /// parts can't be read back.
    /// </summary>
    public void SetPointUp(int _normal, int _link) { m_pointUpAmount = _normal + _link;  }
    public void SetLinkSkillName(string _name) { m_linkskillTitle.Add(_name); }

    public string GetLinkSkillTitle(int _id)
    {
        return m_linkskillTitle[_id];
    }

    public void SetHasLinkSkill(bool _flag) { m_hasLinkSkill = _flag; }

    /// <summary>
    /// Needs at least six children in this order: 0 normal, 1 sleep, 2 angry, 3 cry, 4 smile, 5
    /// star. The blink and facial coroutines switch these same indexes, so reordering the children
    /// breaks them.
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

    public int GetUniqueID() { return m_id; }
    public string GetLinkSkillValue() { return m_linkSkillParamValue; }
    public List<string> Getanswerlist() {  return m_answers; }
    /// <summary>
    /// ToArray returns a copy, whereas the list getters below hand out the live lists.
    /// </summary>
    public int[] GetLinkKeys() { return m_linkSkillID.ToArray(); }

    public List<int> GetfacialList() { return m_facialCodes;}
    public List<int> GetEmlotionLost() { return m_emotionalCodes;}
    public List<string> Get() { return m_answers; }

    public Vector2 GetFinalDestination(){ return m_finalDestination;}
    public int GetLinkParamID() { return m_linkSkillParam; }

    public bool GetAudienceFlag() { return m_isAudience; }

    public string GetLinkName() { return m_linkSkillName; }
    public bool GetLinkSkillFlag() { return m_hasLinkSkill; }

    /// <summary>
    /// For example, character 7 with "smile" gives "chara_sd_7_smile".
    /// </summary>
    public string GetSDCharFileName(string _emotion)
    {
        return charSDFilename + m_charID.ToString() + "_" + _emotion;
    }

    public int GetCharID()
    {
        return m_charID;
    }

    public string GetMaruSDCharFileName()
    {
        return m_maruSDFilename + m_charID;
    }

    public int GetPointUp()
    {
        return m_pointUpAmount;
    }

    public int GetLinkBonusPoint()
    {
        return m_linkBonusAmount;
    }

    /// <summary>
    /// Not a pure getter. Every call also starts a facial change and plays the emotion effect at
    /// this object's local position, so calling it twice repeats both. _id must be valid in all
    /// three parallel lists.
    /// </summary>
    public string GetAnswer(int _id)
    {
        int facialid = m_facialCodes[_id];
        int emotionid = m_emotionalCodes[_id];

        StartCoroutine(changeFacialAnswer(facialid));//controlling facial expression

        SingletonMonoBehaviour<PuReController>.
            Instance.PlayEmotion(emotionid, this.gameObject.GetComponent<RectTransform>().localPosition, false);

        return m_answers[_id];
    }

    public int[] GetLinkSkillArray() { return m_linkSkill.ToArray(); }
    public GameObject GetCharacterObj() { return this.gameObject; }

    public string GetLinkSkillSpeech() { return m_supportText; }

    /// <summary>
    /// The sequence's own content is a 0.2 s rise to 15 units above the target y, yoyo-looped
    /// forever, which gives a bob. When the sequence starts, a separate 3 s elastic move to the
    /// target x runs, followed by a 0.1 s move to the target y whose completion kills the sequence
    /// and ends the bob.
    /// </summary>
    public void PlayEntranceAnimation()
    {
        // x and y are copied now, so the lambdas use the destination set before this call even if
        // SetMoveToDestination runs again during the slide.
        float _x = m_finalDestination.x;
        float _y = m_finalDestination.y;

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
            .DOLocalMoveY(m_finalDestination.y + 15f, 0.2f)).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);

        m_entranceSeq.Play();
    }

    //blink while she is talking
    public IEnumerator PlayBlinkingAnimation(bool _canBlink)
    {
        // Pre-incrementing claims a new token, so any older loop of this method stops at its next
        // check. A call with false relies on this alone to end blinking.
        int token = ++m_blinkToken;
        Transform blink = this.gameObject.transform.GetChild(1);
        Transform mainImg = this.gameObject.transform.GetChild(0);
        
        // Restores the open-eye images at once. StartCoroutine runs the body up to its first
        // yield, so this is done before StartCoroutine returns.
        if (_canBlink == false) 
        {
            blink.gameObject.SetActive(false);
            mainImg.gameObject.SetActive(true);
            yield break;
        }

        // Chosen once per call, so every blink in this loop lasts the same time. With 0.2 s, one
        // cycle is about 3.2 s plus one frame.
        float _sec = Random.Range(0.1f, 0.3f);

        // The loop runs until the coroutine is stopped, its object is disabled, or another call to
        // this method begins.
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
    /// m_idleSeq itself only yoyo-loops a 0.5 s squash of Y scale toward 0.96. The tilt runs as
    /// separate tweens started from OnStart, which are not inside m_idleSeq: a 1 s turn to the left
    /// tilt, then an endless yoyo between the right and left tilts.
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

    /// <summary>
    /// Resets the shared static tilts to zero for every guest, so any later PlaySwayAnimation on
    /// any guest rotates toward zero.
    /// </summary>
    public void DestroyStatic() 
    {
        m_rotationLeft = default(Vector3);
        m_rotationRight = default(Vector3);
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so (4, 5) always gives 4 and (2, 3)
    /// always gives 2. _id 0 shows child 4 (smile) with emotion 2; any other _id shows child 2
    /// (angry) with emotion 6. Either face stays for one second before blinking restarts.
    /// </summary>
    public IEnumerator ChangeFacialResult(int _id)
    {
        StartCoroutine(PlayBlinkingAnimation(false));

        int facialid = 0;
        int emotionid = 0;
        if (_id == 0) {facialid = Random.Range(4, 5);emotionid = 2; }
        else { facialid = Random.Range(2, 3);emotionid = 6; }

        SingletonMonoBehaviour<PuReController>.
        Instance.PlayEmotion(emotionid, this.gameObject.GetComponent<RectTransform>().localPosition, false);

        this.gameObject.transform.GetChild(facialid).gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        this.gameObject.transform.GetChild(facialid).gameObject.SetActive(false);
        StartCoroutine(PlayBlinkingAnimation(true));
    }

    /// <summary>
    /// Codes 0 and 3 leave the face and blinking untouched. Codes 1, 2, 4 and 5 map to children 2,
    /// 3, 4 and 5, and any other code leaves facialid at 0, the normal image. The chosen face stays
    /// for 2.3 s.
    /// </summary>
    private IEnumerator changeFacialAnswer(int _id) 
    {
        if (_id == 0 || _id == 3) {yield break; }
        // Stopping the blink loop first restores the open-eye image, so the chosen face is not
        // shown together with the blink frame.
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

    public void PlayVoiceAnswer(UnityAction _callback)
    {
        // For example, character 12 gives "pure_answer_chara_12_1"; only take _1 is used.
        string _str = k_answerVoice + m_charID.ToString() + "_1";

        voicePlayer(ref _str, _callback);
    }

    public void PlayVoiceSub()
    {
        string _str = k_supportVoiceFileName + m_charID + "_1";

        voicePlayer(ref _str, null);
    }

    private void voicePlayer(ref string _filename, UnityAction _callback)
    {
        // C# lambdas can't capture a ref parameter, so it is copied to a local first. The callback
        // is wrapped so that null is allowed, as PlayVoiceSub passes. The loaded object is cast to
        // AudioClip, so any other type throws.
        string filename = _filename;

        V2ResourceManager.Instance.GetObject(
                filename, (Object obj) =>
                {
                    AudioManager.Instance.PlayVoice((AudioClip)obj, () =>{if(_callback != null) { _callback(); } });
                }, false);
    }
}
