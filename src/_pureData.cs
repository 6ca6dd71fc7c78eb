/*
 * Holds one party's member card stats and computes the party's score from them. SetData reads each
 * member's three parameters, element, rarity, level and CV lesson count, and totals the three
 * parameters over the party's support cards; GetPureTotalCount must follow it. The score raises
 * each member's parameters by an event bonus and a host-element bonus, adds 3% of the support
 * totals, multiplies by a factor and rounds each member up. The other accessors just store host,
 * type, level and gauge values for other code.
 */
using System.Collections.Generic;
using UnityEngine;
using Data;
using fentaNor;

[CreateAssetMenu]
public class _pureData : ScriptableObject
{
    /// <summary>
    /// The arrays are sized by this, but basicPureParam's bonus arrays and loop use a literal 5,
    /// and the two must stay equal.
    /// </summary>
    private const int k_partyNum = 5;   // スタジオ編集ユニットのパーティ数

    private TotalDataTake takeData;

    private int[] m_voice = new int[k_partyNum];
    private int[] m_act = new int[k_partyNum];
    private int[] m_sense = new int[k_partyNum];
    private int[] m_element = new int[k_partyNum];
    private int[] m_carat = new int[k_partyNum];
    private int[] m_rarity = new int[k_partyNum];
    private int[] m_cvCount = new int[k_partyNum];
    private int[] m_charaCardID = new int[k_partyNum];

    /// <summary>
    /// Sums of the three parameters over all support cards, rebuilt on each SetData call.
    /// </summary>
    private int TotalP1 = 0;
    private int TotalP2 = 0;
    private int TotalP3 = 0;

    private int m_partyId = 0;
    private int typeCode = 0;       // 0 = コラボ以外, 1~2 = コラボ情熱爆発アピール
    private int hostCharacterID = 0;

    private int level = 0;      // karatgeAppealでのみ使用

    private int guageMax = 0;   // バーのMAX値。twinってんがアピールの時はGoalパラと同じになる

    private MST_Event_Sp_Card_Table MstSpCard;      //SpCard get用

    private int tmpcount;
    private bool readSpC;

    private string hostTachie = string.Empty;

    /// <summary>
    /// Parallel lists: index i of eventSpBonus holds the sp_up_rate for the card id at index i of
    /// eventSpCIDs.
    /// </summary>
    List<int> eventSpCIDs = new List<int>();
    List<int> eventSpBonus = new List<int>();

    public int GetPureTotalCount(int _hostelement, float _fl)
    {
        Debug.Log("partyID " + m_partyId);
        return basicPureParam(_hostelement, _fl, m_voice, m_act, m_sense, m_element, m_carat, m_rarity, m_cvCount, m_charaCardID);

    }

    public int GetPartyID()
    {
        return m_partyId;
    }

    public int GetTypeCode()
    {
        return typeCode;
    }

    public void SetTypeCode(int _type)
    {
        typeCode = _type;
    }

    public void SetHostTachie(string _file)
    {
        hostTachie = _file;
    }

    public string GetHostTachie()
    {
        return hostTachie;
    }

    public void SetHostCharId(int _id)
    {
        hostCharacterID = _id;
    }

    public int GetHostCharI()
    {
        return hostCharacterID;
    }

    public void SetLevel(int _level)
    {
        level = _level;
    }

    public int GetLevel()
    {
        return level;
    }

    public void SetGuageMaxl(int _max)
    {
        guageMax = _max;
    }

    public int GetGuageMaxl()
    {
        return guageMax;
    }

    /// <summary>
    /// Reads PartyCount members of party _partyID. The count must be at most five to fit the
    /// arrays, and slots beyond it keep whatever values they held.
    /// </summary>
    public void SetData(int _partyID)
    {
        takeData = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
        m_partyId = _partyID;

        //客演パーティ_5
        for (int i = 0; i < takeData.TakeInt("PartyBasicInfo", "PartyCount", "Etude"); i++)
        {
            int cardUID = takeData.TakeInt("PartyStatusInfo", "MemberCardUID", "Etude", _partyID.ToString(), i.ToString());
            int _voice = takeData.TakeInt("CardStatusInfo", "Param1Prac", cardUID.ToString());
            m_voice[i] = _voice;

            int _act = takeData.TakeInt("CardStatusInfo", "Param2Prac", cardUID.ToString());
            m_act[i] = _act;

            int _sense = takeData.TakeInt("CardStatusInfo", "Param3Prac", cardUID.ToString());
            m_sense[i] = _sense;

            int charaCardID = takeData.TakeInt("CardStatusInfo", "CharacterCardID", cardUID.ToString());
            m_charaCardID[i] = charaCardID;

            int _element = takeData.TakeInt("CardTableData", "Element", charaCardID.ToString());
            m_element[i] = _element;

            int _rarity = takeData.TakeInt("CardTableData", "Rarity", charaCardID.ToString());
            m_rarity[i] = _rarity;

            int _carat = takeData.TakeInt("CardStatusLevelInfo", "Level", cardUID.ToString());
            m_carat[i] = _carat;

            int cvCount = takeData.TakeInt("CardStatusInfo", "CVLessonCount", cardUID.ToString());
            m_cvCount[i] = cvCount;
        }

        // サポカ補正_練習_ひとまとめでいいじゃん
        int supCount = takeData.TakeInt("PartyStatusInfo", "SubCardUIDCount", "Etude", _partyID.ToString());

        TotalP1 = 0;
        TotalP2 = 0;
        TotalP3 = 0;

        // Only the three parameters of each support card count, and they are added raw into the
        // totals.
        for (int i = 0; i < supCount; i++)
        {
            int UID = takeData.TakeInt("PartyStatusInfo", "SubCardUID", "Etude", _partyID.ToString(), i.ToString());
            int classUpDes = takeData.TakeInt("CardStatusInfo", "ClassUpDesignFlag", UID.ToString());
            int charaCardID = takeData.TakeInt("CardStatusInfo", "CharacterCardID", UID.ToString());
            int rarity = takeData.TakeInt("CardTableData", "Rarity", charaCardID.ToString());
            int voice = takeData.TakeInt("CardStatusInfo", "Param1Prac", UID.ToString());
            int act = takeData.TakeInt("CardStatusInfo", "Param2Prac", UID.ToString());
            int sense = takeData.TakeInt("CardStatusInfo", "Param3Prac", UID.ToString());

            TotalP1 += voice;
            TotalP2 += act;
            TotalP3 += sense;

        }

    }

