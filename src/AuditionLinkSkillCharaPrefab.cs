/*
 * Sets up one member portrait inside a link-skill entry. It picks the member from the our or rival
 * list and loads the portrait sprite by name. It also loads a frame sprite chosen by the card's
 * rarity, and both sprites arrive through asynchronous callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AuditionLinkSkillCharaPrefab : MonoBehaviour
{
    Image imgChara;

    [SerializeField] Image rareFrame;

    /// <summary>
    /// memberNo indexes the chosen member array directly, so it must be within that array's bounds.
    /// </summary>
    public void Initialize(int memberNo, bool isOur)
    {
        gameObject.SetActive(true);

        imgChara = GetComponent<Image>();
        // The portrait stays fully transparent until the sprite callback sets it, so the previous
        // sprite does not show while the new one loads.
        imgChara.color = Color.clear;

        var manager = fentaNor.SingletonMonoBehaviour<AuditionSceneManager>.Instance;
        AuditionSceneManager.Member[] ourOrRivalMember = isOur ? manager.ourMember : manager.rivalMember;

        string fileName = ourOrRivalMember[memberNo].fileName_Icon;

        fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(fileName,
                                                                                    (obj) =>
                                                                                    {
                                                                                        imgChara.sprite = obj;
                                                                                        imgChara.color = Color.white;
                                                                                    });

        //レアリティに応じたカードデザインのチップの表示
        var td = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData;
        int cardId = ourOrRivalMember[memberNo].cardId;
        // Rarity is read from CardTableData using the card id as a string key, so card 1203 looks
        // up the row "1203".
        int rarelity = td.TakeInt("CardTableData", "Rarity", cardId.ToString());
        string fileNameFrame = string.Empty;
        switch (rarelity)
        {
            case 1:
                fileNameFrame = "card_frame_n";
                break;
            case 2:
                fileNameFrame = "card_frame_r";
                break;
            case 3:
                fileNameFrame = "card_frame_sr";
                break;
            case 4:
                fileNameFrame = "card_frame_ssr";
                break;
            // Any rarity outside 1 to 4 is logged as an error and falls back to the normal frame,
            // so the icon still gets a frame.
            default:
                Debug.LogError("レアリティがおかしい：" + rarelity);
                fileNameFrame = "card_frame_n";
                break;
        }
        fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(fileNameFrame,
                                                                                    (obj) =>
                                                                                    {
                                                                                        rareFrame.sprite = obj;
                                                                                    });
    }
}
