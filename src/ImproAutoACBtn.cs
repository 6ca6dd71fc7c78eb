/*
 * A UI button that, when touched, sends its own autoAcTypeNum to the ImproSceneManager singleton,
 * and in SetSprite shows Spr_On or Spr_Off depending on whether the passed number matches it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using fentaNor;

[RequireComponent(typeof(Image))]
public class ImproAutoACBtn : MonoBehaviour
{
    #region 変数

    [Header("〇画像")]
    [SerializeField] Sprite Spr_On;
    [SerializeField] Sprite Spr_Off;

    /// <summary>
    /// Fixed per button in the Inspector and compared for an exact match in SetSprite.
    /// </summary>
    [SerializeField] int autoAcTypeNum;

    #endregion

    #region メソッド

    #region パブリック

    public void OnBtnTouch()
    {
        SingletonMonoBehaviour<ImproSceneManager>.Instance.SetAutoAcTypeNum(autoAcTypeNum);
    }

    public void SetSprite(int _setAutoAcTypeNum)
    {
        Debug.Log("autoTypeNum：" + autoAcTypeNum + ", _setAutoTypeNum:" + _setAutoAcTypeNum);
        GetComponent<Image>().sprite = (autoAcTypeNum == _setAutoAcTypeNum) ? Spr_On : Spr_Off;
    }

    #endregion

    #endregion
}
