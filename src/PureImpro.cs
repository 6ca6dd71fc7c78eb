/*
 * Drives an event popup screen that serves two modes chosen in Init: with isImpro true it reads
 * level, type code, success hurdle and end time from EtudeDataManager, otherwise from
 * PuReDataManager. Init fills the texts from the first table row matching the player's event ID
 * and type code, wires the buttons, then loads the host sprite and starts the intro tween chain,
 * which ends by making the buttons interactable. Each multiplier button recomputes the success
 * gauge and the AP cost (button index plus one), which goTo checks against stamina before calling
 * the start API and loading the Recording scene. A countdown coroutine shows the time left and is
 * restarted after the app resumes.
 */
using fentaNor;
using Data;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using V2Load;
using AudioSystem;

public class PureImpro : MonoBehaviour
{
    private TotalDataTake takeData;

    #region SerializeField
    [SerializeField]
    _pureData _pd;

    [SerializeField]
    Image m_hostTachie;

    [SerializeField]
    private Image m_bgAMEAME_img;

    [SerializeField]
    private RectTransform m_bgAMEAME_rect;

    [SerializeField]
    private RectTransform m_successBanner;

    [SerializeField]
    private RectTransform m_hostTachieResult;

    [SerializeField]
    private Image m_resultBanner;

    [SerializeField]
    private RectTransform m_resultWindow;

    [SerializeField]
    private Text m_title;

    [SerializeField]
    private Text m_level;

    [SerializeField]
    private Text m_name;

    [SerializeField]
    private Text m_successLine;

    [SerializeField]
    private Image m_speechBubble;

    [SerializeField]
    private Text m_speechText;

    [SerializeField]
    private Image m_background;

    [SerializeField]
    private CanvasGroup m_buttonsCG;

    [SerializeField]
    private Image m_curtain;

    [Header("stars")]
    [SerializeField]
    private GameObject[] m_stars;
    #endregion

    #region Element環境関係
    [Header("Element")]
    [SerializeField]
    private GameObject[] m_elements;

    /// <summary>
    /// Player's current event ID, read in Init and used to pick the table row, the voice name and
    /// the start API call.
    /// </summary>
    private int eventID;

    private int typeCode;

    /// <summary>
    /// 1-based element code from the matched table row; it selects the highlighted element object
    /// and is passed to the score lookup in CalculateSuccess.
    /// </summary>
    private int m_elementCode;

    /// <summary>
    /// Points needed for success; CalculateSuccess divides by it, so Init must set it before
    /// setUpButtons runs.
    /// </summary>
    private int m_successLineAmount;

    #endregion 

    private bool isImpro;

    #region タイマー関係
    [Header("Timer")]
    [SerializeField]
    private Text m_timer;
    [SerializeField]
    private RectTransform m_timerWindow;
    #endregion

    #region 成功バロメータ
    [Header("Hurdle")]
    [SerializeField]
    private Image m_successGuage;

    [SerializeField]
    private RectTransform[] m_multiplier;

    [SerializeField]
    private Text m_successPer;

    [SerializeField]
    private Text m_remainderTime;

    [SerializeField]
    private RectTransform m_multiplierParent;
    #endregion

    #region AP関係
    [Header("AP")]
    [SerializeField]
    private Image m_apGuage;

    [SerializeField]
    private Text m_apTotal;

    [SerializeField]
    private Text m_apDisplay;
    #endregion

    [Header("Sprites")]
    [SerializeField]
    private Sprite[] m_bannerImgs;

    /// <summary>
    /// Index of the multiplier button that is blinking now, so the next selection can stop its
    /// tween and return it to the base position.
    /// </summary>
    private int m_previousMultiplier;

    /// <summary>
    /// Set at the top of CalculateSuccess even when it returns early, so goTo always charges for
    /// the button tapped last.
    /// </summary>
    private int m_currentMultiplier;

