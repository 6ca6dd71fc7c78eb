/*
 * Routes lookups of server-response data to one of fifteen area-specific takers, choosing the
 * taker by a category string. The constructor builds one instance of each taker, and that instance
 * is reused for every lookup in its area for the lifetime of the object. Take checks its inputs
 * and matches the category. It then sets a type code on the chosen taker and asks that taker for
 * the value, passing up to five string arguments through unchanged, and returns a string or null.
 * TakeInt wraps Take and parses the string as an int, returning int.MinValue for any miss or
 * unparseable value.
 */
using UnityEngine;

namespace Data
{
    /// <summary>
    /// 提供服务器回应中会使用到的数据
    /// </summary>
    public class TotalDataTake
    {
        /// <summary>
        /// Serves the three walk categories: Walk, WalkTime and WalkStage. Every taker field is
        /// shared by all the categories routed to it in Take, and each call to Take sets the type
        /// code on it again.
        /// </summary>
        WalkDataTake WalkDataTaker;

        /// <summary>
        /// Handles every Player-prefixed category and also UnitRankTableData, HomeBannerTableData
        /// and SpotTalkTableData. It does not handle PlayerTitleTableData, which goes to the menu
        /// taker, or PlayerMissionInfo, which goes to the mission taker.
        /// </summary>
        PlayerDataTake PlayerDataTaker;

        /// <summary>
        /// Handles the Card, Chara and SkillLevel categories, their ByCardUID variants,
        /// SharedCardInfo, and the two Party categories.
        /// </summary>
        MemberDataTake MemberDataTaker;

        /// <summary>
        /// Handles the three pair categories: PairInfo, PairInfoByCharaID and PairInfoByCardUID.
        /// </summary>
        PairDataTake PairDataTaker;

        /// <summary>
        /// Handles the Audition-prefixed categories, the G2 league and CP tables with their Current
        /// variants, and the three link categories (CharacterLinkTableData, PartyLinkInfo,
        /// RivalLinkInfo).
        /// </summary>
        AuditionDataTake AuditionDataTaker;

        /// <summary>
        /// Handles both the Etude and the Impro categories. Each Impro category is given the
        /// matching Etude type code, so this taker only ever receives Etude codes, plus
        /// StudioStatusInfo and EtudeStageCastInfo.
        /// </summary>
        EtudeDataTake EtudeDataTaker;

        /// <summary>
        /// Handles the lesson settings, selection and result categories, together with
        /// CVLessonCheckInfo, RetakeSettingInfo and FlagSwitchSettingInfo.
        /// </summary>
        LessonDataTake LessonDataTaker;

        /// <summary>
        /// Handles item info and the item, drop and present tables, including their ByGroupIDandNo
        /// variants.
        /// </summary>
        ItemDataTake ItemDataTaker;

        /// <summary>
        /// Handles the scenario and story categories, including the lookups by card, by chara, and
        /// by scenario ID and story number.
        /// </summary>
        StoryDataTake StoryDataTaker;

        /// <summary>
        /// Handles the shop list and product categories, their tables, and the two payment list
        /// categories.
        /// </summary>
        ShopDataTake ShopDataTaker;

        /// <summary>
        /// Handles the gacha list, title, table, step and result categories.
        /// </summary>
        GachaDataTake GachaDataTaker;

        /// <summary>
        /// Handles LoginBonusInfo and the three Logbo tables.
        /// </summary>
        LoginDataTake LoginDataTaker;

        /// <summary>
        /// Handles the friend list, single friend and friend card categories.
        /// </summary>
        FriendDataTake FriendDataTaker;

        /// <summary>
        /// Handles the background, BGM, player title and voice tables.
        /// </summary>
        MenuDataTake MenuDataTaker;

        /// <summary>
        /// Handles PlayerMissionInfo and the mission info, status, table and title table
        /// categories.
        /// </summary>
        MissionDataTake MissionDataTaker;

