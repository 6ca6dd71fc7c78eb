/*
 * Holds one shop's ID, name and sprite file name; SetShopImage puts the sprite named by that file
 * name onto the first child's Image, so set the file name first.
 */
using UnityEngine;
using UnityEngine.UI;

public class afterPartyShop : MonoBehaviour
{
  private int m_shopID;
  private string m_shopFileName = string.Empty;
  private string m_shopName = string.Empty;

  public void SetShopID(int _id)
  {
    m_shopID = _id;
  }
  public void SetShopFileName(string _filename)
  {
    m_shopFileName= _filename;
  }
  public void SetShopName(string _name)
  {
    m_shopName = _name;
  }
  public void SetShopImage()
  {
    Image image = gameObject.transform.GetChild(0).GetComponent<Image>();
    image.sprite = fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(m_shopFileName);
  }
}
