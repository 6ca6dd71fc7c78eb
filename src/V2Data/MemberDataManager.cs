/*
 * Keeps the player's cards and parties in memory, holds the working state for card lessons,
 * retakes, lock and graph switches and gift results, and starts the server calls for those
 * operations. Cards and Parties are the source collections. CardList and the three per-type party
 * dictionaries are views rebuilt from them on demand by UpdateCardList, SortCardList and
 * UpdatePartyList. Card selections are kept as UID dictionaries used as sets, and each read
 * rebuilds a list snapshot from them. Each Call...API coroutine builds an API object that receives
 * this manager, sends its request and waits for it to finish. A fixed character table built in the
 * constructor backs the story lookups by code string or chara ID.
 */
using fentaNor;
using Data;
using Network;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace V2Data
{
    /// <summary>
    /// Every collection field is allocated in the constructor, so none is null after construction.
    /// SortCardList and the Compute methods later swap some list fields for new instances, so a
    /// list reference taken from a field earlier may go stale.
    /// </summary>
    public class MemberDataManager : SingletonMonoBehaviour<MemberDataManager>
    {
        /// <summary>
        /// Source collection of held cards, looked up by GetCard. The lesson code passes card UIDs
        /// as the key. Refresh clears it, and otherwise this class only reads it.
        /// </summary>
        public Dictionary<int, CardData> Cards;
        /// <summary>
        /// Derived view that UpdateCardList rebuilds and SortCardList replaces. Unlike Cards it may
        /// be filtered and sorted, and GetCardFromList indexes into it.
        /// </summary>
        public List<CardData> CardList;
        /// <summary>
        /// Source of all parties. UpdatePartyList derives PartyList and the three per-type
        /// dictionaries below from it.
        /// </summary>
        public Dictionary<int, PartyData> Parties;
        public List<PartyData> PartyList;
        /// <summary>
        /// Etude, Audition and Favorite parties, each keyed by party number and rebuilt from
        /// Parties by UpdatePartyList.
        /// </summary>
        public Dictionary<int, PartyData> PartyListEtude;
        public Dictionary<int, PartyData> PartyListAudition;
        public Dictionary<int, PartyData> PartyListFavorite;
        // オフレコ
        public List<int> OffrecoUpList;                                                 // おまかせオフレコの結果
        /// <summary>
        /// Set through SetBigBonusFlag and put back to 0 only by RefreshLessonResult. The
        /// constructor leaves it at the int default of 0.
        /// </summary>
        private int BigBonusFlag;                                                       // おまかせオフレコの結果：ビッグボーナス
        private int SkillLevelUpFlag;                                                   // おまかせオフレコの結果：スキルレベルアップ
        //　ボディメイク
        public List<int> CardRankUpList;                                                // 総合レッスンのUID結果
        public int EventID;                                                             // イベントID
        /// <summary>
        /// GetExpUpPrediction uses this as the Cards key. RefreshLesson sets it back to 0.
        /// </summary>
        public int LessonTargetUID;                                                     // 総合レッスン指定カードのUID
        /// <summary>
        /// Used as a set, with key and value both the UID, so each card is chosen at most once. The
        /// list on the next line is a snapshot rebuilt from these values.
        /// </summary>
        public Dictionary<int, int> LessonTrainingUIDDict;                              // 総合レッスン指定カードのUIDリストのディクショナリ
        public List<int> LessonTrainingUIDList;                                         // 総合レッスン指定カードのUIDリスト
        public int LessonResourceItemCount_1;                                           // 総合アイテム１の数量 魔法の粉
        public int LessonResourceItemCount_2;                                           // 総合アイテム２の数量 舞台設定資料
        public int LessonResourceItemCount_3;                                           // 総合アイテム３の数量 スペシャルケーキ
        // アイドル教室
        public Dictionary<int, int> CardRetakeUIDDict;                                  // リテイクレッスン指定カードのUIDリストのディクショナリ
        public List<int> CardRetakeUIDList;                                             // リテイクレッスン指定カードのUIDリスト
        /// <summary>
        /// Like the retake pair above, each dictionary here is the authority and its list is
        /// recomputed from it on every read.
        /// </summary>
        public Dictionary<int, int> CardLockSwitchUIDDict;                              // ロックスイッチ指定カードのUIDリストのディクショナリ
        public List<int> CardLockSwitchUIDList;                                         // ロックスイッチ指定カードのUIDリスト
        public Dictionary<int, int> CardGraphSwitchUIDDict;                             // レアリティ上限解放指定カードのUIDリストのディクショナリ
        public List<int> CardGraphSwitchUIDList;                                        // レアリティ上限解放指定カードのUIDリスト
        // ストーリー
        private Dictionary<string, CharaStableData> CharacterListForStory;



        /// <summary>
        /// The collections must be allocated before RefreshTotalLessonRelated runs, because that
        /// call clears them and would throw on a null field. BigBonusFlag, SkillLevelUpFlag and
        /// EventID keep their default of 0.
        /// </summary>
        public MemberDataManager()
        {
            // カード一覧
            Cards = new Dictionary<int, CardData>();
            CardList = new List<CardData>();
            // パーティ一覧
            Parties = new Dictionary<int, PartyData>();
            PartyList = new List<PartyData>();
            PartyListEtude = new Dictionary<int, PartyData>();
            PartyListAudition = new Dictionary<int, PartyData>();
            PartyListFavorite = new Dictionary<int, PartyData>();
            // カード獲得
            CardRankUpList = new List<int>();
            OffrecoUpList = new List<int>();
            // レッスン
            LessonTrainingUIDDict = new Dictionary<int, int>();
            LessonTrainingUIDList = new List<int>();
            CardRetakeUIDDict = new Dictionary<int, int>();
            CardRetakeUIDList = new List<int>();
            CardLockSwitchUIDDict = new Dictionary<int, int>();
            CardLockSwitchUIDList = new List<int>();
            CardGraphSwitchUIDDict = new Dictionary<int, int>();
            CardGraphSwitchUIDList = new List<int>();
            RefreshTotalLessonRelated();
            InitializeCharacterStableDataList();
        }


        /// <summary>
        /// Only OffrecoUpList is cleared. RefreshTotalLessonRelated calls this, so Refresh empties
        /// the list as well.
        /// </summary>
        public void RefreshCardGiftResult()
        {
            OffrecoUpList.Clear();
        }

        public List<int> GetOffrecoUpList() { return OffrecoUpList; }
        /// <summary>
        /// Returns the UID at index x as text, or null when x is negative or not below Count. A
        /// caller walking the list therefore gets null at index Count.
        /// </summary>
        public string GetOffrecoUp(int x)
        {
            if ((x < 0) || (OffrecoUpList.Count <= x))
            {
                return null;
            }

            return OffrecoUpList[x].ToString();
        }
        public int GetOffrecoUpCount() { return OffrecoUpList.Count; }

        /// <summary>
        /// Resets the lesson outcome: both flags go back to 0 and the rank-up list is emptied.
        /// RefreshTotalLessonRelated does not call this, so Refresh leaves these values in place.
        /// </summary>
        public void RefreshLessonResult()
        {
            BigBonusFlag = 0;
            SkillLevelUpFlag = 0;
            CardRankUpList.Clear();
        }
        /// <summary>
        /// Clears the lesson input that GetExpUpPrediction reads: the target, the training
        /// selection (both the dictionary and its snapshot) and the three item counts.
        /// </summary>
        public void RefreshLesson()
        {
            LessonTargetUID = 0;
            LessonTrainingUIDDict.Clear();
            LessonTrainingUIDList.Clear();
            LessonResourceItemCount_1 = 0;
            LessonResourceItemCount_2 = 0;
            LessonResourceItemCount_3 = 0;
        }
        /// <summary>
        /// Maps item slot 1, 2 or 3 to ID 10001, 10002 or 10003, and any other slot to 0.
        /// GetExpUpPrediction uses it to fetch each item's master row.
        /// </summary>
        public int GetLessionItemID(int no)
        {
            switch (no)
            {
                case 1:
                    return 10001;
                case 2:
                    return 10002;
                case 3:
                    return 10003;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Predicts the exp the lesson target would gain from the selected training cards plus the
        /// items. It returns 0 when the target card or its master row is missing. A training card
        /// without a card entry or master row is skipped, and the rest of the prediction still
        /// runs.
        /// </summary>
        public int GetExpUpPrediction() 
        {
            int OutExp = 0;
            CardData TargetCard = null;
            MST_Character_Card_TableLineData TargetCardMaster = null;
            CardData PracticingCard = null;
            MST_Character_Card_TableLineData PracticingCardMaster = null;
            int ItemID = 0;
            MST_Item_TableLineData ItemMaster = null;

            // 対象カード
            TargetCard = GetCard(LessonTargetUID);
            if (TargetCard == null)
            {
                return 0;
            }
            TargetCardMaster = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Cards.GetCardDataByCardID(TargetCard.GetCardID());
            if (TargetCardMaster == null)
            {
                return 0;
            }

            // 練習カード
            foreach (int x in LessonTrainingUIDDict.Values)
            {
                PracticingCard = GetCard(x);
                if (PracticingCard == null)
                {
                    continue;
                }
                PracticingCardMaster = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Cards.GetCardDataByCardID(PracticingCard.GetCardID());
                if (PracticingCardMaster == null)
                {
                    continue;
                }

                // Each training card contributes a base value for its rarity plus its current
                // level times a per-level value for that rarity. For example, base 10, level 5 and
                // per-level 2 give 20.
                var ExpUp = 0;
                // 基本値
                ExpUp += Constant_Table.GetLessonExpUpByRarity(SingletonMonoBehaviour<CodeDefManager>.Instance.GetCardRarityFromIntCode(PracticingCardMaster.GetRarity()));
                // 突破値
                var NowLevel = 0;
                // The level is found from the card's level group and its accumulated exp. When no
                // level row matches, the level term stays 0.
                var NowLevelRecord = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CardLevels.GetCurrentCardLevelDataByGroupAndExp(PracticingCardMaster.GetLevelGroupID(), PracticingCard.GetExp());
                if (NowLevelRecord != null)
                {
                    NowLevel = NowLevelRecord.GetLevel();
                }
                // After this step the amount is added to the total. A training card with the same
                // element as the target adds ExpUp * 3 / 2 in integer arithmetic, so 20 becomes 30
                // and 15 becomes 22. Other cards add ExpUp unchanged.
                ExpUp += (NowLevel * Constant_Table.GetLessonExpUp_LevelPartByRarity(SingletonMonoBehaviour<CodeDefManager>.Instance.GetCardRarityFromIntCode(PracticingCardMaster.GetRarity())));

                // 属性ボーナス
                OutExp += (TargetCardMaster.GetElement() == PracticingCardMaster.GetElement()) ? (ExpUp * 3 / 2) : (ExpUp);
            }
            
            // アイテム１
            if (LessonResourceItemCount_1 != 0)
            {
                // Each item adds its count times the item's first type parameter; for example, 3
                // items with parameter 100 add 300. A zero count skips the lookup, and a missing
                // master row adds nothing. Items 2 and 3 follow the same steps.
                ItemID = GetLessionItemID(1);
                ItemMaster = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.Table_Items.GetItemDataByID(ItemID);
                if (ItemMaster != null)
                {
                    OutExp += LessonResourceItemCount_1 * ItemMaster.GetItemTypeParam1();
                }
            }

            // アイテム２
            if (LessonResourceItemCount_2 != 0)
            {
                ItemID = GetLessionItemID(2);
                ItemMaster = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.Table_Items.GetItemDataByID(ItemID);
                if (ItemMaster != null)
                {
                    OutExp += LessonResourceItemCount_2 * ItemMaster.GetItemTypeParam1();
                }
            }

            // アイテム３
            if (LessonResourceItemCount_3 != 0)
            {
                ItemID = GetLessionItemID(3);
                ItemMaster = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.Table_Items.GetItemDataByID(ItemID);
                if (ItemMaster != null)
                {
                    OutExp += LessonResourceItemCount_3 * ItemMaster.GetItemTypeParam1();
                }
            }

            return OutExp; 
        }

        /// <summary>
        /// Empties both the retake dictionary and its snapshot, so the next read starts from no
        /// selection.
        /// </summary>
        public void RefreshRetake() 
        {
            CardRetakeUIDDict.Clear();
            CardRetakeUIDList.Clear();
        }


        /// <summary>
        /// Clears the lock-switch and graph-switch selections together, snapshots included. Neither
        /// can be reset alone through this method.
        /// </summary>
        public void RefreshFlagSWitch()
        {
            CardLockSwitchUIDDict.Clear();
            CardLockSwitchUIDList.Clear();
            CardGraphSwitchUIDDict.Clear();
            CardGraphSwitchUIDList.Clear();
        }

        /// <summary>
        /// Resets all per-operation input: the lesson input, the retake selection, the gift result
        /// list and both switch selections. The lesson outcome flags and CardRankUpList are not
        /// touched here.
        /// </summary>
        public void RefreshTotalLessonRelated()
        {
            RefreshLesson();
            RefreshRetake();
            RefreshCardGiftResult();
            RefreshFlagSWitch();
        }

        /// <summary>
        /// Full reset: the source cards and parties, every derived view and the lesson-related
        /// input. BigBonusFlag, SkillLevelUpFlag, CardRankUpList, EventID and the story character
        /// table all survive it.
        /// </summary>
        public void Refresh()
        {
            Cards.Clear();
            Parties.Clear();
            CardList.Clear();
            PartyList.Clear();
            PartyListEtude.Clear();
            PartyListAudition.Clear();
            PartyListFavorite.Clear();
            RefreshTotalLessonRelated();
        }

        public MemberDataManager GetSelf()
        {
            return this;
        }


        /// <summary>
        /// Requests the card list, with this manager as the receiver. Yielding on StartCoroutine
        /// suspends this coroutine until the request process ends, so tc only gets the debug text
        /// after completion. Like every Call method here, it does nothing unless it is itself
        /// started as a coroutine or yielded from one.
        /// </summary>
        public IEnumerator CallCardListAPI(TextController tc = null)
        {
            CardListAPI MyCaller = new CardListAPI(this);
            // WebAPIの受け取り先として、このクラスの参照を渡します。
            MyCaller.RenewDataSentToAPIServer();
            yield return StartCoroutine(MyCaller.CallAPIProcess(0));
            if (null != tc)
            {
                tc.SetText(MyCaller.DebugMessage);
            }
        }

        /// <summary>
        /// Sends one party's type code, number, name and member card UIDs. As in every Call method
        /// here, RenewDataSentToAPIServer runs before any request data is added.
        /// </summary>
        public IEnumerator CallPartyAPI(int PartyTypeCode, int PartyNo, string PartyName, List<int> CardUIDList, TextController tc = null)
        {
            PartyAPI MyCaller = new PartyAPI(this);
            // WebAPIの受け取り先として、このクラスの参照を渡します。
            MyCaller.RenewDataSentToAPIServer();
            MyCaller.InstallDataSentPartyAPI(PartyTypeCode, PartyNo, PartyName, CardUIDList);
            yield return StartCoroutine(MyCaller.CallAPIProcess(0));
            if (null != tc)
            {
                tc.SetText(MyCaller.DebugMessage);
            }
        }
        
        /// <summary>
        /// The request is filled by handing this whole manager to InstallDataSentCardLessonAPI
        /// instead of explicit arguments. That step runs before the first yield, so it runs as soon
        /// as the coroutine is started. Changes to the manager after that point do not reach it.
        /// </summary>
        public IEnumerator 
            CallCardLessonAPI(TextController tc = null)
        {
            CardLessonAPI MyCaller = new CardLessonAPI(this);
            // WebAPIの受け取り先として、このクラスの参照を渡します。
            MyCaller.RenewDataSentToAPIServer();
            MyCaller.InstallDataSentCardLessonAPI(this);
            yield return StartCoroutine(MyCaller.CallAPIProcess(0));
            if (null != tc)
            {
                tc.SetText(MyCaller.DebugMessage);
            }
        }

        /// <summary>
        /// Follows the same pattern as the lesson call: the manager itself is passed to the install
        /// step, which runs when the coroutine starts.
        /// </summary>
        public IEnumerator CallCardRetakeAPI(TextController tc = null)
        {
            CardRetakeAPI MyCaller = new CardRetakeAPI(this);
            // WebAPIの受け取り先として、このクラスの参照を渡します。
            MyCaller.RenewDataSentToAPIServer();
            MyCaller.InstallDataSentCardRetakeAPI(this);
            yield return StartCoroutine(MyCaller.CallAPIProcess(0));
            if (null != tc)
            {
                tc.SetText(MyCaller.DebugMessage);
            }
        }

        /// <summary>
        /// Sends a single integer field, myCardId, taken from MyCardID.
        /// </summary>
        public IEnumerator
            CallCardCVLessonAPI(int MyCardID, TextController tc = null)
        {
            CardCVLessonAPI MyCaller = new CardCVLessonAPI(this);
            // WebAPIの受け取り先として、このクラスの参照を渡します。
            MyCaller.RenewDataSentToAPIServer();
            MyCaller.AddDataSentToAPIServerInt("myCardId", MyCardID);
            yield return StartCoroutine(MyCaller.CallAPIProcess(0));
            if (null != tc)
            {
                tc.SetText(MyCaller.DebugMessage);
            }
        }

        /// <summary>
        /// Sends a single integer field, addUnitCount.
        /// </summary>
        public IEnumerator CallCardPossessionAddAPI(int AddUnitCount, TextController tc = null)
        {
            CardPossessionAddAPI MyCaller = new CardPossessionAddAPI(this);
            // WebAPIの受け取り先として、このクラスの参照を渡します。
            MyCaller.RenewDataSentToAPIServer();
            MyCaller.AddDataSentToAPIServerInt("addUnitCount", AddUnitCount);
            yield return StartCoroutine(MyCaller.CallAPIProcess(0));
            if (null != tc)
            {
                tc.SetText(MyCaller.DebugMessage);
            }
        }

        /// <summary>
        /// Sends three integer fields: myCardId, usedItemId and usedItemCount, in that order.
        /// </summary>
        public IEnumerator CallCardGiftAPI(int MyCardID, int ItemID, int ItemCount, TextController tc = null)
        {
            CardGiftAPI MyCaller = new CardGiftAPI(this);
            // WebAPIの受け取り先として、このクラスの参照を渡します。
            MyCaller.RenewDataSentToAPIServer();
            MyCaller.AddDataSentToAPIServerInt("myCardId", MyCardID);
            MyCaller.AddDataSentToAPIServerInt("usedItemId", ItemID);
            MyCaller.AddDataSentToAPIServerInt("usedItemCount", ItemCount);
            yield return StartCoroutine(MyCaller.CallAPIProcess(0));
            if (null != tc)
            {
                tc.SetText(MyCaller.DebugMessage);
            }
        }

        /// <summary>
        /// The flag-switch request is filled from this manager by the install step, in the same way
        /// as the lesson and retake calls.
        /// </summary>
        public IEnumerator CallCardFlagSwitchAPI(TextController tc = null)
        {
            CardFlagSwitchAPI MyCaller = new CardFlagSwitchAPI(this);
            // WebAPIの受け取り先として、このクラスの参照を渡します。
            MyCaller.RenewDataSentToAPIServer();
            MyCaller.InstallDataSentCardFlagSwitchAPI(this);
            yield return StartCoroutine(MyCaller.CallAPIProcess(0));
            if (null != tc)
            {
                tc.SetText(MyCaller.DebugMessage);
            }
        }



        /// <summary>
        /// Scans every held card with the given card ID and keeps the largest intimacy. For
        /// example, two copies with 3 and 7 give 7. Because the scan starts from 0, no matching
        /// card, or only non-positive values, gives 0.
        /// </summary>
        public int GetHighestIntimacyByCardID(int CardID)
        {
            int OutIntimacy = 0;
            foreach (CardData x in Cards.Values)
            {
                // 同一人物である
                if (x.GetCardID() == CardID)
                {
                    if (x.GetIntimacy() > OutIntimacy)
                    {
                        OutIntimacy = x.GetIntimacy();
                    }
                }
            }
            return OutIntimacy;
        }


        /// <summary>
        /// TryGetValue leaves OutCard null on a miss, so an unknown ID returns null. The empty
        /// branch changes nothing.
        /// </summary>
        public CardData GetCard(int ID)
        {
            CardData OutCard = null;
            if (Cards.TryGetValue(ID, out OutCard) == true)
            {                
            }
            return OutCard;
        }
        public int GetCardsCount() 
        {
            return Cards.Count;
        }

        /// <summary>
        /// Reads the derived CardList, so the result depends on the last UpdateCardList or
        /// SortCardList call. An out-of-range position gives null.
        /// </summary>
        public CardData GetCardFromList(int pos)
        {
            if ((pos < 0) || (CardList.Count <= pos))
            {
                return null;
            }
            return CardList[pos];
        }


        /// <summary>
        /// カードリストの数を取得する
        /// </summary>
        /// <param name="Filter">Nullまたは空の場合は全取得、指定がある場合は条件の絞り込みを行う</param>
        /// <returns>該当カードリストの数</returns>
        public int GetFilteredCardsCount(string Filter)
        {
            // Rebuilds CardList as a side effect. A later GetCardFromList sees this filtered list
            // in Cards enumeration order, not an earlier sorted one.
            UpdateCardList(Filter);
            return CardList.Count();
        }

        /// <summary>
        /// カードリストを取得する
        /// <para>Filterで指定した条件で</para>
        /// </summary>
        /// <param name="Filter">Nullまたは空の場合は全取得、指定がある場合は条件の絞り込みを行う</param>
        public void UpdateCardList(string Filter = null)
        {
            CardList.Clear();
            MST_Character_Card_TableLineData outCardTableLine = null;
            MST_Character_TableLineData outCharacterTableLine = null;
            // With no filter every card is copied, including cards that lack master rows. With a
            // filter, a card without a card or character master row is dropped before any test.
            if (string.IsNullOrEmpty(Filter))
            {                
                foreach (var value in Cards.Values)
                {
                    CardList.Add(value);
                }
            }
            // フィルタ指定あり
            else
            {
                var filterList = new List<CardFilter>();
                filterList.Clear();
                CardFilter filter = null;
                int out_flag = 0;
                int find_flag = 0;
                // フィルタリストの作成 
                string[] temp_filter = Filter.Split(';');
                for (int i = 0; i < temp_filter.Length; ++i)
                {
                    if (string.IsNullOrEmpty(temp_filter[i]))
                    {
                        continue;
                    }
                    filter = new CardFilter();
                    filter.Parse(temp_filter[i]);
                    filterList.Add(filter);
                }
                // 検索
                foreach (var card in Cards.Values)
                {
                    // マスタがない
                    outCardTableLine = TotalDataManager.Instance.Table_Cards.GetCardDataByCardID(card.GetCardID());
                    if (outCardTableLine == null)
                    {
                        continue;
                    }
                    // マスタがない
                    outCharacterTableLine = TotalDataManager.Instance.Table_Characters.GetCharacterDataByID(outCardTableLine.GetCharaID());
                    if (outCharacterTableLine == null)
                    {
                        continue;
                    }
                    // A card starts as a match and must satisfy every filter, so filters combine
                    // with AND. Within one filter, any one of its listed types is enough. A filter
                    // with an empty or unknown name is ignored. A known filter with an empty Types
                    // list matches no card.
                    find_flag = 1;
                    for (int i = 0; i < filterList.Count; ++i)
                    {
                        if (string.IsNullOrEmpty(filterList[i].Filter))
                        {
                            continue;
                        }
                        switch (filterList[i].Filter)
                        {
                            case "Rarity":
                                out_flag = 0;
                                for (int j = 0; j < filterList[i].Types.Count; ++j)
                                {
                                    if (outCardTableLine.GetRarity() == filterList[i].Types[j])
                                    {
                                        out_flag = 1;
                                        break;
                                    }
                                }
                                // 見つからなかった
                                if (out_flag == 0)
                                {
                                    find_flag = 0;
                                }
                                break;
                            case "Element":
                                out_flag = 0;
                                for (int j = 0; j < filterList[i].Types.Count; ++j)
                                {
                                    if (outCardTableLine.GetElement() == filterList[i].Types[j])
                                    {
                                        out_flag = 1;
                                        break;
                                    }
                                }
                                // 見つからなかった
                                if (out_flag == 0)
                                {
                                    find_flag = 0;
                                }
                                break;
                            // Rarity and Element compare values from the card master row, while
                            // Unit compares the group code from the character master row.
                            case "Unit":
                                out_flag = 0;
                                for (int j = 0; j < filterList[i].Types.Count; ++j)
                                {
                                    if (outCharacterTableLine.GetGroupCode() == filterList[i].Types[j])
                                    {
                                        out_flag = 1;
                                        break;
                                    }
                                }
                                // 見つからなかった
                                if (out_flag == 0)
                                {
                                    find_flag = 0;
                                }
                                break;
                            default:
                                break;
                        }
                        // 条件から外れた
                        if (find_flag == 0)
                        {
                            // Stops checking the remaining filters once one has failed for this
                            // card.
                            break;
                        }
                    }
                    // 残ったら追加
                    if (find_flag == 1)
                    {
                        CardList.Add(card);
                    }
                }

            }
            return;
        }

        /// <summary>
        /// 指定されたソート条件とフィルタでソートされたカードリストを取得する
        /// </summary>
        /// <param name="type">ソートの種類を指定する</param>
        /// <param name="Filter">Null=フィルターなし、文字列 = 指定要素で絞り込み</param>
        /// <returns>該当カードリスト</returns>
        public List<CardData> SortCardList(string type, string Filter = null)
        {
            // Every lambda below shares this variable. Each one assigns it through TryGetValue
            // before reading it, so no value carries over from one card to the next.
            MST_Character_Card_TableLineData CardTableLine;
            UpdateCardList(Filter);
            // 確定ソート
            CardList = CardList.OrderBy(o => o.GetCreatedTime()).ToList();                                          // Fixed
            CardList = CardList.OrderBy(o => o.GetLevel()).ToList();                                                // Fixed
            CardList = CardList.OrderBy(o => o.GetCardID()).ToList();                                               // Fixed
            // A card without a master row takes 999 as both its chara ID and its rarity key here.
            CardList = CardList.OrderBy(o => TotalDataManager.Instance.Table_Cards.MST_Character_Card_TableData.TryGetValue(o.GetCardID(), out CardTableLine) ? CardTableLine.GetCharaID() : 999).ToList();     // Fixed
            CardList = CardList.OrderBy(o => TotalDataManager.Instance.Table_Cards.MST_Character_Card_TableData.TryGetValue(o.GetCardID(), out CardTableLine) ? CardTableLine.GetRarity() : 999).ToList();        // Fixed
            // Every case sorts in ascending order; none reverses.
            switch (type)
            {
                case "UID":                                                                                         // Fixed
                    CardList = CardList.OrderBy(o => (o.GetUID())).ToList();
                    break;
                case "Level":
                    CardList = CardList.OrderBy(o => (o.GetLevel())).ToList();
                    break;
                case "Exp":                                                                                         // Fixed
                    CardList = CardList.OrderBy(o => (o.GetExp())).ToList();
                    break;
                case "Intimacy":                                                                                    // Fixed
                    CardList = CardList.OrderBy(o => (o.GetIntimacy())).ToList();
                    break;
                case "Param1":                                                                                      // Fixed
                    CardList = CardList.OrderBy(o => (o.GetParam1Prac())).ToList();
                    break;
                case "Param2":                                                                                      // Fixed
                    CardList = CardList.OrderBy(o => (o.GetParam2Prac())).ToList();
                    break;
                case "Param3":                                                                                      // Fixed
                    CardList = CardList.OrderBy(o => (o.GetParam3Prac())).ToList();
                    break;
                case "Param1Prac":                                                                                  // Fixed
                    // The second OrderBy replaces the first as the primary key. The list is sorted
                    // by Param1Prac, with ties broken by the three-value total and then by the
                    // fixed order. For example, (5,1,1) and (5,3,3) tie on 5, and the total 7
                    // comes before 11. The next two cases work the same way.
                    CardList = CardList.OrderBy(o => (o.GetParam1Prac() + o.GetParam2Prac() + o.GetParam3Prac())).OrderBy(o => (o.GetParam1Prac())).ToList();
                    break;
                case "Param2Prac":                                                                                  // Fixed
                    CardList = CardList.OrderBy(o => (o.GetParam1Prac() + o.GetParam2Prac() + o.GetParam3Prac())).OrderBy(o => (o.GetParam2Prac())).ToList();
                    break;
                case "Param3Prac":                                                                                  // Fixed
                    CardList = CardList.OrderBy(o => (o.GetParam1Prac() + o.GetParam2Prac() + o.GetParam3Prac())).OrderBy(o => (o.GetParam3Prac())).ToList();
                    break;
                case "TotalParam":                                                                                  // Fixed
                    CardList = CardList.OrderBy(o => (o.GetParam1Prac() + o.GetParam2Prac() + o.GetParam3Prac())).ToList();
                    break;
                case "Rarity":                                                                                      // Fixed
                    // Rarity is already the primary fixed key, and the sort is stable, so this
                    // leaves the order as it was.
                    CardList = CardList.OrderBy(o => TotalDataManager.Instance.Table_Cards.MST_Character_Card_TableData.TryGetValue(o.GetCardID(), out CardTableLine) ? CardTableLine.GetRarity() : 999).ToList();
                    break;
                case "CreatedTime":                                                                                 // Fixed
                    CardList = CardList.OrderBy(o=>(o.GetCreatedTime())).ToList();
                    break;
                case "SkillLevel":                                                                                  // Fixed
                    CardList = CardList.OrderBy(o => (o.GetSkillLevel())).ToList();
                    break;
                case "Name":                                                                                        // Fixed
                    // Names are compared with the default string comparer. A card without a master
                    // row sorts under "ZZ".
                    CardList = CardList.OrderBy(o =>
                                    (TotalDataManager.Instance.Table_Cards.MST_Character_Card_TableData.TryGetValue(o.GetCardID(), out CardTableLine) ? CardTableLine.GetCardName() : "ZZ")
                                ).ToList();
                    break;
                case "Fever":                                                                                       // Fixed
                    CardList = CardList.OrderBy(o => (o.GetFeverRaise())).ToList();
                    break;
                case "Lucky":                                                                                       // Fixed
                    CardList = CardList.OrderBy(o => (o.GetLuckyValue())).ToList();
                    break;
                case "CVLesson":                                                                                    // Fixed
                    CardList = CardList.OrderBy(o => (o.GetCVLessonCount())).ToList();
                    break;
                case "Tuika":
                    // The three stacked OrderBy calls end with card ID as the primary key, then
                    // level, then creation time, with the fixed order last.
                    CardList = CardList.OrderBy(o => (o.GetCreatedTime())).OrderBy(o => (o.GetLevel())).OrderBy(o => (o.GetCardID())).ToList();
                    break;
                case "ReOrderedCharaID":
                    // Sorts by the value Constant_Table.GetReOrderedCharaID returns for the card's
                    // chara ID. A card without a master row gets 999.
                    CardList = CardList.OrderBy(o =>
                                        {
                                            if (TotalDataManager.Instance.Table_Cards.MST_Character_Card_TableData.TryGetValue(o.GetCardID(), out CardTableLine))
                                            {
                                                return Constant_Table.GetReOrderedCharaID(CardTableLine.GetCharaID());
                                            }
                                            return 999;
                                        }
                                ).ToList();
                    break;
                default:                                                                                            // Fixed
                    // Any other type, null included, sorts by creation time. The ThenBy uses the
                    // same key, so ties still fall back to the fixed order.
                    CardList = CardList.OrderBy(o => (o.GetCreatedTime())).ThenBy(o => (o.GetCreatedTime())).ToList();
                    break;
            }

            // The field was replaced by a new list during the sort, so a list returned by an
            // earlier call is no longer the one GetCardFromList reads.
            return CardList;
        }


        /// <summary>
        /// An unknown ID returns null through TryGetValue. The empty branch changes nothing.
        /// </summary>
        public PartyData GetParty(int ID)
        {
            PartyData OutParty = null;
            if (Parties.TryGetValue(ID, out OutParty) == true)
            {
            }
            return OutParty;
        }

        /// <summary>
        /// Rebuilds the flat list and the three per-type dictionaries from Parties. Type codes are
        /// cast to EnumDef.LessonType, and a party of any other type appears only in PartyList.
        /// Dictionary.Add throws if two parties of the same type share a number.
        /// </summary>
        public void UpdatePartyList()
        {
            PartyList.Clear();
            PartyListEtude.Clear();
            PartyListAudition.Clear();
            PartyListFavorite.Clear();
            foreach (var PartyValue in Parties.Values)
            {
                PartyList.Add(PartyValue);

                switch ((EnumDef.LessonType)PartyValue.GetTypeCode())
                {
                    case EnumDef.LessonType.Etude:
                        PartyListEtude.Add(PartyValue.GetNo(), PartyValue);
                        break;
                    case EnumDef.LessonType.Audition:
                        PartyListAudition.Add(PartyValue.GetNo(), PartyValue);
                        break;
                    case EnumDef.LessonType.Favorite:
                        PartyListFavorite.Add(PartyValue.GetNo(), PartyValue);
                        break;
                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// Reads PartyList as the last UpdatePartyList left it. Out-of-range positions give null.
        /// </summary>
        public PartyData GetPartyFromList(int pos)
        {
            if ((pos < 0) || (PartyList.Count <= pos))
            {
                return null;
            }
            return PartyList[pos];
        }


        /// <summary>
        /// Rebuilds the views first, so the result reflects Parties as they are now. An empty etude
        /// dictionary only logs an error; the lookup still runs and returns null.
        /// </summary>
        public PartyData GetEtudeParty(int no)
        {
            UpdatePartyList();
            if (PartyListEtude.Count == 0)
            {
                Debug.LogError("エチュードパーティのディクショナリのカウントが0です！");
            }

            PartyData OutParty = null;

            if (PartyListEtude.TryGetValue(no, out OutParty) == true)
            {

            }
            return OutParty;
        }

        /// <summary>
        /// Rebuilds the views, then returns the audition party with this number, or null.
        /// </summary>
        public PartyData GetAuditionParty(int no)
        {
            UpdatePartyList();
            PartyData OutParty = null;
            if (PartyListAudition.TryGetValue(no, out OutParty) == true)
            {
            }
            return OutParty;
        }

        public PartyData GetFavoriteParty(int no)
        {
            UpdatePartyList();
            PartyData OutParty = null;
            if (PartyListFavorite.TryGetValue(no, out OutParty) == true)
            {
            }
            return OutParty;
        }

        /// <summary>
        /// An unknown type string, null included, returns null without rebuilding the views.
        /// </summary>
        public PartyData GetPartyByNo(int no, string type)
        {
            switch (type)
            {
                case "Etude":
                    return GetEtudeParty(no);
                case "Audition":
                    return GetAuditionParty(no);                    
                case "Favorite":
                    return GetFavoriteParty(no);
                default:
                    break;
            }
            return null;
        }

        // 各パーティの数を文字列で取得する
        public string GetPartyCountByType(string type)
        {
            // Rebuilds the views even when the type is unknown. Counts come back as text, and an
            // unknown type gives null.
            UpdatePartyList();

            switch (type)
            {
                case "Etude":
                    return PartyListEtude.Count.ToString();
                case "Audition":
                    return PartyListAudition.Count.ToString();
                case "Favorite":
                    return PartyListFavorite.Count.ToString();
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Counts the source parties, so the result can differ from PartyList until UpdatePartyList
        /// runs.
        /// </summary>
        public int GetPartysCount()
        {
            return Parties.Count;
        }



        /// <summary>
        /// Stored as given, with no range check. RefreshLessonResult sets it back to 0.
        /// </summary>
        public void SetBigBonusFlag(int inBigBonusFlag) 
        {
            BigBonusFlag = inBigBonusFlag;
        }
        public int GetBigBonusFlag() 
        {
            return BigBonusFlag;
        }

        /// <summary>
        /// Stored as given. RefreshLessonResult sets it back to 0, just as it does BigBonusFlag.
        /// </summary>
        public void SetSkillLevelUpFlag(int inSkillLevelUpFlag) 
        {
            SkillLevelUpFlag = inSkillLevelUpFlag;
        }
        public int GetSkillLevelUpFlag() 
        {
            return SkillLevelUpFlag;
        }


        public List<int> GetCardRankUpList() { return CardRankUpList; }
        /// <summary>
        /// Same index guard as GetOffrecoUp: null for a negative index or one not below Count.
        /// </summary>
        public string GetCardRankUp(int x)
        {
            if ((x < 0) || (CardRankUpList.Count <= x))
            {
                return null;
            }

            return CardRankUpList[x].ToString();
        }
        public int GetCardRankUpCount() { return CardRankUpList.Count; }




        /// <summary>
        /// Stored as given. No refresh method in this class resets it.
        /// </summary>
        public void SetEventID(int inEventID)
        {
            EventID = inEventID;
        }
        public int GetEventID() 
        {
            return EventID;
        }



        /// <summary>
        /// No check that the UID exists. GetExpUpPrediction returns 0 if Cards has no entry for it.
        /// </summary>
        public void SetLessonTargetUID(int inLessonTargetUID) 
        {
            LessonTargetUID = inLessonTargetUID;
        }
        public int GetLessonTargetUID() { return LessonTargetUID; }


        /// <summary>
        /// No range check. The count goes straight into GetExpUpPrediction, where it multiplies the
        /// item's parameter; slots 2 and 3 behave the same.
        /// </summary>
        public void SetLessonResourceItemCount_1(int inLessonResourceItemCount_1) 
        {
            LessonResourceItemCount_1 = inLessonResourceItemCount_1;
        }
        public int GetLessonResourceItemCount_1() 
        {
            return LessonResourceItemCount_1;
        }
        public void SetLessonResourceItemCount_2(int inLessonResourceItemCount_2) 
        {
            LessonResourceItemCount_2 = inLessonResourceItemCount_2;
        }
        public int GetLessonResourceItemCount_2() 
        {
            return LessonResourceItemCount_2;
        }
        public void SetLessonResourceItemCount_3(int inLessonResourceItemCount_3) 
        {
            LessonResourceItemCount_3 = inLessonResourceItemCount_3;
        }
        public int GetLessonResourceItemCount_3() 
        {
            return LessonResourceItemCount_3;
        }

        

        /// <summary>
        /// Clears the current list instance, then replaces the field with a fresh copy of the
        /// dictionary values. A list obtained earlier from GetLessonTrainingUIDList is left empty
        /// and no longer follows the field.
        /// </summary>
        public void ComputeLessonTrainingUIDList()
        {
            LessonTrainingUIDList.Clear();
            LessonTrainingUIDList = LessonTrainingUIDDict.Values.ToList();
        }
        /// <summary>
        /// Every getter recomputes first, so results always follow the dictionary, in its
        /// enumeration order.
        /// </summary>
        public List<int> GetLessonTrainingUIDList()
        {
            ComputeLessonTrainingUIDList();
            return LessonTrainingUIDList;
        }
        public int GetLessonTrainingUIDCount() 
        {
            ComputeLessonTrainingUIDList();
            return LessonTrainingUIDList.Count;
        }
        /// <summary>
        /// Returns the UID at index x as text, or null when x is out of range.
        /// </summary>
        public string GetLessonTrainingUID(int x) 
        {
            ComputeLessonTrainingUIDList();
            if ((x < 0) || (LessonTrainingUIDList.Count <= x))
            {
                return null;
            }

            return LessonTrainingUIDList[x].ToString(); 
        }

        /// <summary>
        /// Adding a UID that is already present does nothing, so duplicates cannot enter the
        /// selection.
        /// </summary>
        public void AddLessonTrainingUID(int UID)
        {
            int find_UID;
            if (!LessonTrainingUIDDict.TryGetValue(UID, out find_UID))
            {
                LessonTrainingUIDDict.Add(UID, UID);
            }
        }

        /// <summary>
        /// Removing a UID that is not present does nothing.
        /// </summary>
        public void RemoveLessonTrainingUID(int UID)
        {
            int find_UID;
            if (LessonTrainingUIDDict.TryGetValue(UID, out find_UID))
            {
                LessonTrainingUIDDict.Remove(UID);
            }
        }


        /// <summary>
        /// Same snapshot scheme as the training list. The old list instance is emptied and the
        /// field is replaced.
        /// </summary>
        public void ComputeCardRetakeUIDList()
        {
            CardRetakeUIDList.Clear();
            CardRetakeUIDList = CardRetakeUIDDict.Values.ToList();
        }
        public List<int> GetCardRetakeUIDList()
        {
            ComputeCardRetakeUIDList();
            return CardRetakeUIDList;
        }
        public int GetCardRetakeUIDCount()
        {
            ComputeCardRetakeUIDList();
            return CardRetakeUIDList.Count;
        }
        public string GetCardRetakeUID(int x)
        {
            ComputeCardRetakeUIDList();
            if ((x < 0) || (CardRetakeUIDList.Count <= x))
            {
                return null;
            }

            return CardRetakeUIDList[x].ToString();
        }

        /// <summary>
        /// Adding an already selected UID does nothing.
        /// </summary>
        public void AddCardRetakeUID(int UID)
        {
            int find_UID;
            if (!CardRetakeUIDDict.TryGetValue(UID, out find_UID))
            {
                CardRetakeUIDDict.Add(UID, UID);
            }
        }

        /// <summary>
        /// Removing an absent UID does nothing.
        /// </summary>
        public void RemoveCardRetakeUID(int UID)
        {
            int find_UID;
            if (CardRetakeUIDDict.TryGetValue(UID, out find_UID))
            {
                CardRetakeUIDDict.Remove(UID);
            }
        }

        /// <summary>
        /// Same snapshot scheme as the training list, applied to the lock-switch selection.
        /// </summary>
        public void ComputeCardLockSwitchUIDList()
        {
            CardLockSwitchUIDList.Clear();
            CardLockSwitchUIDList = CardLockSwitchUIDDict.Values.ToList();
        }
        public List<int> GetCardLockSwitchUIDList()
        {
            ComputeCardLockSwitchUIDList();
            return CardLockSwitchUIDList;
        }
        public int GetCardLockSwitchUIDCount()
        {
            ComputeCardLockSwitchUIDList();
            return CardLockSwitchUIDList.Count;
        }
        public string GetCardLockSwitchUID(int x)
        {
            ComputeCardLockSwitchUIDList();
            if ((x < 0) || (CardLockSwitchUIDList.Count <= x))
            {
                return null;
            }

            return CardLockSwitchUIDList[x].ToString();
        }

        /// <summary>
        /// Adding an already selected UID does nothing.
        /// </summary>
        public void AddCardLockSwitchUID(int UID)
        {
            int find_UID;
            if (!CardLockSwitchUIDDict.TryGetValue(UID, out find_UID))
            {
                CardLockSwitchUIDDict.Add(UID, UID);
            }
        }

        /// <summary>
        /// Removing an absent UID does nothing.
        /// </summary>
        public void RemoveCardLockSwitchUID(int UID)
        {
            int find_UID;
            if (CardLockSwitchUIDDict.TryGetValue(UID, out find_UID))
            {
                CardLockSwitchUIDDict.Remove(UID);
            }
        }

        /// <summary>
        /// Same snapshot scheme as the training list, applied to the graph-switch selection.
        /// </summary>
        public void ComputeCardGraphSwitchUIDList()
        {
            CardGraphSwitchUIDList.Clear();
            CardGraphSwitchUIDList = CardGraphSwitchUIDDict.Values.ToList();
        }
        public List<int> GetCardGraphSwitchUIDList()
        {
            ComputeCardGraphSwitchUIDList();
            return CardGraphSwitchUIDList;
        }
        public int GetCardGraphSwitchUIDCount()
        {
            ComputeCardGraphSwitchUIDList();
            return CardGraphSwitchUIDList.Count;
        }
        public string GetCardGraphSwitchUID(int x)
        {
            ComputeCardGraphSwitchUIDList();
            if ((x < 0) || (CardGraphSwitchUIDList.Count <= x))
            {
                return null;
            }

            return CardGraphSwitchUIDList[x].ToString();
        }

        /// <summary>
        /// Adding an already selected UID does nothing.
        /// </summary>
        public void AddCardGraphSwitchUID(int UID)
        {
            int find_UID;
            if (!CardGraphSwitchUIDDict.TryGetValue(UID, out find_UID))
            {
                CardGraphSwitchUIDDict.Add(UID, UID);
            }
        }

        /// <summary>
        /// Removing an absent UID does nothing.
        /// </summary>
        public void RemoveCardGraphSwitchUID(int UID)
        {
            int find_UID;
            if (CardGraphSwitchUIDDict.TryGetValue(UID, out find_UID))
            {
                CardGraphSwitchUIDDict.Remove(UID);
            }
        }

        /// <summary>
        /// Builds the fixed table behind the story lookups, keyed by a code string that is repeated
        /// as the fourth constructor argument. A new dictionary is made on every call, so the
        /// following Clear finds nothing to remove. Dictionary.Add would throw on a repeated key.
        /// </summary>
        public void InitializeCharacterStableDataList()
        {
            CharacterListForStory = new Dictionary<string, CharaStableData>();
            CharacterListForStory.Clear();
            // The catching-string lookup stops at the first entry, in the order the dictionary
            // enumerates, that matches. Which entry wins for an ambiguous code depends on that
            // order.
            CharacterListForStory.Add("arata", new CharaStableData(1, "新多", "光城", "arata", 1, 0.826f, 0));
            CharacterListForStory.Add("yuna", new CharaStableData(2, "優那", "森重", "yuna", 1, 0.877f, 0));
            CharacterListForStory.Add("shin", new CharaStableData(3, "心", "愛澤", "shin", 1, 0.769f, 0));
            CharacterListForStory.Add("mamoru", new CharaStableData(4, "護", "黒曜", "mamoru", 1, 0.834f, 1));
            CharacterListForStory.Add("inori", new CharaStableData(5, "祈", "神谷", "inori", 1, 0.837f, 1));

            CharacterListForStory.Add("tsubaki", new CharaStableData(6, "椿", "雅野", "tsubaki", 2, 0.807f, 0));
            CharacterListForStory.Add("ren", new CharaStableData(7, "蓮", "加賀谷", "ren", 2, 0.869f, 0));
            CharacterListForStory.Add("kasumi", new CharaStableData(8, "霞", "鳥羽", "kasumi", 2, 0.833f, 0));
            CharacterListForStory.Add("ohta", new CharaStableData(9, "央太", "橘", "ohta", 2, 0.869f, 0));
            CharacterListForStory.Add("rin", new CharaStableData(10, "鈴", "藤間", "rin", 2, 0.818f, 0));

            CharacterListForStory.Add("chihiro", new CharaStableData(11, "千紘", "輝崎", "chihiro", 3, 0.858f, 0));
            CharacterListForStory.Add("aoi", new CharaStableData(12, "葵", "一色", "aoi", 3, 0.868f, 0));
            CharacterListForStory.Add("momose", new CharaStableData(13, "百瀬", "櫻井", "momose", 3, 0.873f, 1));
            CharacterListForStory.Add("nanao", new CharaStableData(14, "七緒", "吉條", "nanao", 3, 0.833f, 0));
            CharacterListForStory.Add("hotaru", new CharaStableData(15, "蛍", "輝崎", "hotaru", 3, 0.832f, 1));

            CharacterListForStory.Add("mikado", new CharaStableData(16, "帝", "青柳", "mikado", 4, 0.872f, 1));
            CharacterListForStory.Add("rikka", new CharaStableData(17, "立夏", "夜来", "rikka", 4, 0.888f, 0));
            CharacterListForStory.Add("shiroh", new CharaStableData(18, "志朗", "浮間", "shiroh", 4, 0.844f, 1));
            CharacterListForStory.Add("sora", new CharaStableData(19, "宙", "辺見", "sora", 4, 0.832f, 0));
            CharacterListForStory.Add("cosmo", new CharaStableData(20, "幸弥", "天橋", "cosmo", 4, 0.885f, 1));
            // This key's other arguments are identical to those of the entry just above. A lookup
            // by chara ID returns whichever of the two the dictionary yields first.
            CharacterListForStory.Add("yukiya", new CharaStableData(20, "幸弥", "天橋", "yukiya", 4, 0.885f, 1));

            CharacterListForStory.Add("midori", new CharaStableData(21, "碧鳥", "雛瀬", "midori", 5, 0.85f, 0));
            CharacterListForStory.Add("sawa", new CharaStableData(22, "佐和", "見明", "sawa", 5, 0.875f, 0));
            CharacterListForStory.Add("azuki", new CharaStableData(23, "あずき", "小野屋", "azuki", 5, 0.732f, 1));
            CharacterListForStory.Add("haruto", new CharaStableData(24, "陽人", "天神", "haruto", 5, 0.834f, 0));
            CharacterListForStory.Add("ramma", new CharaStableData(25, "嵐真", "冠", "ramma", 5, 0.832f, 0));

            CharacterListForStory.Add("rei", new CharaStableData(26, "零", "白雪", "rei", 6, 0.876f, 0));
            CharacterListForStory.Add("sairi", new CharaStableData(27, "祭利", "雨知", "sairi", 6, 0.814f, 1));
            CharacterListForStory.Add("tomoe", new CharaStableData(28, "巴", "美和", "tomoe", 6, 0.798f, 0));
            CharacterListForStory.Add("ann", new CharaStableData(29, "杏", "橋倉", "ann", 6, 0.86f, 0));

            CharacterListForStory.Add("sae", new CharaStableData(30, "冴", "荒木", "sae", 7, 0.867f, 0));

            CharacterListForStory.Add("Default", new CharaStableData(99, "Default", "Default", "Default", 8, 0.75f, 0));

        }

        /// <summary>
        /// Takes the text before the first '_' in FileName as the code. String.Split always returns
        /// at least one element, so a name without '_' is used whole. For example, "abc_01" gives
        /// "abc".
        /// </summary>
        public CharaStableData GetCharacterStableData(Story.S3StoryV3TableDef_Characters CharacterTableData)
        {
            string Code = string.Empty;
            var temp_FileKey = CharacterTableData.FileName.Split('_');
            Code = (temp_FileKey.Length) > 0 ? (temp_FileKey[0]) : ("Default");
            return Get_CharaStableData_By_Catching_String(Code);
        }

        /// <summary>
        /// Resolves a free-form code to one table entry, and null or empty gives null. The first
        /// pass returns the first entry whose FileName is contained in the code. It also accepts an
        /// entry whose first and last names each contain or are contained in the code. Exact
        /// equality with the first name, the last name, or last name plus space plus first name
        /// also counts.
        /// </summary>
        public CharaStableData Get_CharaStableData_By_Catching_String(string Code)
        {
            CharaStableData outKey = null;
            if (string.IsNullOrEmpty(Code))
            {
                return null;
            }
            string FileName;
            string FirstName;
            String LastName;

            foreach (CharaStableData x in CharacterListForStory.Values)
            {
                FileName = x.FileName;
                // チェックを入れ替え
                if (0 <= Code.IndexOf(FileName))
                {
                    outKey = x;
                    return outKey;
                }

                FirstName = x.JPFirstName;
                LastName = x.JPLastName;
                // 新多を含む場合、または名前が新多を含んだ場合
                if ((0 <= Code.IndexOf(FirstName)) || (0 <= FirstName.IndexOf(Code)))
                {
                    // 光城を含んでいるorもしくは光城に含まれる
                    if ((0 <= Code.IndexOf(LastName)) || (0 <= LastName.IndexOf(Code)))
                    {
                        outKey = x;
                        return outKey;
                    }
                }
                // 名前がフルネーム
                if (string.Compare(Code, FirstName) == 0)
                {
                    outKey = x;
                    return outKey;
                }
                if (string.Compare(Code, LastName) == 0)
                {
                    outKey = x;
                    return outKey;
                }
                if (string.Compare(Code, LastName + " " + FirstName) == 0)
                {
                    outKey = x;
                    return outKey;
                }
            }

            //----【念のためにチェック】----
            int ID = -1;
            // Fallback pass over last names only. The first matching entry is kept. If a later
            // match has a different UnitID, the method logs and returns null.
            int occurrence = 0;
            foreach (CharaStableData x in CharacterListForStory.Values)
            {
                LastName = x.JPLastName;
                // 苗字に含む場合、または苗字が苗字を含んだ場合
                if ((0 <= Code.IndexOf(LastName)) || (0 <= LastName.IndexOf(Code)))
                {
                    // 初回代入
                    if (ID == -1)
                    {
                        outKey = x;
                        ID = x.UnitID;
                    }//重複エラーチェック
                    else if (ID != x.UnitID)
                    {
                        // ここはデバッグで確認
                        Debug.Log("Error:ID Mismatch!");
                        return null;
                    }
                    ++occurrence;
                }
            }
            // No last-name match gives null. The kept entry is returned only when two or more
            // entries matched, all with the same UnitID; exactly one match returns null.
            if (ID == -1)
            {
                return null;
            }
            else if (1 < occurrence)
            {
                return outKey;
            }
            return null;
        }
        /// <summary>
        /// Linear search that returns the first entry the dictionary enumerates with this CharaID,
        /// or null when none has it.
        /// </summary>
        public CharaStableData Get_CharaStableData_ByCharaID(int CharaID)
        {
            foreach (CharaStableData x in CharacterListForStory.Values)
            {
                if (x.CharaID == CharaID)
                {
                    return x;
                }
            }
            return null;
        }

    }
}
