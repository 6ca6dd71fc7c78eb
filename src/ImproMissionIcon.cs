/*
 * Shows one mission row in one of three states: cleared earlier, cleared in this run, or not
 * cleared. Initialize stores the flags, sets the text and picks the display, and a clear from
 * earlier takes precedence over one from this run. Secret missions stay masked until cleared, and
 * a fresh clear animates the check mark and plays a sound effect.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using fentaNor;
using V2Load;
using AudioSystem;

public class ImproMissionIcon : MonoBehaviour
{
    Color cleardColor = new Color(187f / 255f, 185f / 255f, 206f / 255f, 1f);

    /// <summary>表示テキスト </summary>
    string missionDesc;
    /// <summary>クリア前に達成している </summary>
    bool isClearAlready;
    /// <summary>今回クリアした </summary>
    bool isClearThisTime;
    /// <summary>秘密のミッションか</summary>
    bool isSecretDesc;


    [SerializeField]
    Image imgCheck;
    [SerializeField]
    Text txt_missionDesc;

    /// <summary>秘密のミッション黒マスク オンならずっと見えない</summary>
    [SerializeField]
    GameObject mask_secret;

    /// <summary>説明用の黒マスク オンならずっと見えない </summary>
    [SerializeField]
    GameObject  mask_desc;


    [SerializeField]
    GameObject  imgCompleted;



    public void Initialize(string _missionDesc, bool _isClearAlready, bool _isClearThisTime, bool _isSecretDesc)
    {
        this.missionDesc = _missionDesc;
        this.isClearAlready = _isClearAlready;
        this.isClearThisTime = _isClearThisTime;
        this.isSecretDesc = _isSecretDesc;

        if(isSecretDesc)
        { 
            Debug.Log("秘密のミッションです！：");
        }
        this.gameObject.SetActive(true);
        // Hidden here for every row; DispNotClear turns it back on for secret missions.
        mask_secret.SetActive(false);

        

        txt_missionDesc.text = this.missionDesc;

        if (isClearAlready)
        {
            DispAlreadyClear();
        }
        else 
        {
            if (isClearThisTime)
            { 
                DispClearThisTime();
            }
            else
            { 
                DispNotClear();
            }
        }
    }

    //以下クリア状況により表示を変化させる

    /// <summary>達成済みのミッション</summary>
    private void DispAlreadyClear()
    {
        this.GetComponent<Image>().color = cleardColor;

        // A mission cleared earlier shows no check fill; the completed image marks it instead.
        imgCheck.fillAmount = 0;
        mask_desc.SetActive(true);

        imgCompleted.SetActive(true);
    }

    /// <summary>クリアして果たされたミッション</summary>
    private void DispClearThisTime()
    {
        this.GetComponent<Image>().color = Color.white;

        // Fills the check from empty to full over 0.7 s; the mask changes below are timed at 0.4 s
        // and 0.7 s, within and at the end of that fill.
        DOTween.To(() => 0f, x => imgCheck.fillAmount = x, 1f, 0.7f);
        PlayCheckSe();

        //秘密のミッションなら
        if (isSecretDesc)
        {           
            DOVirtual.DelayedCall(0.4f, () => { mask_secret.SetActive(false); });
            DOVirtual.DelayedCall(0.7f, () => { mask_desc.SetActive(true); });
        }
        else
        { 
            mask_secret.SetActive(false);
            mask_desc.SetActive(true);
        }
    }
    /// <summary>クリアしていないミッション</summary>
    private void DispNotClear()
    {
        this.GetComponent<Image>().color = Color.white;
        mask_secret.SetActive(this.isSecretDesc);
        mask_desc.SetActive(!this.isSecretDesc);
    }

    private void PlayCheckSe()
    {
        string eventName = "impro_checkmark_se";
        // The object is loaded by name and cast to AudioClip; the sound plays only when the
        // loader's callback runs.
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(eventName, (obj) =>
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj));
    }
}
