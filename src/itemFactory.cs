/*
 * Fills in one drop icon. SetItem picks the sprite by drop type, SetFrame lights the frame for a
 * rarity, SetCounter shows the amount and SetScale resizes the whole icon. Each call touches only
 * its own part, so the calls can come in any order.
 */
using Data;
using UnityEngine;
using UnityEngine.UI;
using fentaNor;
using V2Load;
using UnityEngine.Events;

public class itemFactory : MonoBehaviour
{
    [SerializeField] GameObject[] m_frames;
    [SerializeField] Image m_item;
    [SerializeField] Text m_counter;
    [SerializeField] Sprite[] m_pieces;

    public void SetCounter( int _counter )
    {
        // Counts of 0 or 1 hide the counter's parent object instead of writing a number.
        if(_counter <= 1)
        {
            m_counter.gameObject.transform.parent.gameObject.SetActive(false);
            return;
        }

        // Caps the display, so 42 shows 42 and 150 shows +99.
        if(_counter >= 99) {
            m_counter.text = "+99";
            return;
        }

        m_counter.text = _counter.ToString();
        return;
    }

    public void SetFrame(int rarity)
    {
        // Rarity is 1-based, e.g. rarity 3 lights m_frames[2], so it must lie between 1 and
        // m_frames.Length. Frames lit earlier are not switched off.
        int rarityID = --rarity;
        Debug.Log("rarityID : " + rarityID, this);
        m_frames[rarityID].SetActive(true);
        return;
    }

    public void SetScale(float _scale)
    {
        gameObject.transform.localScale = new Vector2(_scale, _scale);
    }

    public void SetItem(int _dropTypeCode, string itemCode = "")
    {
        // Drop type codes without a case leave the sprite unchanged.
        switch(_dropTypeCode)
        {
            case  (int)DropingID.Back:
                m_item.sprite = m_pieces[2];
                // Back, Card and Bg force a 90 by 90 image; the other types keep the current size.
                m_item.GetComponent<RectTransform>().sizeDelta = new Vector2(90, 90);
                break;
            case (int)DropingID.Piece:
                m_item.sprite = m_pieces[0];
                break;
            case (int)DropingID.RarePiece:
                m_item.sprite = m_pieces[1];
                break;
            case (int)DropingID.Coin:
                m_item.sprite = m_pieces[3];
                break;
            case (int)DropingID.Item:
                string itemResource = "item_icon_illust_" + itemCode;
                // The sprite arrives in a callback from the resource manager, so it may be set
                // after SetItem returns. The size set for Card and Bg applies at once.
                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(itemResource, (Sprite jon) => {
                    m_item.sprite = jon;
                    return;
                });
                break;
            case (int)DropingID.Card:
                string cardResource = "card_icon_" + itemCode;
                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(cardResource, (Sprite jon) => {
                    m_item.sprite = jon;
                    return;
                });

                m_item.GetComponent<RectTransform>().sizeDelta = new Vector2(90, 90);
                break;
            case (int)DropingID.Bg:
                string bgResource = "bg_icon_" + itemCode;
                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(bgResource, (Sprite jon) => {
                    m_item.sprite = jon;
                    return;
                });

                m_item.GetComponent<RectTransform>().sizeDelta = new Vector2(90, 90);
                break;
        }
    }
}
