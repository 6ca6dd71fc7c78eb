/*
 * Runs the sort and filter window as a two-step edit. SortWindowOpen copies the list's current
 * sort id and the 15 filter flags for the active content into "pre" fields and into editable
 * "temp" fields. The buttons and checkboxes then change only the temp values. ChangeSort applies
 * the temp values to the card list, and keeps the window open with an alert if the result is
 * empty. SortCansel closes the window, and restores the pre values only when an earlier apply left
 * the list empty.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using fentaNor;

/// <summary>並び替えや絞り込みを制御するクラス</summary>
public class SortButtonDirector : MonoBehaviour {
    public CardListDirector _CardListDirector;
    public GameObject SortButtonEvent;
    public GameObject Sort;
    public GameObject AlertFrame;
    public GameObject Panel;
    public Transform AlertInnerFrame;
    public SortTab _SortTab;
    private bool showNothing = false;
    private DG.Tweening.Sequence seq;
    private int contentid;
    /// <summary>
    /// tempID is the sort chosen in the open window and preID the one in effect when it opened;
    /// both start at 7.
    /// </summary>
    [SerializeField] private int tempID = 7;
    [SerializeField] private int preID = 7;
    public Image ButtonImage;
    public Image ButtonImageInLesson;
    public Image ButtonImageInCVLesson;
    /// <summary>
    /// The loops below assume 15 entries, indexed by sort id or filter condition number.
    /// </summary>
    public NarrowCheckbox[] _NarrowCheckboxes = new NarrowCheckbox[15];
    public SortButton[] _SortButtons = new SortButton[15];
    private bool[] preNarrowCond = new bool[15];
    public bool[] tempNarrowCond = new bool[15];
    public Sprite[] Text = new Sprite[15];

    // Start is called before the first frame update
    void Start() {
        ButtonImage.sprite = Text[_CardListDirector.currentSort];
        if(ButtonImageInLesson != null)
            ButtonImageInLesson.sprite = Text[_CardListDirector.currentSort];
        if(ButtonImageInCVLesson != null)
            ButtonImageInCVLesson.sprite = Text[_CardListDirector.currentSort];
    }

    /// <summary>並び替え・絞り込みウィンドウの表示時の初期化処理</summary>
    public void SortWindowOpen() {
        showNothing = false;
        contentid = _CardListDirector.contentID;
        preID = _CardListDirector.currentSort;
        // If a pending choice from an earlier opening differs from the sort in effect, the
        // highlight is moved back to the sort in effect.
        if(tempID != preID) {
            Debug.Log(tempID + ":" + preID);
            _SortButtons[tempID].Unselect();
            _SortButtons[preID].Select();
            tempID = preID;
        }
        
        for(int i=0;i<15;i++) {
            preNarrowCond[i] = _CardListDirector.narrowCondition[contentid, i];
            tempNarrowCond[i] = preNarrowCond[i];
            if(preNarrowCond[i])
                _NarrowCheckboxes[i].Check();
            else
                _NarrowCheckboxes[i].UnCheck();
        }
    }

    /// <summary>並び替え方法を変更するときの処理（確定はしていない）</summary>
    public void SortTemp(int i) {
        _SortButtons[tempID].Unselect();
        tempID = i;
    }

    /// <summary>並び替え・絞り込みウィンドウを閉じるときの処理（変更を破棄する）</summary>
    public void SortCansel() {
        // showNothing is set only by an apply that left the list empty. That apply has already
        // changed the card list, so cancel re-runs the filter and sort with the pre values to undo
        // it.
        if(showNothing) {
            ChangeButtonText(preID);
            for(int i=0;i<15;i++)
                _CardListDirector.currentNarrowCondition[i] = preNarrowCond[i];
            _CardListDirector.NarrowList(preNarrowCond);
            _CardListDirector.SortList(preID);
        }
        Sort.SetActive(false);
        _SortTab.ShowSortButtons();
    }

    /// <summary>並び替え・絞り込みウィンドウを閉じるときの処理（変更を反映する）</summary>
    public void ChangeSort() {
        if(preID != tempID) {
            ChangeButtonText(tempID);
        }
        // The filter is re-run only when a flag changed or the last apply left the list empty; the
        // sort is re-run every time.
        bool changed = false;
        for(int i=0;i<15;i++) {
            if(tempNarrowCond[i] != preNarrowCond[i]) {
                changed = true;
                break;
            }
        }
        if(changed || showNothing) {
            for(int i=0;i<15;i++)
                _CardListDirector.currentNarrowCondition[i] = tempNarrowCond[i];
            _CardListDirector.NarrowList(tempNarrowCond);
        }
        _CardListDirector.SortList(tempID);
        // With no visible cards the window stays open and showNothing is set, so a later cancel
        // can restore the earlier state.
        if(_CardListDirector.showCount == 0) {
            showNothing = true;
            ShowAlert();
        }else {
            Sort.SetActive(false);
            _SortTab.ShowSortButtons();
        }
    }

    /// <summary>表示されているテキストを変更する</summary>
    public void ChangeButtonText(int sortid) {
        ButtonImage.sprite = Text[sortid];
        if(ButtonImageInLesson != null)
            ButtonImageInLesson.sprite = Text[sortid];
        if(ButtonImageInCVLesson != null)
            ButtonImageInCVLesson.sprite = Text[sortid];
    }

    /// <summary>アラート（該当なしを表示する）を表示する</summary>
    private void ShowAlert() {
        AlertFrame.SetActive(true);
        Panel.SetActive(false);
        // The alert's inner frame starts at scale zero and grows to full size over 0.8 seconds.
        AlertInnerFrame.localScale = Vector3.zero;
        seq = DOTween.Sequence();
        seq.Append(AlertInnerFrame
            .DOScale(Vector3.one, 0.8f)
        );
    }
}
