/*
 * Answers lesson-related string queries for the LessonDataTake dispatcher. LessonResultInfo reads
 * result flags and counts from the MemberDataManager cached in Manager. LessonSelectionInfo
 * reports held lesson items and predicts the target card's level data. CVLessonCheckInfo looks up
 * a card's current and next CV lesson rows in the master tables. Each method switches on the key
 * in Arg1, turns integer results into decimal strings and returns null for an unknown key. When
 * parsing or a lookup fails, each returns whatever the inherited Error_ helpers produce; Manager
 * must have been set by LinkData before any of these run.
 */
using fentaNor;
using LitJson;
using V2Data;


namespace Data

{
    /// @file LessonDataTake.Command.cs
    /// <summary>
    /// レッスン結果・レッスン選択・CVレッスンの値を取得する処理
    /// </summary>
    public partial class LessonDataTake : BasicDataTake
    {
        /// <summary>
        /// 引数Arg1から値を取得できるクラス（マップ作成を免除する最大件数10以下のため、ハッシュテーブルにしない）
        /// </summary>
        /// <param name="Arg1">取得キー</param>
        private string LessonResultInfo(string Arg1, string Arg2)
        {
            // Arg2 is read only by the CardRankUp key; the other keys ignore it.
            switch (Arg1)
            {
                case "BigBonusFlag":
                    {
                        int _num = Manager.GetBigBonusFlag();
                        return _num.ToString();
                    }

                case "SkillLevelUpFlag":
                    {
                        int _num = Manager.GetSkillLevelUpFlag();
                        return _num.ToString();
                    }
                case "CardRankUpCount":
                    {
                        int _num = Manager.GetCardRankUpCount();
                        return _num.ToString();
                    }
                case "CardRankUp":
                    {
                        int _pos = 0;
                        // Arg2 carries the position to query, e.g. "2" asks for the entry at
                        // position 2; a non-numeric or null Arg2 fails TryParse and yields the
                        // integer-parameter error before the manager is called.
                        if (!int.TryParse(Arg2, out _pos))
                        {
                            return Error_IntParamterFailed();
                        }
                        return Manager.GetCardRankUp(_pos).ToString();
                    }
                default:
                    break;
            }
            // Reached only for keys not matched above, so callers get null for an unknown key
            // rather than an error string.
            return null;
        }

