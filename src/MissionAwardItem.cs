/*
 * Fills one reward row: it sets the name and count text at once and requests the icon and frame
 * sprites from the resource manager. Each sprite is assigned in its own callback, so the images
 * may appear after DataSet returns.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// ミッション報酬項目テンプレート
/// </summary>
public class MissionAwardItem : MonoBehaviour
{

    [SerializeField]
    private Image ItemImage = null;
    [SerializeField]
    private Image ItemFrame = null;
    [SerializeField]
    private Text ItemName = null;
    [SerializeField]
    private Text ItemCount = null;

    public void DataSet(string Name, string filename, string frame, int count)
    {
        ItemName.text = Name;
        // Both sprite requests are started one after the other without waiting for either
        // callback.
        fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(filename, (img) =>
        {
            ItemImage.sprite = img;
        });
        fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(frame, (img) =>
        {
            ItemFrame.sprite = img;
        });
        ItemCount.text = count.ToString();

    }
}
