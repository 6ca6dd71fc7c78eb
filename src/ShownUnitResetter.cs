/*
 * Returns the view to the first unit. It refreshes the unit tab list when one is set, moves the
 * highlight from the current unit to unit 0, resets the page counter and puts the scroll content
 * back where it was at Start.
 */
using UnityEngine;
using DG.Tweening;
using fentaNor;
using V2Load;

/// <summary>育成ユニットの最合成解除確認画面にある解除ボタンの挙動を司る</summary>
public class ShownUnitResetter : MonoBehaviour {
    public UnitTab1 _unitab1;
    public UnitEditor _UnitEditor;
    public PageChange _PageChange;
    public GameObject[] ButtonSelected;
    public GameObject Content;
    private Vector3 initPos;
    // Start is called before the first frame update
    void Start() {
        initPos = Content.transform.localPosition;
    }

    /// <summary>最合成解除処理（初期化処理を呼ぶだけ）</summary>
    public void ResetShownUnit() {
        if(_unitab1 != null) {
            _unitab1.ShowImproUnits();
        }
        ButtonSelected[_UnitEditor.currentUnitNo].SetActive(false);
        _UnitEditor.ChangeUnitNo(-_UnitEditor.currentUnitNo);
        ButtonSelected[0].SetActive(true);
        _PageChange.currentPage = 0;
        Content.transform.localPosition = initPos;
    }
}
