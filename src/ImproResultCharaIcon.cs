/*
 * Fills one party member's slot on the improvisation result screen with data from
 * TotalDataManager's TakeData: card icon, level, experience gauge and intimacy hearts. Initialize
 * finds the member's card UID in the current party by memberNum. When that UID matches the
 * result's MVPID, it stores the MVP data that the public fields and getters expose. It then calls
 * SetIntimacy and UpdateExp. The experience gauge first shows the value before this round's gain
 * and then animates to the current value through FadeImageFloat, which runs on the
 * ImproResultWindow singleton. SetIntimacy needs charRarity from Initialize to decide how many
 * hearts appear.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using fentaNor;
using Data;
using V2Load;
using DG.Tweening;

/// <summary>
/// imgIntimacy and imgIntimacyFrame are used as parallel arrays: heart i's fill and its frame share
/// an index, so the frame array must be at least as long as the fill array.
/// </summary>
public class ImproResultCharaIcon : MonoBehaviour {

    /// <summary>
    /// メンバー数
    /// </summary>
	[SerializeField]
    private int memberNum = 0;
    /// <summary>
    /// メンバーのアイコン画像
    /// </summary>
    [SerializeField]
    private Image imgCharaIcon;
    /// <summary>
    /// メンバーのレベル
    /// </summary>
    [SerializeField]
    private Text txtLevel;
    /// <summary>
    /// レベルのゲージ
    /// </summary>
    [SerializeField]
    private Image imgExp;
    /// <summary>
    /// レベルが上がった文字
    /// </summary>
    [SerializeField]
    private Text txtExpUp;
    /// <summary>
    /// 親密度のゲージ
    /// </summary>
    [SerializeField]
    private Image[] imgIntimacy;
    /// <summary>
    /// 親密度のフレーム
    /// </summary>
    [SerializeField]
    private Image[] imgIntimacyFrame;

    /// <summary>
    /// MVPならTrue
    /// </summary>
    private bool isMvp = false;

    /// <summary>
    /// 共有画面へMVPの表示時間
    /// </summary>
    public bool m_shareMVP = false;

    /// <summary>
    /// キャラID
    /// </summary>
    public int m_charaID = 0;

    /// <summary>
    /// キャラの名前
    /// </summary>
    public string m_charName = string.Empty;

    /// <summary>
    /// 表示されている台詞
    /// </summary>
    public string m_displayText = string.Empty;

    /// <summary>
    /// Fetched again in both Initialize and SetIntimacy; setHearts uses whichever instance was
    /// stored last.
    /// </summary>
    private TotalDataTake takeData;

    /// <summary>アイコンファイル名の頭</summary>
    private const string iconFileHead = "card_icon_l_";

    /// <summary>カードレア度</summary>
    private int charRarity;

    /// <summary>現在のLVを終了するのに必要な経験値</summary>
    private int nowExp;
    /// <summary>次のレベルまで(LV差によって規定値が異なる)</summary>
    private int nextLevelExp;

    /// <summary>インプロ後の経験値</summary>
    private int startExp;

    /// <summary>
    /// Set only by Initialize's max-level branch; once true, UpdateExp returns early and the gauge
    /// stays full.
    /// </summary>
    private bool isMaxLevel;

    /// <summary>
    /// Card UID of this slot's member, rewritten by Initialize and SetIntimacy and returned by
    /// GetMVPUI.
    /// </summary>
    private int uid;

    /// <summary>
    /// 親密度
    /// </summary>
    private int intimacy;

    /// <summary>
    /// ハートの最大値
    /// </summary>
    const float k_heartValue = 1000f;

    /// <summary>
    /// MAXなハート
    /// </summary>
    [SerializeField]
    private Sprite sprMaxHeart;
    /// <summary>
    /// MAXじゃないハート
    /// </summary>
    [SerializeField]
    private Sprite sprNotMaxHeart;

    /// <summary>
    /// MVPのフレーム
    /// </summary>
    [SerializeField]
    S3UIChild mvpFrame;
    /// <summary>
    /// MVPのマーク
    /// </summary>
    [SerializeField]
    S3UIChild mvpMark;

    /// <summary>
    /// Sound asset name that PlayOpenSE requests.
    /// </summary>
    private string fileName = "inout_se";

    /// <summary>
    /// Copied from CVLessonCount only when this member is the MVP; otherwise it stays 0.
    /// </summary>
    protected int mvpClassUp = 0;

    protected int mvpDesignFlag = 0;

    /// <summary>
    /// mvpのアイコンのuidを取得
    /// </summary>
    /// <returns></returns>
    public int GetMVPUI()
    {
        return uid;
    }
    /// <summary>
    /// MVPの最大アイコンを取得
    /// </summary>
    /// <returns>レアリティ</returns>
    public int GetMVPRarity()
    {

        return charRarity;
    }

    /// <summary>
    /// MVPのアイコンのClassUp状態を取得
    /// </summary>
    /// <returns></returns>
    public int GetMVPClassUp()
    {
        return mvpClassUp;
    }

    /// <summary>
    /// Get mvp design flag
    /// </summary>
    /// <returns></returns>
    public int GetMVPDesignFlag()
    {
        return mvpDesignFlag;
    }

    /// <summary>
    /// Must run before SetIntimacy is called on its own, because SetIntimacy reads charRarity,
    /// which is only assigned here.
    /// </summary>
    public void Initialize() {

        PlayOpenSE();


        takeData = SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
        // The UID lookup is keyed by "Etude", the party number from PlayerGameInfo and this slot's
        // memberNum.
        int party = takeData.TakeInt("PlayerGameInfo", "G1PartyNo");
        uid = takeData.TakeInt("PartyStatusInfo", "MemberCardUID", "Etude", party.ToString(), memberNum.ToString());

        int cardId = takeData.TakeInt("CardStatusInfo", "CharacterCardID", uid.ToString());
        int charaId = takeData.TakeInt("CardTableData", "CharaID", cardId.ToString());

        //アイコン取得
        bool isMvp = takeData.TakeInt("EtudeResultInfo", "MVPID") == uid;
        charRarity = takeData.TakeInt("CardTableData", "Rarity", cardId.ToString());
        int count = takeData.TakeInt("CardStatusInfo", "CVLessonCount", uid.ToString());
        int designflag = takeData.TakeInt("CardStatusInfo", "ClassUpDesignFlag", uid.ToString());

        string charName = takeData.Take("CharaTableData", "CharacterName", null, charaId.ToString());

        int compare = takeData.TakeInt("EtudeResultInfo", "MVPID");
        // Finds one voice row for this character, and its DisplayText is kept as the MVP's shared
        // line.
        int voiceID = takeData.TakeInt("VoiceTableData", "VoiceID", 451.ToString(), charaId.ToString(), 1.ToString());
        string displayText = takeData.Take("VoiceTableData", "DisplayText", voiceID.ToString());

        Debug.Log("party number " + party);
        Debug.Log("uid " + uid);
        Debug.Log("compare " + compare);
        Debug.Log("cardId " + cardId);
        Debug.Log("charaId " + charaId);
        Debug.Log("isMvp " + isMvp);
        Debug.Log("member id " + memberNum);
        Debug.Log("rare me " + charRarity);

        // Only the MVP's icon fills the share fields and the class-up and design values returned
        // by GetMVPClassUp and GetMVPDesignFlag.
        if (isMvp == true)
        {
            m_shareMVP = true;
            m_charaID = cardId;
            m_charName = charName;
            m_displayText = displayText;

            mvpClassUp = count;
            mvpDesignFlag = designflag;
        }

        // The sprite name is the icon head, then the card ID, then the suffix returned by
        // localShit from rarity, lesson count, design flag and UID.
        string fileName = iconFileHead + cardId + SingletonMonoBehaviour<ImproResultWindow>.Instance.localShit(charRarity, count,designflag,uid,true);

        Debug.Log("character ID " + charaId);

        //アイコンを表示させる予定なのでそれ用の配置
        imgCharaIcon.color = Color.clear;

        // The icon stays transparent until the sprite callback assigns it and turns the colour
        // white.
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(fileName, (jon) =>
        {
            imgCharaIcon.sprite = jon;
            imgCharaIcon.color = Color.white;
        }
        );

        //レベル表示ここから↓
        txtLevel.text = takeData.Take("CardStatusLevelInfo", "Level", uid.ToString());
        //現在のレベルの経験値を取得
        nowExp = takeData.TakeInt("CardStatusLevelInfo", "LevelExpFromStart", uid.ToString());
        //次のレベルまでに必要な経験値を取得
        nextLevelExp = takeData.TakeInt("CardStatusLevelInfo", "LevelExpToEnd", uid.ToString());

        Debug.Log("nowexp " + nowExp + " nextlevelexp " + nextLevelExp);

        int level = takeData.TakeInt("CardStatusLevelInfo", "Level", uid.ToString());

        //親密度ここから↓

        //CVレッスンの回数
        int lesCount = takeData.TakeInt("CardStatusInfo", "CVLessonCount", uid.ToString());

        int maxLevel = 0;
        // The level cap depends on rarity and whether CVLessonCount has reached 5. For example,
        // rarity 3 with 5 lessons gives 80, and with 4 lessons it gives 60. Any other rarity
        // leaves the cap at 0.
        switch (charRarity)
        {
            case 1:
                if (lesCount >= 5)
                    maxLevel = 40;
                else
                    maxLevel = 20;
                break;
            case 2:
                if (lesCount >= 5)
                    maxLevel = 60;
                else
                    maxLevel = 40;
                break;
            case 3:
                if (lesCount >= 5)
                    maxLevel = 80;
                else
                    maxLevel = 60;
                break;
            case 4:
                if (lesCount >= 5)
                    maxLevel = 99;
                else
                    maxLevel = 80;
                break;

        }
        if (level != maxLevel)
        {
            // Trace: nowExp 300, nextLevelExp 1000 and a gain of 100 give startExp 200, so the
            // gauge starts at 0.2. UpdateExp later animates it to 0.3.
            int cardExpUp = takeData.TakeInt("CardRuntimeInfo", "CardLevelExpUp", uid.ToString());

            txtExpUp.text = "+" + cardExpUp;

            //インプロ後の経験値を指定
            startExp = nowExp - cardExpUp;

            //インプロ後の経験値をゲージに反映
            imgExp.fillAmount = (float)startExp / (float)nextLevelExp;
        }
        else
        {
            txtExpUp.text = "+0";
            isMaxLevel = true;
            imgExp.fillAmount = 1;
        }

        // Passing true lets hearts that are still filling play the emphasis animation.
        SetIntimacy(true);
        UpdateExp();

    }

    /// <summary>
    /// 開閉SE
    /// </summary>
    private void PlayOpenSE()
    {
        // The clip is loaded asynchronously, so the sound plays from the callback rather than at
        // once.
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(fileName, (UnityEngine.Object obj) =>
        {
            SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe((AudioClip)obj);
        });
    }

    private void SetDate()
    {

    }


    public void SetIntimacy(bool _isUpdate)
    {
        takeData = SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
        int party = takeData.TakeInt("PlayerGameInfo", "G1PartyNo");
        // Recomputes the UID in the same way as Initialize, so this method can refresh intimacy by
        // itself.
        uid = takeData.TakeInt("PartyStatusInfo", "MemberCardUID", "Etude", party.ToString(), memberNum.ToString());

        intimacy = takeData.TakeInt("CardStatusInfo", "Intimacy", uid.ToString());

        Debug.Log("intimacy" + intimacy + ", _isUpdate:" + _isUpdate);

        //一度CVLessonCoundで解禁されたハートをすべていったん消す
        resetHeart();

        //レアリティによってハートの数を設定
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

        //親密度の表示
        float heartValue = intimacy / k_heartValue;
        // Each heart holds 1000 intimacy. For example, 2500 gives 2.5, so the fills are 1, 1 and
        // then 0.5, and any later heart gets a negative value. Image clamps fillAmount to 0–1, so
        // those hearts show empty.
        for (int i = 0; i < imgIntimacy.Length; i++) {

            // Emphasis plays only on an update, for hearts that were not already full and still
            // receive some intimacy.
            if (_isUpdate && (imgIntimacy[i].fillAmount != 1f) && heartValue > 0) {
                EmphasisImtimacy(i);
            }
            imgIntimacy[i].fillAmount = heartValue;
            // The clamped fillAmount is read back, so a heart given 2.5 counts as exactly 1 and
            // gets the max sprite.
            SetHeartSprite(imgIntimacy[i], imgIntimacy[i].fillAmount);
            heartValue--;
        }

    }
    /// <summary>
    /// 親密度に影響するCVレッスン回数に応じてハートの数を設定する
    /// </summary>
    private void setHearts(int amount) {
        // Reaching 5 CV lessons adds one heart, so rarity 4 shows five frames and needs at least
        // five entries in imgIntimacyFrame.
        int lessonNum = takeData.TakeInt("CardStatusInfo", "CVLessonCount", uid.ToString());

        //CVレッスン回数が規定回数を超えていたらハート追加
        if (lessonNum >= 5) {
            amount += 1;
        }

        for (int i = 0; i < amount; i++) {
            imgIntimacyFrame[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// ハートを全部表示させない
    /// </summary>
    private void resetHeart() {
        // Every frame is hidden first, so a lower count after a refresh does not leave extra
        // hearts visible.
        for (int i = 0; i < imgIntimacyFrame.Length; i++) {
            imgIntimacyFrame[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 親密度アップ演出
    /// </summary>
    /// <param name="intiNum"></param>
    private void EmphasisImtimacy(int intiNum)
    {
        Debug.Log("あああああ：");
        //ゲージ反映後にだんだん大きくする処理
        var img = imgIntimacyFrame[intiNum].GetComponent<RectTransform>();
        // Moving the frame to the last sibling draws it above its neighbours while it scales.
        img.SetAsLastSibling();
        // The tween scales to Vector3.one and yoyos back once, so it ends at the scale it started
        // from.
        img.DOScale(Vector3.one, 0.5f).SetLoops(2, LoopType.Yoyo);
    }


    /// <summary>
    /// 親密度アップ時のハート差し替え
    /// </summary>
    private void SetHeartSprite(Image imgHeart, float fillAmount)
    {
        //オーバーキルしていた時だけハートを白くする
        if (fillAmount == 1)
        {
            imgHeart.sprite = sprMaxHeart;
        }
        else
        {
            imgHeart.sprite = sprNotMaxHeart;
        }
    }

    public void UpdateExp() {

        // At max level there is nothing to animate, because Initialize already set the gauge to
        // full.
        if (isMaxLevel)
        {
            return;
        }

        //レベルゲージの変動
        float nowExpValue = (float)nowExp / (float)nextLevelExp;

        if (this.gameObject.activeSelf) {
            this.gameObject.SetActive(true);
        }

        // The coroutine runs on the ImproResultWindow singleton. It animates from the current
        // fill, which Initialize set to the pre-gain value, to the current experience ratio over
        // 0.5 seconds.
        SingletonMonoBehaviour<ImproResultWindow>.Instance.StartCoroutine(FadeImageFloat(imgExp, imgExp.fillAmount, nowExpValue, 0.5f));
    }

    //inspectorからフェードの開始・終了を指定して使用すると、公式と同じ動作をします。
    public IEnumerator FadeImageFloat(Image _img, float start, float end, float time)
    {
        // The image is set to start first, so the fade never begins from a stale value.
        _img.fillAmount = start;
        float startTime = Time.time;
        float deltaValue = end - start;
        float time_difference = 0f;
        // If time is 0 or less, the loop never runs and the fill stays at start.
        while (time_difference < time)
        {
            yield return new WaitForEndOfFrame();
            time_difference = Time.time - startTime;

            if (time_difference > 0f)
            {
                // Progress is linear in elapsed time. For example, with time 0.5 at 0.25 seconds,
                // the fill is halfway between start and end.
                float value_difference = time_difference / time;
                float dValue = start + deltaValue * value_difference;
                // The last frame snaps to end, so overshooting the elapsed time cannot push the
                // fill past the target.
                if (time_difference >= time)
                {
                    dValue = end;
                }
                _img.fillAmount = dValue;
            }
        }
    }

    /// <summary>
    /// MVP表示
    /// </summary>
    public void DispMvp()
    {
        string mvpSEFileName = "mvp_se";
        // PlaySE takes the sound name by ref.
        SingletonMonoBehaviour<ImproSceneManager>.Instance.PlaySE(ref mvpSEFileName);
        // Frame and mark open together. Unlike Initialize, this method does not check MVP status,
        // so callers decide which icon gets it.
        mvpFrame.Open();
        mvpMark.Open();
    }

}