        /// <summary>
        /// 引数Arg1から値を取得できるクラス（マップ作成を免除する最大件数10以下のため、ハッシュテーブルにしない）
        /// </summary>
        /// <param name="Arg1">取得キー</param>
        private string LessonSelectionInfo(string Arg1)
        {
            // Shared by the three item-count cases, each of which assigns it before use.
            int _num;
            // The target card is fetched once up front through the MemberDataManager singleton,
            // even for the item-count keys that never read it; it may be null, and only the
            // prediction keys check that.
            CardData card = SingletonMonoBehaviour<MemberDataManager>.Instance.GetCard(Manager.GetLessonTargetUID());
            switch (Arg1)
            {
                case "LessonItemCount_1":
                    {
                        // The lesson item slot number (1, 2 or 3) is turned into an item ID via
                        // Constant_Table and then looked up in the player's inventory; the three
                        // item cases differ only in this slot number.
                        int _num1 = 1;
                        int _itemID = Constant_Table.GetLessonItemIDByNo(_num1);
                        PlayerItemData _item = SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetItemByID(_itemID);
                        // A missing inventory record means the player holds none of the item, so
                        // "0" is returned rather than an error.
                        if (null == _item)
                        {
                            return "0";
                        }
                        _num = _item.GetPossessionCount();
                        return _num.ToString();
                    }
                case "LessonItemCount_2":
                    {
                        int _num2 = 2;
                        int _itemID = Constant_Table.GetLessonItemIDByNo(_num2);
                        PlayerItemData _item = SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetItemByID(_itemID);
                        if (null == _item)
                        {
                            return "0";
                        }
                        _num = _item.GetPossessionCount();
                        return _num.ToString();
                    }
                case "LessonItemCount_3":
                    {
                        int _num3 = 3;
                        int _itemID = Constant_Table.GetLessonItemIDByNo(_num3);
                        PlayerItemData _item = SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetItemByID(_itemID);
                        if (null == _item)
                        {
                            return "0";
                        }
                        _num = _item.GetPossessionCount();
                        return _num.ToString();
                    }
                case "ExpUpPrediction":
                    {
                        // The predicted value comes from Manager alone, yet a missing target card
                        // is still an error here, so this key fails the same way as the level
                        // keys.
                        if (null == card)
                        {
                            return Error_DataParseFailedByIntParamter(Manager.GetLessonTargetUID());
                        }

                        int _itemDonationSum = Manager.GetExpUpPrediction();
                        return _itemDonationSum.ToString();
                    }
                case "Level":
                    {
                        if (null == card)
                        {
                            return Error_DataParseFailedByIntParamter(Manager.GetLessonTargetUID());
                        }

                        // The level keys all predict from the card's experience after the lesson:
                        // e.g. current exp 880 plus a predicted gain of 120 gives 1000, which is
                        // passed on as the string "1000".
                        int _levelExp = Manager.GetExpUpPrediction() + card.GetExp();

                        TotalDataTake _take = SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
                        // Delegates to the shared TotalDataTake with CardPredictLevelInfo as its
                        // first argument, the requested field as the second, then the card UID and
                        // the predicted experience, and passes its string back unchanged; the next
                        // five cases repeat this with a different field name.
                        return _take.Take("CardPredictLevelInfo", "Level", Manager.GetLessonTargetUID().ToString(), _levelExp.ToString(), null, null);
                    }
                case "LevelExpStatus":
                    {
                        if (null == card)
                        {
                            return Error_DataParseFailedByIntParamter(Manager.GetLessonTargetUID());
                        }

                        int _levelExp = Manager.GetExpUpPrediction() + card.GetExp();

                        TotalDataTake _take = SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
                        return _take.Take("CardPredictLevelInfo", "LevelExpStatus", Manager.GetLessonTargetUID().ToString(), _levelExp.ToString(), null, null);

                    }
                case "LevelExpFromStart":
                    {
                        if (null == card)
                        {
                            return Error_DataParseFailedByIntParamter(Manager.GetLessonTargetUID());
                        }

                        int _levelExp = Manager.GetExpUpPrediction() + card.GetExp();

                        TotalDataTake _take = SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
                        return _take.Take("CardPredictLevelInfo", "LevelExpFromStart", Manager.GetLessonTargetUID().ToString(), _levelExp.ToString(), null, null);
                    }
                case "LevelExpToEnd":
                    {
                        if (null == card)
                        {
                            return Error_DataParseFailedByIntParamter(Manager.GetLessonTargetUID());
                        }

                        int _levelExp = Manager.GetExpUpPrediction() + card.GetExp();

                        TotalDataTake _take = SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
                        return _take.Take("CardPredictLevelInfo", "LevelExpToEnd", Manager.GetLessonTargetUID().ToString(), _levelExp.ToString(), null, null);
                    }
                case "LevelExpRemained":
                    {
                        if (null == card)
                        {
                            return Error_DataParseFailedByIntParamter(Manager.GetLessonTargetUID());
                        }

                        int _levelExp = Manager.GetExpUpPrediction() + card.GetExp();

                        TotalDataTake _take = SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
                        return _take.Take("CardPredictLevelInfo", "LevelExpRemained", Manager.GetLessonTargetUID().ToString(), _levelExp.ToString(), null, null);
                    }

                case "LevelExpToMaxLevel":
                    {
                   
                        if (null == card)
                        {
                            return Error_DataParseFailedByIntParamter(Manager.GetLessonTargetUID());
                        }

                        int _levelExp = Manager.GetExpUpPrediction() + card.GetExp();

                        TotalDataTake _take = SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
                        return _take.Take("CardPredictLevelInfo", "LevelExpToMaxLevel", Manager.GetLessonTargetUID().ToString(), _levelExp.ToString(), null, null);
                    }
                default:
                    break;
            }
            // Unknown keys fall through to null.
            return null;
        }


   
        /// <summary>
        /// 引数Arg1から値を取得できるクラス（マップ作成を免除する最大件数10以下のため、ハッシュテーブルにしない）
        /// </summary>
        /// <param name="Arg1">取得キー</param>
        private string CVLessonCheckInfo(string Arg1, string Arg2)
        {
            int _num;

            int cardUID = 0;
            // Arg2 is parsed as the card UID before the key is looked at, so even an unknown key
            // returns the parse error when Arg2 is not numeric.
            if (!int.TryParse(Arg2, out cardUID))
            {
                return Error_IntParamterFailed();
            }

            CardData card = null;
            // The card comes from Manager, keyed by the UID in Arg2, not from the lesson target
            // used by LessonSelectionInfo.
            card = Manager.GetCard(cardUID);
            if (null == card)
            {
                return Error_DataParseFailedByIntParamter(cardUID);
            }

            MST_Character_Card_TableLineData charaCard = null;
            // The master card row supplies the CV lesson group ID that selects this character's
            // lesson rows.
            charaCard = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Cards.GetCardDataByCardID(card.GetCardID());
            if (null == charaCard)
            {
                return Error_DataParseFailedByIntParamter(card.GetCardID());
            }

            MST_CV_Lesson_TableLineData CurrentCVLesson = null;
            MST_CV_Lesson_TableLineData NextCVLesson = null;
            // Rows are keyed by group ID and level, with the card's completed lesson count as the
            // current level and count + 1 as the next: after 3 lessons, levels 3 and 4 are
            // fetched. A null NextCVLesson means the group has no further row.
            CurrentCVLesson = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CVLessons.GetClassDataByGroupIDAndLevel(charaCard.GetCVLessonGroupID(), card.GetCVLessonCount());
            NextCVLesson = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CVLessons.GetClassDataByGroupIDAndLevel(charaCard.GetCVLessonGroupID(), card.GetCVLessonCount() +1);
            // A missing current row is normal only when the lesson count is 0, since no level-0
            // row is needed; with a nonzero count it is reported as a table error.
            if (null == CurrentCVLesson)
            {
                //かつ、本人の現在レッスン回数が０であれば、正常であり、次のレッスンは1となることができる。
                if (0 != card.GetCVLessonCount())
                {
                    // The lesson count is passed to the table-error helper first, but only the
                    // result of the group-ID call is returned.
                    Error_CSVTable_Error_WithIntegerParam(card.GetCVLessonCount());
                    return Error_CSVTable_Error_WithIntegerParam(charaCard.GetCVLessonGroupID());
                }
            }

            // Every key below can rely on card and charaCard being non-null, and on
            // CurrentCVLesson being non-null unless the lesson count is 0.
            switch (Arg1)
            {
                case "NextCVLevel":
                    {
                        //まだレッスンをやっていない場合、レッスン回数は0なので、本人のレッスン回数へ＋１の回数が次の情報になる。
                        if (null == CurrentCVLesson)
                        {
                            return "1";
                        }
                        else
                        {
                            // Built from the current row's CVLevel rather than the raw count: a
                            // current row with CVLevel 3 gives "4".
                            _num = CurrentCVLesson.GetCVLevel() + 1;
                            return _num.ToString();
                        }
                    }
                case "Status":
                    {
                        //受け取ったUIDのキャラにノルマレッスン情報の設定がまだない場合、０を返しなさい。
                        if (null == NextCVLesson)
                        {
                            return "0";
                        }

                        // Each requirement field is read from the next row, because that row
                        // describes the lesson about to be taken.
                        return NextCVLesson.GetStatus().ToString();
                    }
                case "Item1ID":
                    {
                        //受け取ったUIDのキャラにノルマレッスン情報の設定がまだない場合、０を返しなさい。
                        if (null == NextCVLesson)
                        {
                            return "0";
                        }
                        return NextCVLesson.GetItem1ID().ToString();
                    }
                case "Item1Count":
                    {
                        //受け取ったUIDのキャラにノルマレッスン情報の設定がまだない場合、０を返しなさい。
                        if (null == NextCVLesson)
                        {
                            return "0";
                        }
                        return NextCVLesson.GetItem1Count().ToString();
                    }
                case "Item2ID":
                    {
                        //受け取ったUIDのキャラにノルマレッスン情報の設定がまだない場合、０を返しなさい。
                        if (null == NextCVLesson)
                        {
                            return "0";
                        }
                        return NextCVLesson.GetItem2ID().ToString();
                    }
                case "Item2Count":
                    {
                        //受け取ったUIDのキャラにノルマレッスン情報の設定がまだない場合、０を返しなさい。
                        if (null == NextCVLesson)
                        {
                            return "0";
                        }
                        return NextCVLesson.GetItem2Count().ToString();
                    }
                case "Item3ID":
                    {
                        //受け取ったUIDのキャラにノルマレッスン情報の設定がまだない場合、０を返しなさい。
                        if (null == NextCVLesson)
                        {
                            return "0";
                        }
                        return NextCVLesson.GetItem3ID().ToString();
                    }
                case "Item3Count":
                    {
                        //受け取ったUIDのキャラにノルマレッスン情報の設定がまだない場合、０を返しなさい。
                        if (null == NextCVLesson)
                        {
                            return "0";
                        }
                        return NextCVLesson.GetItem3Count().ToString();
                    }
                case "FlagCVLesson":
                    {
                        //要求アイテムをすべて所持している場合は1、不足している場合は0を返す。
                        if (null == NextCVLesson)
                        {
                            // Without a next row no lesson can be taken, so the flag is 0.
                            return "0";
                        }
                        

                        // The three requirement slots are checked in turn with the same logic, and
                        // the first slot that fails returns "0" at once.
                        PlayerItemData Item = null;
                        int itemID = 0;
                        int itemCount = 0;
                        itemID = NextCVLesson.GetItem1ID();
                        itemCount = NextCVLesson.GetItem1Count();
                        // A slot with ID 0 or count 0 counts as empty and is skipped, so a row
                        // whose slots are all empty yields "1".
                        if (0 != itemID && 0 != itemCount)
                        {
                            Item = SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetItemByID(itemID);
                            if (null == Item)
                            {
                                return "0";
                            }
                            // The held amount must be at least the required count: requiring 5
                            // while holding 4 returns "0", and holding 5 passes.
                            if (itemCount > Item.GetPossessionCount())
                            {
                                return "0";
                            }
                        }

                        // Item is reset before each slot so that a record from the previous slot
                        // is not carried over.
                        Item = null;
                        itemID = NextCVLesson.GetItem2ID();
                        itemCount = NextCVLesson.GetItem2Count();
                        if (0 != itemID && 0 != itemCount)
                        {
                            Item = SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetItemByID(itemID);
                            if (null == Item)
                            {
                                return "0";
                            }
                            if (itemCount > Item.GetPossessionCount())
                            {
                                return "0";
                            }
                        }

                        Item = null;
                        itemID = NextCVLesson.GetItem3ID();
                        itemCount = NextCVLesson.GetItem3Count();
                        if (0 != itemID && 0 != itemCount)
                        {
                            Item = SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetItemByID(itemID);
                            if (null == Item)
                            {
                                return "0";
                            }
                            if (itemCount > Item.GetPossessionCount())
                            {
                                return "0";
                            }
                        }
                        
                        // Reached only after every non-empty slot is satisfied.
                        return "1";
                    }
                default:
                    break;
            }
            // Unknown keys return null, but only once the shared validation above has passed.
            return null;
        }

    }
}
