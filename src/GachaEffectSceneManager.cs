using System.Collections.Generic;
using UnityEngine;
using Data;
using V2Load;
using Effect;

/// <summary>
/// The root of scene GachaEffect: reads the cards of the last draw (or the one card in singleCard), loads
/// their images and hands them to GachaFallManager, which plays the effect and leaves the scene.
/// </summary>
public class GachaEffectSceneManager : MonoBehaviour
{
    /// <summary>
    /// A card id shown alone instead of the last draw's result (the beginner missions' reward); -1 for
    /// none. GachaFallManager sets it back to -1 when the effect ends.
    /// </summary>
    public static int singleCard = -1;

    [SerializeField] private GachaFallManager gachaFallManager;

    void Start()
    {
        TotalDataTake take = TotalDataManager.Instance.TakeData;

        List<int> cardIds = new List<int>();
        if (singleCard >= 0)
        {
            cardIds.Add(singleCard);
        }
        else
        {
            int resultCount = take.TakeInt("GachaResultInfo", "ResultCount");
            for (int i = 0; i < resultCount; i++)
            {
                cardIds.Add(take.TakeInt("GachaResultInfo", "CardID", i.ToString()));
            }
        }

        // The draw's background is the one of the scout tab it was drawn from.
        string bgName = singleCard >= 0 ? null : "gacha_background_" + ScoutSceneManager.actual_tab_id + "_1";
        List<string> sprites = new List<string>();
        if (bgName != null) sprites.Add(bgName);
        foreach (int cardId in cardIds)
        {
            string charaId = take.Take("CardTableData", "CharaID", cardId.ToString());
            sprites.Add("chara_sd_" + charaId + "_normal");
            sprites.Add("card_illust_" + cardId);
            sprites.Add("card_chara_name_" + charaId);
        }

        V2ResourceManager.Instance.LoadAllSpritesbyList(0, sprites, () =>
        {
            var infos = new GachaFallManager.GachaKyaraInfo[cardIds.Count];
            for (int i = 0; i < cardIds.Count; i++)
            {
                string cardId = cardIds[i].ToString();
                string charaId = take.Take("CardTableData", "CharaID", cardId);
                infos[i] = new GachaFallManager.GachaKyaraInfo(
                    take.TakeInt("CardTableData", "Rarity", cardId),
                    V2ResourceManager.Instance.GetSprite("chara_sd_" + charaId + "_normal"),
                    V2ResourceManager.Instance.GetSprite("card_illust_" + cardId),
                    V2ResourceManager.Instance.GetSprite("card_chara_name_" + charaId),
                    take.Take("CardTableData", "CardName", cardId),
                    null,
                    (GachaFallManager.KyaraElement)take.TakeInt("CharaTableData", "GroupCode", null, charaId),
                    (GachaFallManager.CardElement)take.TakeInt("CardTableData", "Element", cardId),
                    cardIds[i]);
            }
            gachaFallManager.SetGachaInfo(infos, bgName == null ? null : V2ResourceManager.Instance.GetSprite(bgName));
        }, false);
    }
}
