/*
 * Fills in a result panel: every setter writes one label, formatting the passed string with a
 * fixed prefix or suffix such as "+", "%", "x " or a counter unit. Other setters switch on a
 * rarity frame, assign the item sprite, or show and hide the frames' shared parent. Nothing is
 * computed here; callers pass ready-made strings.
 */
using UnityEngine;
using UnityEngine.UI;

public class PuReResult : MonoBehaviour
{

    [SerializeField]
    Text m_resultTitle;

    [SerializeField]
    Text m_bonusTotal;

    [SerializeField]
    Text m_level;

    [SerializeField]
    Text m_achivement;

    [SerializeField]
    Text m_achivementBons;

    [SerializeField]
    Text m_total;

    [SerializeField]
    Text m_nextItemTotal;

    [SerializeField]
    Text m_nextRequiredAmount;

    [SerializeField]
    GameObject[] m_rarityFrames;

    [SerializeField]
    Image m_itemImg;

    public void SetTitle(string _title)
    {
        m_resultTitle.text = _title;
    }

    public void SetBonusAll(string _bonusAll)
    {
        m_bonusTotal.text = "+" + _bonusAll + "%";
    }

    public void SetLevel(string _value)
    {
        m_level.text = _value;
    }

    public void SetAchievement(string _value)
    {
        m_achivement.text = _value + " 個";
    }

    public void SetAchievementBonus(string _value)
    {
        m_achivementBons.text = "+" + _value;
    }

    public void SetTotalAmount(string _total)
    {
        m_total.text = _total + " 個";
    }

    public void SetNextItemAmount(string _value)
    {
        m_nextItemTotal.text = "x " + _value;
    }

    public void SetNextRequiredAmount(string _value)
    {
        m_nextRequiredAmount.text = _value + " 個";
    }

    /// <summary>
    /// Rarity is 1-based: rarity 3 turns on m_rarityFrames[2], and 0 would index -1. Frames
    /// switched on earlier are never switched off here.
    /// </summary>
    public void SetItemFrame(int _rarity)
    {
        m_rarityFrames[_rarity - 1].gameObject.SetActive(true);
    }

    public void SetItemImg(ref Sprite _img_)
    {
        m_itemImg.sprite = _img_;
    }

    public RectTransform GetItemImg()
    {
        return m_itemImg.GetComponent<RectTransform>();

    }

    /// <summary>
    /// Toggles the parent of the first rarity frame, which hides or shows all frames placed under
    /// that same parent.
    /// </summary>
    public void SetItemFrameActivation(bool _falg_)
    {
        Transform rarityFrameParent = m_rarityFrames[0].transform.parent;
        rarityFrameParent.gameObject.SetActive(_falg_);
    }

}