    private int basicPureParam(int hostelement, float fl, int[] voice, int[] act, int[] sense, int[] element, int[] carat, int[] rarity, int[] cvcount, int[] charactercardid)
    {
        int Point = 0;

        // The event SP card table loads only once per asset. The event id is read at that point,
        // so a later event change keeps the old list.
        if (!readSpC)
        {
            MstSpCard = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Event_Sp_Cards;

            tmpcount = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Event_Sp_Cards.AllData.Count;

            readSpC = true;

            for (int i = 0; i < tmpcount; i++)
            {
                // Only rows whose event_id matches MemberDataManager's current event are kept.
                if (MstSpCard.AllData[i].event_id != SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.GetEventID()) continue;

                eventSpCIDs.Add(MstSpCard.AllData[i].character_card_id);
                eventSpBonus.Add(MstSpCard.AllData[i].sp_up_rate);
            }
        }

        int[] evSpBonus = new int[5] { 0, 0, 0, 0, 0 };

        int[] hostbonus = new int[5] { 0, 0, 0, 0, 0 };

        for (int i = 0; i < 5; i++)
        {
            // IndexOf takes the first matching row, so a card id listed twice uses its first rate.
            evSpBonus[i] = eventSpCIDs.Contains(charactercardid[i]) ? eventBonus(eventSpBonus[eventSpCIDs.IndexOf(charactercardid[i])], rarity[i], carat[i], cvcount[i]) : 0;

            // A card whose element matches the host element gets a flat +20 percent.
            hostbonus[i] = element[i] == hostelement ? 20 : 0;
        }

        // ボーナス適応_練習
        int p1 = 0;
        // Per member: parameter × (100 + event bonus + host bonus) / 100, plus 3% of the support
        // total, times fl, rounded up. For example, voice 1000, event 10, host 20, TotalP1 500 and
        // fl 1.5 give (1300 + 15) × 1.5 = 1972.5, so 1973. The 3% is added once per member.
        for (int i = 0; i < k_partyNum; ++i)
            p1 += Mathf.CeilToInt((voice[i] * (100f + evSpBonus[i] + hostbonus[i]) / 100f + TotalP1 * 0.03f) * fl);

        int p2 = 0;
        for (int i = 0; i < k_partyNum; ++i)
            p2 += Mathf.CeilToInt((act[i] * (100f + evSpBonus[i] + hostbonus[i]) / 100f + TotalP2 * 0.03f) * fl);

        int p3 = 0;
        for (int i = 0; i < k_partyNum; ++i)
            p3 += Mathf.CeilToInt((sense[i] * (100f + evSpBonus[i] + hostbonus[i]) / 100f + TotalP3 * 0.03f) * fl);

        Point = p1 + p2 + p3;

        return Point;
    }

    /// <summary>
    /// イベント補正用の計算
    /// </summary>
    /// <param name="bonus">点数</param>
    /// <param name="rarity">フレイバーレアリティ</param>
    /// <param name="carat">カラットレベル</param>
    /// <param name="cvcount">CV</param>
    /// <returns></returns>
    private int eventBonus(int bonus, int rarity, int carat, int cvcount)
    {
        int Point = 0;

        // Carat level to step: below 20 is 0, 20–39 is 1, 40–59 is 2, 60–79 is 3, 80–98 is 4, and
        // 99 and up is 5.
        int c = carat < 20 ? 0 : carat < 40 ? 1 : carat < 60 ? 2 : carat < 80 ? 3 : carat < 99 ? 4 : 5;

        // Rarity multiplier: below 3 is 1, exactly 3 is 2, and above 3 is 3.
        int r = rarity < 3 ? 1 : rarity == 3 ? 2 : 3;

        // For example, rate 10, carat 45 (step 2), CV count 1 and rarity 4 (×3) give 10 + 3 × 3 =
        // 19 percent, which basicPureParam adds.
        Point = bonus + ((c + cvcount) * r);

        return Point;
    }

}
