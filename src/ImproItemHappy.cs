/*
 * Shows the clover row of an item. Each slot in _currentHappyImgs uses child 0 as its filled mark
 * and child 1 as a blinking preview. AddFiller fills the slots already held and blinks the next
 * one. BrushUp switches the text to its obtained form, fills the next slot counted from the filled
 * marks, clears every preview and hands a clone of the new mark to the scene manager.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ImproItemHappy : MonoBehaviour
{
    [SerializeField]
    Image[] _currentHappyImgs;

    [SerializeField]
    Text _displayText;

    [SerializeField]
    GameObject _title;

    public void Init()
    {
        //ピンクで表示する必要があります

        string _coloroneFont = IFCode.ColorStartPink + "ハッピークローバー</color>";
        //獲得します
        string _coloroneFont1 = IFCode.ColorStartPink + "1個</color>";

        _displayText.text = _coloroneFont + "を" + _coloroneFont1 + "獲得します";

    }

    /// <summary>
    /// For example, 2 fills slots 0 and 1 and blinks slot 2. A value equal to the slot count
    /// indexes past the array.
    /// </summary>
    public void AddFiller(ref int _current_)
    {
        //patern version
        for (int i = 0; i < _current_; i++)
        {
            _currentHappyImgs[i].gameObject.transform.GetChild(0).gameObject.SetActive(true);
        }

        GameObject pat = _currentHappyImgs[_current_].gameObject.transform.GetChild(1).gameObject;
        pat.SetActive(true);
        pat.GetComponent<Image>().DOFade(0f, 0.5f).SetLoops(-1, LoopType.Yoyo);

    }

    public void BrushUp()
    {
        //＋）SE
        string _passedSE = "impro_gage_up_se";
        ImproSceneManager.Instance.PlaySE(ref _passedSE);

        string _pasedText = _displayText.text;
        string _modifedOne = string.Empty;

        for (int i = 0; i < _pasedText.Length - 1; i++)
        {
            _modifedOne = _modifedOne + _pasedText[i];
        }

        //獲得したらを繋げる
        string _coloroneFont = IFCode.ColorStartPink + "ハッピークローバー</color>";
        //獲得します
        string _coloroneFont1 = IFCode.ColorStartPink + "1個</color>";

        _displayText.text = _coloroneFont + IFCode.ColorStartBlack + "を</color>" + _coloroneFont1 + string.Empty +
            IFCode.ColorStartBlack + "獲得しました！</color>";

        // Only x changes; y keeps its current value.
        float _currentHeightPos = _displayText.GetComponent<RectTransform>().localPosition.y;
        _displayText.GetComponent<RectTransform>().localPosition = new Vector2(12.2f, _currentHeightPos);

        int _currentHappyNo = 0;
        _title.gameObject.SetActive(false);
        // Counts filled slots by child 0 being active, so the count relies on AddFiller having
        // marked them.
        for (int i = 0; i < _currentHappyImgs.Length; i++)
        {
            if (_currentHappyImgs[i].gameObject.transform.GetChild(0).gameObject.activeSelf)
            {
                _currentHappyNo++;
            }
        }

        Debug.Log("current happy count in brush up " + _currentHappyNo);

        // With 2 slots filled, slot 2 is filled here. If every slot is already filled, this index
        // is past the array.
        _currentHappyImgs[_currentHappyNo].gameObject.transform.GetChild(0).gameObject.SetActive(true);

        for (int i = 0; i < _currentHappyImgs.Length; i++)
        {
            _currentHappyImgs[i].gameObject.transform.GetChild(1).gameObject.SetActive(false);
        }

        //飛ぶオブジェクト
        GameObject m_passingObj = _currentHappyImgs[_currentHappyNo].gameObject.transform.GetChild(0).gameObject;
        // The clone is placed under the same slot, and its FeverHappyIcon goes to
        // IncreaseHappyCount with 0f, so the mark must carry that component.
        GameObject m_spawneObj = GameObject.Instantiate(m_passingObj, _currentHappyImgs[_currentHappyNo].gameObject.transform) as GameObject;

        ImproSceneManager.Instance.IncreaseHappyCount(m_spawneObj.GetComponent<FeverHappyIcon>(),0f);
    }
}
