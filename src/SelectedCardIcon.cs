/*
 * Controls one card placed in the selected-card icon list. Holding it for more than 60 fixed steps
 * opens the detail for thiscard. Dragging moves it under DragArea so it follows the pointer. On
 * release, the drop point and slot num go to the unit editor, and the icon snaps back to its start
 * position under SelectedCardsFrame.
 */
using UnityEngine;
using UnityEngine.UI;

using fentaNor;
using V2Load;

/// <summary>選択アイコンリストにおいて、セットされたカードの挙動を司る</summary>
public class SelectedCardIcon : MonoBehaviour {
    public UnitEditor _UnitEditor;
    public CardDetailManager _CardDetailManager;
    public Transform DragArea;
    public Transform SelectedCardsFrame;
    public GameObject[] RarityFrames;
    [SerializeField] private int num;
    public int uid;
    public int rarity;
    public int thiscard;
    private Vector3 oriPos;
    private Vector3 endPos;
    private Vector3 mousePos;
    private bool pressed = false;
    private int longTap;

    // Start is called before the first frame update
    void Start() {
        // The start position is recorded once and restored after every drag, so any rearranging is
        // left to the unit editor.
        oriPos = transform.position;
        pressed = false;
        longTap = 0;
    }

    /// <summary>
    /// The count runs in fixed steps, so at Unity's default 0.02 s step, 61 steps is about 1.2
    /// seconds.
    /// </summary>
    void FixedUpdate() {
        if(pressed) {
            longTap++;
        }else {
            longTap = 0;
        }
        if(longTap > 60) {
            pressed = false;
            longTap = 0;
            _CardDetailManager.ShowCardDetail(thiscard, true);
        }
    }
    /// <summary>ドラッグ開始時の処理</summary>
    public void BeginDrag() {
        mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Clearing pressed here keeps a drag from also counting as a long press.
        pressed = false;
        transform.parent = DragArea;
    }

    /// <summary>ドラッグ終了時の処理</summary>
    public void EndDrag() {
        endPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        _UnitEditor.ChangeCardAlignment(num, endPos);
        transform.position = oriPos;
        transform.parent = SelectedCardsFrame;
        Debug.Log(endPos.x + " : " + endPos.y);
    }

    /// <summary>ドラッグ処理</summary>
    public void Drag() {
        mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePos.z = 10.0f;
        transform.position = mousePos;
    }

    /// <summary>押下されたときの処理</summary>
    public void PointerDown() {
        pressed = true;
    }

    /// <summary>リリースされたときの処理</summary>
    public void PointerUp() {
        pressed = false;
    }

    /// <summary>カードのレア度に応じて色を変化させる</summary>
    public void ChangeRarityFrame() {
        foreach(GameObject g in RarityFrames) {
            g.SetActive(false);
        }
        // rarity is 1-based: rarity 1 turns on RarityFrames[0].
        RarityFrames[rarity-1].SetActive(true);
    }
}
