/*
 * One filter condition toggle in the sort and filter window. A click flips its look, plays the
 * small tap sound and writes the new value into the director's tempNarrowCond slot at boxID. The
 * director applies that pending value or discards it when the window closes. Check and UnCheck
 * change only the look and the selected flag, and both tell the all-button to show its off image.
 */
using UnityEngine;

using fentaNor;
using V2Load;
using AudioSystem;

/// <summary>絞り込みの各条件ボタンのクラス</summary>
public class NarrowCheckbox : MonoBehaviour {
    public SortButtonDirector _SortButtonDirector;
    public NarrowAllButton _NarrowAllButton;
    public GameObject Checked;
    public GameObject TextOn;
    public GameObject TextOff;
    public bool selected = false;
    /// <summary>
    /// Index of this box in the director's 15-entry condition arrays.
    /// </summary>
    [SerializeField] private int boxID;
    /// <summary>チェックボックスのクリック時に呼ばれる</summary>
    public void Onclick() {
        if(selected) {
            UnCheck();
            V2ResourceManager.Instance.GetObject(
                "tap_small_se",
                (obj) => AudioManager.Instance.PlaySe((AudioClip)obj),
                false
            );
            _SortButtonDirector.tempNarrowCond[boxID] = false;
        }else {
            Check();
            V2ResourceManager.Instance.GetObject(
                "tap_small_se",
                (obj) => AudioManager.Instance.PlaySe((AudioClip)obj),
                false
            );
            _SortButtonDirector.tempNarrowCond[boxID] = true;
        }
    }

    // Start is called before the first frame update
    void Start() {
    }

    /// <summary>選択状態の時の表示状態に変化させる</summary>
    public void Check() {
        selected = true;
        Checked.SetActive(true);
        TextOn.SetActive(true);
        TextOff.SetActive(false);
        _NarrowAllButton.ShowOffImage();
    }

    /// <summary>選択していない時の表示状態に変化させる</summary>
    public void UnCheck() {
        selected = false;
        Checked.SetActive(false);
        TextOn.SetActive(false);
        TextOff.SetActive(true);
        _NarrowAllButton.ShowOffImage();
    }
}
