/*
 * Shows the active-state card with the frame for a rarity, or hides it. SetFrame turns on the
 * object, clears every frame and enables Frames[rarity - 1], so rarity 1 uses the first frame.
 */
using UnityEngine;

using fentaNor;
using V2Load;

/// <summary>ユニット編成時に左下にあるユニット編成アシスト時の活性した状態を表すカード</summary>
public class SubUnitCard : MonoBehaviour {
    public GameObject[] Frames;
    public SubUnitCard() {
    }

    /// <summary>レア度に応じたフレームに変化させる</summary>
    public void SetFrame(int rarity) {
        gameObject.SetActive(true);
        foreach(GameObject g in Frames) {
            g.SetActive(false);
        }
        Frames[rarity - 1].SetActive(true);
    }

    /// <summary>活性した状態を非表示にする</summary>
    public void HideCard() {
        gameObject.SetActive(false);
    }
}