    /// <summary>
    /// AP cost of the selected multiplier, equal to button index plus one.
    /// </summary>
    private int m_apAmount;

    [Header("AP Not Enough")]
    [SerializeField]
    private GameObject ipap_lack_win_prefab;

    /// <summary>
    /// Written by both apiDisplay and CalculateSuccess; goTo reads it to decide whether to start.
    /// </summary>
    private bool isEnoughG2Stamina;

    #region Show info コメントパネルのボタン
    [SerializeField]
    private Button m_cancel;

    [SerializeField]
    private Button m_later;

    [SerializeField]
    private Button m_go;

    [SerializeField]
    private Button m_popupOK;

    [SerializeField]
    private Button[] m_popupCancel;

    [SerializeField]
    RectTransform m_popUp;
    #endregion

    /// <summary>
    /// 事前ロードするものをリストにまとめる
    /// </summary>
    private List<string> necessarySprites_name = new List<string>();

    /// <summary>
    /// 写真ファイル名 
    /// </summary>
    private string m_filename = string.Empty;

    /// <summary>
    /// ファイル名用
    /// </summary>
    private string m_mcname = string.Empty;

    /// <summary>
    /// CalculateSuccess has a parameter with this same name, and inside that method the parameter
    /// is the one used.
    /// </summary>
    private bool isCalculateInit = true;

    /// <summary>
    /// 成功バロメーターのボタンは元の位置から発光したりするアニメーションがついているので、
    /// その座標を保存する
    /// </summary>
    private float m_orgPosButtons = -91;

    /// <summary>
    /// AP表示更新
    /// </summary>
    void apiDisplay()
    {
        //現在のPUGP状況を取得
        int G2Stamina = takeData.TakeInt("PlayerGameInfo", "G2Stamina", null);

        //現在のPUGPに合わせてgreenBarを表示
        var timeRate = (float)G2Stamina / 5;
        // Stamina fills the bar in fifths: 3 gives 0.6 and shows "3/5"; 7 is clamped to a full bar
        // but still shows "7/5".
        if (timeRate >= 1) timeRate = 1;

        //AP見積もりと所持PUGPの計算チェック
        isEnoughG2Stamina = m_apAmount <= G2Stamina ? true : false;
        m_apGuage.fillAmount = timeRate;
        m_apTotal.text = G2Stamina.ToString() + "/5";
    }

    //レッスンの残り時間の表示
    private void setRemainingTimer()
    {
        string endTime = "";
        // The end time comes from the manager matching the mode, and the current time from the
        // value stored under PlayerBasicInfo, so the countdown follows that stored time and not
        // the device clock.
        if (isImpro)
        {
            endTime = EtudeDataManager.Instance.GetEndTime();
        }
        else
        {
            endTime = PuReDataManager.Instance.GetEndTime();
        }
        DateTime EndTime = DateTime.Parse(endTime);

        string nowTime = takeData.Take("PlayerBasicInfo", "NowTime");
        DateTime NowTime = DateTime.Parse(nowTime);
        Debug.LogFormat("now  HH {0} min {1}", NowTime.Hour, NowTime.Minute);
        Debug.LogFormat("now  HH End {0} min End {1}", EndTime.Hour, EndTime.Minute);

        // Seconds left may be negative if the end time has passed; stopWatchTimer then skips its
        // loop and the timer window is never scaled in.
        double timeDiff = (EndTime - NowTime).TotalSeconds;

        float diff = (float)timeDiff;
        Debug.Log("now  HH leftTime " + diff);

        StartCoroutine(stopWatchTimer(diff));
    }

