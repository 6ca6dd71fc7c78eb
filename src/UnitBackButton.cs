/*
 * Leaves unit editing. It clears every member through the editor, sets the card list content id to
 * 4, shows the favorite frame for unit type 2 and asks the list to show bonuses again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using fentaNor;
using V2Load;

/// <summary>ユニット編成時の「戻る」ボタンの挙動を司る</summary>
public class UnitBackButton : MonoBehaviour {
    public CardListDirector _CardListDirector;
    public UnitEditor _UnitEditor;
    public GameObject FavoriteFrame;
    public UnitBackButton() {
    }

    public void OnClick() {
        _UnitEditor.ClearAllButtonOnClick();
        _CardListDirector.contentID = 4;
        if(_UnitEditor.currentUnitType == 2) {
            FavoriteFrame.SetActive(true);
        }
        _CardListDirector.ShowBonusAgain();
    }
}
