/*
 * Asks for confirmation before auto-selecting a recommended unit. The click checks which of two
 * tab highlights is active to pick the improvement or audition version, and shows the matching
 * text. OK runs that selection on the card list and closes the dialog; Cancel only closes it.
 */
using UnityEngine;

using DG.Tweening;
using fentaNor;
using V2Load;

/// <summary>おすすめユニットへ並び替えの挙動を司る</summary>
public class UnitAutoButton : MonoBehaviour {
    public CardListDirector _CardListDirector;
    public GameObject T1B1Selected;
    public GameObject T1B2Selected;
    public GameObject AutoConfirmFrame;
    public GameObject AuditionText;
    public GameObject ImproText;
    private bool isImproUnit;
    public UnitAutoButton() {
    }

    /// <summary>ボタンクリック時の挙動</summary>
    public void OnClick() {
        // If neither highlight is active, isImproUnit keeps its previous value, which is false
        // before any click.
        if(T1B1Selected.activeInHierarchy) {
            isImproUnit = true;
            AuditionText.SetActive(false);
            ImproText.SetActive(true);
        }else if(T1B2Selected.activeInHierarchy) {
            isImproUnit = false;
            AuditionText.SetActive(true);
            ImproText.SetActive(false);
        }
        AutoConfirmFrame.SetActive(true);
    }

    /// <summary>確認画面の「OK」ボタンクリック時の挙動</summary>
    public void OKButtonOnClick() {
        if(isImproUnit) {
            _CardListDirector.AutoImproUnitSelect(1);
        }else {
            _CardListDirector.AutoAuditionUnitSelect();
        }
        AutoConfirmFrame.SetActive(false);
    }

    /// <summary>確認画面の「キャンセル」ボタンクリック時の挙動</summary>
    public void CanselButtonOnClick() {
        AutoConfirmFrame.SetActive(false);
    }
}
