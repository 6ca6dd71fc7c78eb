/*
 * Opens the link skill list and scrolls its content to the top. It sizes the content to 300 plus
 * 105 per count returned by ShowLinkSkill, so a count of 4 gives a height of 720.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>リンクスキルボタンを押下したときの処理</summary>
public class SkillListButton : MonoBehaviour {
    public UnitEditor _unitEditor;
    public GameObject SkillListFrame;
    public GameObject Content;
    private Vector3 InitPos;

    public SkillListButton() {
    }

    public void OnClick() {
        SkillListFrame.SetActive(true);
        InitPos = Content.transform.localPosition;
        InitPos.y = 0.0f;
        Content.transform.localPosition = InitPos;
        Content.GetComponent<RectTransform>().sizeDelta = new Vector2(856, 300 + 105 * _unitEditor.ShowLinkSkill());
    }
}
