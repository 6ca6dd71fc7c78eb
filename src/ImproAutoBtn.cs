/*
 * A UI button that sends its autoTypeNum to the ImproSceneManager singleton when touched and, in
 * SetSprite, shows Spr_On only when the passed number equals autoTypeNum.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using fentaNor;

[RequireComponent(typeof(Image))]
public class ImproAutoBtn : MonoBehaviour
{
    #region 変数

    [Header("〇画像")]
    [SerializeField] Sprite Spr_On;
    [SerializeField] Sprite Spr_Off;

    /// <summary>
    /// Set per button in the Inspector.
    /// </summary>
    [SerializeField] int autoTypeNum;

    #endregion

    #region メソッド

    #region パブリック

    public void OnBtnTouch()
    {
        SingletonMonoBehaviour<ImproSceneManager>.Instance.SetAutoTypeNum(autoTypeNum);
    }

    public void SetSprite(int _setAutoTypeNum)
    {
        Debug.Log("autoTypeNum：" + autoTypeNum + ", _setAutoTypeNum:" + _setAutoTypeNum);
        GetComponent<Image>().sprite = (autoTypeNum == _setAutoTypeNum) ? Spr_On : Spr_Off;
    }

    #endregion

    #endregion
}
