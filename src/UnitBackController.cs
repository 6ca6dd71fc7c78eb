/*
 * Handles the back action on the unit screens with three cases, checked in order. If the selection
 * frame is visible, it hides UnitSelectAllDisappear, shows UnitSelectAllAppear, clears the unit
 * editor and sets CardListDirector.contentID to 4. Otherwise, if the unit window and the large
 * card frame are both visible, it swaps the partial lists. In all other cases it hides Unit and
 * this object.
 */
using UnityEngine;

public class UnitBackController : MonoBehaviour
{
    // デッキを選択する場面

    //　全体的に戻るフレーム部隊
    public GameObject[] UnitSelectAllDisappear;
    //　部分的に戻るフレーム部隊
    public GameObject[] UnitSelectDisappear;

    // 再表示フレーム部隊
    public GameObject[] UnitSelectAllAppear;
    // 再び出たフレーム部隊
    public GameObject[] UnitSelectAppear;

    // ユニットエディター

    public GameObject UnitEditor;

    // Unitの選択ウィンドー
    public GameObject SelectFrame;

    // 編成ウィンドー
    public GameObject Unit;

    // 大きいカードのフレーム
    public GameObject LargeFrame;

    public GameObject CardListDirector;
    public void Test()
    {

    }
    public void CloseUnitPage()
    {
        // activeInHierarchy is false when any parent is inactive, so a frame that is switched on
        // under a hidden parent does not match here.
        if (SelectFrame.activeInHierarchy == true)
        {
            foreach (var closeframe in UnitSelectAllDisappear)
            {
                closeframe.SetActive(false);
            }
            foreach (var appearframe in UnitSelectAllAppear)
            {
                appearframe.SetActive(true);
            }
            UnitEditor.GetComponent<UnitEditor>().ClearAllButtonOnClick();
            // The value is written after ClearAllButtonOnClick, so the card list is in content 4
            // when the all-frames view comes back.
            CardListDirector.GetComponent<CardListDirector>().contentID = 4;
            return;
        }
        else if (Unit.activeInHierarchy == true && LargeFrame.activeInHierarchy == true)
        {
            foreach (var closeframe in UnitSelectDisappear)
            {
                closeframe.SetActive(false);
            }
            foreach (var appearframe in UnitSelectAppear)
            {
                appearframe.SetActive(true);
            }
            return;
        }
        else
        {
            // This is the last case, so the back action closes the whole unit page, including this
            // controller's own object.
            Unit.SetActive(false);
            this.gameObject.SetActive(false);
        }
    }
}
