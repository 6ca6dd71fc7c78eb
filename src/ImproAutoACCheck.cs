/*
 * A checkbox toggle whose on/off state is stored in PlayerPrefs under the name of its costType and
 * shown by activating objCheck.
 */
using fentaNor;
using Data;
using DG.Tweening;
using Network;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Image))]
public class ImproAutoACCheck : MonoBehaviour
{
    #region 変数
    [Header("〇画像")]
    [SerializeField] GameObject objCheck;
    //スコア抽選対象からアドリブ成功楽譜を除外する場合 → ImproSceneManager.ChallengeAcCostType.NOT_CHALLENGE_COST
    //スコア抽選対象にアドリブ成功楽譜を含む場合　　　→ ImproSceneManager.ChallengeAcCostType.CHALLENGE_COST
    [SerializeField] ImproSceneManager.ChallengeAcCostType costType;

    private bool isOn = false;

    #endregion

    #region メソッド

    #region パブリック

    public void Init()
    {
        // 初期はつけない
        if (!GetPrefs())
        {
            OnBtnTouch();
        }
    }

    public void OnBtnTouch()
    {
        isOn = !isOn;
        SetPrefs(isOn);
        ActivateCheck(isOn);
    }

    #endregion
    #region プライベート

    private void ActivateCheck(bool isOn)
    {
        print("isOn" + isOn);
        objCheck.SetActive(isOn);
    }

    private void SetPrefs(bool isOn)
    {
        int setPrefs = (isOn) ? 1: 0;
        PlayerPrefs.SetInt(costType.ToString(), setPrefs);
    }

    private bool GetPrefs()
    {
        var result = PlayerPrefs.GetInt(costType.ToString(), 0) == 0;
        return result;
    }

    #endregion

    #endregion
}