    /// <summary>
    /// Call order matters: isImpro and takeData must be set before apiDisplay and
    /// setRemainingTimer, and the hurdle and element code before setUpButtons runs the first gauge
    /// calculation.
    /// </summary>
    public void Init(bool _isImpro = true)
    {
        isImpro = _isImpro;

        // The event mode keeps the default banner sprite; the other mode swaps in the first banner
        // image and resizes it to the sprite's native size.
        if (!isImpro)
        {
            m_successBanner.GetComponent<Image>().sprite = m_bannerImgs[0];
            m_successBanner.GetComponent<Image>().SetNativeSize();
        }

        var PureTable = TotalDataManager.Instance.Table_Event_Pu_Re;

        List<MST_Event_PU_RE_Data> PureData = PureTable.AllData;

        takeData = TotalDataManager.Instance.TakeData;

        eventID = takeData.TakeInt("PlayerBasicInfo", "EventID", null);
        int level = 0;

        if (isImpro)
        {
            typeCode = EtudeDataManager.Instance.GetTypeCode();
            level = EtudeDataManager.Instance.GetLevel();
        }
        else
        {
            typeCode = PuReDataManager.Instance.GetTypeCode();
            level = PuReDataManager.Instance.GetLevel();
        }

        _pd.SetLevel(level);
        _pd.SetTypeCode(typeCode);

        // Type code is 1-based: code 2 lights m_stars[1].
        m_stars[typeCode - 1].SetActive(true);

        apiDisplay();

        m_successGuage.DOFade(0.8f, 0.2f).SetLoops(-1, LoopType.Yoyo);

        if (isImpro)
        {
            m_successLineAmount = EtudeDataManager.Instance.GetSuccessHurdle();
        }
        else
        {
            m_successLineAmount = PuReDataManager.Instance.GetSuccessHurdle();
        }

        Debug.Log("m_successLineAmount " + m_successLineAmount);

        _pd.SetGuageMaxl(m_successLineAmount);

        setRemainingTimer();

        // Only the first row whose event ID and type code both match is used. If none matches, the
        // filename stays empty, no element is lit and the text fields keep their previous values.
        for (int i = 0; i < PureData.Count; i++)
        {
            if (PureData[i].event_id == eventID && PureData[i].pu_re_type_code == typeCode)
            {
                int valY = PureData[i].row_id;

                m_filename = PureTable.LineData(valY).occurrence_image_filename;
                int mc_character_id = PureTable.LineData(valY).mc_character_id;

                m_name.text = takeData.Take("CharaTableData", "CharacterName", null, mc_character_id.ToString());

                if (isImpro)
                    m_level.text = EtudeDataManager.Instance.GetLevel().ToString();
                else
                    m_level.text = PuReDataManager.Instance.GetLevel().ToString();

                m_title.text = PureTable.LineData(valY).pu_re_name;

                m_speechText.text = PureTable.LineData(valY).occurrence_display_text;

                necessarySprites_name.Add(m_filename);

                _pd.SetHostTachie(m_filename);

                //データで車、友達、温泉などを分けている
                m_elementCode = PureTable.LineData(valY).element_code;

                //分けた添字の型に合わせてオブジェクトを光らせる
                int elementID = m_elementCode - 1;

                m_elements[elementID].gameObject.SetActive(true);

                Debug.Log("m_filename " + m_filename + " eleementID " + elementID);

                break;
            }
        }

        setUpButtons();

        // The host image is assigned and the intro animation started only after every listed
        // sprite has loaded, so the portrait never appears blank during the tween chain.
        V2ResourceManager.Instance.LoadAllSpritesbyList(0, necessarySprites_name, () => {
            m_hostTachie.sprite = V2ResourceManager.Instance.GetSprite(m_filename);

            StartCoroutine(playAnimation());
        }, true);
    }

