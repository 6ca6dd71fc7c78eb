/*
 * Fills a coin-reward panel. Init writes caller-supplied texts and shows one of three built-in
 * currency icons; for index 3 it leaves the event-coin icon to SetEventIcon, which loads that
 * sprite by name. SetSuccess then rearranges the same panel into its obtained layout, using fixed
 * positions and pink highlights.
 */
using fentaNor;
using UnityEngine;
using UnityEngine.UI;
using V2Load;

public class ImproItemCoins : MonoBehaviour
{
    [SerializeField]
    Text[] _updateTextInformation;

    [SerializeField]
    GameObject[] _changeIcon;

    [SerializeField]
    RectTransform _successArrow;

    public void Init(ref string[] _passingInformation, int _current)
    {
        // Each passed string goes to the text with the same index, so the array must not be longer
        // than _updateTextInformation.
        for (int i = 0; i < _passingInformation.Length; i++)
        {
            _updateTextInformation[i].text = _passingInformation[i];
        }
        //イベントコインの
        if (_current != 3)
        {
            // Icons 0 to 2 are shown here. Index 3 is the event coin, whose icon is shown only
            // once SetEventIcon's sprite arrives.
            _changeIcon[_current].SetActive(true);
        }
    }

    public void SetEventIcon(ref string _eventCoin)
    {
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(_eventCoin, (_game) =>
        {
            // The icon is activated only after its sprite is set.
            _changeIcon[3].GetComponent<Image>().sprite = _game;
            //now activate
            _changeIcon[3].SetActive(true);
        }, false);
    }

    public void SetSuccess(ref string _name)
    {
        // Expects child 0 to be a RectTransform; otherwise the as cast yields null.
        RectTransform m_change = transform.GetChild(0) as RectTransform;
        m_change.localPosition = new Vector2(0f, 60f);

        for (int i = 0; i < m_change.transform.childCount; i++)
        {
            Transform _child = m_change.transform.GetChild(i);

            // Only the first active child is centred, since the loop stops there.
            if (_child.gameObject.activeSelf)
            {
                _child.GetComponent<RectTransform>().localPosition = Vector2.zero;
                break;
            }
        }

        _updateTextInformation[0].text = IFCode.ColorStartPink + _name + "</color>を獲得しました！";
        _updateTextInformation[0].GetComponent<RectTransform>().localPosition = new Vector2(0f, 11.5f);
        _updateTextInformation[1].GetComponent<RectTransform>().localPosition = new Vector2(-141.5f, -34.5f);
        _updateTextInformation[2].GetComponent<RectTransform>().localPosition = new Vector2(195f, -27.5f);
        // Wraps whatever text 2 holds at this point, so the value written by Init turns pink.
        _updateTextInformation[2].text = IFCode.ColorStartPink + _updateTextInformation[2].text + "</color>";
        _updateTextInformation[3].gameObject.SetActive(false);

        RectTransform m_textOne = _updateTextInformation[0].transform.parent.GetComponent<RectTransform>();
        m_textOne.localPosition = new Vector2(0f, -8f);
        _successArrow.localPosition = new Vector2(98.2f, -33.9f);
    }

}