        /// <summary>
        /// Creates all fifteen takers up front, so none of the fields is null once construction
        /// ends and Take calls them without checks. Adding a new taker needs three things: a field,
        /// its construction here, and its cases in Take.
        /// </summary>
        public TotalDataTake()
        {
            WalkDataTaker = new WalkDataTake();

            PlayerDataTaker = new PlayerDataTake();

            MemberDataTaker = new MemberDataTake();

            PairDataTaker = new PairDataTake();

            AuditionDataTaker = new AuditionDataTake();

            EtudeDataTaker = new EtudeDataTake();

            LessonDataTaker = new LessonDataTake();

            ItemDataTaker = new ItemDataTake();

            StoryDataTaker = new StoryDataTake();

            ShopDataTaker = new ShopDataTake();

            GachaDataTaker = new GachaDataTake();

            LoginDataTaker = new LoginDataTake();

            FriendDataTaker = new FriendDataTake();

            MenuDataTaker = new MenuDataTake();

            MissionDataTaker = new MissionDataTake();
        }

        /// <summary>
        /// 取得指定類別的整數型態資料
        /// </summary>
        public int TakeInt(string Category, string Arg1 = null, string Arg2 = null, string Arg3 = null, string Arg4 = null, string Arg5 = null)
        {

            // Starts as null and is only ever assigned from Take. Its null check below therefore
            // covers every way Take can fail.
            string tmpString = null;

            int tmpInt;

            // Passes all six arguments straight through, so TakeInt accepts exactly the categories
            // and argument rules that Take does and adds only the conversion step.
            tmpString = Take(Category, Arg1, Arg2, Arg3, Arg4, Arg5);

            // Take returns null in three cases: the category or Arg1 is null or empty, the
            // category matches no case, or the chosen taker returns null. Each of these ends here
            // as int.MinValue.
            if (tmpString == null)
            {
                return int.MinValue;
            }

            // Parses with the default integer style, which accepts surrounding spaces and a
            // leading sign but not decimals, grouping separators or out-of-range values. For
            // example, " 42" gives 42 and "-7" gives -7. "3.5", "1,000", "" and "2147483648" all
            // fail and fall through to int.MinValue.
            if (int.TryParse(tmpString, out tmpInt))
            {
                return tmpInt;
            }

            // int.MinValue is the only failure signal TakeInt gives. A caller that needs to tell
            // failure apart from a real value must test for this exact number.
            return int.MinValue;
        }

