using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// カード演出枠
/// </summary>
public class ImproCardDadaFrame : fentaNor.SingletonMonoBehaviour<ImproCardDadaFrame>
{
    //------------------------シーン管理----------------------
    private Data.TotalDataTake takeData;

    //--------------------パラメーターの現在量--------------------
    public int voPlusNow = 0;
    public int acPlusNow = 0;
    public int sePlusNow = 0;
    /// <summary>
    /// These maxima come from CardTableData for the card ID and are the denominators of every gauge
    /// fill, so a gauge shows now/max, for example 45/150 gives 0.3.
    /// </summary>
    public int voPlusMax = 0;
    public int acPlusMax = 0;
    public int sePlusMax = 0;

    //---------------------カード情報--------------------
    public int cardId = 0;          //カードID
    /// <summary>
    /// Fetched from this object in Initialize_Scene; Activate hides the whole panel through its
    /// alpha instead of deactivating the object.
    /// </summary>
    private CanvasGroup canvasGroup;
    /// <summary>
    /// ChangeBGCo hands each newly loaded background sprite to this window.
    /// </summary>
    private ImproResultWindow m_resultWindow;
    /// <summary>
    /// Faded out on open and back in on close by MoveACObjects; closing re-enables its banner and
    /// text objects only when those fades complete.
    /// </summary>
    [SerializeField] private Image[] _allImagesInsdeRemainder;
    /// <summary>
    /// MoveACObjects addresses entries 1, 3 and 4 directly, so this array needs at least five
    /// elements; entries 1 and 3 are the Fever and Happy texts whose visibility is saved and
    /// restored.
    /// </summary>
    [SerializeField] private GameObject[] _allTextInsideRemainder;
    /// <summary>
    /// Their fade-in completions re-enable _FeverAndHappyBanner, once per image.
    /// </summary>
    [SerializeField] private Image[] _allImagesInsideRank;
    [SerializeField] private GameObject[] _allTextInsideRank;
    [SerializeField] private GameObject _textForCV;
    [SerializeField] private Image _cvImage;
    /// <summary>
    /// Shown by SetCardData for the host card and hidden again by DecisionSituData.
    /// </summary>
    [SerializeField] private GameObject m_hostMark;
    /// <summary>
    /// Experience already earned in the current level, read from LevelExpFromStart;
    /// UpdatePlayerCharacterInformation adds the scene's gain to it only for display and never
    /// stores the sum back.
    /// </summary>
    private int nowExp = 0;
    /// <summary>
    /// Right-hand side of the "now/next" experience text; SetCardData fills it from LevelExpToEnd.
    /// </summary>
    private int nextExp = 0;
    /// <summary>
    /// Divisor of the experience bar fill; it is read from the same LevelExpToEnd column as
    /// nextExp.
    /// </summary>
    private int nextLevelExp = 0;
    public int cardIntimacy;
    /// <summary>
    /// True when the displayed uid is 0. A host card skips level, experience and parameter loading,
    /// never counts as class up, and gets no rare particles or gauge additions.
    /// </summary>
    public bool isNowCharaHost = false;
    /// <summary>
    /// Expected to be 1 to 4; it picks both the max level and the number of heart frames. Any other
    /// value leaves maxLevel at 0 and shows no hearts.
    /// </summary>
    public int charRarity = 0;
    /// <summary>
    /// CVLessonCount read from CardStatusInfo; 5 or more raises the max level by one tier and adds
    /// one heart frame.
    /// </summary>
    public int classUp = 0;
    string charaName = string.Empty;
    /// <summary>
    /// GetClassUpImage returns the class-up suffix only when this equals 1.
    /// </summary>
    private int designerFlag = 0;
    /// <summary>
    /// Indexed by the table's 1-based Element minus one, so element 1 selects sprite 0.
    /// </summary>
    [SerializeField] private Sprite[] m_trumpCardType;
    [SerializeField] private Image m_trump;
    string hostName = string.Empty;
    /// <summary>
    /// Set by CheckIfMaxLevel during SetCardData; UpdatePlayerCharacterInformation consumes it once
    /// and clears it.
    /// </summary>
    bool isMaxLevel = false;

    //----------------------ハート周り----------------------
    [SerializeField]
    private Image[] imgIntimacyFrame;    //ハートフレーム

    /// <summary>
    /// Fill images drawn on top of the frames; the hearts share the intimacy total in blocks of
    /// k_heartValue.
    /// </summary>
    [SerializeField]
    private Image[] imgIntimacy;        //ハートのゲージ量反映
    /// <summary>
    /// Running intimacy total; SetCardData replaces it with the stored value and UpdateIntimacy
    /// adds each situation's gain to it.
    /// </summary>
    int intimacy;                       //親密度（最大4000）
    /// <summary>
    /// Points that fill one heart. 2500 intimacy fills two hearts completely and the third one
    /// halfway.
    /// </summary>
    const float k_heartValue = 1000f;   //ハートの最大値

    //-----------------------経験値------------------
    [SerializeField]
    Text _playerCardExpUpText;

    //---------------------親密度ハート画像---------------
    [SerializeField]
    Sprite sprMaxHeart; // 満ハート画像
    /// <summary>
    /// Used only when a heart's fill is exactly 1; any partial fill gets sprNotMaxHeart.
    /// </summary>
    [SerializeField]
    Sprite sprNotMaxHeart; // 空ハート画像

    //----------------------吹き出し----------------------
    [SerializeField]
    Sprite sprSerfFrameVo; // Voの時のスプライト
    [SerializeField]
    Sprite sprSerfFrameAc; // acの時のスプライト
    [SerializeField]
    Sprite sprSerfFrameSe; // seの時のスプライト
    [SerializeField]
    Sprite sprSerfFrameOther; // 全部の時
    [SerializeField]
    Sprite sprSerfFrameWhite; // 白吹き出し

    /// <summary>
    /// Rare particle objects, one per parameter. SetSituData shows one only for a non-host card
    /// when the situation is rare and raises that parameter; Activate(false) hides all three.
    /// </summary>
    [SerializeField]
    GameObject voRare_par;
    [SerializeField]
    GameObject acRare_par;
    [SerializeField]
    GameObject seRare_par;

    //----------------台詞---------------------
    [SerializeField]
    Text txtSerif = default;

    //加算シチュエーションパーティクル
    [SerializeField]
    GameObject[] m_paramParticles = default;

    /// <summary>
    /// Set by SetSituData; both gauge methods return early while it is still null.
    /// </summary>
    private SituationIcon _currentsitu = null;

