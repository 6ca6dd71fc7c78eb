/*
 * Answers string queries about the current player and about several master tables. The TypeCode
 * value picks a category and Arg1 picks a field, and Arg2 or Arg3 sometimes carry a position, an
 * ID, a code or a sub-field name. Every answer comes back as a string: numbers are turned into
 * text with "" +, lookup or parse failures return whatever the Error_ helpers return, and a
 * selector that matches nothing falls through to null. The constructor caches the TotalDataManager
 * singleton's player data manager, and most player-side reads go through that cached reference.
 * Rank, stage, drop, card, pair and spot-talk answers come from table objects on the same
 * singleton. List-like categories follow three steps: a Count query, then an ID query by position
 * in a sorted list, then field queries keyed by the returned ID.
 */
using UnityEngine;
using fentaNor;
using System;
using DG.Tweening;
using System.Linq;
using UniRx;

namespace Data{
    /// <summary>
    /// プレイヤーデータをTakeする
    /// </summary>
    public class PlayerDataTake : BasicDataTake
    {   //末端格納変数

        /// <summary>
        /// Player data manager captured by LinkData, read by most player-side cases in Take. It
        /// must be set before Take runs. If the singleton's playerdatamanager is later swapped for
        /// another object, this reference keeps pointing at the old one until LinkData is called
        /// again.
        /// </summary>
        private PlayerDataManager Manager;
        /// <summary>
        /// Scratch slot used only by the G1 stamina cases. Each of them clears it, fills it with
        /// the user-rank row matching the player's total exp, and reads the stamina max from it.
        /// Nothing in it is meant to survive between calls, and a recursive Take from the
        /// recovery-time case overwrites it too.
        /// </summary>
        private UserRankTableLineData UserRankTableData;


		/// <summary>
		/// 全てのPlayerDataを取得します。
		/// </summary>
		public PlayerDataTake()
        {   //自分のtotalDataManagerから、それぞれのデータを取得登録しておく。
            // Linking in the constructor means Manager is filled as soon as the object exists, so
            // the TotalDataManager instance must already be reachable when this object is created.
            LinkData();
        }

        /// <summary>
        /// リンクする
        /// </summary>
        public void LinkData()
        {
            // Safe to call again later to re-point Manager at whatever player data manager the
            // singleton currently holds.
            Manager = SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager;
          
        }

