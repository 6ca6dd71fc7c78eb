/*
 * Drives the three parameter readouts in the lower left of the audition unit screen. ChangeParam
 * shows the voice, sense and act totals as digit images, switching on one object per decimal
 * place. ShowParam writes a single total into a text field, either summed from the three values or
 * passed in whole.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using fentaNor;
using V2Load;

/// <summary>オーディションユニット画面左下にある3つのパラメータ表示の処理を担当する</summary>
public class AuditionParamController : MonoBehaviour {
    public GameObject[] VoiceSumNum;
    public GameObject[] SenseSumNum;
    public GameObject[] ActSumNum;
    public Text paramText;

    // Start is called before the first frame update
    void Start() {
        
    }

    /// <summary>パラメータ表示を変化させる（数値ごと）</summary>
    public void ChangeParam(int voiceSum, int senseSum, int actSum) {
        // Every digit object is hidden first, so digits left from an earlier, longer number do not
        // stay visible.
        foreach(GameObject g in VoiceSumNum) {
            g.SetActive(false);
        }
        foreach(GameObject g in SenseSumNum) {
            g.SetActive(false);
        }
        foreach(GameObject g in ActSumNum) {
            g.SetActive(false);
        }
        int count1 = 0;
        int count2 = 0;
        int count3 = 0;
        
        bool more = true;
        bool more2 = true;
        bool more3 = true;
        // Each array holds blocks of ten objects per decimal place, ones first, so the index is 10
        // × place + digit. For 305 the loop turns on indices 5, 10 and 23. The loop body runs at
        // least once, so 0 still shows one zero digit.
        while(more) {
            VoiceSumNum[10 * count1 + voiceSum % 10].SetActive(true);
            count1++;
            if(voiceSum / 10 == 0) {
                more = false;
            }else {
                voiceSum /= 10;
            }
        }
        while(more2) {
            SenseSumNum[10 * count2 + senseSum % 10].SetActive(true);
            count2++;
            if(senseSum / 10 == 0) {
                more2 = false;
            }else {
                senseSum /= 10;
            }
        }
        while(more3) {
            ActSumNum[10 * count3 + actSum % 10].SetActive(true);
            count3++;
            if(actSum / 10 == 0) {
                more3 = false;
            }else {
                actSum /= 10;
            }
        }
    }

    /// <summary>パラメータの合計値表示を変化させる（数値ごと）</summary>
    public void ShowParam(int voiceSum, int senseSum, int actSum) {
        // ex is always 0 here, so the text is just the sum of the three values.
        int ex = 0;
        paramText.text = (voiceSum + senseSum + actSum + ex) + string.Empty;
    }

    /// <summary>パラメータの合計値（数値まとめて）</summary>
    public void ShowParam(int total) {
        paramText.text = total.ToString();
    }
}