    /// <summary>
    /// FadeOut_UpTxts raises each "+n" text by this distance, in local Y, while it fades out.
    /// </summary>
    [SerializeField]
    float increaseTxtMoveValue;  //活躍ボーナステキストフェードの時動く距離
    [SerializeField]
    float increaseTxtDuration;   //活躍ボーナステキストのフェードにかかる時間

    /// <summary>
    /// Its Image sprite is swapped by OpenHukidashi, and MoveACObjects moves its RectTransform
    /// between the start and open positions.
    /// </summary>
    [SerializeField]
    S3UIChild hukidashi = default;  //吹き出し

    /////////////////////////////System/////////////////////////////////
    [SerializeField]
    Text txtCvName; //スクリプト的にはCVだけど実体はキャラクター名

    /// <summary>
    /// SetACPostions caches its RectTransform as charaRect and records its start position.
    /// </summary>
    [SerializeField]
    Image cardChara;     //カードキャラ表示

    [SerializeField]
    Image cardType;     //カードのタイプ

    [SerializeField]
    Text txtCardName;   //カータイトル 

    [SerializeField]
    Text cardNowLevel;   //カード経験値情報      

    [SerializeField]
    Text cardMaxLevel;   //カード経験値情報      

    [SerializeField]
    Text cardExp;   //カード経験値情報      

    /// <summary>
    /// Fill equals the fraction of the level's experience already earned, for example 30/120 gives
    /// 0.25.
    /// </summary>
    [SerializeField]
    Image cardExpBar;   //カード経験値情報      

    [SerializeField]
    Text vo_Value;      //ボーカル量

    /// <summary>
    /// Shows the parameter's current value; SetWhiteGaugeAndAdd animates it toward the new value.
    /// </summary>
    [SerializeField]
    Image vo_Gage;      //ボーカルゲージ量  

    /// <summary>
    /// Preview layer showing the value after the pending gain; Initialize_Scene starts an endless
    /// alpha pulse on it.
    /// </summary>
    [SerializeField]
    Image vo_white_Gage;      //ボーカルゲージ量  

    /// <summary>
    /// Needs a CanvasGroup and a RectTransform, because FadeIn_UpTxts and FadeOut_UpTxts fetch them
    /// with GetComponent.
    /// </summary>
    [SerializeField]
    Text vo_Increase;      //ボーカル増加量

    //---------------------アクティング-----------------------

    [SerializeField]
    Text ac_Value;      //アクティング量


    [SerializeField]
    Image ac_Gage;      //アクティングゲージ量

    [SerializeField]
    Image ac_white_Gage;      //アクティングゲージ量  

    [SerializeField]
    Text ac_Increase;      //アクティング増加量

    //-----------------------センス------------------

    [SerializeField]
    Text se_Value;      //器用さ量

    [SerializeField]
    Image se_Gage;      //センスゲージ

    [SerializeField]
    Image se_white_Gage;      //センスゲージ量 

    [SerializeField]
    Text se_Increase;      //センス増加量

    //--------------------カラオケON、Talk開始時-------------------
    RectTransform charaRect;    //キャラの画像

    /// <summary>
    /// Target position for an instant open. The animated open in MoveACObjects goes 150 units
    /// further right than this, with z set to 0.
    /// </summary>
    [SerializeField]
    Vector3 pos_CharaAC;       //キャラON時

    [SerializeField]
    Vector3 pos_TalkAC;        //吹き出しON時

    [SerializeField]
    Vector3 pos_CvAC;        //CVON時

    /// <summary>
    /// Captured from the layout by SetACPostions; MoveACObjects returns the character here on
    /// close.
    /// </summary>
    Vector3 pos_CharaStart; //キャラ最初の位置

    Vector3 pos_TalkStart;   //吹き出し最初の位置

    Vector3 pos_CvStart; //CV最初の位置

    //FeverTimeとHappyTimeの表示状態保存用
    bool _isFeverTimerOn;
    bool _isHappyTimeOn;

    /// <summary>
    /// Hidden when the card opens and shown again when each rank image finishes fading back in.
    /// </summary>
    [SerializeField]
    GameObject[] _FeverAndHappyBanner;