    //タイマーの更新
    IEnumerator stopWatchTimer(float _timer)
    {
        // Counts down by frame time and reformats every frame: 125.4 s left gives TotalMinutes 2
        // and 125 % 60 = 5, shown as "02 : 05". Minutes are not wrapped, so 90 minutes shows as
        // "90 : 00".
        while (_timer >= 0)
        {
			_timer -= Time.deltaTime;

			TimeSpan t = TimeSpan.FromSeconds(_timer);

			int min = (int)t.TotalMinutes;
			int sec = (int)t.TotalSeconds % 60;

			m_timer.text = string.Format("{0:D2} : {1:D2}", min, sec);

			// タイマーが00:00になったら止める
			if (_timer <= 0)
			{
                // Fires on the frame the countdown crosses zero, which also ends the loop, so the
                // window scales in once.
                m_timerWindow.DOScale(Vector2.one, 0.3f);
			}

            yield return null;
        }

        yield return null;

    }

    #region 遷移系
    /// <summary>
    /// Go to デッキシーンへ行き Number of Party member に「変更」（Edit）ボタンをつけるためのもの
    /// </summary>
    public void GoToDeck()
    {
        // Sets a flag in PlayerPrefs before loading the Studio scene, so the scene being loaded
        // can see that the deck was opened from this screen.
        PlayerPrefs.SetInt("ToPuReDeck", 1);
        LoadSceneDataManager.Instance.LoadScene("Studio");
    }

    /// <summary>
    /// Pure終わったあとスタジオシーンへ戻る
    /// </summary>
    public void GoToStadio()
    {
        LoadSceneDataManager.Instance.LoadScene("Studio");
    }

    #endregion