        /// <summary>
        /// 指定のTakeに応じたデータを渡す
        /// </summary>
        /// <param name="Arg1"></param>
        /// <param name="Arg2"></param>
        /// <param name="Arg3"></param>
        /// <param name="Arg4"></param>
        /// <param name="Arg5"></param>
        /// <returns></returns>
        public override string Take(string Arg1 = null, string Arg2 = null, string Arg3 = null, string Arg4 = null, string Arg5 = null)
        {
            // Shared parse target for Arg2 or Arg3 across almost every case; each case parses into
            // it fresh, so no value carries over from an earlier branch.
            int IntParamter;
            // Second integer, used only by the UnitRankTableData category, which needs two numeric
            // arguments at once.
            int IntParamter2;
            // A TypeCode that matches no case, or an Arg1 that matches no case inside a category,
            // leaves through the break and reaches the final return null.
            switch (TypeCode)
            {
                case "PlayerCardInfo"://プレイヤーカード情報
                    switch (Arg1)
                    {
                        case "CardPossession":
                            var CardPossession = Manager.GetCardPossession();
                            // "" + turns the count into its decimal text, for example 42 becomes
                            // "42"; the same idiom is used for nearly every numeric answer below.
                            return "" + CardPossession;

                        case "ObtainedCardIDCount":
                            var ObtainedIDCount = Manager.GetObtainedCardIDGroupCount();
                            return "" + ObtainedIDCount;
                        case "ObtainedCardID":
                            // Arg2 is a position within the obtained-card group, not a card ID. A
                            // non-numeric Arg2 returns the integer-parse error. The manager's
                            // string is returned as is, without the "" + conversion, so a null
                            // from it stays null.
                            if (!int.TryParse(Arg2, out IntParamter)) { return Error_IntParamterFailed(); }
                            return Manager.GetObtainedCardIDGroupByPos(IntParamter);

                        case "ClassUpCardIDCount":
                            var ClassUpCardIDCount = Manager.GetClassUpCardIDGroupCount();
                            return "" + ClassUpCardIDCount;
                        case "ClassUpCardID":
                            // Same position-based access as ObtainedCardID, but over the class-up
                            // card group; a caller would normally ask ClassUpCardIDCount first and
                            // loop positions 0 to count-1.
                            if (!int.TryParse(Arg2, out IntParamter)) { return Error_IntParamterFailed(); }
                            return Manager.GetClassUpCardIDGroupByPos(IntParamter);

                    }


                    break;

                case "PlayerHomeBannerInfo"://プレイヤーホームバナー
                    PlayerHomeBannerData PlayerHomeBannerTakeData = null;
                    // For any Arg1 other than the count and position queries, Arg2 is read as a
                    // banner ID and resolved once, before the switch, so each field case below can
                    // use the row directly. Because this runs first, an unknown Arg1 with a bad or
                    // unknown Arg2 returns an error string instead of reaching null.
                    if ((Arg1 != "HomeBannerCount") && (Arg1 != "HomeBannerID"))
                    {
                        if (!int.TryParse(Arg2, out IntParamter)) { return Error_IntParamterFailed(); }
                        PlayerHomeBannerTakeData = null;
                        PlayerHomeBannerTakeData = Manager.GetHomeBannerByID(IntParamter);
                        // A missing banner ID ends the call with the lookup error carrying that
                        // ID, so the field cases below never see a null row.
                        if (PlayerHomeBannerTakeData == null) { return Error_DataParseFailedByIntParamter(IntParamter); }
                    }
                    switch (Arg1)
                    {
                        case "HomeBannerCount":
                            int PlayerHomeBannersCount = Manager.GetHomeBannersCount();
                            return "" + PlayerHomeBannersCount;
                        case "HomeBannerID":
                            // Here Arg2 is a position in the manager's sorted banner list, not an
                            // ID. The answer is the ID stored at that position, which the caller
                            // then passes back as Arg2 for TypeCode, TargetID or BannerFileName.
                            if (!int.TryParse(Arg2, out IntParamter)) { return Error_IntParamterFailed(); }
                            PlayerHomeBannerTakeData = null;
                            PlayerHomeBannerTakeData = Manager.GetHomeBannerFromSortedHomeBannerList(IntParamter);//ソートされたものから取得
                            if (PlayerHomeBannerTakeData == null) { return Error_DataParseFailedByIntParamter(IntParamter); }
                            int HomeBannerID = PlayerHomeBannerTakeData.GetHomeBannerID();
                            return "" + HomeBannerID;
                        case "TypeCode":
                            // PlayerHomeBannerTakeData is non-null here because the pre-switch
                            // lookup succeeded. This local TypeCode holds the banner's own code,
                            // not the category selector.
                            int TypeCode = PlayerHomeBannerTakeData.GetTypeCode();
                            return "" + TypeCode;
                        case "TargetID":
                            int TargetID = PlayerHomeBannerTakeData.GetTargetID();
                            return "" + TargetID;
                        case "BannerFileName":
                            // "" + turns a null file name into an empty string rather than null.
                            return "" + PlayerHomeBannerTakeData.GetBannerFileName();
                    }
                    break;

                case "PlayerHomeSetting"://ホーム設定
                    switch (Arg1)
                    {
                        // Only one home setting is answered; any other Arg1 breaks out and returns
                        // null.
                        case "GachaIDSelection":
                            int GachaIDSelection = Manager.GetGachaIDSelection();
                            return "" + GachaIDSelection;
                    }
                    break;

                case "PlayerNoticeInfo"://お知らせ通知

                    PlayerNoticeData PlayerNoticeTakeData = null;
                    // Notices use the same two-step scheme as banners. Every Arg1 except
                    // NoticeCount and NoticeID needs a numeric notice ID in Arg2 and resolves it
                    // here before the field switch.
                    if ((Arg1 != "NoticeCount") && (Arg1 != "NoticeID"))
                    {
                        if (!int.TryParse(Arg2, out IntParamter)) { return Error_IntParamterFailed(); }
                        PlayerNoticeTakeData = null;
                        PlayerNoticeTakeData = Manager.GetNoticeByID(IntParamter);
                        if (PlayerNoticeTakeData == null) { return Error_DataParseFailedByIntParamter(IntParamter); }
                    }
                    switch (Arg1)
                    {
                        case "NoticeCount":
                            int NoticesCount = Manager.GetNoticesCount();
                            return "" + NoticesCount;
                        case "NoticeID":
                            // Arg2 is a position in the sorted notice list; the notice ID found
                            // there is returned for later field queries.
                            if (!int.TryParse(Arg2, out IntParamter)) { return Error_IntParamterFailed(); }
                            PlayerNoticeTakeData = null;
                            PlayerNoticeTakeData = Manager.GetNoticeFromSortedNoticeList(IntParamter);//ソートされたものから取得
                            if (PlayerNoticeTakeData == null) { return Error_DataParseFailedByIntParamter(IntParamter); }
                            int NoticeID = PlayerNoticeTakeData.GetNoticeID();
                            return "" + NoticeID;
                        case "OpenedTime":
                            // Time, title, content and file name are passed through "" +, so a
                            // null field comes back as "" while a numeric field becomes its
                            // decimal text.
                            return "" + PlayerNoticeTakeData.GetOpenedTime();
                        case "TypeCode":
                            int TypeCode = PlayerNoticeTakeData.GetTypeCode();
                            return "" + TypeCode;
                        case "Title":
                            return "" + PlayerNoticeTakeData.GetTitle();
                        case "Content":
                            return "" + PlayerNoticeTakeData.GetContent();
                        case "BannerFileName":
                            return "" + PlayerNoticeTakeData.GetBannerFileName();
                    }
                    break;
                case "PlayerPresentInfo"://プレゼントボックス
                    switch (Arg1)
                    {
                        // Present box counters come straight from the manager with no arguments.
                        // Booleans print in .NET's "True"/"False" form through "" +.
                        case "CardCountIsOver":
                            var CardCountIsOver = Manager.GetCardCountIsOver();
                            return "" + CardCountIsOver;

                        case "NotRecieveCount":
                            var NotRecieveCount = Manager.GetNotRecieveCount();
                            return "" + NotRecieveCount;

                        case "EndTimeSoonCount":
                            var EndTimeSoonCount = Manager.GetEndTimeSoonCount();
                            return "" + EndTimeSoonCount;

                    }
                    break;
                case "PlayerPresentListInfo"://プレゼントリスト
                    PlayerPresentData PlayerPresentTakeData = null;
                    // The present list follows the banner and notice pattern. Field queries need a
                    // present ID in Arg2, resolved once here; PresentCount and PresentID skip the
                    // lookup.
                    if ((Arg1 != "PresentCount") && (Arg1 != "PresentID"))
                    {
                        if (!int.TryParse(Arg2, out IntParamter)) { return Error_IntParamterFailed(); }
                        PlayerPresentTakeData = null;
                        PlayerPresentTakeData = Manager.GetPresentByID(IntParamter);
                        if (PlayerPresentTakeData == null) { return Error_DataParseFailedByIntParamter(IntParamter); }
                    }
                    switch (Arg1)
                    {
                        case "PresentCount":
                            int PresentsCount = Manager.GetPresentsCount();
                            return "" + PresentsCount;
                        case "PresentID":
                            // Position into the sorted present list, returning the present ID at
                            // that spot.
                            if (!int.TryParse(Arg2, out IntParamter)) { return Error_IntParamterFailed(); }
                            PlayerPresentTakeData = null;
                            PlayerPresentTakeData = Manager.GetPresentFromSortedPresentList(IntParamter);//ソートされたものから取得
                            if (PlayerPresentTakeData == null) { return Error_DataParseFailedByIntParamter(IntParamter); }
                            int PresentID = PlayerPresentTakeData.GetPresentID();
                            return "" + PresentID;
                        case "DropTypeCode":
                            int DropTypeCode = PlayerPresentTakeData.GetDropTypeCode();
                            return "" + DropTypeCode;
                        case "TargetID":
                            int TargetID = PlayerPresentTakeData.GetTargetID();
                            return "" + TargetID;
                        case "TargetCount":
                            int TargetCount = PlayerPresentTakeData.GetTargetCount();
                            return "" + TargetCount;
                        case "PresentName":
                            return "" + PlayerPresentTakeData.GetPresentName();
                        case "Message":
                            return "" + PlayerPresentTakeData.GetMessage();
                        // Created and end times are returned in whatever form the present data
                        // holds them, converted only by "" +.
                        case "CreatedTime":
                            return "" + PlayerPresentTakeData.GetCreatedTime();
                        case "EndTime":
                            return "" + PlayerPresentTakeData.GetEndTime();
                        case "StatusCode":
                            int StatusCode = PlayerPresentTakeData.GetStatusCode();
                            return "" + StatusCode;
                    }
                    break;
                case "PlayerPresentIPListInfo"://プレゼントIPリスト

                    PlayerIPData PlayerPresentIPTakeData = null;
                    // The IP list uses the same count, position and ID scheme. IPCount and IPID
                    // bypass the up-front ID lookup, and every other field needs an existing IP ID
                    // in Arg2.
                    if ((Arg1 != "IPCount") && (Arg1 != "IPID"))
                    {
                        if (!int.TryParse(Arg2, out IntParamter)) { return Error_IntParamterFailed(); }
                        PlayerPresentIPTakeData = null;
                        PlayerPresentIPTakeData = Manager.GetIPByID(IntParamter);
                        if (PlayerPresentIPTakeData == null) { return Error_DataParseFailedByIntParamter(IntParamter); }
                    }
                    switch (Arg1)
                    {
                        case "IPCount":
                            int IPsCount = Manager.GetIPsCount();
                            return "" + IPsCount;
                        case "IPID":
                            // Arg2 is a position in the sorted IP list; the IP's own ID is
                            // returned for use in the field queries.
                            if (!int.TryParse(Arg2, out IntParamter)) { return Error_IntParamterFailed(); }
                            PlayerPresentIPTakeData = null;
                            PlayerPresentIPTakeData = Manager.GetIPFromSortedIPList(IntParamter);//ソートされたものから取得
                            if (PlayerPresentIPTakeData == null) { return Error_DataParseFailedByIntParamter(IntParamter); }
                            int PlayerPresentIPID = PlayerPresentIPTakeData.GetIPID();
                            return "" + PlayerPresentIPID;
                        case "FromUserNickName":
                            return "" + PlayerPresentIPTakeData.GetFromUserNickName();
                        case "FromCardID":
                            return "" + PlayerPresentIPTakeData.GetFromCardID();
                        case "CreatedTime":
                            return "" + PlayerPresentIPTakeData.GetCreatedTime();
                        case "EndTime":
                            return "" + PlayerPresentIPTakeData.GetEndTime();
                        case "StatusCode":
                            int PlayerPresentIPStatusCode = PlayerPresentIPTakeData.GetStatusCode();
                            return "" + PlayerPresentIPStatusCode;
                    }
                    break;
                case "PlayerFriendInfo"://フレンド
                    switch (Arg1)
                    {
                        // Both friend counters are read directly from the manager with no argument
                        // parsing.
                        case "AppliedCount":
                            var ApplyCount = Manager.GetAppliedCount();
                            return "" + ApplyCount;
                        case "SendableCount":
                            var SendableCount = Manager.GetSendableCount();
                            return "" + SendableCount;
                    }
                    break;
                case "PlayerSpotTalkInfo"://スポットトーク
                    PlayerSpotTalkData PlayerSpotTalkTakeData = null;
                    // Spot talks follow the same scheme: a count, an ID by sorted position, and
                    // then only TalkStatusCode as a field keyed by spot-talk ID.
                    if ((Arg1 != "SpotTalkCount") && (Arg1 != "SpotTalkID"))
                    {
                        if (!int.TryParse(Arg2, out IntParamter)) { return Error_IntParamterFailed(); }
                        PlayerSpotTalkTakeData = null;
                        PlayerSpotTalkTakeData = Manager.GetSpotTalkByID(IntParamter);
                        if (PlayerSpotTalkTakeData == null) { return Error_DataParseFailedByIntParamter(IntParamter); }
                    }
                    switch (Arg1)
                    {
                        case "SpotTalkCount":
                            int SpotTalkCount = Manager.GetSpotTalksCount();
                            return "" + SpotTalkCount;
                        case "SpotTalkID":
                            // Arg2 is a position in the sorted spot-talk list, and the spot-talk
                            // ID at that position is the answer.
                            if (!int.TryParse(Arg2, out IntParamter)) { return Error_IntParamterFailed(); }
                            PlayerSpotTalkTakeData = null;
                            PlayerSpotTalkTakeData = Manager.GetSpotTalkFromSortedSpotTalkList(IntParamter);//ソートされたものから取得
                            if (PlayerSpotTalkTakeData == null) { return Error_DataParseFailedByIntParamter(IntParamter); }
                            int PlayerSpotTalkID = PlayerSpotTalkTakeData.GetSpotTalkID();
                            return "" + PlayerSpotTalkID;
                        case "TalkStatusCode":
                            int PlayerSpotTalkStatusCode = PlayerSpotTalkTakeData.GetTalkStatusCode();
                            return "" + PlayerSpotTalkStatusCode;
                    }
                    break;
                case "PlayerBGInfo"://背景所持情報
                    switch (Arg1)
                    {
                        case "MyBgCount":
                            var MyBgCount = Manager.GetMyBgIDCount();
                            return "" + MyBgCount;
                        case "MyBgID":
                            // Arg2 is a position into the player's owned-background list, passed
                            // straight to the manager, which decides what happens for an
                            // out-of-range position.
                            if (!int.TryParse(Arg2, out IntParamter)) { return Error_IntParamterFailed(); }
                            return "" + Manager.GetMyBgIDByPos(IntParamter);
                    }
                    break;

                case "PlayerBGMInfo":
                    switch (Arg1)
                    {
                        case "MyBgmCount":
                            var MyBgmCount = Manager.GetMyBgmIDCount();
                            return "" + MyBgmCount;
                        case "MyBgmID":
                            // Same position-based access as MyBgID, over the owned BGM list.
                            if (!int.TryParse(Arg2, out IntParamter)) { return Error_IntParamterFailed(); }
                            return "" + Manager.GetMyBgmIDByPos(IntParamter);
                    }
                    break;

                case "PlayerTitleInfo"://称号所持情報
                    switch (Arg1)
                    {
                        case "MyTitleCount":
                            var MyTitleCount = Manager.GetMyTitleIDCount();
                            return "" + MyTitleCount;
                        case "MyTitleID":
                            // Owned titles are read by position; MyTitleCount gives the upper
                            // bound for a caller's loop.
                            if (!int.TryParse(Arg2, out IntParamter)) { return Error_IntParamterFailed(); }
                            return "" + Manager.GetMyTitleIDByPos(IntParamter);
                    }
                    break;
                case "PlayerNewTitleInfo":
                    switch (Arg1)
                    {
                        case "NewTitleCount":
                            var NewTitleCount = Manager.GetNewTitleIDCount();
                            return "" + NewTitleCount;
                        case "NewTitleID":
                            // New titles are read by position in the same way as owned titles.
                            if (!int.TryParse(Arg2, out IntParamter)) { return Error_IntParamterFailed(); }
                            return "" + Manager.GetNewTitleIDByPos(IntParamter);
                    }
                    break;
                case "PlayerStoryInfo"://ストーリー情報
                    switch (Arg1)
                    {
                        case "UnreadStoryCount":
                            // Only the unread-story counter is answered in this category; any
                            // other Arg1 yields null.
                            var UnreadStoryCount = Manager.GetUnreadStoryCount();
                            return "" + UnreadStoryCount;
                    }
                    break;
                case "PlayerBasicInfo"://基本情報
                    switch (Arg1)
                    {
                        case "NowTime":
                            // NowTime, FirstName, LastName and NickName are returned without "" +,
                            // so a null from the manager stays null. Comment and Title below are
                            // wrapped and turn null into "".
                            return Manager.GetNowTime();
                        case "EventID":
                            var EventID = Manager.GetEventID();
                            return "" + EventID;
                        case "EventPoint":
                            var EventPoint = Manager.GetEventPoint();
                            return "" + EventPoint;
                        case "TotalEventPoint":
                            var TotalEventPoint = Manager.GetTotalEventPoint();
                            return "" + TotalEventPoint;
                        case "FirstName":
                            return Manager.GetFirstName();
                        case "LastName":
                            return Manager.GetLastName();
                        case "NickName":
                            return Manager.GetNickName();
                        case "Comment":
                            return "" + Manager.GetComment();
                        case "Title":
                            var Title = Manager.GetTitle();
                            return "" + Title;
                        case "BirthMonth":
                            return "" + Manager.GetBirthMonth();
                        case "BirthDay":
                            return "" + Manager.GetBirthDay();
                        case "RankExp":
                            var RankExp = Manager.GetTotalExp();
                            return "" + RankExp;
                        case "RankInfo":
                            UserRankTableLineData RankCurrentTableData = null;
                            UserRankTableLineData RankNextTableData = null;
                            UserRankTableLineData RankEndTableData = null;
                            // An empty user-rank table returns the CSV error before any row lookup
                            // is tried.
                            if (SingletonMonoBehaviour<TotalDataManager>.Instance.Table_UserRanks.UserRankTableData.Count == 0) { return Error_CSVTable_Error(); }
                            // The current row is the one the table selects for the player's total
                            // exp; without it no rank field can be computed, so its absence
                            // returns the current-level error carrying that exp.
                            RankCurrentTableData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_UserRanks.GetUserRankTableLineData_Current_ByExp(Manager.GetTotalExp());
                            if (RankCurrentTableData == null) { return Error_EXP_CurrentLevelData_Loss(Manager.GetTotalExp()); }
                            // The next row is not checked for null. At the top rank it may be
                            // null, and it is handed to DataStatusComputer as it is.
                            RankNextTableData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_UserRanks.GetUserRankTableLineData_Next_ByExp(Manager.GetTotalExp());
                            RankEndTableData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_UserRanks.GetUserRankTableLineData_MAX();
                            // The max-rank row is required for every Arg2 sub-field, not only
                            // RankExpToMaxLevel, so its absence fails the whole query.
                            if (RankEndTableData == null) { return Error_EXP_MAXLevelData_Loss(); }
                            DataStatusComputer RankDataStatusComputer = new DataStatusComputer();
                            // ParseLineData must run before any Get* call below, because the
                            // status, from-start, cage and remained values are all read from this
                            // computer after parsing exp against the current and next rows.
                            RankDataStatusComputer.ParseLineData(Manager.GetTotalExp(), RankCurrentTableData, RankNextTableData);

                            // Arg2 names the sub-field here, not a number. An unrecognised name
                            // breaks out and returns null.
                            switch (Arg2)
                            {
                                case "Rank"://ランク
                                    var RankTable = RankCurrentTableData.GetRank();
                                    return "" + RankTable;
                                case "RankExpToMaxLevel":
                                    // Distance to the max rank is the max row's start exp minus
                                    // total exp; for example, a max start of 50000 and total exp
                                    // of 42000 gives "8000".
                                    var RankExpToMax = RankEndTableData.GetRankStartExp() - Manager.GetTotalExp();
                                    return "" + RankExpToMax;
                                case "RankExpStatus":
                                    var RankExpStatus = RankDataStatusComputer.GetStatus();
                                    return "" + RankExpStatus;
                                case "RankExpFromStart":
                                    var RankExpFromStart = RankDataStatusComputer.GetFromStart();
                                    return "" + RankExpFromStart;
                                case "RankExpToEnd":
                                    var RankExpToEnd = RankDataStatusComputer.GetCurrentCage();
                                    return "" + RankExpToEnd;
                                case "RankExpRemained":
                                    var RankExpRemained = RankDataStatusComputer.GetRemained();
                                    return "" + RankExpRemained;
                            }
                            break;
                        case "UnitRankExp":
                            UnitType GetUnitRankExpUnitType = UnitType.WrongCode;
                            int UnitID = -1;
                            PlayerUnitData UnitRankExpTakeData = null;
                            // Arg2 is an integer unit code. It goes through CodeDefManager to a
                            // UnitType, and WrongCode rejects it. The UnitType is then turned back
                            // into an integer code, and that normalised code is the key used for
                            // GetUnitData.
                            if (!int.TryParse(Arg2, out IntParamter)) { return Error_IntParamterFailed(); }
                            GetUnitRankExpUnitType = SingletonMonoBehaviour<CodeDefManager>.Instance.GetUnitTypeFromIntCodeUserSideOnly(IntParamter);
                            if (GetUnitRankExpUnitType == UnitType.WrongCode) { return Error_DataParseFailedByIntParamter(IntParamter); }
                            UnitID = SingletonMonoBehaviour<CodeDefManager>.Instance.GetIntCodeFromUnitType(GetUnitRankExpUnitType);
                            UnitRankExpTakeData = Manager.GetUnitData(UnitID);
                            // A unit with no player data returns the lookup error with the
                            // normalised unit code rather than the raw Arg2.
                            if (UnitRankExpTakeData == null) { return Error_DataParseFailedByIntParamter(UnitID); }
                            int UnitRankExpTakeDataStatus = UnitRankExpTakeData.GetTotalExp();
                            return "" + UnitRankExpTakeDataStatus;

                        case "UnitRankInfo":
                            UnitType GetUnitRankUnitType = UnitType.WrongCode;
                            int UnitID2 = -1;
                            PlayerUnitData UnitRankTakeData = null;
                            // Unlike UnitRankExp, the unit code comes from Arg3 and Arg2 picks the
                            // sub-field. The same parsed Arg3 value is also used below as
                            // CardIDOrCharaID for the unit-rank table.
                            if (!int.TryParse(Arg3, out IntParamter)) { return Error_IntParamterFailed(); }
                            GetUnitRankUnitType = SingletonMonoBehaviour<CodeDefManager>.Instance.GetUnitTypeFromIntCodeUserSideOnly(IntParamter);
                            if (GetUnitRankUnitType == UnitType.WrongCode) { return Error_DataParseFailedByIntParamter(IntParamter); }
                            UnitID2 = SingletonMonoBehaviour<CodeDefManager>.Instance.GetIntCodeFromUnitType(GetUnitRankUnitType);
                            UnitRankTakeData = Manager.GetUnitData(UnitID2);
                            if (UnitRankTakeData == null) { return Error_DataParseFailedByIntParamter(UnitID2); }

                            int CardIDOrCharaID = IntParamter;
                            MST_U_Rank_TableLineData UnitRankCurrentTableData = null;
                            MST_U_Rank_TableLineData UnitRankNextTableData = null;
                            MST_U_Rank_TableLineData UnitRankEndTableData = null;
                            // An empty unit-rank table returns the CSV error before any lookup is
                            // tried.
                            if (SingletonMonoBehaviour<TotalDataManager>.Instance.Table_U_Ranks.MST_U_Rank_TableData.Count == 0) { return Error_CSVTable_Error(); }
                            // The unit-rank rows are keyed by the Arg3 value and the unit's own
                            // total exp, not the player's. The next row is not checked for null
                            // and may be null at the last unit rank.
                            UnitRankCurrentTableData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_U_Ranks.GetCurrentUnitRankDataByExp(CardIDOrCharaID, UnitRankTakeData.GetTotalExp());
                            if (UnitRankCurrentTableData == null) { return Error_EXP_CurrentLevelData_Loss(UnitRankTakeData.GetTotalExp()); }
                            UnitRankNextTableData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_U_Ranks.GetNextUnitRankDataByExp(CardIDOrCharaID, UnitRankTakeData.GetTotalExp());
                            UnitRankEndTableData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_U_Ranks.GetLastUnitRankData(CardIDOrCharaID);
                            if (UnitRankEndTableData == null) { return Error_EXP_MAXLevelData_Loss(); }
                            DataStatusComputer UnitRankDataStatusComputer = new DataStatusComputer();
                            // As with the player rank, the computer must parse before the switch
                            // reads the exp progress values from it.
                            UnitRankDataStatusComputer.ParseLineData(UnitRankTakeData.GetTotalExp(), UnitRankCurrentTableData, UnitRankNextTableData);
                            switch (Arg2)
                            {
                                case "Rank"://ランク
                                    var UnitRankTable = UnitRankCurrentTableData.GetUnitRank();
                                    return "" + UnitRankTable;
                                case "RankExpToMaxLevel":
                                    // For example, a last unit rank starting at 9000 exp with a
                                    // unit total of 6500 gives "2500".
                                    var UnitRankExpToMax = UnitRankEndTableData.GetUnitRankStartExp() - UnitRankTakeData.GetTotalExp();
                                    return "" + UnitRankExpToMax;
                                case "RankExpStatus":
                                    var UnitRankExpStatus = UnitRankDataStatusComputer.GetStatus();
                                    return "" + UnitRankExpStatus;
                                case "RankExpFromStart":
                                    var UnitRankExpFromStart = UnitRankDataStatusComputer.GetFromStart();
                                    return "" + UnitRankExpFromStart;
                                case "RankExpToEnd":
                                    var UnitRankExpToEnd = UnitRankDataStatusComputer.GetCurrentCage();
                                    return "" + UnitRankExpToEnd;
                                case "RankExpRemained":
                                    var UnitRankExpRemained = UnitRankDataStatusComputer.GetRemained();
                                    return "" + UnitRankExpRemained;
                            }
                            break;

                        case "Money1":
                            var Money = Manager.GetMoney1();
                            return "" + Money;
                        case "Money2":
                            var Money2 = Manager.GetMoney2();
                            return "" + Money2;
                        case "Money3Paid":
                            var Money3Paid = Manager.GetMoney3Paid();
                            return "" + Money3Paid;
                        case "Money3Free":
                            var Money3Free = Manager.GetMoney3Free();
                            return "" + Money3Free;
                        case "Money3":
                            // The combined balance adds the paid and free parts; for example, 120
                            // paid and 30 free returns "150".
                            var Money3 = Manager.GetMoney3Paid() + Manager.GetMoney3Free();
                            return "" + Money3;

                    }
                    break;
                case "PlayerGameInfo"://GameInfo
                    switch (Arg1)
                    {
                        case "G1Stamina":
                            // Current G1 stamina is read directly; the max is not stored on the
                            // player and comes from the rank table in the next case.
                            int G1Stamina = Manager.GetG1Stamina();
                            return "" + G1Stamina;

                        case "G1StaminaMax":
                            UserRankTableData = null;
                            if (SingletonMonoBehaviour<TotalDataManager>.Instance.Table_UserRanks.UserRankTableData.Count == 0) { return Error_CSVTable_Error(); }
                            // The G1 stamina cap depends on the player's rank, so the row for the
                            // current total exp is fetched into the shared field before reading
                            // its cap.
                            UserRankTableData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_UserRanks.GetUserRankTableLineData_Current_ByExp(Manager.GetTotalExp());
                            if (UserRankTableData == null) { return Error_EXP_CurrentLevelData_Loss(Manager.GetTotalExp()); }
                            return "" + UserRankTableData.GetG1StaminaMax();

                        case "G1StaminaTmpStatus":
                            UserRankTableData = null;
                            if (SingletonMonoBehaviour<TotalDataManager>.Instance.Table_UserRanks.UserRankTableData.Count == 0) { return Error_CSVTable_Error(); }
                            UserRankTableData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_UserRanks.GetUserRankTableLineData_Current_ByExp(Manager.GetTotalExp());
                            if (UserRankTableData == null) { return Error_EXP_CurrentLevelData_Loss(Manager.GetTotalExp()); }
                            // Integer percentage of the temporary stamina against the cap. For
                            // example, 37 of 120 gives 3700 / 120 = 30. A cap of 0 returns null
                            // instead of dividing.
                            var G1StaminaTmpStatus = (UserRankTableData.GetG1StaminaMax()==0) ? null : "" + (Manager.GetG1StaminaTmp() * 100 / UserRankTableData.GetG1StaminaMax());
                            return G1StaminaTmpStatus;

                        case "G1StaminaTotalRecoveryTime":
                            DataTimer G1StaminaTotalRecoveryTimer = new DataTimer();

                            int G1StaminaMax;
                            // Calls Take again with only Arg1 set. This reaches the G1StaminaMax
                            // case only because TypeCode is still "PlayerGameInfo". If that call
                            // returns an error string or null, the parse fails and this case
                            // returns null.
                            if (!int.TryParse(Take("G1StaminaMax"), out G1StaminaMax)) { return null; }
                            if (G1StaminaMax <= 0) { return null; }//例外回避コード

                            // Temporary stamina at or above the cap counts as full, even when it
                            // overflows the cap.
                            if (G1StaminaMax <= Manager.GetG1StaminaTmp())
                            {
                                return "0";
                            }//全快しているなら0を返す

                            // Worked example: a cap of 120 and temporary stamina of 117 gives (120
                            // - 117 - 1) * 300 = 600 seconds for the two whole units after the one
                            // in progress. The unit in progress is covered by the timer difference
                            // added below.
                            int G1StaminaRecoveryNeedTime = (G1StaminaMax - Manager.GetG1StaminaTmp() - 1) * 300; //スタミナが溢れていないなら、回復時間を算出。（MAX値から現状値を引いた回数×5分を結果値に足し合わせる。） マジックナンバー300は要定数化余地あり  》》　MAXから現状ではプラス１しか回復しないとは限らないので、自然回復でも減算が正しい (199-200)*300とかだと回復量足りず出力が負値に
                            // The difference runs from now to the next G1 recovery time. Now is
                            // read through the singleton's player data manager, the same object as
                            // Manager while the link is current.
                            G1StaminaTotalRecoveryTimer.DiffString(SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetNowTime(), Manager.GetG1NextRecoveryTime());

                            switch (G1StaminaTotalRecoveryTimer.GetDiffResultState())
                            {
                                case DataTimerDiffState.State_NegativeDiff:
                                    // In the negative state the timer adds nothing and only the
                                    // whole-unit seconds are returned; 600 in the example above.
                                    return G1StaminaRecoveryNeedTime.ToString();
                                case DataTimerDiffState.State_Normal:
                                    // In the normal state the difference is added unscaled, so it
                                    // is treated as seconds. For example, 125 plus 600 returns
                                    // "725".
                                    int G1StaminaRecoverySumTimeToSeconndly4 = (G1StaminaTotalRecoveryTimer.GetDiffResultTime() + G1StaminaRecoveryNeedTime);
                                    return G1StaminaRecoverySumTimeToSeconndly4.ToString();
                                case DataTimerDiffState.State_MoreThan1Day:
                                    // In the day state the difference is scaled by 86400 seconds
                                    // per unit; for example, 2 gives 172800 + 600 = 172800 + 600,
                                    // which is "173400".
                                    int G1StaminaRecoverySumTimeToSeconndly3 = (G1StaminaTotalRecoveryTimer.GetDiffResultTime() * 24 * 60 * 60 + G1StaminaRecoveryNeedTime);
                                    return G1StaminaRecoverySumTimeToSeconndly3.ToString();
                                case DataTimerDiffState.State_MoreThan1Month:
                                    // In the month state each unit counts as 30 days, or 2592000
                                    // seconds, before the whole-unit time is added.
                                    int G1StaminaRecoverySumTimeToSeconndly2 = (G1StaminaTotalRecoveryTimer.GetDiffResultTime() * 24 * 60 * 60 * 30 + G1StaminaRecoveryNeedTime);
                                    return G1StaminaRecoverySumTimeToSeconndly2.ToString();
                                case DataTimerDiffState.State_MoreThan1Year:
                                    // In the year state each unit counts as 365 days, or 31536000
                                    // seconds, before the whole-unit time is added.
                                    int G1StaminaRecoverySumTimeToSeconndly1 = (G1StaminaTotalRecoveryTimer.GetDiffResultTime() * 24 * 60 * 60 * 365 + G1StaminaRecoveryNeedTime);
                                    return G1StaminaRecoverySumTimeToSeconndly1.ToString();
                                default:
                                    // Any other timer state yields null rather than a time.
                                    return null;
                            }

                        case "G1StaminaStatus":
                            UserRankTableData = null;
                            if (SingletonMonoBehaviour<TotalDataManager>.Instance.Table_UserRanks.UserRankTableData.Count == 0) { return Error_CSVTable_Error(); }
                            UserRankTableData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_UserRanks.GetUserRankTableLineData_Current_ByExp(Manager.GetTotalExp());

                            if (UserRankTableData == null) { return Error_EXP_CurrentLevelData_Loss(Manager.GetTotalExp()); }
                            // The same percentage rule as the temporary status, but with current
                            // stamina. For example, 90 of 120 gives "75", and a cap of 0 gives
                            // null.
                            var G1StaminaStatus = (UserRankTableData.GetG1StaminaMax()==0) ? null : "" + (Manager.GetG1Stamina() * 100 / UserRankTableData.GetG1StaminaMax())  ;
                            return G1StaminaStatus;

                        case "G1NextRecoveryTime":
                            var G1NextRecoveryTime = Manager.GetG1NextRecoveryTime();
                            return "" + G1NextRecoveryTime;
                        case "G1FeverStatusCode":
                            var G1FeverStatusCode = Manager.GetG1FeverStatusCode();
                            return "" + G1FeverStatusCode;

                        case "G1FeverEndTime":
                            var G1FeverEndTime = Manager.GetG1FeverEndTime();
                            return "" + G1FeverEndTime;
                        case "G1FeverValue":
                            var G1FeverValue = Manager.GetG1FeverValue();
                            return "" + G1FeverValue;
                        case "G1HappyStatusCode":
                            var G1HappyStatusCode = Manager.GetG1HappyStatusCode();
                            return "" + G1HappyStatusCode;

                        case "G1HappyEndTime":
                            var G1HappyEndTime = Manager.GetG1HappyEndTime();
                            return "" + G1HappyEndTime;
                        case "G1HappyValue":
                            var G1HappyValue = Manager.GetG1HappyValue();
                            return "" + G1HappyValue;
                        case "G1EuphoriaStatus":
                            var G1EuphoriaStatus = Manager.GetG1EuphoStatusCode();
                            return "" + G1EuphoriaStatus;

                        case "G1PlayingFlag":
                            var G1PlayingFlag = Manager.GetG1PlayingFlag();
                            return "" + G1PlayingFlag;

                        case "G1StageID":
                            var G1StageID = Manager.GetG1StageID();
                            return "" + G1StageID;
                        case "G1PartyNo":
                            var G1PartyNo = Manager.GetG1PartyNo();
                            return "" + G1PartyNo;
                        case "G1DispMyCardID":
                            var G1DispMyCardID = Manager.GetG1DispMyCardID();
                            return "" + G1DispMyCardID;

                        case "G1DispMyCardID_Previous":
                            var G1DispMyCardID_Previous = Manager.GetG1DispMyCardID_Previous();
                            return "" + G1DispMyCardID_Previous;
                        case "G1DispProgramID":
                            var G1DispProgramID = Manager.GetG1DispProgramID();
                            return "" + G1DispProgramID;

                        case "G1DispCastNo":
                            if (!int.TryParse(Arg2, out IntParamter)) { return Error_IntParamterFailed(); }
                            // Arg2 indexes the displayed cast list. Negative or too-large indexes
                            // return null rather than an error string, so callers can tell "out of
                            // range" apart from "not a number".
                            return (IntParamter < 0 || IntParamter >= Manager.GetG1DispCastNoList().Count) ? null : ("" + Manager.GetG1DispCastNoList()[IntParamter]);

                        case "G1DispCastNoCount":
                            // The list length is the bound for G1DispCastNo's index.
                            int G1DispCastNoCount = Manager.GetG1DispCastNoList().Count;
                            return "" + G1DispCastNoCount;
                        case "G1ActCount":
                            var G1ActCount = Manager.GetG1ActCount();
                            return "" + G1ActCount;
                        case "G1OccurredLuckyNo":
                            var G1OccurredLuckyNo = Manager.GetG1OccurredLuckyNo();
                            return "" + G1OccurredLuckyNo;

                        case "G1Score":
                            var G1Score = Manager.GetG1Score();
                            return "" + G1Score;

                        case "G1ActDropNo":
                            if (!int.TryParse(Arg2, out IntParamter)) { return Error_IntParamterFailed(); }
                            // Drop numbers are indexed like the cast list; an out-of-range index
                            // gives null.
                            return (IntParamter < 0 || IntParamter >= Manager.GetG1ActDropNoList().Count) ? null : ("" + Manager.GetG1ActDropNoList()[IntParamter]);

                          case "G1ActDropNoCount":
                            return "" + Manager.GetG1ActDropNoList().Count;

                        case "G1ActDropRowID":
                            int DropRawID = -1;
                            if (!int.TryParse(Arg2, out IntParamter)) { return Error_IntParamterFailed(); }
                            // Unlike G1ActDropNo, an out-of-range index here returns the lookup
                            // error with the index.
                            if (IntParamter < 0 || IntParamter >= Manager.GetG1ActDropNoList().Count) { return Error_DataParseFailedByIntParamter(IntParamter); }
                            DropRawID = Manager.GetG1ActDropNoList()[IntParamter];

                            int DropGroupID = -1;
                            MST_G1_Stage_TableLineData g1StageTableLineData = null;//リセットしとこ
                            // The stage being played supplies the drop group. It is read through
                            // the singleton's player data manager, the same object as Manager
                            // while the link is current.
                            int nowPlayingStageID = SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetG1StageID();
                            g1StageTableLineData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_G1Stages.GetG1StageDataByID(nowPlayingStageID);//今再生中のステージのデータ
                            if (g1StageTableLineData == null) { return Error_DataParseFailedByIntParamter(nowPlayingStageID); }
                            // The stage row's act drop ID is the drop group that the drop numbers
                            // in the list belong to.
                            DropGroupID = g1StageTableLineData.GetActDropID();

                            MST_Drop_TableLineData dropActTable = null;
                            dropActTable = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Drops.GetDropDataByDropGroupIDAndNo(DropGroupID, DropRawID);//dropテーブルから、今入ってるDropgroupIDかつ入ってるnoと一致するテーブルを見つける
                            // The first error call's result is dropped; the string actually
                            // returned is the error for the drop group ID.
                            if (dropActTable == null) { Error_DataParseFailedByIntParamter(DropRawID); return Error_DataParseFailedByIntParamter(DropGroupID); }
                            return "" + dropActTable.GetDropRowID();

                        case "G2Stamina":
                            int G2Stamina = Manager.GetG2Stamina();
                            return "" + G2Stamina;

                        case "G2StaminaMax":
                            // The G2 cap is read straight from the player data, not from the rank
                            // table as the G1 cap is.
                            return "" + Manager.GetG2StaminaMax();

                        case "G2StaminaTotalRecoveryTime":
                            DataTimer G2StaminaTotalRecoveryTimer = new DataTimer();

                            // There is no zero-or-negative guard here as there is for G1; a cap at
                            // or below the temporary value simply returns "0".
                            if (Manager.GetG2StaminaMax()<= Manager.GetG2StaminaTmp()) { return "0"; }//既に回復してるなら※三項でもいいね

                            // Worked example: a cap of 5 and temporary stamina of 2 gives (5 - 2 -
                            // 1) * 1800 = 3600 seconds for the one whole unit after the unit in
                            // progress.
                            int G2Stamina2RecoveryNeedTime = (Manager.GetG2StaminaMax() - Manager.GetG2StaminaTmp() - 1) * 30* 60; //スタミナが溢れていないなら、回復時間を算出。（MAX値から現状値を引いた回数×30分を結果値に足し合わせる。）
                            // The difference from now to the next G2 recovery time is scaled by
                            // state exactly as in the G1 case, with 1800-second units in place of
                            // 300.
                            G2StaminaTotalRecoveryTimer.DiffString(SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetNowTime(), Manager.GetG2NextRecoveryTime());

                            switch (G2StaminaTotalRecoveryTimer.GetDiffResultState())
                            {
                                case DataTimerDiffState.State_NegativeDiff:
                                    return G2Stamina2RecoveryNeedTime.ToString();
                                case DataTimerDiffState.State_Normal:
                                    // For example, a normal-state difference of 900 seconds plus
                                    // 3600 returns "4500".
                                    int G2Stamina2RecoverySumTimeToSeconndly4 = (G2StaminaTotalRecoveryTimer.GetDiffResultTime() + G2Stamina2RecoveryNeedTime);
                                    return G2Stamina2RecoverySumTimeToSeconndly4.ToString();
                                case DataTimerDiffState.State_MoreThan1Day:
                                    int G2Stamina2RecoverySumTimeToSeconndly3 = (G2StaminaTotalRecoveryTimer.GetDiffResultTime() * 24 * 60 * 60 + G2Stamina2RecoveryNeedTime);
                                    return G2Stamina2RecoverySumTimeToSeconndly3.ToString();
                                case DataTimerDiffState.State_MoreThan1Month:
                                    int G2Stamina2RecoverySumTimeToSeconndly2 = (G2StaminaTotalRecoveryTimer.GetDiffResultTime() * 24 * 60 * 60 * 30 + G2Stamina2RecoveryNeedTime);
                                    return G2Stamina2RecoverySumTimeToSeconndly2.ToString();
                                case DataTimerDiffState.State_MoreThan1Year:
                                    int G2Stamina2RecoverySumTimeToSeconndly1 = (G2StaminaTotalRecoveryTimer.GetDiffResultTime() * 24 * 60 * 60 * 365 + G2Stamina2RecoveryNeedTime);
                                    return G2Stamina2RecoverySumTimeToSeconndly1.ToString();
                                default:
                                    return null;
                            }

                        case "G2StaminaStatus":
                            // Integer percentage of current G2 stamina against the stored cap; 3
                            // of 5 gives 300 / 5 = "60". A cap of 0 returns null.
                            var G2StaminaStatus = (Manager.GetG2StaminaMax() == 0) ? null : "" + (Manager.GetG2Stamina() * 100 / Manager.GetG2StaminaMax());
                            return G2StaminaStatus;

                        case "G2StaminaTmpStatus":
                            // The same percentage rule applied to the temporary G2 stamina value.
                            var G2StaminaTmpStatus = (Manager.GetG2StaminaMax() == 0) ? null : "" + (Manager.GetG2StaminaTmp() * 100 / Manager.GetG2StaminaMax());
                            return G2StaminaTmpStatus;

                        case "G2NextRecoveryTime":
                            var G2NextRecoveryTime = Manager.GetG2NextRecoveryTime();
                            return "" + G2NextRecoveryTime;

                        case "G2FeverStatusCode":
                            var G2FeverStatusCode = Manager.GetG2FeverStatusCode();
                            return "" + G2FeverStatusCode;

                        case "G2FeverEndTime":
                            var G2FeverEndTime = Manager.GetG2FeverEndTime();
                            return "" + G2FeverEndTime;
                      
                        case "G2WinsCount":
                            var G2WinsCount = Manager.GetG2WinsCount();
                            return "" + G2WinsCount;

                        case "G2PlayingFlag":
                            var G2PlayingFlag = Manager.GetG2PlayingFlag();
                            return "" + G2PlayingFlag;
                        case "G2LeagueID":
                            var G2LeagueID = Manager.GetG2LeagueID();
                            return "" + G2LeagueID;
                        
                        case "G2EpisodeID":
                            var G2EpisodeID = Manager.GetG2EpisodeID();
                            return "" + G2EpisodeID;
                        
                        case "G2PartyNo":
                            var G2PartyNo = Manager.GetG2PartyNo();
                            return "" + G2PartyNo;

                        case "G3MyCardID_1":
                            // The two G3 card slots are reported as stored. G3PairID below
                            // resolves them to a pair.
                            var G3MyCardID_1 = Manager.GetG3MyCardId_1();
                            return "" + G3MyCardID_1;

                        case "G3MyCardID_2":
                            var G3MyCardID_2 = Manager.GetG3MyCardId_2();
                            return "" + G3MyCardID_2;

                        case "G3PairID":
                            V2Data.CardData cardData1 = null;
                            V2Data.CardData cardData2 = null;
                            MST_Character_Card_TableLineData cardDatumTable = null;
                            MST_Character_Card_TableLineData cardDatumTable2 = null;

                            MST_Character_Pair_TableLineData UnityChanPairTableData = null;

                            // Each slot's card ID is looked up in V2Data.MemberDataManager. A
                            // missing card calls the error helper, drops its result and returns
                            // null.
                            cardData1 = SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.GetCard(Manager.GetG3MyCardId_1());
                            if (cardData1 == null) { Error_DataParseFailedByIntParamter(Manager.GetG3MyCardId_1()); return null; }

                            cardData2 = SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.GetCard(Manager.GetG3MyCardId_2());
                            if (cardData2 == null) { Error_DataParseFailedByIntParamter(Manager.GetG3MyCardId_2()); return null; }

                            cardDatumTable = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Cards.GetCardDataByCardID(cardData1.GetCardID());    // cardIDからプレイヤーデータをtakeしてきて、その結果が格納されてるはずなCardIDから、カードマスターのCardIDを探し出す。
                            if (cardDatumTable == null) { Error_CSVTable_Error_WithIntegerParam(cardData1.GetCardID()); return null; }     //  》　見つからないようなら、Directiondataにおかしな値がブレンドされている可能性がある。

                            cardDatumTable2 = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Cards.GetCardDataByCardID(cardData2.GetCardID());    // cardIDからプレイヤーデータをtakeしてきて、その結果が格納されてるはずなCardIDから、カードマスターのCardIDを探し出す。
                            if (cardDatumTable2 == null) { Error_CSVTable_Error_WithIntegerParam(cardData2.GetCardID()); return null; }     //  》　見つからないようなら、Directiondataにおかしな値がブレンドされている可能性がある。

                            // The lower of the two character IDs always becomes the first key,
                            // whatever slot each card is in.
                            int leastCastID = cardDatumTable.GetCharaID() < cardDatumTable2.GetCharaID() ? cardDatumTable.GetCharaID() : cardDatumTable2.GetCharaID();    //自キャラ1２のキャストIDのうち、数の小さい方
                            int bigCastID = cardDatumTable.GetCharaID()  < cardDatumTable2.GetCharaID() ?   cardDatumTable2.GetCharaID() : cardDatumTable.GetCharaID();  //自キャラ1２のキャストIDのうち、数の大きい方

                            // For example, character IDs 7 and 3 in either slot order both look up
                            // the pair (3, 7). Two cards of the same character look up (x, x).
                            UnityChanPairTableData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CharacterPairs.GetPairDataByPairCharaIDs(leastCastID, bigCastID);
                            // A character combination with no pair row returns null without
                            // calling any error helper.
                            if (UnityChanPairTableData == null) { return null; }

                            int PairID = UnityChanPairTableData.GetPairID();


                            return "" + PairID;

                        case "G3ClearPairIDsCount":
                            // The count bounds the index used by G3ClearPairIDs.
                            var G3ClearPairIDsCount = Manager.GetG3ClearPairIDsList().Count;
                            return "" + G3ClearPairIDsCount;

                        case "G3ClearPairIDs":
                            if (!int.TryParse(Arg2, out IntParamter)) { return Error_IntParamterFailed(); }
                            // Arg2 indexes the cleared pair list; a negative or too-large index
                            // gives null.
                            return (IntParamter < 0 || IntParamter >= Manager.GetG3ClearPairIDsList().Count) ? null : ("" + Manager.GetG3ClearPairIDsList()[IntParamter]);

                        case "G3PlayingFlag":
                            var G3PlayingFlag = Manager.GetG3PlayingFlag();
                            return "" + G3PlayingFlag;

                        case "G3FinishFlag":
                            if (Manager.GetG3PlayingFlag() != 1) { return "0"; }//プレイ中フラグが0なら、終了フラグもなにもないので
                            else
                            {

                                // Once the playing flag is 1, a missing current time or scheduled
                                // end also reports "not finished".
                                if (string.IsNullOrEmpty(Manager.GetNowTime()) || string.IsNullOrEmpty(Manager.GetG3ScheduledEndTime())) { return "0"; }//いまか終了時間が空っぽか

                                DataTimer DT = new DataTimer();
                                DT.DiffString(Manager.GetNowTime(), Manager.GetG3ScheduledEndTime());
                                // Only the negative difference from now to the scheduled end
                                // returns "1". The normal state and every longer-difference state
                                // return "0".
                                return DT.GetDiffResultState() == DataTimerDiffState.State_NegativeDiff ? "1" : "0";
                            }

                        case "G3StartTime":
                            var G3StartTime = Manager.GetG3StartTime();
                            return "" + G3StartTime;

                        case "G3ScheduledEndTime":
                            var G3ScheduledEndTime = Manager.GetG3ScheduledEndTime();
                            return "" + G3ScheduledEndTime;

                        case "G3StageID":
                            var G3StageID = Manager.GetG3StageID();
                            return "" + G3StageID;

                        case "G3ResultDropNoCount":
                            var G3ResultDropNoCount = Manager.GetG3ResultDropNoList().Count;
                            return "" + G3ResultDropNoCount;

                        case "G3ResultDropNo":
                            if (!int.TryParse(Arg2, out IntParamter)) { return Error_IntParamterFailed(); }
                            // Arg2 indexes the result drop number list; an out-of-range index
                            // gives null.
                            return (IntParamter < 0 || IntParamter >= Manager.GetG3ResultDropNoList().Count) ? null : ("" + Manager.GetG3ResultDropNoList()[IntParamter]);

                        case "G1StaminaTmp":
                            // The raw temporary G1 stamina, the same value the recovery-time and
                            // temporary-status cases use.
                            var G1StaminaTmpNow = Manager.GetG1StaminaTmp();
                            return "" + G1StaminaTmpNow;
                        
                        case "G2StaminaTmp":
                            var G2StaminaTmpNow = Manager.GetG2StaminaTmp();
                            return "" + G2StaminaTmpNow;

                    }
                    

                    break;

                case "UnitRankTableData"://最大いくらお金もらえるの？とか
                    MST_U_Rank_TableLineData UnitRankData = null;

                    // Both Arg2 and Arg3 must be integers before any lookup. Note the argument
                    // order: the Arg3 value is passed first and the Arg2 value second, and a
                    // failed lookup reports the Arg2 value. Unlike UnitRankInfo, no empty-table
                    // check is made here.
                    if (!int.TryParse(Arg2, out IntParamter)) { return Error_IntParamterFailed(); }
                    if (!int.TryParse(Arg3, out IntParamter2)) { return Error_IntParamterFailed(); }
                    UnitRankData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_U_Ranks.GetCurrentUnitRankDataByRank(IntParamter2, IntParamter);
                    if (UnitRankData == null) { return Error_DataParseFailedByIntParamter(IntParamter); }

                    // Arg1 picks which column of the unit-rank row is returned; an unknown name
                    // gives null.
                    switch (Arg1)
                    {
                        case "UnitRank":
                            return "" + UnitRankData.GetUnitRank();
                        case "Status":
                            return "" + UnitRankData.GetStatus();
                        case "UnitRankStartExp":
                            return "" + UnitRankData.GetUnitRankStartExp();
                        case "ReleaseScenarioID":
                            return "" + UnitRankData.GetReleaseScenarioID();
                        case "ReleaseStoryNo":
                            return "" + UnitRankData.GetReleaseStoryNo();
                        case "UnitRankUpRewardID":
                            return "" + UnitRankData.GetUnitRankUpRewardID();
                    }

                    break;

                case "PlayerRank":
                    UserRankTableLineData UserRankData = null;

                    // Arg2 is a player rank number, resolved against the user-rank master table
                    // rather than the player's exp.
                    if (!int.TryParse(Arg2, out IntParamter)) { return Error_IntParamterFailed(); }
                    if (SingletonMonoBehaviour<TotalDataManager>.Instance.Table_UserRanks.UserRankTableData.Count == 0) { return Error_CSVTable_Error(); }

                    UserRankData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_UserRanks.GetUserRankDataByRank(IntParamter);
                    if (UserRankData == null) { return Error_Rank_CurrentLevelData_Loss(IntParamter); }

                    // The row for rank + 1 may be null at the top rank, and only ExpToNextRank
                    // reads it.
                    var UserRankNextData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_UserRanks.GetUserRankDataByRank(IntParamter + 1);
                    var UserRankEndData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_UserRanks.GetUserRankTableLineData_MAX();
                    // A missing max row turns every field query in this category into the
                    // max-level error, even though none of the fields below reads that row.
                    if (UserRankEndData == null) { return Error_EXP_MAXLevelData_Loss(); }
            
					switch (Arg1)
                    {

                        case "Status":
                            var status = UserRankData.GetStatus();
                            return "" + status;

                        case "RankStartExp":
                            var RankStartExp = UserRankData.GetRankStartExp();
                            return "" + RankStartExp;

                        case "ExpToNextRank":
                            // The exp span of the given rank: a next start of 1500 and a current
                            // start of 1000 give "500". At the top rank, with no next row, the
                            // result is "0".
                            var ExpToNextRank = (UserRankNextData == null) ? 0 : (UserRankNextData.GetRankStartExp() - UserRankData.GetRankStartExp());
                            return "" + ExpToNextRank;

                        case "FriendCountMax":
                            var FriendCountMax = UserRankData.GetFriendCountMax();
                            return "" + FriendCountMax;

                        case "G1StaminaMax":
                            // This is the cap for the requested rank, unlike PlayerGameInfo's
                            // G1StaminaMax, which uses the player's current rank.
                            var G1StaminaMax = UserRankData.GetG1StaminaMax();
                            return "" + G1StaminaMax;

                        case "ReleaseScenarioID":
                            var ReleaseScenarioID = UserRankData.GetReleaseScenarioID();
                            return "" + ReleaseScenarioID;

                        case "ReleaseStoryNo":
                            var ReleaseStoryNo = UserRankData.GetReleaseStoryNo();
                            return "" + ReleaseStoryNo;
                        case "RankUpRewardID":
                            var RankUpRewardID = UserRankData.GetRankUpRewardID();
                            return "" + RankUpRewardID;
                    }
                    break;

                case "SpotTalkTableData":
                    MST_Spot_Talk_TableLineData SpotTalkTakeData = null;

                    // Arg2 is a spot-talk master ID, looked up in the master table rather than in
                    // the player's own spot-talk list.
                    if (!int.TryParse(Arg2, out IntParamter)) { return Error_IntParamterFailed(); }
                    SpotTalkTakeData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Spot_Talks.GetSpotTalkDataByID(IntParamter);
                    if (SpotTalkTakeData == null) { return Error_DataParseFailedByIntParamter(IntParamter); }

                    switch (Arg1)
                    {

                        case "ID":
                            int SpotTalkDataID = SpotTalkTakeData.GetID();
                            return "" + SpotTalkDataID;

                        case "Status":
                            var Status = SpotTalkTakeData.GetStatus();
                            return "" + Status;

                        case "OpenedTime":
                            var OpenedTime = SpotTalkTakeData.GetOpenedTime();
                            return "" + OpenedTime;

                        case "ClosedTime":
                            var ClosedTime = SpotTalkTakeData.GetClosedTime();
                            return "" + ClosedTime;

                        case "AreaCode":
                            var AreaCode = SpotTalkTakeData.GetAreaCode();
                            return "" + AreaCode;

                        case "CharaID1":
                            var CharaID1 = SpotTalkTakeData.GetCharaID1();
                            return "" + CharaID1;

                        case "CharaID2":
                            var CharaID2 = SpotTalkTakeData.GetCharaID2();
                            return "" + CharaID2;
                        case "PairID":
                            // The pair ID stored on the spot-talk row is returned as is; it is not
                            // derived from CharaID1 and CharaID2 the way G3PairID is.
                            var PairID2 = SpotTalkTakeData.GetPairID();
                            return "" + PairID2;

                        case "TalkNo":
                            var TalkNo = SpotTalkTakeData.GetTalkNo();
                            return "" + TalkNo;
                    }
                    break;
            }
            // Reached when a category's field switch breaks out or TypeCode matches no case;
            // callers get null, not an error string.
            return null;
        }

    }

}
