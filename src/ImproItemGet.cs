/*
 * Fills an item reward panel. Init loads the item icon by code, shows one frame by rarity and
 * copies caller texts in index order. CleanUP then rewrites texts 0 and 2 with colour tags, hides
 * two texts, shows text 3 and moves the frame group, icon and message to fixed positions.
 */
using fentaNor;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using V2Load;

public class ImproItemGet : MonoBehaviour
{
    [SerializeField]
    Text[] _updateTextInformation;

    [SerializeField]
    Image[] _frames;

    [SerializeField]
    Image _currentImage;

    [SerializeField]
    RectTransform _nothappytodothis;

    public void Init(ref string[] _passingInformation, ref int _rare, ref string itemcode)
    {
        string m_currentItem = "item_icon_illust_" + itemcode;
        Debug.Log("item file name " + m_currentItem);

        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(m_currentItem, (_render) =>
        {
            _currentImage.sprite = _render;
        }, false);

        // Rarity 1 shows frame 2, 2 shows frame 1 and 3 shows frame 0; any other value logs an
        // error and shows no frame.
        switch (_rare)
        {
            //ゴールド
            case 1:
                _frames[2].gameObject.SetActive(true);
                break;
            //シルバー
            case 2:
                _frames[1].gameObject.SetActive(true);
                break;
            //その他
            case 3:
                _frames[0].gameObject.SetActive(true);
                break;
            //インコレ
            default:
                Debug.LogError("INCORRECT RARE !! ");
                break;
        }

        //任意のテキストを渡す
        for (int i = 0; i < _passingInformation.Length; i++)
        {
            // Each string goes to the text with the same index, so the array must not outnumber
            // the text fields.
            _updateTextInformation[i].text = _passingInformation[i];
        }
    }

    public void CleanUP()
    {

        // Text 0 is expected to hold the plain item name from Init. It turns pink and gets the
        // obtained phrase in black.
        string m_passedCleanUpSettings = IFCode.ColorStartPink + _updateTextInformation[0].text + "</color>";
        _updateTextInformation[0].text = m_passedCleanUpSettings + IFCode.ColorStartBlack + "を獲得しました!</color>";

        string _colorFont = IFCode.ColorStartPink + _updateTextInformation[2].text + "</color>";
        _updateTextInformation[2].text = _colorFont;

        // All frames share one parent, which is moved as a group.
        Transform m_parent = _frames[0].transform.parent;

        m_parent.GetComponent<RectTransform>().localPosition = new Vector2(-46.5f, 45f);

        _currentImage.GetComponent<RectTransform>().localPosition = new Vector2(3f, 54f);

        _updateTextInformation[0].GetComponent<RectTransform>().localPosition = new Vector2(0f, -40f);

        _updateTextInformation[1].gameObject.SetActive(false);
        _updateTextInformation[2].gameObject.SetActive(false);
        _updateTextInformation[3].gameObject.SetActive(true);
        _updateTextInformation[3].GetComponent<RectTransform>().localPosition = new Vector2(60f, 90f);

        // The icon is placed twice in this method, and this later position is the one that stays.
        _currentImage.GetComponent<RectTransform>().localPosition = new Vector2(0f, 43f);


    }

}