    /// <summary>
    /// Unity calls this with false when the app resumes, and only then is the timer resynced.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        //中断から復帰した時にのみ実行する
        if (!pauseStatus) StartCoroutine(updateTime());
    }

    //ゲーム一時停止から戻ってくる時は、タイマーが止まってない様に時間補正をかける
    IEnumerator updateTime()
    {
        var Caller = TotalDataManager.Instance.CallAPI;
        // The current-time API runs to completion before the remaining time is recomputed, so the
        // new countdown starts from fresh server time and not from the value read before the
        // pause.
        yield return StartCoroutine(Caller.CallNowTimeAPI());

        setRemainingTimer();

        yield return null;
    }

    #region 音
    private void playvoice(string eventid,string typecode)
    {
        // Voice resource name built from event ID and type code, e.g. event 12 type 3 gives
        // "pure_hassei_event_12_3".
        string voicename = "pure_hassei_event_" + eventid + "_" + typecode;
        V2ResourceManager.Instance.GetObject(voicename, (obj) =>
        {
            AudioManager.Instance.PlayVoice((AudioClip)obj, () => { });
        });
    }

    private void PlaySE(string _seFileName_)
    {
        V2ResourceManager.Instance.GetObject(_seFileName_, (obj) =>
        {
            AudioManager.Instance.PlaySe((AudioClip)obj);
        });
    }
    #endregion

    /// <summary>
    /// 成功バロメーター文字列の計算と表示
    /// </summary>
    private void CalculateSuccess(float _id, int _index,bool isCalculateInit = false)
    {
        // _id is the multiplier passed to the score lookup, and _index is the button slot 0 to 4.
        m_currentMultiplier = _index;

        Debug.Log("taro receive _ID " + _id + " _index " + _index);

        //同じ数字ならば処理をスキップ
        if (m_previousMultiplier == _index && !isCalculateInit) return;

        //ボタンが点滅する処理
        m_multiplier[_index].DOLocalMoveY(m_orgPosButtons + 20, 0.5f).SetLoops(-1, LoopType.Yoyo);

        //1回目以外の処理では、一つ前に点滅させていた効果を止め元の位置に戻す
        if (!isCalculateInit)
        {
            // DOKill(false) stops the previous loop where it is, then a short tween brings the
            // button back to the base Y. The setup call skips this because nothing is blinking
            // yet.
            m_multiplier[m_previousMultiplier].DOKill(false);
            m_multiplier[m_previousMultiplier].DOLocalMoveY(m_orgPosButtons, 0.3f);
        }

        //(必要成功点-ゲット点数)の計算
        int success = m_successLineAmount - _pd.GetPureTotalCount(m_elementCode, _id);
        // Remaining points can't go below zero: hurdle 200 with 250 scored shows "0 pt".
        if (success <= 0) success = 0;

        Debug.Log("taro _element code " + m_elementCode + " m_successLineAmount " + m_successLineAmount + " success " + _pd.GetPureTotalCount(m_elementCode, _id));
        //バロメーターの%計算
        var per = (float)_pd.GetPureTotalCount(m_elementCode, _id) / m_successLineAmount;
        //1以上は1にしておく
        if (per >= 1) per = 1;

        //必要成功点の表示
        m_successLine.text = success.ToString() + "　pt";
        //バロメーターの更新
        m_successGuage.DOFillAmount(per, 0.5f);

        //成功%の計算表示
        int successRate = Mathf.FloorToInt( per*100);
        m_successPer.text = successRate.ToString() + "%";

        Debug.Log("per " + successRate);

        m_previousMultiplier = _index;
        //APの見積もりの計算
        m_apAmount = _index = _index + 1;
        m_apDisplay.text = m_apAmount.ToString();

        Debug.Log("index amount " + _index);

        int G2Stamina = takeData.TakeInt("PlayerGameInfo", "G2Stamina", null);

        //未所持の計算
        isEnoughG2Stamina = m_apAmount <= G2Stamina ? true : false;
    }

    /// <summary>
    /// AP不足確認
    /// </summary>
    IEnumerator CheckIPLack()
    {
        // IPの必要数と保持数を比較し、少なかったら警告のポップアップを出す
        if (!isEnoughG2Stamina)
        {
            Debug.Log("IPが足りない！ウィンドウを出す！：");

            // The lack window is parented to this screen's RectTransform and moved to last sibling
            // so it draws above everything else here.
            var win = Instantiate(ipap_lack_win_prefab,
                gameObject.GetComponent<RectTransform>());

            win.GetComponent<RectTransform>().SetAsLastSibling();

            if (win)
            {
                win.GetComponent<IPAPWindowController>().InitializeAPWin();
            }
            Debug.Log("IP回復ウィンドウの処理が終わるまで(非アクティブになるまで)待ちます");

            // Waits until the window deactivates itself, then refreshes the stamina display, which
            // also recomputes isEnoughG2Stamina against the current AP cost.
            yield return new WaitUntil(() =>
            {
                return !win.activeSelf;
            });

            apiDisplay();

            Debug.Log("IP回復ウィンドウの処理が終わった");
        }

        yield return null;
    }

    /// <summary>
    /// 演出系
    /// </summary>
    IEnumerator playAnimation()
    {
        //---------------------アニメ----------------------//
        if (isImpro)
        {
            m_bgAMEAME_img.gameObject.SetActive(true);

            // 背景がだんだん赤くなる
            m_bgAMEAME_img.DOFade(0.5f, 0f);

            //文字が画面いっぱいまで
            m_bgAMEAME_rect.DOScale(2.5f, 5f);

        }


        //タチエアニメーション 左から登場してくる
        m_hostTachieResult.DOLocalMoveX(100f, 0.3f).OnComplete(() =>
                {
                    m_successBanner.DOScale(Vector2.one, 0.3f);

                    m_bgAMEAME_rect.DOScale(1.5f, 0.5f);

                    m_bgAMEAME_img.DOFade(0f, 0.3f);

                    m_hostTachieResult.DOLocalMoveX(0f, 1f).OnStart(() =>
                    {
                        //立って音
                        m_successBanner.DOScale(1.5f, 0.5f).OnComplete(() => {
                            //ボイス開始
                            playvoice(eventID.ToString(), typeCode.ToString());
                            //ボイスがなる SE　start 素材は全部コール前状態でリソース準備
                            PlaySE("slide_se");

                            //グラデーション　左が占ま黒いよ
                            if (isImpro)
                                m_background.DOFade(1, 0.3f);

                            //result アニメ　右から
                            m_resultWindow.DOScale(1, 0.3f);

                            //成功レート表示 右から
                            m_multiplierParent.DOScale(1, 0.3f);

                            //ボタン表示
                            m_buttonsCG.DOFade(1, 0.3f).OnComplete(() =>
                            {
                                m_cancel.interactable = true;
                                m_later.interactable = true;
                                m_go.interactable = true;
                            });

                            m_hostTachieResult.DOLocalMoveX(-420f, 0.5f).OnStart(() =>
                            {
                                //次に吹き出し左
                                m_speechBubble.GetComponent<RectTransform>().DOScale(1, 0.3f);

                            }).OnComplete(() => {

                                m_bgAMEAME_img.DOFade(0f, 0.3f);

                            });
                        }).SetDelay(2f);

                        //winning titleとボイスの表示タイミングを合わせるためにコルーチンの中で連続で処理させる
                        m_successBanner.GetComponent<Image>().DOFade(0f, 0.3f).SetDelay(2f);
                    });
                });
        yield return null;
    }

    #region ボタン

    /// <summary>
    /// ボタンに処理を最初セットアップする
    /// </summary>
    private void setUpButtons()
    {
        //成功ゲージのリセットとボタンの初期表示
        CalculateSuccess(1f, m_previousMultiplier,true);

        //成功バロメーターのボタン処理
        m_multiplier[0].GetComponent<Button>().onClick.AddListener(() =>
        {
            CalculateSuccess(1f, 0);
            
            return;
        });

        m_multiplier[1].GetComponent<Button>().onClick.AddListener(() =>
        {
            CalculateSuccess(2.5f, 1);
            return;
        });

        m_multiplier[2].GetComponent<Button>().onClick.AddListener(() =>
        {
            CalculateSuccess(4.5f, 2);
            return;
        });

        m_multiplier[3].GetComponent<Button>().onClick.AddListener(() =>
        {
            CalculateSuccess(7f, 3);
            return;
        });

        m_multiplier[4].GetComponent<Button>().onClick.AddListener(() =>
        {
            CalculateSuccess(10f, 4);
            return;
        });

        m_cancel.onClick.AddListener(quitEvent);

        m_later.onClick.AddListener(later);

        m_go.onClick.AddListener(goTo);
    }

    private void quitEvent()
    {
        PlaySE("menu_open_se");
        // Listeners are attached after the popup finishes scaling in; removing them first means
        // opening the popup again never attaches a handler twice.
        m_popUp.DOScale(Vector2.one, 0.5f).OnComplete(() =>
        {
            m_popupOK.onClick.RemoveListener(okPopUp);
            m_popupOK.onClick.AddListener(okPopUp);

            for (int i = 0; i < m_popupCancel.Length; i++)
            {
                m_popupCancel[i].onClick.RemoveListener(cancelPopUp);
                m_popupCancel[i].onClick.AddListener(cancelPopUp);
            }
        });
    }

    private void okPopUp()
    {
        PlaySE("tap_small_se");
        StartCoroutine(CancelEvent());
    }

    /// <summary>
    /// イベントのキャンセル
    /// </summary>
    public IEnumerator CancelEvent()
    {
        int id = takeData.TakeInt("PlayerBasicInfo", "EventID", null);

        // Calls the start API with 0 as the cost argument, the current event ID and the party ID,
        // and waits for it before leaving the screen.
        yield return StartCoroutine(TotalDataManager.Instance.CallAPI.CallPuReStartAPI(0, id, _pd.GetPartyID()));

        // In event mode the screen stays in the scene and only sets ImproSceneManager flags;
        // otherwise a scene is loaded.
        if (isImpro)
        {
            ImproSceneManager.Instance.m_pureIsInit = true;
            ImproSceneManager.Instance.m_pureContiune = false;
        }
        else
        {
            //1 の場合はピュア進行中なので即興ゲームに帰す
            if (takeData.TakeInt("PlayerGameInfo", "G1PlayingFlag", null) == 1)
            {
                //stage2にかえんなきゃ
                LoadSceneDataManager.Instance.LoadScene("Improvisation");
            }
            else
            {
                LoadSceneDataManager.Instance.LoadScene("Studio");
            }
        }

        gameObject.GetComponent<CanvasGroup>().DOFade(0, 0.5f);

    }


    private void cancelPopUp()
    {
        PlaySE("tap_small_se");
        m_popUp.DOScale(Vector2.zero, 0.4f);
    }

    private void later()
    {
        PlaySE("tap_small_se");

        // Sets the isCurrentPure flag in PlayerPrefs before leaving by either path.
        PlayerPrefs.SetInt("isCurrentPure", 1);
        if (isImpro)
        {
            // The flag is set and the object deactivated only after the half-second fade
            // completes.
            gameObject.GetComponent<CanvasGroup>().DOFade(0, 0.5f).OnComplete(() => {
                ImproSceneManager.Instance.m_pureContiune = false;
                gameObject.SetActive(false);
            });
        }
        else
        {
            //1 の場合はピュア進行中なので即興ゲームに帰す
            if (takeData.TakeInt("PlayerGameInfo", "G1PlayingFlag", null) == 1)
            {
                //stage2にかえんなきゃ
                LoadSceneDataManager.Instance.LoadScene("Improvisation");
            }
            else
            {
                LoadSceneDataManager.Instance.LoadScene("Studio");
            }
        }
        
    }

    private void goTo()
    {
        PlaySE("tap_small_se");
        PlayerPrefs.SetInt("ToPuReDeck", 1);

        // CheckIPLack runs up to its first yield right away, so with too little stamina the
        // warning window is already open when the flag is tested below. Tapping Go again after the
        // window closes uses the flag refreshed by apiDisplay.
        StartCoroutine(CheckIPLack());

        if (isEnoughG2Stamina != true)
        {
            return;
        }

        int current_number = takeData.TakeInt("PlayerGameInfo", "G1PartyNo", null);

        // Cost is taken from the last tapped slot, e.g. slot 2 costs 3 AP, and goes as the first
        // argument of the start call.
        int apAmount = m_currentMultiplier + 1;
        Debug.Log("AP cost go " + apAmount);

        StartCoroutine(CallPuReStartAPI(apAmount, eventID, _pd.GetPartyID()));
    }

    /// <summary>
    /// Pureアプリスタート
    /// </summary>
    public IEnumerator CallPuReStartAPI(int TypeCode, int EventID, int PartyNo, TextController tc = null)
    {

        Debug.LogFormat("party no " + PartyNo + " " + TypeCode + " " + EventID);

        //デバックのためにクリアしておく
        PuReDataManager.Instance.SBJonList.Clear();

        //==========選択されたメンバーの参加者情報を取得==========//

        for (int i = 0; i < 5; i++)
        {
            int cardUID = takeData.TakeInt("PartyStatusInfo", "MemberCardUID", "Etude", PartyNo.ToString(), i.ToString());
            int cardID = takeData.TakeInt("CardStatusInfo", "CharacterCardID", cardUID.ToString(), null, null, null);
            int charaID = takeData.TakeInt("CardTableData", "CharaID", cardID.ToString(), null, null, null);

            PuReDataManager.Instance.SBJonList.Add(charaID);
        }

        //==========================================//

        var Caller = TotalDataManager.Instance.CallAPI;
        // The Recording scene is loaded only after the start API coroutine completes.
        yield return StartCoroutine(Caller.CallPuReStartAPI(TypeCode, EventID, PartyNo));

        // リソース（共通・個別）読み込みenを空けた後、PuReシーンに遷移させる
        LoadSceneDataManager.Instance.LoadScene("Recording");
    }

    #endregion

}
