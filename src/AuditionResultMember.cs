/*
 * Fills and opens one member's panel on the result screen. AuditionResult.MemberFlow calls
 * Initialize with the member index. That reads the member's match evaluation and intimacy from
 * AuditionSceneManager, picks win or lose sprites from AuditionResult's fields, sets the card
 * image and lays out the intimacy hearts. Open then plays the panel's in-animation and a sound.
 * Intimacy is drawn as a row of fill gauges, each worth 1000 points.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using V2Load;
using AudioSystem;
using Data;

public class AuditionResultMember : MonoBehaviour
{
    [SerializeField]
    private Image imgTakeN;                      // TakeN
    [SerializeField]
    private Image imgMemberFrame;                      // フレーム画像
    [SerializeField]
    private Image imgWinCly;                      // WINのとこ
    [SerializeField]
    private Image imgCard;                      // 写真

    [SerializeField]
    private Image imgExtraWin;                       // エクストラ勝利
    
    [SerializeField]
    private Text txtUpperCount;                          // 共通テキスト

    [SerializeField]
    private Image[] imgHeart;                           // ハート
    [SerializeField]
    private GameObject[] objIntimacyFrame;              // パルスと強調する枠
    [SerializeField]
    private Image[] imgIntimacy;                        // パルスと強調する画像
    [SerializeField]
    private Sprite sprMaxHeart;                         // ハートのフルスプライト
    [SerializeField]
    private Sprite sprNotMaxHeart;                      // ハートの非フルスプライト

    public void Initialize(int memberNum)
    {
        SetData(memberNum);                                 // データ代入
        Open();
    }
    
    // データ代入
    public void SetData(int memberNum)
    {
        var manager = AuditionSceneManager.Instance;
        var result = manager.windowResult;

        int matchEvalCode = manager.ourMember[memberNum].matchEvalCode;
        // Codes above 0 count as a win and codes above 1 also as an extra win, whose sprite is
        // chosen by code minus 2, so code 2 uses the first extra-win sprite.
        bool isWin = matchEvalCode > 0;
        bool isExtraWin = matchEvalCode > 1;

        imgTakeN.sprite = isWin ? result.sprTakeN_win[memberNum]: result.sprTakeN_lose[memberNum];
        imgMemberFrame.sprite = isWin ? result.sprMemberFrame_win : result.sprMemberFrame_lose;
        imgWinCly.gameObject.SetActive(isWin);
        imgCard.sprite = V2ResourceManager.Instance.GetSprite(manager.ourMember[memberNum].fileName_IconL);

        if (isExtraWin)
        {
            imgExtraWin.sprite = result.sprExtraWin[matchEvalCode - 2];
            imgExtraWin.gameObject.SetActive(true);
        }

        SetIntimacy(memberNum);
    }

    private void SetIntimacy(int memberNum)
    {
        var takeData = TotalDataManager.Instance.TakeData;
        var beforeInti = AuditionSceneManager.Instance.ourMember[memberNum].intimacy;
        var afterInti = beforeInti + takeData.TakeInt("AuditionEndMatchInfo", memberNum.ToString(), "IntimacyUp");      // 親愛度の上昇分を加算
        var isRankUpped = AuditionSceneManager.Instance.ourMember[memberNum].isRankUpped;                     // このリザルト時点でのランクアップ確認   
        // Hearts available equal the rarity, plus one after a rank-up; frames at index
        // maxHeartCount and above are hidden, so rarity 3 without a rank-up keeps frames 0 to 2.
        var maxHeartCount = AuditionSceneManager.Instance.ourMember[memberNum].rarity + ((isRankUpped) ? 1 : 0);  // ランクアップ済みならひとつ増やす
        Debug.Log("isRankUpped:" + isRankUpped + "maxHeartCount:" + maxHeartCount, this);
        for (int a = 0; a < objIntimacyFrame.Length; a++)
        {
            if (maxHeartCount < a + 1)
            {
                objIntimacyFrame[a].SetActive(false);
            }
        }

        // Spreads intimacy over gauges of 1000 points: 2500 gives 2.5, 1.5, 0.5 and -0.5 for
        // successive gauges, which Image.fillAmount clamps to 1, 1, 0.5 and 0.
        float roundBeforeInti = beforeInti / 1000f;
        for (int a = 0; a < imgIntimacy.Length; a++)
        {
            imgIntimacy[a].fillAmount = roundBeforeInti;
            roundBeforeInti--;
        }//ゲージを一旦、初期状態にしてから始めている


        float roundAfterInti = afterInti / 1000f;
        for (int a = 0; a < imgIntimacy.Length; a++)
        {
            // The check reads the before value still set by the loop above, so only gauges that
            // were not full and receive part of the new total pulse; going from 2500 to 3200
            // pulses gauges 2 and 3.
            if (imgIntimacy[a].fillAmount != 1f && roundAfterInti > 0f)
            {
                //（なでなでゲージなら）ピコピコさせる
                EmphasisImtimacy(a);
            }
            //（なでなでゲージなら）なでなでゲージを満たして
            imgIntimacy[a].fillAmount = roundAfterInti;
            // Passes the clamped fillAmount, so any gauge at or beyond 1000 points gets the full
            // heart sprite.
            SetHeartSprite(imgIntimacy[a], imgIntimacy[a].fillAmount);
            roundAfterInti--;
        }

    }

    private void EmphasisImtimacy(int intiNum)
    {
        //2回点滅する
        var rect = objIntimacyFrame[intiNum].GetComponent<RectTransform>();
        // Scales to one and back to the starting scale: two 0.5 s loops with Yoyo make one
        // out-and-back.
        rect.DOScale(Vector3.one, 0.5f).SetLoops(2, LoopType.Yoyo);
    }

    private void SetHeartSprite(Image imgHeart, float fillAmount)
    {
        // Only an exactly full gauge counts as a full heart; any partial fill, including zero,
        // uses the non-full sprite.
        if (fillAmount == 1f)
        {
            imgHeart.sprite = sprMaxHeart;
        }
        else
        {
            imgHeart.sprite = sprNotMaxHeart;
        }
    }

    public void Open()
    {
        // Needs an S3UIChild on the same object; the sound plays once its clip is delivered by the
        // callback.
        GetComponent<S3UIChild>().Open();
        var fileName = "inout_se";
        V2ResourceManager.Instance.GetObject(fileName, (Object obj) => { AudioManager.Instance.PlaySe((AudioClip)obj); });
    }
}
