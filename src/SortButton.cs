/*
 * One sort-method option in the sort window. Clicking an unselected button marks it selected,
 * plays the tap sound and passes thisID to the director, which unselects the previously pending
 * option. Clicking a button that is already selected does nothing, so the highlight only ever
 * moves from the old option to the new one.
 */
using UnityEngine;

using fentaNor;
using V2Load;
using AudioSystem;

/// <summary>並び替え方法を選択するボタンの挙動を司るクラス</summary>
public class SortButton : MonoBehaviour {
    public int thisID;
    private bool selected = false;
    public GameObject ButtonSelected;
    public SortButtonDirector _SortButtonDirector;

    // Start is called before the first frame update
    void Start() {
        
    }

    /// <summary>ボタンクリック時に呼ばれる</summary>
    public void OnClick() {
        if(!selected) {
            Select();
            V2ResourceManager.Instance.GetObject(
                "tap_small_se",
                (obj) => AudioManager.Instance.PlaySe((AudioClip)obj),
                false
            );
        }
    }

    /// <summary>自身の状態を選択済みにする</summary>
    public void Select() {
        selected = true;
        ButtonSelected.SetActive(true);
        _SortButtonDirector.SortTemp(thisID);
    }

    /// <summary>自身の状態を未選択にする</summary>
    public void Unselect() {
        selected = false;
        ButtonSelected.SetActive(false);
    }
}