    //起動時の入場前に戻るもの運用
    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize_Scene()
    {
        // SetCardData, CheckIfMaxLevel and UpdateIntimacy all read through takeData, so this
        // method has to run before any of them.
        takeData = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData;

        // The start positions are taken from the current layout, so they must be captured before
        // MoveACObjects moves anything.
        SetACPostions();

        m_resultWindow = fentaNor.SingletonMonoBehaviour<ImproResultWindow>.Instance;
        // Activate depends on this CanvasGroup sitting on the same object.
        canvasGroup = this.GetComponent<CanvasGroup>();


        //あのVOにあるalpha関連フェードのところ
        vo_white_Gage.DOFade(0.23529412f, 0.4f).SetLoops(-1, LoopType.Yoyo);
        ac_white_Gage.DOFade(0.23529412f, 0.4f).SetLoops(-1, LoopType.Yoyo);
        se_white_Gage.DOFade(0.23529412f, 0.4f).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// カードのデータをセットする
    /// </summary>
    public void SetCardData()
    {
        Debug.Log("カードデータイニシャライズ！");
        // Resets the level and experience text colors, because an earlier level-up may have left
        // them in the highlight color set by glowCardExpereience.
        InitTextInformation();

        // The uid selected for display is the key into CardStatusInfo and CardStatusLevelInfo; the
        // cardId derived from it is the key into CardTableData.
        int uid = takeData.TakeInt("PlayerGameInfo", "G1DispMyCardID");
        Debug.Log("uid inside card " + uid);

        designerFlag = takeData.TakeInt("CardStatusInfo", "ClassUpDesignFlag", uid.ToString());

        //カードID
        cardId = takeData.TakeInt("CardStatusInfo", "CharacterCardID", uid.ToString());

        //カード名
        string cardName = takeData.Take("CardTableData", "CardName", cardId.ToString());
        //キャラID
        int charId = takeData.TakeInt("CardTableData", "CharaID", cardId.ToString());

        //キャラ名
        charaName = takeData.Take("CharaTableData", "CharacterName", null, charId.ToString());

        charRarity = takeData.TakeInt("CardTableData", "Rarity", cardId.ToString());

        classUp = takeData.TakeInt("CardStatusInfo", "CVLessonCount", uid.ToString());

        // Uid 0 is treated as the stage's host character rather than a player card.
        isNowCharaHost = uid == 0;

        // Brings the increase texts back to full alpha over 0.2 s, undoing the fade from the
        // previous FadeOut_UpTxts.
        FadeIn_UpTxts(vo_Increase.GetComponent<CanvasGroup>());
        FadeIn_UpTxts(ac_Increase.GetComponent<CanvasGroup>());
        FadeIn_UpTxts(se_Increase.GetComponent<CanvasGroup>());

        if (isNowCharaHost)
        {
            m_hostMark.SetActive(true);
            RectTransform cvNameRectBack = txtCvName.GetComponent<RectTransform>();
            // Moves the name 10 units right to make room for the host mark; DecisionSituData later
            // puts it back at a fixed position.
            cvNameRectBack.localPosition = new Vector2(cvNameRectBack.localPosition.x + 10, cvNameRectBack.localPosition.y);

            // The host's card comes from the stage table for the current stage ID. This branch
            // sets no level, experience or parameter values, so those fields keep whatever they
            // already held.
            int charCardNow = takeData.TakeInt("EtudeStageTableData", fentaNor.SingletonMonoBehaviour<ImproSceneManager>.Instance.stageID.ToString(), "StageCharaCardID");
            string charaId = takeData.Take("CardTableData", "CharaID", charCardNow.ToString());
            string hostName = takeData.Take("CharaTableData", "CharacterName", null, charaId.ToString());
            this.hostName = hostName;
            SetCvNameText(hostName);

            // Element in the table is 1-based, so subtracting one turns it into an index into
            // m_trumpCardType.
            int element = takeData.TakeInt("CardTableData", "Element", charCardNow.ToString()) - 1;

            m_trump.sprite = m_trumpCardType[element];
        }
        else
        {
            SetCvNameText(charaName);
            txtCardName.text = cardName;

            //レベルの読み込み
            int level = takeData.TakeInt("CardStatusLevelInfo", "Level", uid.ToString());
            cardNowLevel.text = level.ToString();

            //属性セット
            int element = takeData.TakeInt("CardTableData", "Element", cardId.ToString()) - 1;
            m_trump.sprite = m_trumpCardType[element];

            //ランク別MAXレベル
            int maxLevel = 0;

            //クラスアップ
            if (5 <= classUp)
            {
                switch (charRarity)
                {
                    case 1:
                        maxLevel = 40; break;
                    case 2:
                        maxLevel = 60; break;
                    case 3:
                        maxLevel = 80; break;
                    case 4:
                        maxLevel = 99; break;
                }
            }
            else
            {
                switch (charRarity)
                {
                    case 1:
                        maxLevel = 20; break;
                    case 2:
                        maxLevel = 40; break;
                    case 3:
                        maxLevel = 60; break;
                    case 4:
                        maxLevel = 80; break;
                }
            }
            // Shown as "/80" next to the current level.
            cardMaxLevel.text = "/" + maxLevel;
            // Sets isMaxLevel and, when the card is at its cap, writes the full experience text.
            // Neither ref argument is changed.
            CheckIfMaxLevel(ref level, ref maxLevel);

            //経験値--------------------------------------
            //最終文字列取得
            nowExp = takeData.TakeInt("CardStatusLevelInfo", "LevelExpFromStart", uid.ToString());
            nextExp = takeData.TakeInt("CardStatusLevelInfo", "LevelExpToEnd", uid.ToString());
            nextLevelExp = takeData.TakeInt("CardStatusLevelInfo", "LevelExpToEnd", uid.ToString());   //この１個下に置くと経験値バーが機能しない

            // At max level the text was already written by CheckIfMaxLevel, so only the bar is
            // filled here.
            if (isMaxLevel)
            {
                cardExpBar.fillAmount = 1;
            }
            else
            {
                cardExp.text = nowExp.ToString() + "/" + nextExp.ToString();
                cardExpBar.fillAmount = (float)nowExp / (float)nextLevelExp;

            }
            //------------------END---------------------

            //-------------ADC用レベルデータ作成
            ADCSendDataExp[0] = level.ToString();
            ADCSendDataExp[1] = "/" + maxLevel;
            //-------------ADC用レベルデータ作成

            //親密度
            cardIntimacy = takeData.TakeInt("CardStatusInfo", "Intimacy", uid.ToString());
            // Called with _isUpdate false, so the stored intimacy replaces the running total
            // instead of adding to it.
            SetIntimacy(cardIntimacy, false);

            //Vo
            voPlusNow = takeData.TakeInt("CardStatusInfo", "Param1Plus", uid.ToString());
            vo_Value.text = voPlusNow.ToString();

            voPlusMax = takeData.TakeInt("CardTableData", "Param1PlusMax", cardId.ToString());
            vo_Gage.fillAmount = (float)voPlusNow / voPlusMax;
            //Ac
            acPlusNow = takeData.TakeInt("CardStatusInfo", "Param2Plus", uid.ToString());
            ac_Value.text = acPlusNow.ToString();

            acPlusMax = takeData.TakeInt("CardTableData", "Param2PlusMax", cardId.ToString());
            ac_Gage.fillAmount = (float)acPlusNow / acPlusMax;

            //Se
            sePlusNow = takeData.TakeInt("CardStatusInfo", "Param3Plus", uid.ToString());
            se_Value.text = sePlusNow.ToString();

            sePlusMax = takeData.TakeInt("CardTableData", "Param3PlusMax", cardId.ToString());
            se_Gage.fillAmount = (float)sePlusNow / sePlusMax;
        }
    }

    /// <summary>
    /// Requires classUp to be at least 5 and the card not to be the host; both this and SetCardData
    /// use the same threshold of 5.
    /// </summary>
    public bool IsClassUp()
    {
        if (5 <= classUp && false == isNowCharaHost)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the "_class_up" suffix only for rarity 3 or higher, with class up and designerFlag
    /// equal to 1; every other case gets an empty string.
    /// </summary>
    public string GetClassUpImage()
    {
        if (charRarity < 3)
        {
            return string.Empty;
        }
        else if (IsClassUp() && designerFlag == 1)
        {
            return "_class_up";
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// When the card is at its cap, it looks up ExpToNextRank for the card's LevelGroupID at the
    /// row for level minus one and shows that value as a full "x/x". For example, level 60 reads
    /// row 59.
    /// </summary>
    void CheckIfMaxLevel(ref int currentLevel, ref int maxLevel)
    {
        if (currentLevel == maxLevel)
        {
            Debug.Log("is max level");
            isMaxLevel = true;
            int leveLId = takeData.TakeInt("CardTableData", "LevelGroupID", cardId.ToString());
            int levelReferal = currentLevel - 1;
            int maxExperienceNN = takeData.TakeInt("CardLevelTableData", "ExpToNextRank", leveLId.ToString(), levelReferal.ToString());
            Debug.Log("exp:" + maxExperienceNN, this);
            cardExp.text = maxExperienceNN.ToString() + "/" + maxExperienceNN.ToString();
        }
        else
        {
            isMaxLevel = false;
        }
    }
    /// <summary>
    /// 親密度をセットする
    /// </summary>
    /// <param name="_intimacy">親密度</param>
    private void SetIntimacy(int _intimacy, bool _isUpdate)
    {
        // Every frame is hidden first, so setHearts only has to turn on the ones this rarity
        // needs.
        resetHeart();
        switch (charRarity)
        {
            case 1:
                setHearts(1);
                break;
            case 2:
                setHearts(2);
                break;
            case 3:
                setHearts(3);
                break;
            case 4:
                setHearts(4);
                break;
        }

        // An update adds the situation's gain to the running total; a set replaces the total
        // outright.
        intimacy = _isUpdate ? intimacy + _intimacy : _intimacy;

        // The running total converted into heart units, for example 2500 / 1000 = 2.5.
        float heart = intimacy / k_heartValue;

        // Each heart takes the remaining value and then one unit is subtracted. With 2.5 the fills
        // are 1, 1, 0.5 and -0.5, and Unity's Image clamps fillAmount to the range 0 to 1, so the
        // fourth heart shows empty.
        for (int intimacyIndex = 0; intimacyIndex < imgIntimacy.Length; intimacyIndex++)
        {
            // ハートが満ちた アニメーション
            if (_isUpdate && imgIntimacy[intimacyIndex].fillAmount != 1f && 0f < heart)
                EmphasisImtimacy(intimacyIndex);

            imgIntimacy[intimacyIndex].fillAmount = heart;

            SetHeartSprite(imgIntimacy[intimacyIndex], imgIntimacy[intimacyIndex].fillAmount);
            heart -= 1;
        }
    }

    private void resetHeart()
    {
        for (int intimacyIndex = 0; intimacyIndex < imgIntimacyFrame.Length; intimacyIndex++)
        {
            imgIntimacyFrame[intimacyIndex].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A class-up card shows one extra frame, so rarity 4 with class up needs five entries in
    /// imgIntimacyFrame.
    /// </summary>
    private void setHearts(int amount)
    {
        if (classUp >= 5)
        {
            amount += 1;
        }

        for (int intimacyIndex = 0; intimacyIndex < amount; intimacyIndex++)
        {
            imgIntimacyFrame[intimacyIndex].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Plays the level-up sound, shows the experience as a full "next/next", and recolors the level
    /// and experience text with the parsed hex color.
    /// </summary>
    private void glowCardExpereience()
    {
        string __se = "impro_caratup_se";
        fentaNor.SingletonMonoBehaviour<ImproSceneManager>.Instance.PlaySE(ref __se);
        Color _level;
        _level = new Color();
        string _levelColor = "#FFBF34FF";
        ColorUtility.TryParseHtmlString(_levelColor, out _level);
        cardExp.text = nextExp.ToString() + "/" + nextExp.ToString(); 
        cardExp.color = _level;
        cardNowLevel.color = _level;
    }

    /// <summary>
    /// Restores the base text color that SetCardData starts from.
    /// </summary>
    private void InitTextInformation()
    {
        Color _level;
        _level = new Color();
        string _levelColor = "#044B9EFF";
        ColorUtility.TryParseHtmlString(_levelColor, out _level);
        cardExp.color = _level;
        cardNowLevel.color = _level;
    }

    /// <summary>
    /// 経験値情報の更新
    /// </summary>
    public void UpdatePlayerCharacterInformation()
    {
        // Projected bar fill after this scene's gain. For example, 90 earned plus 40 gained over
        // 120 gives about 1.08, which takes the level-up branch below.
        float __cardExpBarValue = ((float)nowExp + (float)fentaNor.SingletonMonoBehaviour<ImproSceneManager>.Instance._rankExpUpAmount) / nextLevelExp;

        //--------------------------ADC用データのセット(パメラ君)

        ADCSendDataExp[2] = ((float)nowExp + (float)fentaNor.SingletonMonoBehaviour<ImproSceneManager>.Instance._rankExpUpAmount).ToString(); ;
        ADCSendDataExp[3] = nextExp.ToString();
        //--------------------------ADC用データのセット(パメラ君)

        //NextExp:この数値を含む経験値にに到達すれば次のレベルになれる。 nextLevelExp :レベルアップ毎にもらえる経験値の数
        if (isMaxLevel)
        {
            isMaxLevel = false;

            cardExpBar.fillAmount = 1f;
            _playerCardExpUpText.text = "+ 0";
            _playerCardExpUpText.gameObject.SetActive(true);
            raisePlayerExpText();
            return;
        }
        //経験値が反映されます。増加量はここでセットされます
        _playerCardExpUpText.text = "+" +
            fentaNor.SingletonMonoBehaviour<ImproSceneManager>.Instance._rankExpUpAmount;
        _playerCardExpUpText.gameObject.SetActive(true);
        raisePlayerExpText();

        // At or beyond a full bar, the text is replaced by glowCardExpereience instead of the raw
        // sum, so it never shows more than "next/next".
        if (__cardExpBarValue >= 1)
        {
            cardExpBar.fillAmount = __cardExpBarValue;
            glowCardExpereience();
        }
        else
        {
            //柔軟な数字のゲージ値増加の部分を追加 
            int addedUp = nowExp + fentaNor.SingletonMonoBehaviour<ImproSceneManager>.Instance._rankExpUpAmount;
            cardExp.text = addedUp.ToString() + "/" + nextExp.ToString();
            cardExpBar.fillAmount = __cardExpBarValue;
        }
    }

    void raisePlayerExpText()
    {
        // The text rises to anchored Y 25 over 0.8 s, then snaps back to a fixed local position so
        // the next call starts from the same place.
        _playerCardExpUpText.GetComponent<RectTransform>().DOAnchorPosY(25f, 0.8f).OnComplete(() =>
        {
            _playerCardExpUpText.GetComponent<RectTransform>().localPosition = new Vector2(98.7f, 0f);
        });

        // Once the text has faded out it is deactivated and quickly restored to alpha 1, so the
        // next activation is visible.
        _playerCardExpUpText.DOFade(0f, 1f).OnComplete(() =>
        {
            _playerCardExpUpText.gameObject.SetActive(false);
            _playerCardExpUpText.DOFade(1f, 0.02f);
        });
    }

    /// <summary>
    /// Moves the heart's frame to last sibling so it draws above the others, then scales it to one
    /// and back in a single yoyo.
    /// </summary>
    private void EmphasisImtimacy(int intiNum)
    {
        RectTransform rect;
        rect = imgIntimacyFrame[intiNum].GetComponent<RectTransform>();
        rect.SetAsLastSibling();

        rect.DOScale(Vector3.one, 0.5f).SetLoops(2, LoopType.Yoyo);
    }

    void SetHeartSprite(Image imgHeart, float fillAmount)
    {
        // An exact comparison, so only a fully filled heart gets the full sprite.
        if (fillAmount == 1f)
            imgHeart.sprite = sprMaxHeart;
        else
            imgHeart.sprite = sprNotMaxHeart;
    }

    /// <summary>
    /// カラオケ時以外は描画を消す
    /// </summary>
    /// <param name="isActivate"></param>
    private void Activate(bool isActivate)
    {
        // A zero alpha hides the panel while its objects stay active; only the rare particles are
        // actually turned off.
        canvasGroup.alpha = (isActivate) ? 1 : 0;
        if (isActivate == false)
        {
            voRare_par.SetActive(false);
            acRare_par.SetActive(false);
            seRare_par.SetActive(false);
        }
    }

    //　ホワイトゲージ可動スクリプト
    //シチュエーションデータをもらった時に発動するスクリプト
    public void SetWhiteGageIncrease()
    {
        // The preview gauges and texts are shown even when no situation has been set and the
        // method returns straight after.
        SetActivationfWhiteGageAndText(true);
        if (_currentsitu == null)
        {
            return;
        }

        Debug.Log("<color=red>situation " + _currentsitu.situIconData.param1up + "</color>");
        Debug.Log("<color=red>situation " + _currentsitu.situIconData.param2up + "</color>");
        Debug.Log("<color=red>situation " + _currentsitu.situIconData.param3up + "</color>");

        // The first active mode wins: Euphoria 3, Heaven 2.5, isCurrentFeverTime 2,
        // _isCurrentFeverTime 1.5, otherwise 1. SetWhiteGaugeAndAdd uses the same order.
        float additionalUp = 1f;

        if (fentaNor.SingletonMonoBehaviour<ImproSceneManager>.Instance.isCurrentEuphoria)
        {
            additionalUp = 3f;
        }
        else if (fentaNor.SingletonMonoBehaviour<ImproSceneManager>.Instance.isCurrentHeaven)
        {
            additionalUp = 2.5f;
        }
        else if (fentaNor.SingletonMonoBehaviour<ImproSceneManager>.Instance.isCurrentFeverTime)
        {
            additionalUp = 2f;
        }
        else if (fentaNor.SingletonMonoBehaviour<ImproSceneManager>.Instance._isCurrentFeverTime)
        {
            additionalUp = 1.5f;
        }

        //ボーカル増減情報画像に対する処理
        //カラオケキャラ情報のボーカル最大値
        vo_white_Gage.fillAmount = (float)(voPlusNow + Mathf.FloorToInt(_currentsitu.situIconData.param1up * additionalUp)) / voPlusMax;

        //文字のincreaseに対する処理
        if (_currentsitu.situIconData.param1up == 0)
        {
            // A single space blanks the text for a parameter the situation does not raise.
            vo_Increase.text = " ";
        }
        else
        {
            // When the preview would reach or pass the cap, the text shows only the remaining
            // headroom: now 90 with max 100 shows "+10", and a parameter already at its max shows
            // "+0".
            if (vo_white_Gage.fillAmount >= 1f)
            {
                if (voPlusNow == voPlusMax)
                {
                    vo_Increase.text = "+0";
                }
                else
                {
                    vo_Increase.text = "+" + (voPlusMax - voPlusNow).ToString();
                }
            }
            else
            {
                int voUp = Mathf.FloorToInt(_currentsitu.situIconData.param1up * additionalUp);
                vo_Increase.text = "+" + voUp.ToString();
            }
        }
        //ac増減情報画像に対する処理
        //カラオケキャラ情報のac最大値
        ac_white_Gage.fillAmount = (float)(acPlusNow + Mathf.FloorToInt(_currentsitu.situIconData.param2up * additionalUp)) / acPlusMax;

        //文字のincreaseに対する処理
        if (_currentsitu.situIconData.param2up == 0)
        {
            ac_Increase.text = " ";
        }
        else
        {
            if (ac_white_Gage.fillAmount >= 1f)
            {
                if (acPlusNow == acPlusMax)
                {
                    ac_Increase.text = "+0";
                }
                else
                {
                    ac_Increase.text = "+" + (acPlusMax - acPlusNow).ToString();
                }
            }
            else
            {
                int acUp = Mathf.FloorToInt(_currentsitu.situIconData.param2up * additionalUp);
                ac_Increase.text = "+" + acUp.ToString();
            }
        }

        //ふれふれ増減情報画像に対する処置
        //カラオケキャラ情報のふれふれ最大値
        se_white_Gage.fillAmount = (float)(sePlusNow + Mathf.FloorToInt(_currentsitu.situIconData.param3up * additionalUp)) / sePlusMax;

        //文字のincreaseに対する処理
        if (_currentsitu.situIconData.param3up == 0)
        {
            se_Increase.text = " ";
        }
        else
        {
            if (se_white_Gage.fillAmount >= 1f)
            {
                if (sePlusNow == sePlusMax)
                {
                    se_Increase.text = "+0";
                }
                else
                {
                    se_Increase.text = "+" + (sePlusMax - sePlusNow).ToString();
                }
            }
            else
            {
                int seUp = Mathf.FloorToInt(_currentsitu.situIconData.param3up * additionalUp);
                se_Increase.text = "+" + seUp.ToString();
            }
        }

    }

    /// <summary>
    /// The default argument hides every particle; passing true shows them all.
    /// </summary>
    public void TurOffParticles(bool active = false)
    {
        for (int i = 0; i < m_paramParticles.Length; i++)
        {
            m_paramParticles[i].SetActive(active);
        }
    }

    //ゲージと文字を一言でに消すメソッドです
    public void SetActivationfWhiteGageAndText(bool _flag)
    {
        vo_white_Gage.gameObject.SetActive(_flag);
        ac_white_Gage.gameObject.SetActive(_flag);
        se_white_Gage.gameObject.SetActive(_flag);

        vo_Increase.gameObject.SetActive(_flag);
        ac_Increase.gameObject.SetActive(_flag);
        se_Increase.gameObject.SetActive(_flag);
    }

    /// <summary>
    /// 情報のセット
    /// </summary>
    //増減値確認メソッド　STEP1　吹き出しを開く
    public void SetSituData(SituationIcon situ)
    {
        //---------情報のセット--------
        _currentsitu = situ;
        voRare_par.SetActive(situ.situIconData.param1up > 0 && situ.situIconData.rareFlag && isNowCharaHost == false);
        acRare_par.SetActive(situ.situIconData.param2up > 0 && situ.situIconData.rareFlag && isNowCharaHost == false);
        seRare_par.SetActive(situ.situIconData.param3up > 0 && situ.situIconData.rareFlag && isNowCharaHost == false);
        //-----------------------------------

        //--------Vo Ac Seどの吹き出しにするかの処理------
        SituationIcon.SituationIconData situIconData = situ.situIconData;

        int hukidashKind = 0;
        int hukidashValue = 0;

        // These branches find the largest of the three gains.
        if (situIconData.param1up > situIconData.param2up)
        {
            if (situIconData.param1up > situIconData.param3up)
            {
                hukidashValue = situIconData.param1up;
            }
            else
            {
                hukidashValue = situIconData.param3up;
            }
        }
        else if (situIconData.param2up > situIconData.param3up)
        {
            hukidashValue = situIconData.param2up;
        }
        else
        {
            hukidashValue = situIconData.param3up;
        }

        // When two or more gains share that largest value, the mixed bubble (kind 4) is used. For
        // example, 5, 5, 2 gives 4, and 0, 0, 0 also gives 4.
        if ((situIconData.param1up == hukidashValue && situIconData.param2up == hukidashValue) ||
            (situIconData.param1up == hukidashValue && situIconData.param3up == hukidashValue) ||
            (situIconData.param2up == hukidashValue && situIconData.param3up == hukidashValue))
        {
            hukidashKind = 4;
        }
        else
        {
            // Otherwise exactly one gain equals the maximum, so only one of these checks matches.
            // For example, 10, 5, 3 gives kind 1.
            if (situIconData.param1up == hukidashValue)
            {
                hukidashKind = 1;
            }
            if (situIconData.param2up == hukidashValue)
            {
                hukidashKind = 2;
            }
            if (situIconData.param3up == hukidashValue)
            {
                hukidashKind = 3;
            }
        }
        OpenHukidashi(hukidashKind);

        //--------Vo Ac Seどの吹き出しにするかの処理------

        //-------台詞のセット------------
        //今回提供されたシーン台詞のプロパティの台詞に変更、表示に変更
        txtSerif.text = situ.situIconData.castDisplayText;

        //ここ-買った唯一の台詞関連プロパティである背景の変更の部分
        //背景変更処理[機能]背景に設定されている画像を設定されているミリ秒で背景を変更する必要
        string bgFileName = situ.situIconData.bgFileName;

        // Started as a coroutine; the background fade keeps running after this method returns.
        StartCoroutine(ChangeBGCo(bgFileName));

        SetWhiteGageIncrease();
        //-------台詞のセット------------
    }

    /// <summary>
    /// 親密度反映＆シチュエーション実行
    /// </summary>
    public void DecisionSituData()
    {
        // Puts the name at a fixed position, which undoes the host offset applied in SetCardData.
        RectTransform cvNameRectBack = txtCvName.GetComponent<RectTransform>();
        cvNameRectBack.localPosition = new Vector2(-14f, -3.9f);
        m_hostMark.SetActive(false);
        //親密度を更新
        UpdateIntimacy();
        OpenHukidashi(5);

        if (isNowCharaHost == false)
        {
            string tempCharName = charaName;
            // Shows the bare name without the "CV:" prefix that SetCvNameText adds.
            SetCharacterText(ref tempCharName);
        }
        else
        {
            string tempCharName = hostName;
            SetCharacterText(ref tempCharName);
        }

        // Each fade-out hides all six preview objects when it completes, not just its own text.
        FadeOut_UpTxts(vo_Increase.GetComponent<RectTransform>());
        FadeOut_UpTxts(ac_Increase.GetComponent<RectTransform>());
        FadeOut_UpTxts(se_Increase.GetComponent<RectTransform>());
    }

    public void SetSerifuForADC(ref string speech)
    {

        // Turns every "<endl>" marker in the line into a newline before it is displayed.
        string displayTalkSplit = speech.Replace("<endl>", "\n");

        //セリフの表示
        txtSerif.text = displayTalkSplit;
    }

    //---------以下、自由枠で使用していたプライベート関数---------
    // シチュエーションに対する親密度算出
    private void UpdateIntimacy()
    {
        int intiPlus = takeData.TakeInt("EtudeActInfo", "IntimacyUp");
        Debug.Log("intiPlus" + intiPlus);
        SetIntimacy(intiPlus, true);
    }

    /// <summary>
    /// 活躍ボーナスをフェードアウトさせます
    /// </summary>
    /// <param name="rect">フェードアウトさせるテキスト</param>
    void FadeOut_UpTxts(RectTransform rect)
    {
        // The start position is captured so the completion callback can return the text to it for
        // the next rise.
        Vector3 rectStartPos = rect.localPosition;
        CanvasGroup cGroup = rect.GetComponent<CanvasGroup>();

        // Rises by increaseTxtMoveValue while the CanvasGroup fades to 0 over the same duration.
        rect.DOLocalMoveY(rectStartPos.y + increaseTxtMoveValue, increaseTxtDuration);
        cGroup.DOFade(0, increaseTxtDuration).OnComplete(() =>
        {
            //白ゲージメソッド処理
            SetActivationfWhiteGageAndText(false);
            rect.localPosition = rectStartPos;
        });

    }

    void FadeIn_UpTxts(CanvasGroup cGroup)
    {
        cGroup.DOFade(1, 0.2f);
    }

    //吹き出し展開カラー分けメソッド

    private void OpenHukidashi(int hukidashiType)
    {
        // Requires an Image on the bubble object.
        Image img = hukidashi.GetComponent<Image>();

        // Kinds 1 to 3 are vo, ac and se, 4 is the mixed bubble and 5 is the neutral white one.
        // Any other value is logged as an error and the current sprite stays.
        switch (hukidashiType)
        {
            case 1:
                img.sprite = sprSerfFrameVo;    //Vo吹き出し音
                break;
            case 2:
                img.sprite = sprSerfFrameAc;    // ac吹き出し音設定
                break;
            case 3:
                img.sprite = sprSerfFrameSe;    // Se吹き出し音
                break;
            case 4:
                img.sprite = sprSerfFrameOther;    //Vo、ac、se吹き出し音
                break;
            case 5:
                img.sprite = sprSerfFrameWhite;    //白枠吹き出し
                break;
            default:
                Debug.LogError("異常な値：" + hukidashiType);
                break;
        }

        Debug.Log("hukidashi color " + hukidashiType);


    }

    /// <summary>
    /// CVの名前を設定します
    /// </summary>
    /// <param name="cvName">cvの名前</param>
    void SetCvNameText(string cvName)
    {
        // Adds the "CV:" prefix, which SetCharacterText leaves out.
        txtCvName.text = "CV:  " + cvName;
    }

    public void SetCharacterText(ref string _charName)
    {
        //同じキャラの愛が生まれた時はここ
        txtCvName.text = _charName;
    }

    /// <summary>
    /// Records the starting local positions of the character and bubble, which MoveACObjects
    /// returns them to on close.
    /// </summary>
    public void SetACPostions()
    {
        //キャラ座標保存用
        charaRect = cardChara.GetComponent<RectTransform>();

        //吹き出し座標保存用

        //開始時に折りたたむ処理
        pos_CharaStart = charaRect.localPosition;

        pos_TalkStart = hukidashi.GetComponent<RectTransform>().localPosition;
    }

    /// <summary>
    /// ACかTalkの時にカードを移動する
    /// </summary>
    /// <param name="isOpen"></param>
    /// <returns></returns>
    public IEnumerator MoveACObjects(bool isOpen, float duration = 0)
    {
        // A zero duration snaps both objects with no fades, and the open target here is
        // pos_CharaAC without the 150-unit offset.
        if (duration == 0)
        {
            //即時に移動する
            charaRect.localPosition = isOpen ? pos_CharaAC : pos_CharaStart;
            hukidashi.GetComponent<RectTransform>().localPosition = isOpen ? pos_TalkAC : pos_TalkStart;
        }
        else
        {
            if (isOpen)
            {
                // When opening, the rank and remainder images fade to 0 over 0.3 s and their texts
                // are hidden at once.
                for (int imageCount = 0; imageCount < _allImagesInsideRank.Length; imageCount++)
                {
                    _allImagesInsideRank[imageCount].DOFade(0, 0.3f);
                }

                for (int textCount = 0; textCount < _allTextInsideRank.Length; textCount++)
                {
                    _allTextInsideRank[textCount].gameObject.SetActive(false);
                }

                for (int imageCount = 0; imageCount < _allImagesInsdeRemainder.Length; imageCount++)
                {
                    _allImagesInsdeRemainder[imageCount].DOFade(0, 0.3f);
                }

                _allTextInsideRemainder[4].SetActive(false);

                //以下勝手に作ったFeverTimeとHappyTimeの隠し処理
                if (_allTextInsideRemainder[1].gameObject.activeSelf == true)
                {
                    _isFeverTimerOn = true;
                    _allTextInsideRemainder[1].SetActive(false);
                }
                if (_allTextInsideRemainder[3].gameObject.activeSelf == true)
                {
                    _isHappyTimeOn = true;
                    _allTextInsideRemainder[3].SetActive(false);
                }
                //FeverTimeとHappyTimeに対して、それそれのOffを最後に置かないと行けない理由は、以下のアクティブ判定がキチンと動かないからです。

                for (int rarityCount = 0; rarityCount < _FeverAndHappyBanner.Length; rarityCount++)
                {
                    _FeverAndHappyBanner[rarityCount].SetActive(false);
                }
            }
            else
            {
                // When closing, each image fade-in completion re-enables the banners and texts, so
                // they reappear only after the fade and not at its start.
                for (int imageCount = 0; imageCount < _allImagesInsideRank.Length; imageCount++)
                {
                    _allImagesInsideRank[imageCount].DOFade(1, 0.3f).OnComplete(()=>
                    {
                        for (int rarityCount = 0; rarityCount < _FeverAndHappyBanner.Length; rarityCount++)
                        {
                            _FeverAndHappyBanner[rarityCount].SetActive(true);
                        }
                    });
                }

                for (int textCount = 0; textCount < _allTextInsideRank.Length; textCount++)
                {
                    _allTextInsideRank[textCount].gameObject.SetActive(true);
                }

                for (int imageCount = 0; imageCount < _allImagesInsdeRemainder.Length; imageCount++)
                {
                    _allImagesInsdeRemainder[imageCount].DOFade(1, 0.3f).OnComplete(() =>
                    {
                        _allTextInsideRemainder[4].SetActive(true);
                        if (_isFeverTimerOn == true)
                        {
                            _isFeverTimerOn = false;
                            _allTextInsideRemainder[1].SetActive(true);
                        }
                        if (_isHappyTimeOn == true)
                        {
                            _isHappyTimeOn = false;
                            _allTextInsideRemainder[3].SetActive(true);
                        }
                    });
                }
            }

            // The animated open target sits 150 units right of pos_CharaAC and uses z 0 instead of
            // pos_CharaAC's z.
            Vector3 charaOpenPos = new Vector3(pos_CharaAC.x+150, pos_CharaAC.y);
            //文字を吹き出しに出す
            charaRect.DOLocalMove(isOpen ? charaOpenPos : pos_CharaStart, duration);
            hukidashi.GetComponent<RectTransform>().DOLocalMove(isOpen ? pos_TalkAC : pos_TalkStart, duration);

        }
        // Waits the full duration so a caller yielding this coroutine resumes only after the move
        // has finished.
        yield return new WaitForSeconds(duration);
    }

    public IEnumerator SetWhiteGaugeAndAdd()
    {
        // The preview objects are shown before the early returns, so a host card or a missing
        // situation leaves them visible.
        SetActivationfWhiteGageAndText(true);
        if (_currentsitu == null)
        {
            yield break;
        }

        if (isNowCharaHost == true)
        {
            yield break;
        }
        // Same multiplier order as SetWhiteGageIncrease, so the added value matches the preview
        // that was shown earlier.
        float additionalUp = 1f;

        if (fentaNor.SingletonMonoBehaviour<ImproSceneManager>.Instance.isCurrentEuphoria)
        {
            additionalUp = 3f;
        }
        else if (fentaNor.SingletonMonoBehaviour<ImproSceneManager>.Instance.isCurrentHeaven)
        {
            additionalUp = 2.5f;
        }
        else if (fentaNor.SingletonMonoBehaviour<ImproSceneManager>.Instance.isCurrentFeverTime)
        {
            additionalUp = 2f;
        }
        else if (fentaNor.SingletonMonoBehaviour<ImproSceneManager>.Instance._isCurrentFeverTime)
        {
            additionalUp = 1.5f;
        }

        //ボーカル増減情報画像に対する処理
        //カラオケキャラ情報のボーカル最大値
        vo_white_Gage.fillAmount = (float)(voPlusNow + Mathf.FloorToInt(_currentsitu.situIconData.param1up * additionalUp)) / voPlusMax;

        //文字のincreaseに対する処理
        if (_currentsitu.situIconData.param1up != 0)
        {
            if (vo_white_Gage.fillAmount >= 1f)
            {
                // When the gain would reach or pass the cap, the text shows max (now + (max −
                // now)) and the gauge animates to 1. A gauge already at its max is left unchanged.
                if (voPlusNow != voPlusMax)
                {
                    vo_Value.text = (voPlusNow + (voPlusMax - voPlusNow)).ToString();
                    StartCoroutine(FadeImageFloat(vo_Gage, vo_Gage.fillAmount, 1f, 0.5f));
                }
            }
            else
            {
                // Below the cap, the gauge grows by gain / max from its current fill. For example,
                // a fill of 0.4 with a gain of 22 and a max of 100 goes to 0.62. The *PlusNow
                // fields are not updated here.
                int voUp = Mathf.FloorToInt(_currentsitu.situIconData.param1up * additionalUp);
                float newFillAmount = vo_Gage.fillAmount + (float)voUp / (float)voPlusMax;
                vo_Value.text = (voUp + voPlusNow).ToString();
                StartCoroutine(FadeImageFloat(vo_Gage, vo_Gage.fillAmount, newFillAmount, 0.5f));
            }
        }
        //ac増減情報画像に対する処理
        //カラオケキャラ情報のac最大値
        ac_white_Gage.fillAmount = (float)(acPlusNow + Mathf.FloorToInt(_currentsitu.situIconData.param2up * additionalUp)) / acPlusMax;

        //文字のincreaseに対する処理
        if (_currentsitu.situIconData.param2up != 0)
        {
            if (ac_white_Gage.fillAmount >= 1f)
            {
                if (acPlusNow != acPlusMax)
                {
                    ac_Value.text = (acPlusNow + (acPlusMax - acPlusNow)).ToString();
                    StartCoroutine(FadeImageFloat(ac_Gage, ac_Gage.fillAmount, 1f, 0.5f));
                }
            }
            else
            {
                int acUp = Mathf.FloorToInt(_currentsitu.situIconData.param2up * additionalUp);
                float newFillAmount = ac_Gage.fillAmount + (float)acUp / (float)acPlusMax;
                ac_Value.text = (acUp + acPlusNow).ToString();
                StartCoroutine(FadeImageFloat(ac_Gage, ac_Gage.fillAmount, newFillAmount, 0.5f));
            }
        }

        //ふれふれ増減情報画像に対する処置
        //カラオケキャラ情報のふれふれ最大値
        se_white_Gage.fillAmount = (float)(sePlusNow + Mathf.FloorToInt(_currentsitu.situIconData.param3up * additionalUp)) / sePlusMax;

        //文字のincreaseに対する処理
        if (_currentsitu.situIconData.param3up != 0)
        {
            if (se_white_Gage.fillAmount >= 1f)
            {
                if (sePlusNow != sePlusMax)
                {
                    se_Value.text = (sePlusNow + (sePlusMax - sePlusNow)).ToString();
                    StartCoroutine(FadeImageFloat(se_Gage, se_Gage.fillAmount, 1f, 0.5f));
                }
            }
            else
            {
                int seUp = Mathf.FloorToInt(_currentsitu.situIconData.param3up * additionalUp);
                float newFillAmount = se_Gage.fillAmount + (float)seUp / (float)sePlusMax;
                se_Value.text = (seUp + sePlusNow).ToString();
                StartCoroutine(FadeImageFloat(se_Gage, se_Gage.fillAmount, newFillAmount, 0.5f));
            }
        }

        // Waits as long as the 0.5 s gauge animations last, then hides the preview layer.
        yield return new WaitForSeconds(0.5f);
        SetActivationfWhiteGageAndText(false);
        yield return null;
    }

    /// <summary>
    /// ゲージを可動
    /// </summary>
    /// <param name="_img">ゲージ画像</param>
    /// <param name="start">可動前の数値</param>
    /// <param name="end">加算する数値</param>
    /// <param name="time">可動タイム</param>
    /// <returns></returns>
    IEnumerator FadeImageFloat(Image _img, float start, float end, float time)
    {
        // The flag is cleared by the first gauge coroutine that sees it, so several gauges
        // starting together play the rare sound only once.
        if (fentaNor.SingletonMonoBehaviour<ImproSceneManager>.Instance.isCurrentRareSituation) {
            fentaNor.SingletonMonoBehaviour<ImproSceneManager>.Instance.isCurrentRareSituation = false;
            string __se = "impro_subpara_up_se";
            fentaNor.SingletonMonoBehaviour<ImproSceneManager>.Instance.PlaySE(ref __se);
        }
        _img.fillAmount = start;


        float startTime = Time.time;
        float deltaValue = end - start;
        float time_difference = 0f;
        // Linear interpolation driven by Time.time and checked at the end of each frame. For
        // example, 0.4 to 0.62 over 0.5 s reads 0.51 at 0.25 s, and the last step snaps exactly to
        // end. A time of zero or less skips the loop and leaves the fill at start.
        while (time_difference < time)
        {
            yield return new WaitForEndOfFrame();
            time_difference = Time.time - startTime;
            if (time_difference > 0)
            {
                float t = time_difference / time;
                float newValue = start + deltaValue * t;

                if (time_difference >= time)
                {
                    newValue = end;
                }
                _img.fillAmount = newValue;
            }
        }
    }

    //背景変更スクリプト
    IEnumerator ChangeBGCo(string bgFileName)
    {
        //新しいBGイメージ生成
        Image newBg = Instantiate<Image>(prefab_bg);

        //BG以外のイメージの親として同じFaderの下に置く
        newBg.transform.SetParent(prefab_bg.transform.parent, false);

        //変更後の画像全部読み込む
        newBg.sprite = fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(bgFileName, null, false);
        // The result window gets the same sprite as the new background.
        m_resultWindow.bgImageFromHome = newBg.sprite;

        //　新しい画像FadeIn
        newBg.DOFade(1, bgDuration).OnComplete(() =>
        {
            //古い画像を消す
            Destroy(preBG);
            //新しい画像から古い画像へ切り替え
            preBG = newBg.gameObject;
        });

        // Returns after one frame; the fade finishes on its own afterwards.
        yield return null;
    }

    [Header("-背景設定-------------")]
    [SerializeField] Image imgBg;
    /// <summary>
    /// Template for every new background; its parent is where the copies are placed.
    /// </summary>
    [SerializeField] Image prefab_bg;
    [SerializeField] float bgDuration;
    /// <summary>
    /// The background currently on screen, which is destroyed when the next fade-in completes.
    /// </summary>
    GameObject preBG = default;

    //ここからADC用変数宣言

    //ADCにて送信するレベルデータ
    //　0:現在のレベル
    //　1:＋／MAX（20,40,60,80又は99）
    //　2:現在の経験値
    //　3:ゲージの上限
    public string[] ADCSendDataExp = new string[4];

}
