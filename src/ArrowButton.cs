/*
 * Lets the arrows step through the units being edited. Each click hides the current unit's
 * highlight, asks the page changer to move one page, highlights the unit index the editor reports
 * afterwards, and has the card list recompute unit parameters.
 */
using UnityEngine;

using DG.Tweening;
using fentaNor;
using V2Load;

/// <summary>ユニット名変更可能欄の矢印ボタンの挙動を司る</summary>
public class ArrowButton : MonoBehaviour {
    public CardListDirector _CardListDirector;
    public UnitEditor _UnitEditor;
    public UnitNameInput _UnitNameInput;
    public PageChange _pageChange;
    public GameObject[] ButtonSelected;
    // Start is called before the first frame update
    void Start() {
        
    }

    /// <summary>左矢印クリック時の挙動</summary>
    public void LeftClick() {
        ButtonSelected[_UnitEditor.currentUnitNo].SetActive(false);
        _pageChange.ChangePage(-1, true);
        ButtonSelected[_UnitEditor.currentUnitNo].SetActive(true);
        _CardListDirector.UnitParamCalc();
    }

    /// <summary>右矢印クリック時の挙動</summary>
    public void RightClick() {
        ButtonSelected[_UnitEditor.currentUnitNo].SetActive(false);
        _pageChange.ChangePage(1, true);
        ButtonSelected[_UnitEditor.currentUnitNo].SetActive(true);
        _CardListDirector.UnitParamCalc();
    }
}
