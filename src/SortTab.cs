/*
 * Switches the sort window between its sort tab and its filter tab by toggling each tab's
 * highlight and content group. Opening the filter tab also scrolls back to the position recorded
 * at Start. The director calls ShowSortButtons whenever the window closes, so it always reopens on
 * the sort tab.
 */
using UnityEngine;

using fentaNor;

/// <summary>並び替えと絞り込みのタブ挙動を制御するクラス</summary>
public class SortTab : MonoBehaviour {
    public GameObject SortTabSelected;
    public GameObject NarrowTabSelected;
    public GameObject SortButtons;
    public GameObject NarrowCheckboxes;
    public Transform ContentTransform;
    private Vector3 initContentPos;

    // Start is called before the first frame update
    void Start() {
        initContentPos = ContentTransform.localPosition;
    }

    /// <summary>並び替えタブ選択時の挙動</summary>
    public void ShowSortButtons() {
        SortTabSelected.SetActive(true);
        NarrowTabSelected.SetActive(false);
        SortButtons.SetActive(true);
        NarrowCheckboxes.SetActive(false);
    }

    /// <summary>絞り込みタブ選択時の挙動</summary>
    public void ShowNarrowCheckboxes() {
        SortTabSelected.SetActive(false);
        NarrowTabSelected.SetActive(true);
        SortButtons.SetActive(false);
        NarrowCheckboxes.SetActive(true);
        ContentTransform.localPosition = initContentPos;
    }
}
