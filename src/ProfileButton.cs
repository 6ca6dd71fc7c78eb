/*
 * Fills a profile card with a character's header, icon, name and ID, or hides it. A click plays
 * the tap sound and opens that character's profile by the stored ID.
 */
using UnityEngine;
using UnityEngine.UI;
using fentaNor;

public class ProfileButton : MonoBehaviour
{
    [SerializeField] private int charaID;
    public Image HeaderImg;
    public Image IconImg;
    public Text nameText;
    public Text idText;

    /// <summary>
    /// With show true, every field is overwritten, and unspecified arguments become null or -1.
    /// With show false, the object is only deactivated and the old contents are kept.
    /// </summary>
    public void ChangeContents(bool show, int charaid = -1, Sprite headersprt = null, Sprite iconsprt = null, string charaname = null, string id  = null)
    {
        if (show)
        {
            this.gameObject.SetActive(true);
            charaID = charaid;
            HeaderImg.sprite = headersprt;
            IconImg.sprite = iconsprt;
            nameText.text = charaname;
            idText.text = id;
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    public void OnClick()
    {
        SingletonMonoBehaviour<TwiSEController>.Instance.PlayTapSound();
        // charaID is -1 if the card was shown without an ID.
        SingletonMonoBehaviour<TwiineManager>.Instance.ShowProfile(charaID);
    }
}