        /// <summary>
        /// 取得指定類別的字串型態資料
        /// </summary>
        public string Take(string Category, string Arg1 = null, string Arg2 = null, string Arg3 = null, string Arg4 = null, string Arg5 = null)
        {

            // Every category needs at least a first argument. For example, Take("Walk") or
            // Take("Walk", "") returns null here without reaching the switch or touching any
            // taker. Arg2 to Arg5 may be null, and are passed on as they are.
            if (string.IsNullOrEmpty(Category) || string.IsNullOrEmpty(Arg1))
            {
                return null;
            }

            // String switch cases compare ordinally and are case-sensitive. For example, "walk" or
            // "Walk " (with a trailing space) matches nothing and reaches the default branch.
            switch (Category)
            {
                // Each case sets the type code on the shared taker immediately before calling its
                // Take, and the two calls must stay in this order. The taker instance is reused
                // across categories, so a code set by an earlier lookup would otherwise still be
                // in place.
                case "Walk":
                    WalkDataTaker.SetTypeCode(Category);
                    return WalkDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                // Same walk taker as above; the category name itself becomes the type code.
                case "WalkTime":
                    WalkDataTaker.SetTypeCode(Category);
                    return WalkDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                // Same walk taker again, selected as WalkStage through the type code.
                case "WalkStage":
                    WalkDataTaker.SetTypeCode(Category);
                    return WalkDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                    //==================================   Player開始   ==================================
                case "PlayerHomeBannerInfo":
                    // All Player cases forward the category unchanged as the type code, so the
                    // category string and the type code the player taker receives are the same
                    // text.
                    PlayerDataTaker.SetTypeCode(Category);
                    return PlayerDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "PlayerHomeSetting":
                    PlayerDataTaker.SetTypeCode(Category);
                    return PlayerDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "PlayerNoticeInfo":
                    PlayerDataTaker.SetTypeCode(Category);
                    return PlayerDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "PlayerFriendInfo":
                    PlayerDataTaker.SetTypeCode(Category);
                    return PlayerDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "PlayerSpotTalkInfo":
                    PlayerDataTaker.SetTypeCode(Category);
                    return PlayerDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                // The present cases are three distinct codes on the same player taker:
                // PlayerPresentInfo, PlayerPresentListInfo and PlayerPresentIPListInfo.
                case "PlayerPresentInfo":
                    PlayerDataTaker.SetTypeCode(Category);
                    return PlayerDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "PlayerPresentListInfo":
                    PlayerDataTaker.SetTypeCode(Category);
                    return PlayerDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "PlayerPresentIPListInfo":
                    PlayerDataTaker.SetTypeCode(Category);
                    return PlayerDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "PlayerBGInfo":
                    PlayerDataTaker.SetTypeCode(Category);
                    return PlayerDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "PlayerBGMInfo":
                    PlayerDataTaker.SetTypeCode(Category);
                    return PlayerDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "PlayerTitleInfo":
                    PlayerDataTaker.SetTypeCode(Category);
                    return PlayerDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "PlayerNewTitleInfo":
                    PlayerDataTaker.SetTypeCode(Category);
                    return PlayerDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "PlayerStoryInfo":
                    PlayerDataTaker.SetTypeCode(Category);
                    return PlayerDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "PlayerCardInfo":
                    PlayerDataTaker.SetTypeCode(Category);
                    return PlayerDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                // PlayerBasicInfo, PlayerGameInfo and PlayerRank are likewise separate codes on
                // the player taker.
                case "PlayerBasicInfo":
                    PlayerDataTaker.SetTypeCode(Category);
                    return PlayerDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "PlayerGameInfo":
                    PlayerDataTaker.SetTypeCode(Category);
                    return PlayerDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "PlayerRank":
                    PlayerDataTaker.SetTypeCode(Category);
                    return PlayerDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                // These three table categories do not carry the Player prefix but are still routed
                // to the player taker.
                case "UnitRankTableData":
                    PlayerDataTaker.SetTypeCode(Category);
                    return PlayerDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "HomeBannerTableData":
                    PlayerDataTaker.SetTypeCode(Category);
                    return PlayerDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "SpotTalkTableData":
                    PlayerDataTaker.SetTypeCode(Category);
                    return PlayerDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                //==================================   Player結束   ==================================

                //==================================   MemberCard開始   ==================================

                case "CardMemberInfo":
                    // Member cases forward the category unchanged as the type code.
                    MemberDataTaker.SetTypeCode(Category);
                    return MemberDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "CardUIDInfo":
                    MemberDataTaker.SetTypeCode(Category);
                    return MemberDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "CardStatusInfo":
                    MemberDataTaker.SetTypeCode(Category);
                    return MemberDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "CardStatusLevelInfo":
                    MemberDataTaker.SetTypeCode(Category);
                    return MemberDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "CardPredictLevelInfo":
                    MemberDataTaker.SetTypeCode(Category);
                    return MemberDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "CardRuntimeInfo":
                    MemberDataTaker.SetTypeCode(Category);
                    return MemberDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "CardLevel":
                    MemberDataTaker.SetTypeCode(Category);
                    return MemberDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "CardTableData":
                    MemberDataTaker.SetTypeCode(Category);
                    return MemberDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                // Each ByCardUID variant is a separate category and type code on the same member
                // taker. How the taker reads Arg1 to Arg5 for it is decided inside that taker.
                case "CardTableDataByCardUID":
                    MemberDataTaker.SetTypeCode(Category);
                    return MemberDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "CardLevelTableData":
                    MemberDataTaker.SetTypeCode(Category);
                    return MemberDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "CardLevelTableDataByCardUID":
                    MemberDataTaker.SetTypeCode(Category);
                    return MemberDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "CharaTableData":
                    MemberDataTaker.SetTypeCode(Category);
                    return MemberDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "CharaTableDataByCardUID":
                    MemberDataTaker.SetTypeCode(Category);
                    return MemberDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                // SharedCardInfo also uses the member taker with its own name as the code.
                case "SharedCardInfo":
                    MemberDataTaker.SetTypeCode(Category);
                    return MemberDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "SkillLevelTableData":
                    MemberDataTaker.SetTypeCode(Category);
                    return MemberDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "SkillLevelTableDataByCardUID":
                    MemberDataTaker.SetTypeCode(Category);
                    return MemberDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                // The Party categories use the member taker, not a separate party taker.
                case "PartyBasicInfo":
                    MemberDataTaker.SetTypeCode(Category);
                    return MemberDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "PartyStatusInfo":
                    MemberDataTaker.SetTypeCode(Category);
                    return MemberDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                //==================================   MemberCard結束   ==================================

                //==================================   Pair開始   ==================================

                case "PairInfo":
                    // Pair cases forward the category unchanged as the type code.
                    PairDataTaker.SetTypeCode(Category);
                    return PairDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "PairInfoByCharaID":
                    PairDataTaker.SetTypeCode(Category);
                    return PairDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "PairInfoByCardUID":
                    PairDataTaker.SetTypeCode(Category);
                    return PairDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                //==================================   Pair結束   ==================================

                //==================================   Audition開始   ==================================

                case "AuditionReadyBasicInfo":
                    // Audition cases forward the category unchanged as the type code.
                    AuditionDataTaker.SetTypeCode(Category);
                    return AuditionDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "AuditionReadyRivalInfo":
                    AuditionDataTaker.SetTypeCode(Category);
                    return AuditionDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "AuditionStartInfo":
                    AuditionDataTaker.SetTypeCode(Category);
                    return AuditionDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "AuditionSubPartyBonusInfo":
                    AuditionDataTaker.SetTypeCode(Category);
                    return AuditionDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "AuditionLinkSkillInfo":
                    AuditionDataTaker.SetTypeCode(Category);
                    return AuditionDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "AuditionLinkBonusInfo":
                    AuditionDataTaker.SetTypeCode(Category);
                    return AuditionDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "AuditionMatchInfo":
                    AuditionDataTaker.SetTypeCode(Category);
                    return AuditionDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "AuditionEndInfo":
                    AuditionDataTaker.SetTypeCode(Category);
                    return AuditionDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "AuditionEndMatchInfo":
                    AuditionDataTaker.SetTypeCode(Category);
                    return AuditionDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "AuditionSettingInfo":
                    AuditionDataTaker.SetTypeCode(Category);
                    return AuditionDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                // The G2 league, class and CP tables are also served by the audition taker. The
                // Current variants are separate type codes, not aliases.
                case "G2LeagueTableData":
                    AuditionDataTaker.SetTypeCode(Category);
                    return AuditionDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "G2LeagueClassTableData":
                    AuditionDataTaker.SetTypeCode(Category);
                    return AuditionDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "CurrentG2LeagueClassTableData":
                    AuditionDataTaker.SetTypeCode(Category);
                    return AuditionDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "G2CPTableData":
                    AuditionDataTaker.SetTypeCode(Category);
                    return AuditionDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "CurrentG2CPTableData":
                    AuditionDataTaker.SetTypeCode(Category);
                    return AuditionDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                // The three link categories are also routed to the audition taker.
                case "CharacterLinkTableData":
                    AuditionDataTaker.SetTypeCode(Category);
                    return AuditionDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "PartyLinkInfo":
                    AuditionDataTaker.SetTypeCode(Category);
                    return AuditionDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "RivalLinkInfo":
                    AuditionDataTaker.SetTypeCode(Category);
                    return AuditionDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                //==================================   Audition結束   ==================================

                //==================================   Etude開始   ==================================

                case "StudioStatusInfo":
                    // StudioStatusInfo is the only studio category and is served by the Etude
                    // taker.
                    EtudeDataTaker.SetTypeCode(Category);
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "EtudeListStatusInfo":
                    // Each Etude category has its Impro counterpart directly after it.
                    EtudeDataTaker.SetTypeCode(Category);
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "ImproListStatusInfo":
                    // The Impro category is not forwarded as the type code; the matching Etude
                    // code is set instead. So Take("ImproListStatusInfo", a) and
                    // Take("EtudeListStatusInfo", a) make the same two calls on the same taker,
                    // and any difference in result can only come from the arguments.
                    EtudeDataTaker.SetTypeCode("EtudeListStatusInfo");
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "EtudeEpisodeInfo":
                    EtudeDataTaker.SetTypeCode(Category);
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "ImproEpisodeInfo":
                    // Aliased to EtudeEpisodeInfo, in the same way as the other Impro cases.
                    EtudeDataTaker.SetTypeCode("EtudeEpisodeInfo");
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "EtudeEpisodeTableData":
                    EtudeDataTaker.SetTypeCode(Category);
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "ImproEpisodeTableData":
                    // Aliased to EtudeEpisodeTableData.
                    EtudeDataTaker.SetTypeCode("EtudeEpisodeTableData");
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "EtudeEpisodeLevelTableData":
                    EtudeDataTaker.SetTypeCode(Category);
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "ImproEpisodeLevelTableData":
                    // Aliased to EtudeEpisodeLevelTableData.
                    EtudeDataTaker.SetTypeCode("EtudeEpisodeLevelTableData");
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "EtudeEpisodeLevelTableDataByEpisodeID":
                    EtudeDataTaker.SetTypeCode(Category);
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "ImproEpisodeLevelTableDataByEpisodeID":
                    // Aliased to EtudeEpisodeLevelTableDataByEpisodeID.
                    EtudeDataTaker.SetTypeCode("EtudeEpisodeLevelTableDataByEpisodeID");
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "EtudeStageCastInfo":
                    // EtudeStageCastInfo has no Impro counterpart in this switch, so
                    // "ImproStageCastInfo" would reach the default branch and return null.
                    EtudeDataTaker.SetTypeCode(Category);
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "EtudeStageInfo":
                    EtudeDataTaker.SetTypeCode(Category);
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "ImproStageInfo":
                    // Aliased to EtudeStageInfo. For example, Take("ImproStageInfo", "5") ends as
                    // EtudeDataTaker.Take("5", null, null, null, null) with the code
                    // "EtudeStageInfo".
                    EtudeDataTaker.SetTypeCode("EtudeStageInfo");
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "EtudeStageTableData":
                    EtudeDataTaker.SetTypeCode(Category);
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "ImproStageTableData":
                    // Aliased to EtudeStageTableData.
                    EtudeDataTaker.SetTypeCode("EtudeStageTableData");
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "EtudeActInfo":
                    EtudeDataTaker.SetTypeCode(Category);
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "ImproActInfo":
                    // Aliased to EtudeActInfo.
                    EtudeDataTaker.SetTypeCode("EtudeActInfo");
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "EtudeLuckyInfo":
                    EtudeDataTaker.SetTypeCode(Category);
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "ImproLuckyInfo":
                    // Aliased to EtudeLuckyInfo.
                    EtudeDataTaker.SetTypeCode("EtudeLuckyInfo");
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "EtudeResultInfo":
                    EtudeDataTaker.SetTypeCode(Category);
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "ImproResultInfo":
                    // Aliased to EtudeResultInfo.
                    EtudeDataTaker.SetTypeCode("EtudeResultInfo");
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "EtudeProgramTableData":
                    EtudeDataTaker.SetTypeCode(Category);
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "ImproProgramTableData":
                    // Aliased to EtudeProgramTableData.
                    EtudeDataTaker.SetTypeCode("EtudeProgramTableData");
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "EtudeCastTableData":
                    EtudeDataTaker.SetTypeCode(Category);
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "ImproCastTableData":
                    // Aliased to EtudeCastTableData.
                    EtudeDataTaker.SetTypeCode("EtudeCastTableData");
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "EtudeLuckyTableData":
                    EtudeDataTaker.SetTypeCode(Category);
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "ImproLuckyTableData":
                    // Aliased to EtudeLuckyTableData.
                    EtudeDataTaker.SetTypeCode("EtudeLuckyTableData");
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "EtudeLuckyTableDataByLuckyID":
                    EtudeDataTaker.SetTypeCode(Category);
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "ImproLuckyTableDataByLuckyID":
                    // Aliased to EtudeLuckyTableDataByLuckyID.
                    EtudeDataTaker.SetTypeCode("EtudeLuckyTableDataByLuckyID");
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "EtudeMissionTableData":
                    // The mission and achievement tables have no Impro aliases, so
                    // "ImproMissionTableData" or "ImproAchievementTableData" would return null.
                    EtudeDataTaker.SetTypeCode(Category);
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "EtudeAchievementTableData":
                    EtudeDataTaker.SetTypeCode(Category);
                    return EtudeDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                //==================================   Etude結束   ==================================

                //==================================   Lesson開始   ==================================

                case "LessonSettingInfo":
                    // Lesson cases forward the category unchanged as the type code. This includes
                    // CVLessonCheckInfo, RetakeSettingInfo and FlagSwitchSettingInfo, which have
                    // no Lesson prefix.
                    LessonDataTaker.SetTypeCode(Category);
                    return LessonDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "LessonSelectionInfo":
                    LessonDataTaker.SetTypeCode(Category);
                    return LessonDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "LessonResultInfo":
                    LessonDataTaker.SetTypeCode(Category);
                    return LessonDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "CVLessonCheckInfo":
                    LessonDataTaker.SetTypeCode(Category);
                    return LessonDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "RetakeSettingInfo":
                    LessonDataTaker.SetTypeCode(Category);
                    return LessonDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "FlagSwitchSettingInfo":
                    LessonDataTaker.SetTypeCode(Category);
                    return LessonDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                //==================================   Lesson結束   ==================================

                //==================================   Item開始   ==================================

                case "ItemInfo":
                    // Item cases forward the category unchanged as the type code.
                    ItemDataTaker.SetTypeCode(Category);
                    return ItemDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "ItemTableData":
                    ItemDataTaker.SetTypeCode(Category);
                    return ItemDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "DropTableData":
                    ItemDataTaker.SetTypeCode(Category);
                    return ItemDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "DropTableDataByGroupIDandNo":
                    // The ByGroupIDandNo variants are separate codes. The names suggest a group
                    // and number key spread over the arguments, but how Arg1 to Arg5 are read is
                    // up to the item taker.
                    ItemDataTaker.SetTypeCode(Category);
                    return ItemDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "PresentTableData":
                    ItemDataTaker.SetTypeCode(Category);
                    return ItemDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "PresentTableDataByGroupIDandNo":
                    ItemDataTaker.SetTypeCode(Category);
                    return ItemDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                //==================================   Item結束   ==================================

                //==================================   Story開始   ==================================

                case "ScenarioInfo":
                    // Story cases forward the category unchanged as the type code. Scenario and
                    // Story categories share this one taker.
                    StoryDataTaker.SetTypeCode(Category);
                    return StoryDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "ScenarioInfoByCardID":
                    StoryDataTaker.SetTypeCode(Category);
                    return StoryDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "ScenarioInfoByCharaID":
                    StoryDataTaker.SetTypeCode(Category);
                    return StoryDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "StoryInfo":
                    StoryDataTaker.SetTypeCode(Category);
                    return StoryDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "ScenarioSettingInfo":
                    StoryDataTaker.SetTypeCode(Category);
                    return StoryDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "CardScenarioInfo":
                    StoryDataTaker.SetTypeCode(Category);
                    return StoryDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "MainScenarioInfo":
                    StoryDataTaker.SetTypeCode(Category);
                    return StoryDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "UnitScenarioInfo":
                    StoryDataTaker.SetTypeCode(Category);
                    return StoryDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "ScenarioTableData":
                    StoryDataTaker.SetTypeCode(Category);
                    return StoryDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "StoryTableData":
                    StoryDataTaker.SetTypeCode(Category);
                    return StoryDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "StoryTableDataByScenarioIDandStoryNo":
                    // StoryTableDataByScenarioIDandStoryNo is a separate code from StoryTableData
                    // on the same story taker.
                    StoryDataTaker.SetTypeCode(Category);
                    return StoryDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                //==================================   Story結束   ==================================

                //==================================   Shop開始   ==================================

                case "ShopListInfo":
                    // Shop cases forward the category unchanged as the type code.
                    ShopDataTaker.SetTypeCode(Category);
                    return ShopDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "ShopProductListInfo":
                    ShopDataTaker.SetTypeCode(Category);
                    return ShopDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "ShopTableData":
                    ShopDataTaker.SetTypeCode(Category);
                    return ShopDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "ShopProductTableData":
                    ShopDataTaker.SetTypeCode(Category);
                    return ShopDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "PaymentListTotalInfo":
                    // The payment list categories are also served by the shop taker.
                    ShopDataTaker.SetTypeCode(Category);
                    return ShopDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "PaymentListPaymentInfo":
                    ShopDataTaker.SetTypeCode(Category);
                    return ShopDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                //==================================   Shop結束   ==================================

                //==================================   Gahca開始   ==================================

                case "GachaListTotalInfo":
                    // Gacha cases forward the category unchanged as the type code.
                    GachaDataTaker.SetTypeCode(Category);
                    return GachaDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "GachaListInfo":
                    GachaDataTaker.SetTypeCode(Category);
                    return GachaDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "GachaTitleTableData":
                    GachaDataTaker.SetTypeCode(Category);
                    return GachaDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "GachaTableData":
                    GachaDataTaker.SetTypeCode(Category);
                    return GachaDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "GachaStepTableData":
                    GachaDataTaker.SetTypeCode(Category);
                    return GachaDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "GachaStepTableDataByGroupIDandNo":
                    // GachaStepTableDataByGroupIDandNo is a separate code from GachaStepTableData
                    // on the same gacha taker.
                    GachaDataTaker.SetTypeCode(Category);
                    return GachaDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "GachaResultInfo":
                    GachaDataTaker.SetTypeCode(Category);
                    return GachaDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                //==================================   Gahca結束   ==================================

                //==================================   Login開始   ==================================

                case "LoginBonusInfo":
                    // Login cases forward the category unchanged as the type code. The daily and
                    // period Logbo tables sit beside LoginBonusInfo on one taker.
                    LoginDataTaker.SetTypeCode(Category);
                    return LoginDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "LogboDailyTableData":
                    LoginDataTaker.SetTypeCode(Category);
                    return LoginDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "LogboPeriodTitleTableData":
                    LoginDataTaker.SetTypeCode(Category);
                    return LoginDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "LogboPeriodTableData":
                    LoginDataTaker.SetTypeCode(Category);
                    return LoginDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                //==================================   Login結束   ==================================

                //==================================   Friend開始   ==================================

                case "FriendListInfo":
                    // Friend cases forward the category unchanged as the type code.
                    FriendDataTaker.SetTypeCode(Category);
                    return FriendDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "FriendInfo":
                    FriendDataTaker.SetTypeCode(Category);
                    return FriendDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "FriendCardInfo":
                    FriendDataTaker.SetTypeCode(Category);
                    return FriendDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                //==================================   Friend結束   ==================================

                //==================================   Menu開始   ==================================

                case "BackgroundTableData":
                    // Menu cases forward the category unchanged as the type code.
                    MenuDataTaker.SetTypeCode(Category);
                    return MenuDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "BgmTableData":
                    MenuDataTaker.SetTypeCode(Category);
                    return MenuDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "PlayerTitleTableData":
                    // PlayerTitleTableData goes to the menu taker, while PlayerTitleInfo and
                    // PlayerNewTitleInfo go to the player taker.
                    MenuDataTaker.SetTypeCode(Category);
                    return MenuDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "VoiceTableData":
                    MenuDataTaker.SetTypeCode(Category);
                    return MenuDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                //==================================   Menu結束   ==================================

                case "PlayerMissionInfo":
                    // PlayerMissionInfo is routed to the mission taker, despite its Player prefix.
                    MissionDataTaker.SetTypeCode(Category);
                    return MissionDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "MissionInfo":
                    // The remaining mission categories forward their own names as type codes to
                    // the same taker.
                    MissionDataTaker.SetTypeCode(Category);
                    return MissionDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "MissionStatusInfo":
                    MissionDataTaker.SetTypeCode(Category);
                    return MissionDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "MissionTableData":
                    MissionDataTaker.SetTypeCode(Category);
                    return MissionDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                case "MissionTitleTableData":
                    MissionDataTaker.SetTypeCode(Category);
                    return MissionDataTaker.Take(Arg1, Arg2, Arg3, Arg4, Arg5);

                default:
                    // An unknown category returns null without calling any taker, so no type code
                    // is changed. Through TakeInt this becomes int.MinValue.
                    return null;
            }
        }
    }
}
