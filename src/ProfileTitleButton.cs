using UnityEngine;
using UnityEngine.UI;

public class ProfileTitleButton : MonoBehaviour
{
    [SerializeField]
    private Image _titleImage;
    [SerializeField]
    private Image _titleFrameImage;
    [SerializeField]
    private Image _selectedImage;
    /// <summary>
    /// Sent back to the click action along with the owned flag and the sprite shown.
    /// </summary>
    private int _titleID;
    private bool _isHas;
    private UnityEngine.Events.UnityAction<int, bool, Sprite> _clickAction;

    /// <summary>
    /// ボタンを生成します
    /// </summary>
    /// <param name="id"> 称号ID </param>
    /// <param name="isMyTitle"> 獲得済みフラグ </param>
    /// <param name="sprite"> 称号スプライト </param>
    /// <param name="clickAction"> クリック時に実行するアクション </param>
    public void Setup(int id, bool isMyTitle, Sprite sprite, UnityEngine.Events.UnityAction<int, bool, Sprite> clickAction)
    {
        _titleID = id;
        _clickAction = clickAction;
        _isHas = isMyTitle;
        // The frame image reuses the title sprite and is visible only while the button is
        // selected.
        _titleImage.sprite = sprite;
        _titleFrameImage.sprite = sprite;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 称号選択を切り替えます
    /// </summary>
    /// <param name="isSelected"> 選択状態 </param>
    public void ChangeSelect(bool isSelected)
    {
        // The frame and the selection mark are toggled together, so a selected button shows both.
        _selectedImage.gameObject.SetActive(isSelected);
        _titleFrameImage.gameObject.SetActive(isSelected);
    }

    /// <summary>
    /// クリック時の処理
    /// </summary>
    public void OnClick()
    {
        // The current sprite is passed on, which is the question-mark sprite for titles not owned.
        _clickAction?.Invoke(_titleID, _isHas, _titleImage.sprite);
    }
}
