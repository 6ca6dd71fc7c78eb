/*
 * Holds one player's client-side state: profile fields, currencies, stamina values, the G1-, G2-
 * and G3-prefixed progress fields, and collections of items, home banners, notices, presents, IPs,
 * spot talks and login bonuses. The coroutine methods each build a fresh Network request object,
 * fill it with arguments or with the shared KeyList, and run it on TotalDataManager.Instance, then
 * optionally show the request's DebugMessage in a TextController. Collections come in pairs: a
 * dictionary keyed by ID, filled through Refresh* then AddOrUpdate*, and a list that
 * ComputeSorted* rebuilds in ID order for the position-based getters. Comma-separated strings
 * become int lists only through the Compute* methods. The UID, the DID and the download version
 * are persisted in UnityEngine.PlayerPrefs; every other value lives only in memory.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Data
{
    /// <summary>
    /// PlayerData実装ファイル
    /// </summary>
    public class PlayerDataManager
    {
        /// <summary>
        /// Shared key list for PlayerAPI requests. Each PlayerAPI coroutine here rewrites it and
        /// then hands this manager to InstallDataSentPlayerAPI, so its contents at any moment
        /// reflect the most recent such call. Clearing, filling and installing all happen before
        /// the first yield, so two of these coroutines cannot interleave their keys.
        /// </summary>
        public List<string> KeyList = new List<string>();
        private string LastLoginTime = string.Empty;
        /// <summary>
        /// -1 is the value before SetServerNumber is called; the constructor resets it to -1 as
        /// well.
        /// </summary>
        private int ServerNumber = -1;
        /// <summary>
        /// In-memory copy of the UID. GetPlayerUID reloads it from PlayerPrefs whenever it is
        /// empty, and SetPlayerUID writes both this field and the stored value.
        /// </summary>
        private string PlayerUID = string.Empty;
        private string PlayerDID = string.Empty;
        /// <summary>
        /// The background, BGM and title ID lists are public and are read by the GetMy*IDByPos
        /// getters, which return each ID as a string or null when the position is out of range.
        /// </summary>
        public List<int> MyBgIDs = new List<int>();
        public List<int> MyBgmIDs = new List<int>();
        public List<int> MyTitleIDs = new List<int>();
        /// <summary>
        /// Cleared only by RefreshNewTitleIDs and the constructor; GetNewTitleIDByPos reads it by
        /// position.
        /// </summary>
        public List<int> NewTitleIDs = new List<int>();
        public int unreadStoryCount = 0;
        /// <summary>
        /// 0 after construction, -1 after RefreshCardPart, otherwise whatever SetCardPossession
        /// stored, so a reader can tell a reset from an empty count.
        /// </summary>
        private int CardPossession = 0;
        /// <summary>
        /// Raw comma-separated card IDs. ObtainedCardIDGroup and ClassUpCardIDGroup are parsed from
        /// these two strings only when ComputeObtainedCardIDGroup or ComputeClassUpCardIDGroup
        /// runs; the setters do not update the lists.
        /// </summary>
        public string ObtainedCardIDGroupString;
        public string ClassUpCardIDGroupString;
        public List<int> ObtainedCardIDGroup = new List<int>();
        public List<int> ClassUpCardIDGroup = new List<int>();
        public string FirstName;
        public string LastName;
        public string NickName;
        public string Comment;
        public int Title;
        public string BirthMonth;
        public string BirthDay;
        public int Rank;
        public int TotalExp;
        /// <summary>
        /// Created by InitializeUnitData with keys 1 to 6 only; GetUnitData returns null for any
        /// other code.
        /// </summary>
        public Dictionary<int, PlayerUnitData> Units;
        public int Money1;
        public int Money2;
        public int Money3Paid;
        public int Money3Free;
        public int G1Stamina;
        public int G1StaminaMax;
        /// <summary>
        /// The recovery and end times are kept as strings exactly as they are set; nothing in this
        /// class parses them.
        /// </summary>
        public string G1NextRecoveryTime;
        public int G1FeverStatusCode;
        public string G1FeverEndTime;
        public int G1FeverValue;
        public int G1HappyStatusCode;
        public string G1HappyEndTime;
        public int G1HappyValue;
        public int G1EuphoStatusCode;
        public int G1PlayingFlag;
        public int G1StageID;
        public int G1PartyNo;
        public int G1DispMyCardID;
        public int G1DispMyCardID_Previous;
        public int G1DispProgramID;
        /// <summary>
        /// Comma-separated cast numbers; G1DispCastNoList is rebuilt from this string each time
        /// GetG1DispCastNoList is called.
        /// </summary>
        public string G1DispCastNos;
        public List<int> G1DispCastNoList = new List<int>();
        public int G1ActCount;
        public int G1OccurredLuckyNo;
        public int G1Score;
        /// <summary>
        /// Comma-separated drop numbers; G1ActDropNoList is rebuilt from this string on each
        /// GetG1ActDropNoList call.
        /// </summary>
        public string G1ActDropNo;
        public List<int> G1ActDropNoList = new List<int>();
        public int G2Stamina;
        /// <summary>
        /// Fixed at 5 with no setter, so GetG2StaminaMax always returns 5, unlike G1StaminaMax,
        /// which SetG1StaminaMax changes.
        /// </summary>
        private int G2StaminaMaxFIXED = 5;
        public string G2NextRecoveryTime;
        public int G2FeverStatusCode;
        public string G2FeverEndTime;
        public int G2WinsCount;
        public int G2PlayingFlag;
        public int G2LeagueID;
        public int G2EpisodeID;
        public int G2PartyNo;
        public int G3MyCardId_1;
        public int G3MyCardId_2;
        /// <summary>
        /// Comma-separated pair IDs; G3ClearPairIDsList is rebuilt from it on every
        /// GetG3ClearPairIDsList call.
        /// </summary>
        public string G3ClearPairIDs;
        public List<int> G3ClearPairIDsList = new List<int>();
        public int G3PlayingFlag;
        public string G3StartTime;
        public string G3ScheduledEndTime;
        public int G3StageID;
        /// <summary>
        /// Comma-separated drop numbers behind G3ResultDropNoList, which GetG3ResultDropNoList
        /// rebuilds on every call.
        /// </summary>
        public string G3ResultDropNo;
        public List<int> G3ResultDropNoList = new List<int>();
        /// <summary>
        /// Items is the ID-keyed store filled by AddOrUpdatePlayerItemData; ItemList is its
        /// ID-sorted view, valid only after ComputeSortedItemList and replaced by a new list each
        /// time that runs.
        /// </summary>
        public Dictionary<int, PlayerItemData> Items;
        public List<PlayerItemData> ItemList = new List<PlayerItemData>();
        /// <summary>
        /// Same dictionary-plus-sorted-list pairing as Items, keyed by banner ID and rebuilt by
        /// ComputeSortedHomeBannerList.
        /// </summary>
        public Dictionary<int, PlayerHomeBannerData> HomeBanners;
        public List<PlayerHomeBannerData> HomeBannerList = new List<PlayerHomeBannerData>();
        /// <summary>
        /// -1 until SetGachaIDSelection is called; the constructor resets it to -1.
        /// </summary>
        private int GachaIDSelection = -1;
        /// <summary>
        /// Notice dictionary and its ID-sorted list, paired the same way as Items.
        /// </summary>
        public Dictionary<int, PlayerNoticeData> Notices;
        public List<PlayerNoticeData> NoticeList = new List<PlayerNoticeData>();
        private int CardCountIsOver = 0;
        /// <summary>
        /// NotRecieveCount and EndTimeSoonCount both start at -1, so a reader can tell "never set"
        /// apart from a real count of 0.
        /// </summary>
        private int NotRecieveCount = -1;
        private int EndTimeSoonCount = -1;
        /// <summary>
        /// Presents and IPs are two separate dictionaries, each with its own sorted list; the
        /// present receive request sends IDs from both kinds.
        /// </summary>
        public Dictionary<int, PlayerPresentData> Presents;
        public List<PlayerPresentData> PresentList = new List<PlayerPresentData>();
        public Dictionary<int, PlayerIPData> IPs;
        public List<PlayerIPData> IPList = new List<PlayerIPData>();
        /// <summary>
        /// AppliedCount and SendableCount also start at -1 until their setters run.
        /// </summary>
        private int AppliedCount = -1;
        private int SendableCount = -1;
        /// <summary>
        /// Spot talk dictionary keyed by talk ID, with SpotTalkList as its ID-sorted view.
        /// </summary>
        public Dictionary<int, PlayerSpotTalkData> SpotTalks;
        public List<PlayerSpotTalkData> SpotTalkList = new List<PlayerSpotTalkData>();
        /// <summary>
        /// Stored as a plain string; nothing here parses or compares it.
        /// </summary>
        public string NowTime = string.Empty;
        public int EventID = 0;
        public int EventPoint = 0;
        public int TotalEventPoint = 0;
        public int FirstLogingToday = 0;
        /// <summary>
        /// Secondary stamina copies. SetG1Stamina and SetG2Stamina overwrite these together with
        /// the main values, but SetG1StaminaTmp and SetG2StaminaTmp change only the copies, so the
        /// pairs can differ until the next main set.
        /// </summary>
        private int G1StaminaTmp = 0;
        private int G2StaminaTmp = 0;
        /// <summary>
        /// The daily and birthday bonus objects are created here and again in the constructor, and
        /// this class never replaces them afterwards; callers change them through the references
        /// the getters return.
        /// </summary>
        public LoginBonusData DailyBonusData = new LoginBonusData();
        /// <summary>
        /// Keyed by an int ID that GetPeriodBonusDataByTitleID looks up directly;
        /// GetPeriodBonusDataByPos builds its own sorted copy instead of keeping a list field.
        /// </summary>
        public Dictionary<int, LoginBonusData> PeriodBonusDatas = new Dictionary<int, LoginBonusData>();
        public LoginBonusData BirthDayBonusData = new LoginBonusData();
        /// <summary>
        /// Replaced by a new list on every SetLikedPostIDGroup call, so references from an earlier
        /// GetLikedPostIDGroup no longer track it.
        /// </summary>
        public List<int> LikedPostIDGroup = new List<int>();

        /// <summary>
        /// Field initializers run first, then this constructor reassigns most fields. The
        /// dictionaries Units, Items, HomeBanners, Notices, Presents, IPs and SpotTalks have no
        /// initializer, so they exist only once this body runs. The name fields are assigned
        /// directly here, so they skip the placeholder rewriting done by SetFirstName, SetLastName
        /// and SetNickName.
        /// </summary>
        public PlayerDataManager()
        {
            //KeyList
            KeyList = new List<string>();
            // Only the in-memory IDs are cleared; values already saved in PlayerPrefs stay, and
            // GetPlayerUID will reload the stored UID on first use.
            PlayerUID = string.Empty;
            // The DID field starts empty and is filled only by SetPlayerDID or PlayerDataLoadDID.
            PlayerDID = string.Empty;
            //カード所持数
            CardPossession = 0;
            //所属型カードIDリスト
            ObtainedCardIDGroup = new List<int>();
            //クラスアップカードIDリスト
            ClassUpCardIDGroup = new List<int>();
            //背景IDリスト
            MyBgIDs = new List<int>();
            //bgmIDリスト
            MyBgmIDs = new List<int>();
            //称号IDリスト
            MyTitleIDs = new List<int>();
            //新規称号IDリスト
            NewTitleIDs = new List<int>();
            //ストーリー
            unreadStoryCount = 0;
            //前回のログイン時間
            LastLoginTime = string.Empty;
            //プレイヤーがいるサーバー番号
            ServerNumber = -1;
            //FirstName ユーザーの名前
            FirstName = "(ユーザーの名前)";
            //LastName ユーザーの苗字
            LastName = "(ユーザーの苗字)";
            //NickName ユーザーのNickName
            NickName = "(ユーザーのNickName)";
            //Comment プロフィール文
            Comment = string.Empty;
            //Title 操作用称号フォーマットID
            Title = -1;
            //BirthMonth 誕生月
            BirthMonth = string.Empty;
            //BirthDay 誕生日
            BirthDay = string.Empty;
            //Rank ランク
            Rank = 0;
            //TotalExp ユーザー経験値
            TotalExp = 0;
            //Units プレイユニットデータ
            InitializeUnitData();
            //Money1 ライブ争奪ポイント
            Money1 = 0;
            //Money2 友情ポイント
            Money2 = 0;
            //Money3Paid 有料ダイヤ
            Money3Paid = 0;
            //Money3Free 無料ダイヤ
            Money3Free = 0;
            //G1Stamina Gift1用体力
            G1Stamina = 0;
            //G1StaminaMax Gift1用体力Max
            G1StaminaMax = 0;
            //G1NextRecoveryTime Gift1用次段階体力回復残り時間
            G1NextRecoveryTime = string.Empty;
            //G1FeverStatusCode Gift1用のフィーバーステータス情報
            G1FeverStatusCode = 0;
            //G1FeverEndTime Gift1用フィーバー残り時間
            G1FeverEndTime = string.Empty;
            //G1FeverValue Gift1用フィーバー値
            G1FeverValue = 0;
            //G1HappyStatusCode Gift1用ハッピーゲージ状態コード
            G1HappyStatusCode = 0;
            //G1HappyEndTime Gift1用ハッピー残り時間
            G1HappyEndTime = string.Empty;
            //G1HappyValue Gift1用ハッピー値
            G1HappyValue = 0;
            //G1EuphoStatusCode Gift1用盛り上がり情報
            G1EuphoStatusCode = 0;
            //G1PlayingFlag Gift1用クライアント使用フラグ
            G1PlayingFlag = 0;
            //G1StageID 進行中ステージ
            G1StageID = 0;
            //G1PartyNo Gift1用出撃パーティ番号
            G1PartyNo = 0;
            //G1DispMyCardID Gift1用番組で使用カード
            G1DispMyCardID = 0;
            //G1DispMyCardID_Previous Gift1用直近番組で使用したカードのID
            G1DispMyCardID_Previous = 0;
            //G1DispProgramID 番組番号
            G1DispProgramID = 0;
            //G1DispCastNos Gift1用番組で出演しているCastNoのリスト(Cast番号集合)
            G1DispCastNos = string.Empty;
            //G1DispCastNoList 番組で使用しているCastNoの配列
            G1DispCastNoList = new List<int>();
            //G1ActCount アクション数
            G1ActCount = 0;
            //G1OccurredLuckyNo 発生しているラッキーNo
            G1OccurredLuckyNo = 0;
            //G1Score Gift1用スコア
            G1Score = 0;
            //G1ActDropNo Gift1用番組実行ドロップNo
            G1ActDropNo = string.Empty;
            //G1ActDropNoList 番組実行ドロップNo配列
            G1ActDropNoList = new List<int>();
            //G2Stamina リーグ用体力
            G2Stamina = 0;
            //G2NextRecoveryTime リーグ用次段階体力回復残り時間
            G2NextRecoveryTime = string.Empty;
            //G2FeverStatusCode リーグ用フィーバーステータス情報
            G2FeverStatusCode = 0;
            //G2FeverEndTime リーグ用フィーバー残り時間
            G2FeverEndTime = string.Empty;
            //G2WinsCount 連勝数
            G2WinsCount = 0;
            //G2PlayingFlag リーグ用クライアント使用フラグ
            G2PlayingFlag = 0;
            //G2LeagueID プレイ中のリーグ
            G2LeagueID = 0;
            //G2EpisodeID プレイ中のエピソード(=HarmonyActionID)
            G2EpisodeID = 0;
            //G2PartyNo リーグ用出撃パーティ番号
            G2PartyNo = 0;
            //G3MyCardId_1 メンタル指示出しカードID
            G3MyCardId_1 = 0;
            //G3MyCardId_2 アクティブ指示出しカードID
            G3MyCardId_2 = 0;
            //G3ClearPairIDs クリア済みのメンタル指示出しカードIDとアクティブ指示出しカードIDのペアIDs
            G3ClearPairIDs = string.Empty;
            //G3ClearPairIDsList クリア済みのメンタル指示出しカードIDとアクティブ指示出しカードIDのペアIDsのリスト
            G3ClearPairIDsList = new List<int>();
            //G3PlayingFlag Gift3用クライアント使用フラグ
            G3PlayingFlag = 0;
            //G3StartTime 挑戦開始日時
            G3StartTime = string.Empty;
            //G3ScheduledEndTime 終了予定日時
            G3ScheduledEndTime = string.Empty;
            //G3StageID 進行中ステージ
            G3StageID = 0;
            //G3ResultDropNo フラグ管理ドロップNo
            G3ResultDropNo = string.Empty;
            //G3ResultDropNoList フラグ管理ドロップNo配列
            G3ResultDropNoList = new List<int>();
            //Items アイテム情報
            Items = new Dictionary<int, PlayerItemData>();
            //ItemList ソートしたアイテムデータリスト
            ItemList.Clear();
            //HomeBanners ホーム画面に表示するバナー群
            HomeBanners = new Dictionary<int, PlayerHomeBannerData>();
            //HomeBannerList ソートしたホーム画面に表示するバナー群
            HomeBannerList.Clear();
            //GachaIDSelection ガチャを開く時のインデックス
            GachaIDSelection = -1;
            //Notices お知らせ
            Notices = new Dictionary<int, PlayerNoticeData>();
            //NoticeList ソートしたお知らせ配列
            NoticeList.Clear();
            //CardCountIsOver カード数が限界になっている人数
            CardCountIsOver = 0;
            //NotRecieveCount 受け取っていない贈り物数
            NotRecieveCount = -1;
            //EndTimeSoonCount 残りわずかの期限の贈り物数
            EndTimeSoonCount = -1;
            //Presents 贈り物
            Presents = new Dictionary<int, PlayerPresentData>();
            //PresentList ソートした贈り物リスト
            PresentList.Clear();
            //IPs IP
            IPs = new Dictionary<int, PlayerIPData>();
            //IPList ソートしたIPリスト
            IPList.Clear();
            //AppliedCount 申請を受けた人数
            AppliedCount = -1;
            //SendableCount 申請の受け入れられる座席数
            SendableCount = -1;
            //SpotTalks スポットトークイベント管理情報
            SpotTalks = new Dictionary<int, PlayerSpotTalkData>();
            //SpotTalkList ソートしたスポットトークイベント管理情報
            SpotTalkList.Clear();
            //NowTime 現在時刻
            NowTime = string.Empty;
            //EventID 開催中イベントID
            EventID = 0;
            //EventPoint イベントポイント
            EventPoint = 0;
            //TotalEventPoint 総獲得ポイント
            TotalEventPoint = 0;
            //FirstLogingToday 本日最初のログインかどうか
            FirstLogingToday = 0;
            //G1StaminaTmp Gift1用体力
            G1StaminaTmp = 0;
            //G2StaminaTmp リーグ用体力
            G2StaminaTmp = 0;
            //DailyBonusData デイリーボーナス
            DailyBonusData = new LoginBonusData();
            //PeriodBonusDatas 開催期間ボーナス配列
            PeriodBonusDatas.Clear();
            //BirthDayBonusData 誕生日ボーナス
            BirthDayBonusData = new LoginBonusData();
            //LikedPostIDGroup いいね押した彩声ID群
            LikedPostIDGroup = new List<int>();
        }
        


        /// <summary>
        /// 自身を取得する
        /// </summary>
        /// <returns>PlayerDataManager</returns>
        public PlayerDataManager GetSelf()
        {
            // Returns this same instance, not a copy, so changes made through the result show up
            // here.
            return this;
        }



        /// <summary>
        /// ログインAPI呼び出し
        /// </summary>
        /// <param name="DID"></param>
        /// <param name="PlayerName"></param>
        /// <param name="FirstName"></param>
        /// <param name="LastName"></param>
        /// <param name="Month"></param>
        /// <param name="Day"></param>
        /// <param name="OSNumber"></param>
        /// <param name="tc"></param>
        /// <returns>CallAPIProcess Return</returns>
        public IEnumerator CallLoginAPIByPlayerDataManager(string DID = "", string PlayerName = "", string FirstName = "", string LastName = "", int Month = 0, int Day = 0, int OSNumber = 0, TextController tc = null)
        {
            //[<Type1>…システムに関する情報 申請 呼び出し]
            Network.LoginAPI Caller = new Network.LoginAPI(TotalDataManager.Instance.GetSelf());
            {
                // A DID is stored only when one is given. An empty or omitted DID leaves the
                // current one in place, and this runs only once the coroutine is first advanced,
                // not when the method is called.
                if (string.IsNullOrEmpty(DID) == false)
                {
                    // Writes through TotalDataManager.Instance.playerdatamanager rather than
                    // through this, so the DID lands on whichever manager that reference holds,
                    // and SetPlayerDID also saves it to PlayerPrefs.
                    TotalDataManager.Instance.playerdatamanager.SetPlayerDID(DID);
                }
            }
            //[<Type1>…システムに関する情報 申請 データ送信者側の処理]
            Caller.RenewDataSentToAPIServer();//申請データ作成1運転
            // Inside this method FirstName and LastName are the parameters, which hide the fields
            // of the same name, so the values sent are the arguments, not the stored names.
            // Omitted arguments are sent as empty strings.
            Caller.AddDataSentToAPIServer("playerName", PlayerName);
            Caller.AddDataSentToAPIServer("firstName", FirstName);
            Caller.AddDataSentToAPIServer("lastName", LastName);
            // Month, day and OS number are sent as integers; when omitted each is 0, and no range
            // check is made here.
            Caller.AddDataSentToAPIServerInt("birthMonth", Month);
            Caller.AddDataSentToAPIServerInt("birthDay", Day);
            Caller.AddDataSentToAPIServerInt("os", OSNumber);
            // Yielding the coroutine started on TotalDataManager.Instance makes this coroutine
            // wait until CallAPIProcess finishes. This class has no base type, so it cannot start
            // coroutines itself and borrows that object's runner.
            yield return TotalDataManager.Instance.StartCoroutine(Caller.CallAPIProcess(0));
            // The debug text is shown only after the request has finished, and only when a
            // TextController was passed.
            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }



        /// <summary>
        /// スタミナ回復API呼び出し
        /// </summary>
        /// <param name="Type">スタミナの種類</param>
        /// <param name="ItemID">ItemID = 0 → ダイヤ、ID≠0 → 体力回復アイテム(元気Cand 彩声Cand)</param>
        /// <param name="ItemCount">ItemCount = 使用ダイヤ数 → ![2,5,10,50]  使用アイテム数 → [1,2,3]</param>
        /// <param name="tc"></param>
        /// <returns>CallAPIProcess Return</returns>
        public IEnumerator CallStaminaRecoveryAPI(int Type, int ItemID = 0, int ItemCount = 0, TextController tc = null)
        {
            //[<Type1>…システムに関する情報 申請 呼び出し]
            Network.StaminaRecoveryAPI Caller = new Network.StaminaRecoveryAPI(TotalDataManager.Instance.GetSelf());
            //[<Type1>…システムに関する情報 申請 データ送信者側の処理]
            Caller.RenewDataSentToAPIServer();//申請データ作成1運転
            // All three values are sent even when ItemID and ItemCount keep their defaults of 0;
            // the parameter docs above give their meaning for each case.
            Caller.AddDataSentToAPIServerInt("typeCode", Type);
            Caller.AddDataSentToAPIServerInt("usedItemId", ItemID);
            Caller.AddDataSentToAPIServerInt("usedItemCount", ItemCount);
            // Same pattern as the login request: wait for CallAPIProcess on
            // TotalDataManager.Instance, then echo DebugMessage.
            yield return TotalDataManager.Instance.StartCoroutine(Caller.CallAPIProcess(0));
            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }



        /// <summary>
        /// 党背景一覧情報取得API呼び出し
        /// </summary>
        /// <param name="tc"></param>
        /// <returns>CallAPIProcess Return</returns>
        public IEnumerator CallBackgroundListAPI(TextController tc = null)
        {
            //[<Type1>…システムに関する情報 申請 呼び出し]
            Network.PlayerAPI Caller = new Network.PlayerAPI(TotalDataManager.Instance.GetSelf());

            //[<Type1>…システムに関する情報 申請 データ送信者側の処理]
            Caller.RenewDataSentToAPIServer();//申請データ作成1運転
            // KeyList is emptied first so keys from an earlier PlayerAPI call are not sent again
            // with this one.
            KeyList.Clear();
            // A single key asks the PlayerAPI request for one kind of player data; the sibling
            // methods differ only in this key.
            KeyList.Add("background");
            // This manager is passed in after KeyList is filled, so anything the call reads from
            // it already sees the new key list.
            Caller.InstallDataSentPlayerAPI(this);

            // The request runs only after RenewDataSentToAPIServer and the install step; every
            // request method here keeps that order.
            yield return TotalDataManager.Instance.StartCoroutine(Caller.CallAPIProcess(0));
            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }



        /// <summary>
        /// アイテム一覧情報(TypeCode1)取得API呼び出し
        /// </summary>
        /// <param name="tc"></param>
        /// <returns>CallAPIProcess Return</returns>
        public IEnumerator CallItemListAPI(TextController tc = null)
        {
            //[<Type1>…システムに関する情報 申請 呼び出し]
            Network.PlayerAPI Caller = new Network.PlayerAPI(TotalDataManager.Instance.GetSelf());

            //[<Type1>…システムに関する情報 申請 データ送信者側の処理]
            Caller.RenewDataSentToAPIServer();//申請データ作成1運転
            // Same pattern as the background request, with the single key "item".
            KeyList.Clear();
            KeyList.Add("item");
            Caller.InstallDataSentPlayerAPI(this);

            yield return TotalDataManager.Instance.StartCoroutine(Caller.CallAPIProcess(0));
            // tc is optional; with null the request still runs and nothing is displayed.
            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }



        /// <summary>
        /// アイテム使用情報(TypeCode1)API呼び出し
        /// </summary>
        /// <param name="usedItemId"></param>
        /// <param name="tc"></param>
        /// <returns>CallAPIProcess Return</returns>
        public IEnumerator CallItemUseAPI(int usedItemId, TextController tc = null)
        {
            //[<Type1>…システムに関する情報 申請 呼び出し]
            Network.ItemUseAPI Caller = new Network.ItemUseAPI(TotalDataManager.Instance.GetSelf());

            //[<Type1>…システムに関する情報 申請 データ送信者側の処理]
            Caller.RenewDataSentToAPIServer();//申請データ作成1運転
            // The only parameter is the item ID; no count is sent, and the ID is passed on without
            // any check.
            Caller.AddDataSentToAPIServerInt("usedItemId", usedItemId);

            yield return TotalDataManager.Instance.StartCoroutine(Caller.CallAPIProcess(0));
            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }



        /// <summary>
        /// 党BGM一覧情報(TypeCode1)API呼び出し
        /// </summary>
        /// <param name="tc"></param>
        /// <returns>CallAPIProcess Return</returns>
        public IEnumerator CallBgmListAPI(TextController tc = null)
        {
            //[<Type1>…システムに関する情報 申請 呼び出し]
            Network.PlayerAPI Caller = new Network.PlayerAPI(TotalDataManager.Instance.GetSelf());

            //[<Type1>…システムに関する情報 申請 データ送信者側の処理]
            Caller.RenewDataSentToAPIServer();//申請データ作成1運転
            // BGM list request: KeyList is reset to the single key "bgm" before the install.
            KeyList.Clear();
            KeyList.Add("bgm");
            Caller.InstallDataSentPlayerAPI(this);

            yield return TotalDataManager.Instance.StartCoroutine(Caller.CallAPIProcess(0));
            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }



        /// <summary>
        /// 党称号一覧情報取得API呼び出し
        /// </summary>
        /// <param name="tc"></param>
        /// <returns>CallAPIProcess Return</returns>
        public IEnumerator CallTitleListAPI(TextController tc = null)
        {
            //[<Type1>…システムに関する情報 申請 呼び出し]
            Network.PlayerAPI Caller = new Network.PlayerAPI(TotalDataManager.Instance.GetSelf());

            //[<Type1>…システムに関する情報 申請 データ送信者側の処理]
            Caller.RenewDataSentToAPIServer();//申請データ作成1運転
            // Title list request: KeyList is reset to the single key "title".
            KeyList.Clear();
            KeyList.Add("title");
            Caller.InstallDataSentPlayerAPI(this);

            yield return TotalDataManager.Instance.StartCoroutine(Caller.CallAPIProcess(0));
            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }



        /// <summary>
        /// 所属カード見参一覧API呼び出し
        /// </summary>
        /// <param name="tc"></param>
        /// <returns>CallAPIProcess Return</returns>
        public IEnumerator CallPlayerCardAPI(TextController tc = null)
        {
            //[<Type1>…システムに関する情報 申請 呼び出し]
            Network.PlayerAPI Caller = new Network.PlayerAPI(TotalDataManager.Instance.GetSelf());

            //[<Type1>…システムに関する情報 申請 データ送信者側の処理]
            Caller.RenewDataSentToAPIServer();//申請データ作成1運転
            // Card request: KeyList is reset to the single key "card". The card strings and lists
            // in this class are not recomputed here.
            KeyList.Clear();
            KeyList.Add("card");
            Caller.InstallDataSentPlayerAPI(this);

            yield return TotalDataManager.Instance.StartCoroutine(Caller.CallAPIProcess(0));
            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }



        /// <summary>
        /// 操作用現在時刻API呼び出し
        /// </summary>
        /// <param name="tc"></param>
        /// <returns>CallAPIProcess Return</returns>
        public IEnumerator CallNowTimeAPI(TextController tc = null)
        {
            //[<Type1>…システムに関する情報 申請 呼び出し]
            Network.PlayerAPI Caller = new Network.PlayerAPI(TotalDataManager.Instance.GetSelf());

            //[<Type1>…システムに関する情報 申請 データ送信者側の処理]
            Caller.RenewDataSentToAPIServer();//申請データ作成1運転
            // KeyList is cleared with no key added, so this request goes out with an empty key
            // list; it is the only PlayerAPI method here that adds none.
            KeyList.Clear();
            Caller.InstallDataSentPlayerAPI(this);

            yield return TotalDataManager.Instance.StartCoroutine(Caller.CallAPIProcess(0));
            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }



        /// <summary>
        /// ミッション情報取得API呼び出し
        /// </summary>
        /// <param name="tc"></param>
        /// <returns>CallAPIProcess Return</returns>
        public IEnumerator CallMissionListAPI(TextController tc = null)
        {
            //[<Type1>…システムに関する情報 申請 呼び出し]
            Network.PlayerAPI Caller = new Network.PlayerAPI(TotalDataManager.Instance.GetSelf());

            //[<Type1>…システムに関する情報 申請 データ送信者側の処理]
            Caller.RenewDataSentToAPIServer();//申請データ作成1運転
            // Mission request: KeyList is reset to the single key "mission_2".
            KeyList.Clear();
            KeyList.Add("mission_2");
            Caller.InstallDataSentPlayerAPI(this);

            yield return TotalDataManager.Instance.StartCoroutine(Caller.CallAPIProcess(0));
            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }



        /// <summary>
        /// ミッション報酬受取済み情報更新API呼び出し(listなし)
        /// </summary>
        /// <param name="MissionIDs"></param>
        /// <param name="tc"></param>
        /// <returns>CallAPIProcess Return</returns>
        public IEnumerator CallMissionReceiveAPI(List<int> MissionIDs, TextController tc = null)
        {
            //[通信専用クラス]
            Network.MissionReceiveAPI Caller = new Network.MissionReceiveAPI(TotalDataManager.Instance.GetSelf());
            //[<Type1>…システムに関する情報 申請 データ送信者側の処理]
            Caller.RenewDataSentToAPIServer();//申請データ作成1運転
            // The mission IDs are sent as one integer list. Unlike the present receive methods, a
            // null list is passed on unchanged.
            Caller.AddDataListSentByIntegerList("missionIdList", MissionIDs);
            yield return TotalDataManager.Instance.StartCoroutine(Caller.CallAPIProcess(0));
            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }
        /// <summary>
        /// ミッション報酬受取済み情報更新API呼び出し(配列)
        /// </summary>
        /// <param name="MissionIDs"></param>
        /// <param name="tc"></param>
        /// <returns>CallAPIProcess Return</returns>
        public IEnumerator CallMissionReceiveAPI(int[] MissionIDs, TextController tc = null)
        {
            // Array overload of the mission receive call. It builds the same request as the List
            // version; only the parameter type differs.
            Network.MissionReceiveAPI Caller = new Network.MissionReceiveAPI(TotalDataManager.Instance.GetSelf());
            Caller.RenewDataSentToAPIServer();//申請データ作成1運転
            // A null array is passed through as is, the same as in the List overload.
            Caller.AddDataListSentByIntegerList("missionIdList", MissionIDs);
            yield return TotalDataManager.Instance.StartCoroutine(Caller.CallAPIProcess(0));
            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }



        /// <summary>
        /// 贈り物受取系API呼び出し(listあり)
        /// </summary>
        /// <param name="PresentIDs"></param>
        /// <param name="IPIDs"></param>
        /// <param name="tc"></param>
        /// <returns>CallAPIProcess Return</returns>
        public IEnumerator CallPresentReceiveAPI(List<int> PresentIDs = null, List<int> IPIDs = null, TextController tc = null)
        {
            //[<Type1>…システムに関する情報 申請 呼び出し]
            Network.PresentReceiveAPI Caller = new Network.PresentReceiveAPI(TotalDataManager.Instance.GetSelf());

            //[<Type1>…システムに関する情報 申請 データ送信者側の処理](リスト空対策)
            Caller.RenewDataSentToAPIServer();//申請データ作成1運転

            //PresentIDsの必要性
            if (PresentIDs != null)
            {
                // With both list parameters optional in two overloads, a call that gives no typed
                // list, such as one with no arguments or a bare null, is ambiguous between the
                // List and array versions and will not compile.
                Caller.AddDataListSentByIntegerList("myPresentIdList", PresentIDs);
            }
            else
            {
                // A null PresentIDs is replaced with an empty array, so the "myPresentIdList"
                // entry is always present in the request.
                Caller.AddDataListSentByIntegerList("myPresentIdList", new int[] { });
            }

            //IPIDsの必要性
            if (IPIDs != null)
            {
                // IP IDs are handled the same way as present IDs: sent when given.
                Caller.AddDataListSentByIntegerList("myIpIdList", IPIDs);
            }
            else
            {
                // An empty array stands in for a null IPIDs, so "myIpIdList" is always sent, even
                // when only presents are being received.
                Caller.AddDataListSentByIntegerList("myIpIdList", new int[] { });
            }

            yield return TotalDataManager.Instance.StartCoroutine(Caller.CallAPIProcess(0));
            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }
        /// <summary>
        /// 贈り物受取系API呼び出し(配列)
        /// </summary>
        /// <param name="PresentIDs"></param>
        /// <param name="IPIDs"></param>
        /// <param name="tc"></param>
        /// <returns>CallAPIProcess Return</returns>
        public IEnumerator CallPresentReceiveAPI(int[] PresentIDs = null, int[] IPIDs = null, TextController tc = null)
        {
            //[<Type1>…システムに関する情報 申請 呼び出し]
            Network.PresentReceiveAPI Caller = new Network.PresentReceiveAPI(TotalDataManager.Instance.GetSelf());

            //[<Type1>…システムに関する情報 申請 データ送信者側の処理](リスト空対策)
            Caller.RenewDataSentToAPIServer();//申請データ作成1運転

            //PresentIDsの必要性
            if (PresentIDs != null)
            {
                // Array overload: the same null-to-empty handling as the List version, key for
                // key.
                Caller.AddDataListSentByIntegerList("myPresentIdList", PresentIDs);
            }
            else
            {
                Caller.AddDataListSentByIntegerList("myPresentIdList", new int[] { });
            }

            //IPIDsの必要性
            if (IPIDs != null)
            {
                Caller.AddDataListSentByIntegerList("myIpIdList", IPIDs);
            }
            else
            {
                Caller.AddDataListSentByIntegerList("myIpIdList", new int[] { });
            }
            // Both lists are always added before the request runs, in the same order as the List
            // overload.
            yield return TotalDataManager.Instance.StartCoroutine(Caller.CallAPIProcess(0));
            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }
        


        /// <summary>
        /// プレイヤー情報取得API呼び出し(いろんなプレイヤー情報を自由に取得)(主にここでプレイヤーマネージャーに情報をぶち込む)
        /// </summary>
        /// <param name="Params"></param>
        /// <param name="tc"></param>
        /// <returns>CallAPIProcess Return</returns>
        public IEnumerator CallPlayerAPI(List<string> Params, TextController tc = null)
        {
            //[<Type1>…システムに関する情報 申請 呼び出し]
            Network.PlayerAPI Caller = new Network.PlayerAPI(TotalDataManager.Instance.GetSelf());

            //[<Type1>…システムに関する情報 申請 データ送信者側の処理]
            Caller.RenewDataSentToAPIServer();//申請データ作成1運転
            // Clearing KeyList first means that passing this manager's own KeyList as Params sends
            // no keys, because Params is emptied before it is copied.
            KeyList.Clear();
            // KeyList becomes a new copy of Params, so later changes to the caller's list do not
            // affect the keys. A null Params throws here.
            KeyList = new List<string>(Params);
            Caller.InstallDataSentPlayerAPI(this);

            yield return TotalDataManager.Instance.StartCoroutine(Caller.CallAPIProcess(0));
            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }
        /// <summary>
        /// プレイヤー情報取得API呼び出し(いろんなプレイヤー情報を自由に取得)(主にここでプレイヤーマネージャーに情報をぶち込む)
        /// </summary>
        /// <param name="Params"></param>
        /// <param name="tc"></param>
        /// <returns>CallAPIProcess Return</returns>
        public IEnumerator CallPlayerAPI(string[] Params, TextController tc = null)
        {
            //[<Type1>…システムに関する情報 申請 呼び出し]
            Network.PlayerAPI Caller = new Network.PlayerAPI(TotalDataManager.Instance.GetSelf());

            //[<Type1>…システムに関する情報 申請 データ送信者側の処理]
            Caller.RenewDataSentToAPIServer();//申請データ作成1運転
            // Array overload: the array entries are appended in order after clearing, so KeyList
            // keeps its current instance rather than being replaced.
            KeyList.Clear();
            // A null Params throws on Length. Duplicate or empty strings are added as they are.
            for (int Cnt = 0; Cnt < Params.Length; Cnt++)
            {
                KeyList.Add(Params[Cnt]);
            }
            Caller.InstallDataSentPlayerAPI(this);

            yield return TotalDataManager.Instance.StartCoroutine(Caller.CallAPIProcess(0));
            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }
        /// <summary>
        /// プレイヤー情報取得API呼び出し(いろんなプレイヤー情報を自由に取得)(主にここでプレイヤーマネージャーに情報をぶち込む)
        /// </summary>
        /// <param name="Param"></param>
        /// <param name="tc"></param>
        /// <returns>CallAPIProcess Return</returns>
        public IEnumerator CallPlayerAPI(string Param, TextController tc = null)
        {
            //[<Type1>…システムに関する情報 申請 呼び出し]
            Network.PlayerAPI Caller = new Network.PlayerAPI(TotalDataManager.Instance.GetSelf());

            //[<Type1>…システムに関する情報 申請 データ送信者側の処理]
            Caller.RenewDataSentToAPIServer();//申請データ作成1運転
            // Single-key overload: KeyList ends up holding exactly Param, even when it is null or
            // empty.
            KeyList.Clear();
            KeyList.Add(Param);
            // The install step follows the key change, as in the other PlayerAPI calls.
            Caller.InstallDataSentPlayerAPI(this);

            yield return TotalDataManager.Instance.StartCoroutine(Caller.CallAPIProcess(0));
            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }



        /// <summary>
        /// プレイヤー情報変更API呼び出し
        /// </summary>
        /// <param name="TypeCode"></param>
        /// <param name="Content"></param>
        /// <param name="tc"></param>
        /// <returns>CallAPIProcess Return</returns>
        public IEnumerator CallProfileAPI(int TypeCode, string Content, TextController tc = null)
        {
            //if分で判断前の変数宣言
            int Value = -1;

            //TypeCode 不正アクセス対策
            if (TypeCode < 0 || TypeCode > 5)
            {
                // Allowed type codes are 0 to 5. Any other value is logged in red and ends the
                // coroutine before a request object is created; for example TypeCode 6 or -1 sends
                // nothing.
                UnityEngine.Debug.Log("<color=\"red\">CallProfileAPI Error TypeCode:" + TypeCode + ", End </color>");
                // yield break finishes the coroutine at once, so a caller waiting on it resumes
                // without any request having been sent.
                yield break;
            }
            //TypeCode = 5 不正アクセス対策
            if (TypeCode == 5 && !int.TryParse(Content, out Value))
            {
                // Type code 5 also needs content that parses as an int. For example "12" passes
                // and is sent as the string "12", while "abc" is logged and nothing is sent.
                UnityEngine.Debug.Log("<color=\"red\">CallProfileAPI Error in TypeCode = 5, Content:" + Content + ", End </color>");
                yield break;
            }

            //[<Type1>…システムに関する情報 申請 呼び出し]
            Network.ProfileAPI Caller = new Network.ProfileAPI(TotalDataManager.Instance.GetSelf());

            //[<Type1>…システムに関する情報 申請 データ送信者側の処理]
            Caller.RenewDataSentToAPIServer();//申請データ作成1運転
            // After validation the type code goes out as an int and the content as the original
            // string; the parsed Value is not what is sent.
            Caller.AddDataSentToAPIServerInt("typeCode", TypeCode);
            Caller.AddDataSentToAPIServer("content", Content);
            yield return TotalDataManager.Instance.StartCoroutine(Caller.CallAPIProcess(0));
            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }



        /// <summary>
        /// スポットトーク開始情報API呼び出し
        /// </summary>
        /// <param name="TalkID"></param>
        /// <param name="tc"></param>
        /// <returns>CallAPIProcess Return</returns>
        public IEnumerator CallSpotTalkStartAPI(int TalkID, TextController tc = null)
        {
            //[<Type1>…システムに関する情報 申請 呼び出し]
            Network.SpotTalkStartAPI Caller = new Network.SpotTalkStartAPI(TotalDataManager.Instance.GetSelf());

            //[<Type1>…システムに関する情報 申請 データ送信者側の処理]
            Caller.RenewDataSentToAPIServer();//申請データ作成1運転
            // Only the talk ID is sent; the local SpotTalks entries are not changed here.
            Caller.AddDataSentToAPIServerInt("talkId", TalkID);

            yield return TotalDataManager.Instance.StartCoroutine(Caller.CallAPIProcess(0));
            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }



        /// <summary>
        /// お知らせ上の流れ配信情報取得API呼び出し(流れてるやつです。)
        /// </summary>
        /// <param name="tc"></param>
        /// <returns>CallAPIProcess Return</returns>
        public IEnumerator CallIssuedAPI(TextController tc = null)
		{
            //[<Type1>…システムに関する情報 申請 呼び出し]
            Network.IssuedAPI Caller = new Network.IssuedAPI(TotalDataManager.Instance.GetSelf());
            //[<Type1>…システムに関する情報 申請 データ送信者側の処理]
            Caller.RenewDataSentToAPIServer();//申請データ作成1運転
            // No parameters are added after RenewDataSentToAPIServer, so this request carries only
            // what the IssuedAPI object sets up itself.
            yield return TotalDataManager.Instance.StartCoroutine(Caller.CallAPIProcess(0));
			if (null != tc)
			{
				tc.SetText(Caller.DebugMessage);
			}
        }



        #region カード所持数および所属型カードIDリストを更新する
        /// <summary>
        /// カード所持数および所属型カードIDリストを更新する
        /// </summary>
        public void RefreshCardPart()
        {
            // Uses -1 here, not 0 as in the constructor, so a caller can tell a card reset apart
            // from a fresh manager.
            CardPossession = -1;//Cardアクセス拒否時
            // Both card lists and both source strings are emptied together, so a later Compute
            // call stays empty until the strings are set again.
            ObtainedCardIDGroup.Clear();
            ClassUpCardIDGroup.Clear();
            ObtainedCardIDGroupString = string.Empty;
            ClassUpCardIDGroupString = string.Empty;
        }
        #endregion

        #region 所属型カードIDリストを計算する
        /// <summary>
        /// 所属型カードIDリストを計算する
        /// </summary>
        public void ComputeObtainedCardIDGroup()
        {
            // The list is cleared before parsing, so a null or empty string leaves it empty rather
            // than keeping old IDs.
            ObtainedCardIDGroup.Clear();
            if (!string.IsNullOrEmpty(ObtainedCardIDGroupString))
            {
                // Splits on commas only. For example "3,x,7" gives [3, 7], and "1,,2," gives [1,
                // 2], because entries that fail int.TryParse, including empty ones, are skipped.
                // TryParse accepts surrounding spaces and a sign, so "1, 2" gives [1, 2].
                string[] TmpArray = ObtainedCardIDGroupString.Split(',');
                int TmpID = 0;
                for (int CardPos = 0; CardPos < TmpArray.Length; CardPos++)
                {
                    if (int.TryParse(TmpArray[CardPos], out TmpID))
                    {
                        // IDs are added in string order, with no sorting or removal of duplicates;
                        // "5,5" gives [5, 5].
                        ObtainedCardIDGroup.Add(TmpID);
                    }
                }
            }
        }
        #endregion

        #region クラスアップカードIDリストを計算する
        /// <summary>
        /// クラスアップカードIDリストを計算する
        /// </summary>
        public void ComputeClassUpCardIDGroup()
        {
            // Same parsing as ComputeObtainedCardIDGroup, applied to the class-up string; the list
            // is rebuilt from scratch on each call.
            ClassUpCardIDGroup.Clear();
            if (!string.IsNullOrEmpty(ClassUpCardIDGroupString))
            {
                string[] TmpArray = ClassUpCardIDGroupString.Split(',');
                int TmpID = 0;
                for (int CardPos = 0; CardPos < TmpArray.Length; CardPos++)
                {
                    if (int.TryParse(TmpArray[CardPos], out TmpID))
                    {
                        ClassUpCardIDGroup.Add(TmpID);
                    }
                }
            }
        }
        #endregion




        #region PlayerUnitDataを取得する
        /// <summary>
        /// プレイ中ユニットのデータを取得する
        /// </summary>
        public PlayerUnitData GetUnitData(int UnitCode)
        {
            PlayerUnitData tmpData = null;
            // Looks up the unit by code without throwing; codes outside 1 to 6, such as 0 or 7,
            // return null.
            return Units.TryGetValue(UnitCode, out tmpData) ? tmpData : null;
        }
        #endregion

        #region プレイ中ユニットのデータを初期化する 
        /// <summary>
        /// プレイ中ユニットのデータを初期化する
        /// </summary>
        public void InitializeUnitData()
        {
            // Replaces the whole dictionary, so references to the old one or its units are no
            // longer in use after this call.
            Units = new Dictionary<int, PlayerUnitData>();
            // Keys run from 1 to 6 inclusive, each holding a new default PlayerUnitData.
            for (int i = 1; i <= 6; i++)
            {
                Units.Add(i, new PlayerUnitData());
            }
        }
        #endregion



        #region アイテムデータ更新系機能を作成する
        /// <summary>
        /// アイテムデータ更新系機能を作成する
        /// </summary>
        public void RefreshItem()
        {
            // Clears the sorted list and then the dictionary; AddOrUpdate calls that follow start
            // from an empty store.
            ItemList.Clear();
            ClearItems();
        }

        /// <summary>
        /// アイテムデーターを追加する
        /// </summary>
        /// <param name="Item"></param>
        public void AddOrUpdatePlayerItemData(PlayerItemData Item)
        {
            // Existing ID: only the possession count is updated. New ID: a separate PlayerItemData
            // is created, so the stored object is never the argument and later changes to Item do
            // not reach it. A null Item throws on GetItemID.
            PlayerItemData tmpItem = null;

            //なかったら
            if (Items.TryGetValue(Item.GetItemID(), out tmpItem) == false)
            {
                // Adding a new ID here does not touch ItemList, which stays stale until
                // ComputeSortedItemList runs again.
                Items.Add(Item.GetItemID(), new PlayerItemData());
                Items[Item.GetItemID()].SetItemID(Item.GetItemID());
                Items[Item.GetItemID()].SetPossessionCount(Item.GetPossessionCount());
            }
            else
            {
                // For an item already present, every field other than the possession count keeps
                // its first value.
                Items[Item.GetItemID()].SetPossessionCount(Item.GetPossessionCount());
            }
        }
        #endregion 

        #region ホームバナー情報群を作成する
        /// <summary>
        /// ホームバナー情報群を作成する
        /// </summary>
        public void RefreshHomeBanner()
        {
            // Same reset order as RefreshItem: the sorted list first, then the dictionary.
            HomeBannerList.Clear();
            ClearHomeBanners();
        }

        /// <summary>
        /// ホームバナー情報を紐づんで追加しに行く
        /// </summary>
        /// <param name="HomeBanner"></param>
        public void AddOrUpdatePlayerHomeBannerData(PlayerHomeBannerData HomeBanner)
        {
            // Like the item version, a new entry gets its own object with the ID copied from the
            // key. An existing entry keeps its ID and has type code, target ID and file name
            // overwritten.
            PlayerHomeBannerData tmpHomeBanner = null;

            //なかったら
            if (HomeBanners.TryGetValue(HomeBanner.GetHomeBannerID(), out tmpHomeBanner) == false)
            {
                HomeBanners.Add(HomeBanner.GetHomeBannerID(), new PlayerHomeBannerData());
                // The new entry is fetched back so the following setters fill the object that is
                // actually stored.
                tmpHomeBanner = HomeBanners[HomeBanner.GetHomeBannerID()];
                tmpHomeBanner.SetHomeBannerID(HomeBanner.GetHomeBannerID());
                tmpHomeBanner.SetTypeCode(HomeBanner.GetTypeCode());
                tmpHomeBanner.SetTargetID(HomeBanner.GetTargetID());
                tmpHomeBanner.SetBannerFileName(HomeBanner.GetBannerFileName());
            }
            else
            {
                // In this branch tmpHomeBanner already holds the stored entry from TryGetValue, so
                // it is updated in place.
                tmpHomeBanner.SetTypeCode(HomeBanner.GetTypeCode());
                tmpHomeBanner.SetTargetID(HomeBanner.GetTargetID());
                tmpHomeBanner.SetBannerFileName(HomeBanner.GetBannerFileName());
            }
        }

        #endregion



        #region お知らせ情報群を作成する
        /// <summary>
        /// お知らせ情報群を作成する
        /// </summary>
        public void RefreshNotice()
        {
            // Clears the sorted notice list and then the dictionary.
            NoticeList.Clear();
            ClearNotices();
        }

        /// <summary>
        /// お知らせ情報を紐づんで追加しに行く
        /// </summary>
        /// <param name="Notice"></param>
        public void AddOrUpdatePlayerNoticeData(PlayerNoticeData Notice)
        {
            // Insert-or-update keyed by notice ID: a new entry copies six fields including the ID;
            // an existing entry has its other five fields overwritten. The sorted NoticeList is
            // not rebuilt here.
            PlayerNoticeData tmpNotice = null;

            //なかったら
            if (Notices.TryGetValue(Notice.GetNoticeID(), out tmpNotice) == false)
            {
                Notices.Add(Notice.GetNoticeID(), new PlayerNoticeData());
                tmpNotice = Notices[Notice.GetNoticeID()];
                tmpNotice.SetNoticeID(Notice.GetNoticeID());
                tmpNotice.SetOpenedTime(Notice.GetOpenedTime());
                tmpNotice.SetTypeCode(Notice.GetTypeCode());
                tmpNotice.SetTitle(Notice.GetTitle());
                tmpNotice.SetContent(Notice.GetContent());
                tmpNotice.SetBannerFileName(Notice.GetBannerFileName());
            }
            else
            {
                // An update never changes the ID, so the entry's key and ID stay equal.
                tmpNotice.SetOpenedTime(Notice.GetOpenedTime());
                tmpNotice.SetTypeCode(Notice.GetTypeCode());
                tmpNotice.SetTitle(Notice.GetTitle());
                tmpNotice.SetContent(Notice.GetContent());
                tmpNotice.SetBannerFileName(Notice.GetBannerFileName());
            }
        }

        #endregion

        #region 贈り物受取系用のモジュールを作成する
        /// <summary>
        /// 贈り物情報群を作成する
        /// </summary>
        public void RefreshPresent()
        {
            // Clears the sorted present list and then the dictionary.
            PresentList.Clear();
            ClearPresents();
        }

        /// <summary>
        /// 贈り物受取用の機能(1/2)
        /// </summary>
        /// <param name="Present"></param>
        public void AddOrUpdatePlayerPresentData(PlayerPresentData Present)
        {
            // Insert-or-update keyed by present ID. A new entry copies nine fields into a fresh
            // object; an update overwrites the eight fields other than the ID. PresentList stays
            // stale until ComputeSortedPresentList runs.
            PlayerPresentData tmpPresent = null;

            //なかったら
            if (Presents.TryGetValue(Present.GetPresentID(), out tmpPresent) == false)
            {
                Presents.Add(Present.GetPresentID(), new PlayerPresentData());
                tmpPresent = Presents[Present.GetPresentID()];
                tmpPresent.SetPresentID(Present.GetPresentID());
                tmpPresent.SetDropTypeCode(Present.GetDropTypeCode());
                tmpPresent.SetTargetID(Present.GetTargetID());
                tmpPresent.SetTargetCount(Present.GetTargetCount());
                tmpPresent.SetPresentName(Present.GetPresentName());
                tmpPresent.SetMessage(Present.GetMessage());
                tmpPresent.SetCreatedTime(Present.GetCreatedTime());
                tmpPresent.SetEndTime(Present.GetEndTime());
                tmpPresent.SetStatusCode(Present.GetStatusCode());
            }
            else
            {
                // Status code and end time are replaced along with the rest, so an update fully
                // takes on the incoming values apart from the ID.
                tmpPresent.SetDropTypeCode(Present.GetDropTypeCode());
                tmpPresent.SetTargetID(Present.GetTargetID());
                tmpPresent.SetTargetCount(Present.GetTargetCount());
                tmpPresent.SetPresentName(Present.GetPresentName());
                tmpPresent.SetMessage(Present.GetMessage());
                tmpPresent.SetCreatedTime(Present.GetCreatedTime());
                tmpPresent.SetEndTime(Present.GetEndTime());
                tmpPresent.SetStatusCode (Present.GetStatusCode());
            }
        }

        /// <summary>
        /// IP群を作成する
        /// </summary>
        public void RefreshIP()
        {
            // Clears the sorted IP list and then the IPs dictionary.
            IPList.Clear();
            ClearIPs();
        }

        /// <summary>
        /// 贈り物受取用の機能(2/2)
        /// </summary>
        /// <param name="IP"></param>
        public void AddOrUpdatePlayerIPData(PlayerIPData IP)
        {
            // Insert-or-update keyed by GetIPID, following the same pattern as presents: a new
            // entry gets six copied fields, an existing one has five fields overwritten.
            PlayerIPData tmpIP = null;

            //なかったら
            if (IPs.TryGetValue(IP.GetIPID(), out tmpIP) == false)
            {
                IPs.Add(IP.GetIPID(), new PlayerIPData());
                tmpIP = IPs[IP.GetIPID()];
                tmpIP.SetIPID(IP.GetIPID());
                tmpIP.SetFromUserNickName(IP.GetFromUserNickName());
                tmpIP.SetFromCardID(IP.GetFromCardID());
                tmpIP.SetCreatedTime(IP.GetCreatedTime());
                tmpIP.SetEndTime(IP.GetEndTime());
                tmpIP.SetStatusCode(IP.GetStatusCode());
            }
            else
            {
                tmpIP.SetFromUserNickName(IP.GetFromUserNickName());
                tmpIP.SetFromCardID(IP.GetFromCardID());
                tmpIP.SetCreatedTime(IP.GetCreatedTime());
                tmpIP.SetEndTime(IP.GetEndTime());
                tmpIP.SetStatusCode (IP.GetStatusCode());
            }
        }

        #endregion



        #region スポットトーク情報群を作成する
        /// <summary>
        /// スポットトーク情報群を作成する
        /// </summary>
        public void RefreshSpotTalk()
        {
            SpotTalkList.Clear();
            ClearSpotTalks();
        }

        /// <summary>
        /// スポットトーク情報を紐づんで追加しに行く
        /// </summary>
        /// <param name="SpotTalk"></param>
        public void AddOrUpdatePlayerSpotTalkData(PlayerSpotTalkData SpotTalk)
        {
            // Spot talk entries carry only an ID and a status code; an update changes just the
            // status code.
            PlayerSpotTalkData tmpSpotTalk = null;

            //なかったら
            if (SpotTalks.TryGetValue(SpotTalk.GetSpotTalkID(), out tmpSpotTalk) == false)
            {
                SpotTalks.Add(SpotTalk.GetSpotTalkID(), new PlayerSpotTalkData());
                tmpSpotTalk = SpotTalks[SpotTalk.GetSpotTalkID()];
                tmpSpotTalk.SetSpotTalkID(SpotTalk.GetSpotTalkID());
                tmpSpotTalk.SetTalkStatusCode(SpotTalk.GetTalkStatusCode());
            }
            else
            {
                tmpSpotTalk.SetTalkStatusCode(SpotTalk.GetTalkStatusCode());
            }
        }

        #endregion

        #region DIDを読み込む
        public void PlayerDataLoadDID()
        {
            // PlayerPrefs.GetString returns an empty string when the key is absent, so PlayerDID
            // is always a non-null string after this line.
            PlayerDID = UnityEngine.PlayerPrefs.GetString("DID");

            //「DID」のキーが存在しない場合
            if (UnityEngine.PlayerPrefs.HasKey("DID") == false)
            {
                UnityEngine.PlayerPrefs.SetString("DID", PlayerDID);
            }
        }
        #endregion

        #region UID関連
        #region UIDを更新する
        /// <summary>
        /// UIDを更新する
        /// </summary>
        /// <param name="uid"></param>
        public void SetPlayerUID(string uid)
        {
            // Tracks whether a UID is already saved and whether the incoming one is null or empty.
            // Only the combination of both blocks the write.
            bool Being_UID = false;//「UIDを持ってる」ということにする。
            bool Inputted_UID = false;//イレギュラーな入力である場合に、trueになる。

            //登録済であるか?
            if (UnityEngine.PlayerPrefs.GetString("UID", string.Empty) != string.Empty)
            {
                Being_UID = true;
            }
            if (string.IsNullOrEmpty(uid))
            {
                Inputted_UID = true;
            }
            UnityEngine.Debug.Log("Now uid :" + UnityEngine.PlayerPrefs.GetString("UID", string.Empty));

            //存在してるuidを "" で上書きしようとしてるので中止
            if (Being_UID && Inputted_UID)
            {
                UnityEngine.Debug.LogError("存在してるuidを ”” で上書きしようとしてるので中止");
            }
            else
            {
                // Any non-empty uid replaces the stored one, even when a different UID is already
                // saved.
                PlayerUID = uid;
                // PlayerPrefs.Save is not called here, unlike SetDownload_Version, so the UID is
                // written to disk only when PlayerPrefs saves at some later point.
                UnityEngine.PlayerPrefs.SetString("UID", uid);
            }
        }
        #endregion

        #region UIDを取得する
        /// <summary>
        /// UIDを取得する
        /// </summary>
        public string GetPlayerUID()
        {
            // Loads the saved UID lazily when the field is empty, so a UID written in an earlier
            // session is returned even though the constructor cleared the field.
            if (string.IsNullOrEmpty(PlayerUID))
            {
                PlayerUID = UnityEngine.PlayerPrefs.GetString("UID", string.Empty);
            }
            return PlayerUID;
        }
        #endregion
        #endregion

        #region DID関連
        #region DIDを更新する
        /// <summary>
        /// DIDを更新する
        /// </summary>
        /// <param name="did"></param>
        public void SetPlayerDID(string did)
        {
            // Unlike SetPlayerUID, any value is accepted, including an empty one, and both the
            // field and the stored "DID" are overwritten.
            PlayerDID = did;
            UnityEngine.PlayerPrefs.SetString("DID", did);
        }
        #endregion

        #region DIDを取得する
        /// <summary>
        /// DIDを取得する
        /// </summary>
        public string GetPlayerDID()
        {
            // Returns only the field, with no PlayerPrefs fallback; it stays empty until
            // SetPlayerDID or PlayerDataLoadDID has run.
            return PlayerDID;
        }
        #endregion
        #endregion



        #region データバージョンを更新する
        public void SetDownload_Version(int ver)
        {
            // Save is called right after the set, so the version is written to disk at once rather
            // than whenever PlayerPrefs next saves.
            UnityEngine.PlayerPrefs.SetInt("download_version", ver);
            UnityEngine.PlayerPrefs.Save();
        }
        #endregion

        #region データバージョンを取得する
        public int GetDownload_Version()
        {
            // -1 is what a missing version reads as.
            int res = -1;

            //ローカルストレージにダウンロード用バージョン情報がなかった
            if (UnityEngine.PlayerPrefs.HasKey("download_version") == false)
            {
                SetDownload_Version(res);
            }
            //ローカルストレージにダウンロード用バージョン情報があった
            else
            {
                // A saved version is returned unchanged.
                res = UnityEngine.PlayerPrefs.GetInt("download_version");
            }
            return res;
        }
        #endregion



        #region 背景IDリストおよび文字列を取得する
        /// <summary>
        /// 背景IDのリストの要素数を取得する
        /// </summary>
        public int GetMyBgIDCount()
        {
            // The count and the position getter below let a caller loop over the list without
            // touching it directly.
            return MyBgIDs.Count;
        }

        /// <summary>
        /// 背景IDのリストからPosによって抽出して文字列形で返すgetter
        /// </summary>
        public string GetMyBgIDByPos(int Pos)
        {
            // Returns the ID as a string. For example with MyBgIDs [5, 9], Pos 1 gives "9", while
            // Pos 2 or -1 gives null.
            return Pos < 0 || Pos >= MyBgIDs.Count ? null : MyBgIDs[Pos].ToString();
        }
        #endregion

        #region bgmIDリストおよび文字列を取得する
        /// <summary>
        /// bgmIDのリストの要素数を取得する
        /// </summary>
        public int GetMyBgmIDCount()
        {
            return MyBgmIDs.Count;
        }


        /// <summary>
        /// bgmIDのリストからPosによって抽出して文字列形で返すgetter
        /// </summary>
        public string GetMyBgmIDByPos(int Pos)
        {
            // Same bounds rule for BGM IDs: null outside 0 to Count-1.
            return Pos < 0 || Pos >= MyBgmIDs.Count ? null : MyBgmIDs[Pos].ToString();
        }
        #endregion

        #region 称号IDリストおよび文字列を取得する
        /// <summary>
        /// 称号IDのリストの要素数を取得する
        /// </summary>
        public int GetMyTitleIDCount()
        {
            return MyTitleIDs.Count;
        }


        /// <summary>
        /// 称号IDのリストからPosによって抽出して文字列形で返すgetter
        /// </summary>
        public string GetMyTitleIDByPos(int Pos)
        {
            // Same bounds rule for title IDs: null outside 0 to Count-1.
            return Pos < 0 || Pos >= MyTitleIDs.Count ? null : MyTitleIDs[Pos].ToString();
        }
        #endregion



        #region 新規称号IDリストおよび文字列を取得する

        /// <summary>
        /// 新規称号IDリストを初期化する
        /// </summary>
        public void RefreshNewTitleIDs()
        {
            // Empties the list in place, so any reference a caller already holds becomes empty
            // too.
            NewTitleIDs.Clear();
        }

        /// <summary>
        /// 新規称号IDリストの要素数を取得する
        /// </summary>
        public int GetNewTitleIDCount()
        {
            return NewTitleIDs.Count;
        }
        #endregion



        #region ストーリー未読数取得および初期化を行う

        /// <summary>
        /// 未読した総ストーリー数を初期化する
        /// </summary>
        public void RefreshUnreadStoryCount()
        {
            // Only sets the local count to 0; nothing is sent to the server.
            unreadStoryCount = 0;
        }

        /// <summary>
        /// 未読した総ストーリー数を取得する
        /// </summary>
        public int GetUnreadStoryCount()
        {
            return unreadStoryCount;
        }
        #endregion



        #region 新規称号IDリストおよび文字列を取得する
        /// <summary>
        /// 新規称号IDのリストからPosによって抽出して文字列形で返すgetter
        /// </summary>
        public string GetNewTitleIDByPos(int Pos)
        {
            // Position getter for NewTitleIDs, with the same null rule as the other ID list
            // getters.
            return Pos < 0 || Pos >= NewTitleIDs.Count ? null : NewTitleIDs[Pos].ToString();
        }
        #endregion




        #region カード所持数を更新する
        /// <summary>
        /// カード所持数を更新する
        /// </summary>
        public void SetCardPossession(int inCardPossession)
        {
            CardPossession = inCardPossession;
        }
        #endregion

        #region カード所持数を取得する
        /// <summary>
        /// カード所持数を取得する
        /// </summary>
        public int GetCardPossession()
        {
            // May return -1 after RefreshCardPart, so a caller treating this as a count should
            // check for it.
            return CardPossession;
        }
        #endregion



        #region 所属型カードID文字列を更新する
        /// <summary>
        /// 所属型カードID文字列を更新する
        /// </summary>
        public void SetObtainedCardIDGroupString(string inObtainedCardIDGroupString)
        {
            // Only the string changes; call ComputeObtainedCardIDGroup afterwards to bring
            // ObtainedCardIDGroup up to date.
            ObtainedCardIDGroupString = inObtainedCardIDGroupString;
        }
        #endregion

        #region 所属型カードID文字列を取得する
        /// <summary>
        /// 所属型カードID文字列を取得する
        /// </summary>
        public string GetObtainedCardIDGroupString()
        {
            return ObtainedCardIDGroupString;
        }
        #endregion



        #region クラスアップカードID文字列を更新する
        /// <summary>
        /// クラスアップカードID文字列を更新する
        /// </summary>
        public void SetClassUpCardIDGroupString(string inClassUpCardIDGroupString)
        {
            // Only the string changes; ClassUpCardIDGroup needs ComputeClassUpCardIDGroup to
            // follow.
            ClassUpCardIDGroupString = inClassUpCardIDGroupString;
        }
        #endregion

        #region クラスアップカードID文字列を取得する
        /// <summary>
        /// クラスアップカードID文字列を取得する
        /// </summary>
        public string GetClassUpCardIDGroupString()
        {
            return ClassUpCardIDGroupString;
        }
        #endregion



        #region 所属型カードIDリストおよび文字列を取得する
        /// <summary>
        /// 所属型カードIDのリストの要素数を取得する
        /// </summary>
        public int GetObtainedCardIDGroupCount()
        {
            // Reflects the parsed list, which stays empty or stale until the matching Compute
            // method has run after the string was set.
            return ObtainedCardIDGroup.Count;
        }

        /// <summary>
        /// 所属型カードIDのリストからPosによって抽出して文字列形で返すgetter
        /// </summary>
        public string GetObtainedCardIDGroupByPos(int Pos)
        {
            // Returns the ID at Pos as a string, or null outside the list.
            return Pos < 0 || Pos >= ObtainedCardIDGroup.Count ? null : ObtainedCardIDGroup[Pos].ToString();
        }
        #endregion

        #region クラスアップカードIDリストおよび文字列を取得する
        /// <summary>
        /// クラスアップカードIDのリストの要素数を取得する
        /// </summary>
        public int GetClassUpCardIDGroupCount()
        {
            return ClassUpCardIDGroup.Count;
        }

        /// <summary>
        /// クラスアップカードIDのリストからPosによって抽出して文字列形で返すgetter
        /// </summary>
        public string GetClassUpCardIDGroupByPos(int Pos)
        {
            // Same position rule for the class-up list.
            return Pos < 0 || Pos >= ClassUpCardIDGroup.Count ? null : ClassUpCardIDGroup[Pos].ToString();
        }
        #endregion



        #region 前回のログイン時間を更新する
        /// <summary>
        /// 前回のログイン時間を更新する
        /// </summary>
        public void SetLastLoginTime(string inLastLoginTime)
        {
            // The time is stored as given, with no parsing or format check.
            LastLoginTime = inLastLoginTime;
        }
        #endregion

        #region 前回のログイン時間を取得する
        /// <summary>
        /// 前回のログイン時間を取得する
        /// </summary>
        public string GetLastLoginTime()
        {
            return LastLoginTime;
        }
        #endregion



        #region プレイヤーがいるサーバー番号を更新する
        /// <summary>
        /// プレイヤーがいるサーバー番号を更新する
        /// </summary>
        public void SetServerNumber(int inServerNumber)
        {
            // No range check; -1 remains possible as the value before any set.
            ServerNumber = inServerNumber;
        }
        #endregion

        #region プレイヤーがいるサーバー番号を取得する

        /// <summary>
        /// プレイヤーがいるサーバー番号を取得する
        /// </summary>
        public int GetServerNumber()
        {
            return ServerNumber;
        }
        #endregion



        #region FirstNameを更新する
        /// <summary>
        /// FirstNameを更新する
        /// </summary>
        public void SetFirstName(string inFirstName)
        {
            // Each placeholder token gets a space before its closing bracket, so a name can never
            // hold an exact "<SelfNickName>", "<SelfFirstName>" or "<SelfLastName>". For example
            // "A<SelfLastName>" is stored as "A<SelfLastName >". A null argument throws, because
            // Replace is called on it directly.
            FirstName = inFirstName.Replace( "<SelfNickName>",
                                                "<SelfNickName >")
                                   .Replace( "<SelfFirstName>",
                                                "<SelfFirstName >")
                                   .Replace( "<SelfLastName>",
                                                "<SelfLastName >");
        }
        #endregion

        #region FirstNameを取得する
        /// <summary>
        /// FirstNameを取得する
        /// </summary>
        public string GetFirstName()
        {
            return FirstName;
        }
        #endregion



        #region LastNameを更新する
        /// <summary>
        /// LastNameを更新する
        /// </summary>
        public void SetLastName(string inLastName)
        {
            // The same three token rewrites as SetFirstName, applied to the last name.
            LastName = inLastName.Replace( "<SelfNickName>",
                                              "<SelfNickName >")
                                 .Replace( "<SelfFirstName>",
                                              "<SelfFirstName >")
                                 .Replace( "<SelfLastName>",
                                              "<SelfLastName >");
        }
        #endregion

        #region LastNameを取得する
        /// <summary>
        /// LastNameを取得する
        /// </summary>
        public string GetLastName()
        {
            return LastName;
        }
        #endregion



        #region NickNameを更新する
        /// <summary>
        /// NickNameを更新する
        /// </summary>
        public void SetNickName(string inNickName)
        {
            // The same token rewrites for the nickname, so all three name fields hold no exact
            // placeholder tokens once they go through their setters.
            NickName = inNickName.Replace( "<SelfNickName>",
                                              "<SelfNickName >")
                                 .Replace( "<SelfFirstName>",
                                              "<SelfFirstName >")
                                 .Replace( "<SelfLastName>",
                                              "<SelfLastName >");
        }
        #endregion

        #region NickNameを取得する
        /// <summary>
        /// NickNameを取得する
        /// </summary>
        public string GetNickName()
        {
            return NickName;
        }
        #endregion



        #region Commentを更新する
        /// <summary>
        /// Commentを更新する
        /// </summary>
        public void SetComment(string inComment)
        {
            // Stored as given, without the token rewriting the name setters apply.
            Comment = inComment;
        }
        #endregion

        #region Commentを取得する
        /// <summary>
        /// Commentを取得する
        /// </summary>
        public string GetComment()
        {
            return Comment;
        }
        #endregion



        #region Title操作用称号IDを更新する
        /// <summary>
        /// Title操作用称号IDを更新する
        /// </summary>
        public void SetTitle(int inTitle)
        {
            // -1 is the value set by the constructor.
            this.Title = inTitle;
        }
        #endregion

        #region Title操作用称号IDを取得する
        /// <summary>
        /// Title操作用称号IDを取得する
        /// </summary>
        public int GetTitle()
        {
            return this.Title;
        }
        #endregion



        #region BirthMonthを更新する
        /// <summary>
        /// BirthMonthを更新する
        /// </summary>
        public void SetBirthMonth(string inBirthMonth)
        {
            // Month and day are kept as strings here, even though the login request sends them as
            // ints.
            BirthMonth = inBirthMonth;
        }
        #endregion

        #region BirthMonthを取得する
        /// <summary>
        /// BirthMonthを取得する
        /// </summary>
        public string GetBirthMonth()
        {
            return BirthMonth;
        }
        #endregion



        #region BirthDayを更新する
        /// <summary>
        /// BirthDayを更新する
        /// </summary>
        public void SetBirthDay(string inBirthDay)
        {
            BirthDay = inBirthDay;
        }
        #endregion

        #region BirthDayを取得する
        /// <summary>
        /// BirthDayを取得する
        /// </summary>
        public string GetBirthDay()
        {
            return BirthDay;
        }
        #endregion



        #region OSを取得する
        /// <summary>
        /// OSを取得する
        /// </summary>
        public int GetOSNumber()
        {
            // The checks run in order iOS, Android, Editor, so the first flag that is true decides
            // the number: 1, 2 or 3 in that order.
            if (Util.isiOS == true)
            {
                return 1;
            }
            else if (Util.isAndroid == true)
            {
                return 2;
            }
            else if (Util.isEditor == true)
            {
                return 3;
            }
            else
            {
                // When none of the three flags is set, an error is logged and 9 is returned.
                UnityEngine.Debug.LogError("IOSでもANDROIDでもunityEditorでもありません!!");
                return 9;
            }
        }
        #endregion



        #region TotalExpを更新する
        /// <summary>
        /// TotalExpを更新する
        /// </summary>
        public void SetTotalExp(int inTotalExp)
        {
            TotalExp = inTotalExp;
        }
        #endregion

        #region TotalExpを取得する
        /// <summary>
        /// TotalExpを取得する
        /// </summary>
        public int GetTotalExp()
        {
            return TotalExp;
        }
        #endregion



        #region Money1を更新する
        /// <summary>
        /// Money1を更新する
        /// </summary>
        public void SetMoney1(int inMoney1)
        {
            Money1 = inMoney1;
        }
        #endregion

        #region Money1を取得する
        /// <summary>
        /// Money1を取得する
        /// </summary>
        public int GetMoney1()
        {
            return Money1;
        }
        #endregion



        #region Money2を更新する
        /// <summary>
        /// Money2を更新する
        /// </summary>
        public void SetMoney2(int inMoney2)
        {
            Money2 = inMoney2;
        }
        #endregion

        #region Money2を取得する
        /// <summary>
        /// Money2を取得する
        /// </summary>
        public int GetMoney2()
        {
            return Money2;
        }
        #endregion



        #region Money3Paidを更新する
        /// <summary>
        /// Money3Paidを更新する
        /// </summary>
        public void SetMoney3Paid(int inMoney3Paid)
        {
            // Paid and free amounts of the third currency are stored in separate fields and are
            // never summed here.
            Money3Paid = inMoney3Paid;
        }
        #endregion

        #region Money3Paidを取得する
        /// <summary>
        /// Money3Paidを取得する
        /// </summary>
        public int GetMoney3Paid()
        {
            return Money3Paid;
        }
        #endregion



        #region Money3Freeを更新する
        /// <summary>
        /// Money3Freeを更新する
        /// </summary>
        public void SetMoney3Free(int inMoney3Free)
        {
            Money3Free = inMoney3Free;
        }
        #endregion

        #region Money3Freeを取得する
        /// <summary>
        /// Money3Freeを取得する
        /// </summary>
        public int GetMoney3Free()
        {
            return Money3Free;
        }
        #endregion



        #region G1Staminaを更新する
        /// <summary>
        /// G1Staminaを更新する
        /// </summary>
        public void SetG1Stamina(int inG1Stamina)
        {
            // Setting the main stamina also overwrites G1StaminaTmp, so both hold the same value
            // right after this call.
            G1Stamina = inG1Stamina;
            G1StaminaTmp = inG1Stamina;
        }
        #endregion

        #region G1Staminaを取得する
        /// <summary>
        /// G1Staminaを取得する
        /// </summary>
        public int GetG1Stamina()
        {
            return G1Stamina;
        }
        #endregion



        #region G1StaminaMaxを更新する
        /// <summary>
        /// G1StaminaMaxを更新する
        /// </summary>
        public void SetG1StaminaMax(int inG1StaminaMax)
        {
            // No check ties G1Stamina to this maximum; either can be set to any value.
            G1StaminaMax = inG1StaminaMax;
        }
        #endregion




        #region G1NextRecoveryTimeを更新する
        /// <summary>
        /// G1NextRecoveryTimeを更新する
        /// </summary>
        public void SetG1NextRecoveryTime(string inG1NextRecoveryTime)
        {
            G1NextRecoveryTime = inG1NextRecoveryTime;
        }
        #endregion

        #region G1NextRecoveryTimeを取得する
        /// <summary>
        /// G1NextRecoveryTimeを取得する
        /// </summary>
        public string GetG1NextRecoveryTime()
        {
            return G1NextRecoveryTime;
        }
        #endregion



        #region G1FeverStatusCodeを更新する
        /// <summary>
        /// G1FeverStatusCodeを更新する
        /// </summary>
        public void SetG1FeverStatusCode(int inG1FeverStatusCode)
        {
            G1FeverStatusCode = inG1FeverStatusCode;
        }
        #endregion

        #region G1FeverStatusCodeを取得する
        /// <summary>
        /// G1FeverStatusCodeを取得する
        /// </summary>
        public int GetG1FeverStatusCode()
        {
            return G1FeverStatusCode;
        }
        #endregion



        #region G1FeverEndTimeを更新する
        /// <summary>
        /// G1FeverEndTimeを更新する
        /// </summary>
        public void SetG1FeverEndTime(string inG1FeverEndTime)
        {
            G1FeverEndTime = inG1FeverEndTime;
        }
        #endregion

        #region G1FeverEndTimeを取得する
        /// <summary>
        /// G1FeverEndTimeを取得する
        /// </summary>
        public string GetG1FeverEndTime()
        {
            return G1FeverEndTime;
        }
        #endregion



        #region G1FeverValueを更新する
        /// <summary>
        /// G1FeverValueを更新する
        /// </summary>
        public void SetG1FeverValue(int inG1FeverValue)
        {
            G1FeverValue = inG1FeverValue;
        }
        #endregion

        #region G1FeverValueを取得する
        /// <summary>
        /// G1FeverValueを取得する
        /// </summary>
        public int GetG1FeverValue()
        {
            return G1FeverValue;
        }
        #endregion



        #region G1HappyStatusCodeを更新する
        /// <summary>
        /// G1HappyStatusCodeを更新する
        /// </summary>
        public void SetG1HappyStatusCode(int inG1HappyStatusCode)
        {
            G1HappyStatusCode = inG1HappyStatusCode;
        }
        #endregion

        #region G1HappyStatusCodeを取得する
        /// <summary>
        /// G1HappyStatusCodeを取得する
        /// </summary>
        public int GetG1HappyStatusCode()
        {
            return G1HappyStatusCode;
        }
        #endregion



        #region G1HappyEndTimeを更新する
        /// <summary>
        /// G1HappyEndTimeを更新する
        /// </summary>
        public void SetG1HappyEndTime(string inG1HappyEndTime)
        {
            // The happy end time is stored as a string, like the other end times.
            G1HappyEndTime = inG1HappyEndTime;
        }
        #endregion

        #region G1HappyValueを更新する
        /// <summary>
        /// G1HappyValueを更新する
        /// </summary>
        public void SetG1HappyValue(int inG1HappyValue)
        {
            G1HappyValue = inG1HappyValue;
        }
        #endregion

        #region G1HappyValueを取得する
        /// <summary>
        /// G1HappyValueを取得する
        /// </summary>
        public int GetG1HappyValue()
        {
            return G1HappyValue;
        }
        #endregion

        #region G1HappyEndTimeを取得する
        /// <summary>
        /// G1HappyEndTimeを取得する
        /// </summary>
        public string GetG1HappyEndTime()
        {
            return G1HappyEndTime;
        }
        #endregion



        #region G1EuphoStatusCodeを更新する
        /// <summary>
        /// G1EuphoStatusCodeを更新する
        /// </summary>
        public void SetG1EuphoStatusCode(int inG1EuphoStatusCode)
        {
            G1EuphoStatusCode = inG1EuphoStatusCode;
        }
        #endregion

        #region G1EuphoStatusCodeを取得する
        /// <summary>
        /// G1EuphoStatusCodeを取得する
        /// </summary>
        public int GetG1EuphoStatusCode()
        {
            return G1EuphoStatusCode;
        }
        #endregion



        #region G1PlayingFlagを更新する
        /// <summary>
        /// G1PlayingFlagを更新する
        /// </summary>
        public void SetG1PlayingFlag(int inG1PlayingFlag)
        {
            // Stored as an int flag with no allowed range checked here.
            G1PlayingFlag = inG1PlayingFlag;
        }

        /// <summary>
        /// G1PlayingFlagを取得する
        /// </summary>
        public int GetG1PlayingFlag()
        {
            return G1PlayingFlag;
        }
        #endregion



        #region G1StageIDを更新する
        /// <summary>
        /// G1StageIDを更新する
        /// </summary>
        public void SetG1StageID(int inG1StageID)
        {
            G1StageID = inG1StageID;
        }
        #endregion

        #region G1StageIDを取得する
        /// <summary>
        /// G1StageIDを取得する
        /// </summary>
        public int GetG1StageID()
        {
            return G1StageID;
        }
        #endregion



        #region G1PartyNoを更新する
        /// <summary>
        /// G1PartyNoを更新する
        /// </summary>
        public void SetG1PartyNo(int inG1PartyNo)
        {
            G1PartyNo = inG1PartyNo;
        }
        #endregion

        #region G1PartyNoを取得する
        /// <summary>
        /// G1PartyNoを取得する
        /// </summary>
        public int GetG1PartyNo()
        {
            return G1PartyNo;
        }
        #endregion



        #region G1DispMyCardIDを更新する
        /// <summary>
        /// G1DispMyCardIDを更新する
        /// </summary>
        public void SetG1DispMyCardID(int inG1DispMyCardID)
        {
            // Setting the current card ID does not shift the old value into
            // G1DispMyCardID_Previous; that field changes only through its own setter.
            G1DispMyCardID = inG1DispMyCardID;
        }
        #endregion

        #region G1DispMyCardIDを取得する
        /// <summary>
        /// G1DispMyCardIDを取得する
        /// </summary>
        public int GetG1DispMyCardID()
        {
            return G1DispMyCardID;
        }
        #endregion

        #region G1DispMyCardID_Previousを更新する
        /// <summary>
        /// G1DispMyCardID_Previousを更新する
        /// </summary>
        public void SetG1DispMyCardID_Previous(int inG1DispMyCardID_Previous)
        {
            G1DispMyCardID_Previous = inG1DispMyCardID_Previous;
        }
        #endregion

        #region G1DispMyCardID_Previousを取得する
        /// <summary>
        /// G1DispMyCardID_Previousを取得する
        /// </summary>
        public int GetG1DispMyCardID_Previous()
        {
            return G1DispMyCardID_Previous;
        }
        #endregion



        #region G1DispProgramIDを更新する
        /// <summary>
        /// G1DispProgramIDを更新する
        /// </summary>
        public void SetG1DispProgramID(int inG1DispProgramID)
        {
            G1DispProgramID = inG1DispProgramID;
        }
        #endregion

        #region G1DispProgramIDを取得する
        /// <summary>
        /// G1DispProgramIDを取得する
        /// </summary>
        public int GetG1DispProgramID()
        {
            return G1DispProgramID;
        }
        #endregion



        #region G1DispCastNosを更新する
        /// <summary>
        /// G1DispCastNosを更新する
        /// </summary>
        public void SetG1DispCastNos(string inG1DispCastNos)
        {
            // Only the string changes; G1DispCastNoList is parsed again on the next
            // GetG1DispCastNoList call.
            G1DispCastNos = inG1DispCastNos;
        }
        #endregion

        #region G1DispCastNosを取得する
        /// <summary>
        /// G1DispCastNosを取得する
        /// </summary>
        public string GetG1DispCastNos()
        {
            return G1DispCastNos;
        }
        #endregion

        #region G1DispCastNoListを計算する
        /// <summary>
        /// G1DispCastNoListを計算する
        /// </summary>
        public void ComputeG1DispCastNoList()
        {
            // Cleared first so an empty or null string leaves an empty list.
            G1DispCastNoList.Clear();
            if (!string.IsNullOrEmpty(G1DispCastNos))
            {
                // Comma-split with int.TryParse: "2,4,x" gives [2, 4]; order and duplicates are
                // kept.
                string[] TmpArray = G1DispCastNos.Split(',');
                int TmpCastNo = 0;
                for (int CastPos = 0; CastPos < TmpArray.Length; CastPos++)
                {
                    if (int.TryParse(TmpArray[CastPos], out TmpCastNo))
                    {
                        G1DispCastNoList.Add(TmpCastNo);
                    }
                }
            }
        }
        #endregion

        #region G1DispCastNoListを取得する
        /// <summary>
        /// G1DispCastNoListを取得する
        /// </summary>
        public List<int> GetG1DispCastNoList()
        {
            // Parses again on every call and returns the same list instance, which the next call
            // clears and refills, so a reference kept by a caller changes with it.
            ComputeG1DispCastNoList();
            return G1DispCastNoList;
        }
        #endregion



        #region G1ActCountを更新する
        /// <summary>
        /// G1ActCountを更新する
        /// </summary>
        public void SetG1ActCount(int inG1ActCount)
        {
            G1ActCount = inG1ActCount;
        }
        #endregion

        #region G1ActCountを取得する
        /// <summary>
        /// G1ActCountを取得する
        /// </summary>
        public int GetG1ActCount()
        {
            return G1ActCount;
        }
        #endregion



        #region G1OccurredLuckyNoを更新する
        /// <summary>
        /// G1OccurredLuckyNoを更新する
        /// </summary>
        public void SetG1OccurredLuckyNo(int inG1OccurredLuckyNo)
        {
            G1OccurredLuckyNo = inG1OccurredLuckyNo;
        }
        #endregion

        #region G1OccurredLuckyNoを取得する
        /// <summary>
        /// G1OccurredLuckyNoを取得する
        /// </summary>
        public int GetG1OccurredLuckyNo()
        {
            return G1OccurredLuckyNo;
        }
        #endregion



        #region G1Scoreを更新する
        /// <summary>
        /// G1Scoreを更新する
        /// </summary>
        public void SetG1Score(int inG1Score)
        {
            G1Score = inG1Score;
        }
        #endregion

        #region G1Scoreを取得する
        /// <summary>
        /// G1Scoreを取得する
        /// </summary>
        public int GetG1Score()
        {
            return G1Score;
        }
        #endregion



        #region G1ActDropNoを更新する
        /// <summary>
        /// G1ActDropNoを更新する
        /// </summary>
        public void SetG1ActDropNo(string inG1ActDropNo)
        {
            G1ActDropNo = inG1ActDropNo;
        }
        #endregion

        #region G1ActDropNoを取得する
        /// <summary>
        /// G1ActDropNoを取得する
        /// </summary>
        public string GetG1ActDropNo()
        {
            return G1ActDropNo;
        }
        #endregion

        #region G1ActDropNoListを計算する
        /// <summary>
        /// G1ActDropNoListを計算する
        /// </summary>
        public void ComputeG1ActDropNoList()
        {
            // The list is rebuilt from scratch on each call.
            G1ActDropNoList.Clear();
            if (!string.IsNullOrEmpty(G1ActDropNo))
            {
                // Same parsing rule as the cast numbers: "10,,20" gives [10, 20].
                string[] TmpArray = G1ActDropNo.Split(',');
                int TmpActDropNo = 0;
                for (int ActPos = 0; ActPos < TmpArray.Length; ActPos++)
                {
                    if (int.TryParse(TmpArray[ActPos], out TmpActDropNo))
                    {
                        G1ActDropNoList.Add(TmpActDropNo);
                    }
                }
            }
        }
        #endregion

        #region G1ActDropNoListを取得する
        /// <summary>
        /// G1ActDropNoListを取得する
        /// </summary>
        public List<int> GetG1ActDropNoList()
        {
            // Recomputes and returns the shared list instance, as GetG1DispCastNoList does.
            ComputeG1ActDropNoList();
            return G1ActDropNoList;
        }
        #endregion



        #region G2Staminaを更新する
        /// <summary>
        /// G2Staminaを更新する
        /// </summary>
        public void SetG2Stamina(int inG2Stamina)
        {
            // Mirrors SetG1Stamina: the main value and G2StaminaTmp are set together.
            G2Stamina = inG2Stamina;
            G2StaminaTmp = inG2Stamina;
        }
        #endregion

        #region G2Staminaを取得する
        /// <summary>
        /// G2Staminaを取得する
        /// </summary>
        public int GetG2Stamina()
        {
            return G2Stamina;
        }
        #endregion



        #region G2StaminaMaxを取得する
        /// <summary>
        /// G2StaminaMaxを取得する
        /// </summary>
        public int GetG2StaminaMax()
        {
            // Always returns the fixed 5.
            return G2StaminaMaxFIXED;
        }
        #endregion



        #region G2NextRecoveryTimeを更新する
        /// <summary>
        /// G2NextRecoveryTimeを更新する
        /// </summary>
        public void SetG2NextRecoveryTime(string inG2NextRecoveryTime)
        {
            G2NextRecoveryTime = inG2NextRecoveryTime;
        }
        #endregion

        #region G2NextRecoveryTimeを取得する
        /// <summary>
        /// G2NextRecoveryTimeを取得する
        /// </summary>
        public string GetG2NextRecoveryTime()
        {
            return G2NextRecoveryTime;
        }
        #endregion



        #region G2FeverStatusCodeを更新する
        /// <summary>
        /// G2FeverStatusCodeを更新する
        /// </summary>
        public void SetG2FeverStatusCode(int inG2FeverStatusCode)
        {
            G2FeverStatusCode = inG2FeverStatusCode;
        }
        #endregion

        #region G2FeverStatusCodeを取得する
        /// <summary>
        /// G2FeverStatusCodeを取得する
        /// </summary>
        public int GetG2FeverStatusCode()
        {
            return G2FeverStatusCode;
        }
        #endregion



        #region G2FeverEndTimeを更新する
        /// <summary>
        /// G2FeverEndTimeを更新する
        /// </summary>
        public void SetG2FeverEndTime(string inG2FeverEndTime)
        {
            G2FeverEndTime = inG2FeverEndTime;
        }
        #endregion

        #region G2FeverEndTimeを取得する
        /// <summary>
        /// G2FeverEndTimeを取得する
        /// </summary>
        public string GetG2FeverEndTime()
        {
            return G2FeverEndTime;
        }
        #endregion



        #region G2WinsCountを更新する
        /// <summary>
        /// G2WinsCountを更新する
        /// </summary>
        public void SetG2WinsCount(int inG2WinsCount)
        {
            G2WinsCount = inG2WinsCount;
        }
        #endregion

        #region G2WinsCountを取得する
        /// <summary>
        /// G2WinsCountを取得する
        /// </summary>
        public int GetG2WinsCount()
        {
            return G2WinsCount;
        }
        #endregion



        #region G2PlayingFlagを更新する
        /// <summary>
        /// G2PlayingFlagを更新する
        /// </summary>
        public void SetG2PlayingFlag(int inG2PlayingFlag)
        {
            G2PlayingFlag = inG2PlayingFlag;
        }
        #endregion

        #region G2PlayingFlagを取得する
        /// <summary>
        /// G2PlayingFlagを取得する
        /// </summary>
        public int GetG2PlayingFlag()
        {
            return G2PlayingFlag;
        }
        #endregion



        #region G2LeagueIDを更新する
        /// <summary>
        /// G2LeagueIDを更新する
        /// </summary>
        public void SetG2LeagueID(int inG2LeagueID)
        {
            G2LeagueID = inG2LeagueID;
        }
        #endregion

        #region G2LeagueIDを取得する
        /// <summary>
        /// G2LeagueIDを取得する
        /// </summary>
        public int GetG2LeagueID()
        {
            return G2LeagueID;
        }
        #endregion



        #region G2EpisodeIDを更新する
        /// <summary>
        /// G2EpisodeIDを更新する
        /// </summary>
        public void SetG2EpisodeID(int inG2EpisodeID)
        {
            G2EpisodeID = inG2EpisodeID;
        }
        #endregion

        #region G2EpisodeIDを取得する
        /// <summary>
        /// G2EpisodeIDを取得する
        /// </summary>
        public int GetG2EpisodeID()
        {
            return G2EpisodeID;
        }
        #endregion



        #region G2PartyNoを更新する
        /// <summary>
        /// G2PartyNoを更新する
        /// </summary>
        public void SetG2PartyNo(int inG2PartyNo)
        {
            G2PartyNo = inG2PartyNo;
        }
        #endregion

        #region G2PartyNoを取得する
        /// <summary>
        /// G2PartyNoを取得する
        /// </summary>
        public int GetG2PartyNo()
        {
            return G2PartyNo;
        }
        #endregion



        #region G3MyCardId_1を更新する
        /// <summary>
        /// G3MyCardId_1を更新する
        /// </summary>
        public void SetG3MyCardId_1(int inG3MyCardId_1)
        {
            G3MyCardId_1 = inG3MyCardId_1;
        }
        #endregion

        #region G3MyCardId_1を取得する
        /// <summary>
        /// G3MyCardId_1を取得する
        /// </summary>
        public int GetG3MyCardId_1()
        {
            return G3MyCardId_1;
        }
        #endregion



        #region G3MyCardId_2を更新する
        /// <summary>
        /// G3MyCardId_2を更新する
        /// </summary>
        public void SetG3MyCardId_2(int inG3MyCardId_2)
        {
            G3MyCardId_2 = inG3MyCardId_2;
        }
        #endregion

        #region G3MyCardId_2を取得する
        /// <summary>
        /// G3MyCardId_2を取得する
        /// </summary>
        public int GetG3MyCardId_2()
        {
            return G3MyCardId_2;
        }
        #endregion
        #region G3ResultDropNoListを取得する
        /// <summary>
        /// G3ResultDropNoListを取得する
        /// </summary>
        public List<int> GetG3ResultDropNoList()
        {
            // Defined ahead of its Compute method but behaves like the other list getters: it
            // parses G3ResultDropNo again and returns the shared list instance.
            ComputeG3ResultDropNoList();
            return G3ResultDropNoList;
        }
        #endregion



        #region G3ClearPairIDsを更新する
        /// <summary>
        /// G3ClearPairIDsを更新する
        /// </summary>
        public void SetG3ClearPairIDs(string inG3ClearPairIDs)
        {
            // Only the string changes; the list is parsed again on the next GetG3ClearPairIDsList
            // call.
            G3ClearPairIDs = inG3ClearPairIDs;
        }
        #endregion

        #region G3ClearPairIDsを取得する
        /// <summary>
        /// G3ClearPairIDsを取得する
        /// </summary>
        public string GetG3ClearPairIDs()
        {
            return G3ClearPairIDs;
        }
        #endregion

        #region G3ClearPairIDsListを計算する
        /// <summary>
        /// G3ClearPairIDsListを計算する
        /// </summary>
        public void ComputeG3ClearPairIDsList()
        {
            // Cleared before parsing, so an empty or null string yields an empty list.
            G3ClearPairIDsList.Clear();
            if (!string.IsNullOrEmpty(G3ClearPairIDs))
            {
                // Same comma-split rule: "7, 8,bad" gives [7, 8], since TryParse accepts the
                // leading space.
                string[] TmpArray = G3ClearPairIDs.Split(',');
                int TmpPairPos = 0;
                for (int PairPos = 0; PairPos < TmpArray.Length; PairPos++)
                {
                    if (int.TryParse(TmpArray[PairPos], out TmpPairPos))
                    {
                        G3ClearPairIDsList.Add(TmpPairPos);
                    }
                }
            }
        }
        #endregion

        #region G3ClearPairIDsListを取得する
        /// <summary>
        /// G3ClearPairIDsListを取得する
        /// </summary>
        public List<int> GetG3ClearPairIDsList()
        {
            // Recomputes on every call and returns the shared instance.
            ComputeG3ClearPairIDsList();
            return G3ClearPairIDsList;
        }
        #endregion



        #region G3PlayingFlagを更新する
        /// <summary>
        /// G3PlayingFlagを更新する
        /// </summary>
        public void SetG3PlayingFlag(int inG3PlayingFlag)
        {
            G3PlayingFlag = inG3PlayingFlag;
        }
        #endregion

        #region G3PlayingFlagを取得する
        /// <summary>
        /// G3PlayingFlagを取得する
        /// </summary>
        public int GetG3PlayingFlag()
        {
            return G3PlayingFlag;
        }
        #endregion



        #region G3StartTimeを更新する
        /// <summary>
        /// G3StartTimeを更新する
        /// </summary>
        public void SetG3StartTime(string inG3StartTime)
        {
            G3StartTime = inG3StartTime;
        }
        #endregion

        #region G3StartTimeを取得する
        /// <summary>
        /// G3StartTimeを取得する
        /// </summary>
        public string GetG3StartTime()
        {
            return G3StartTime;
        }
        #endregion



        #region G3ScheduledEndTimeを更新する
        /// <summary>
        /// G3ScheduledEndTimeを更新する
        /// </summary>
        public void SetG3ScheduledEndTime(string inG3ScheduledEndTime)
        {
            G3ScheduledEndTime = inG3ScheduledEndTime;
        }
        #endregion

        #region G3ScheduledEndTimeを取得する
        /// <summary>
        /// G3ScheduledEndTimeを取得する
        /// </summary>
        public string GetG3ScheduledEndTime()
        {
            return G3ScheduledEndTime;
        }
        #endregion



        #region G3StageIDを更新する
        /// <summary>
        /// G3StageIDを更新する
        /// </summary>
        public void SetG3StageID(int inG3StageID)
        {
            G3StageID = inG3StageID;
        }
        #endregion

        #region G3StageIDを取得する
        /// <summary>
        /// G3StageIDを取得する
        /// </summary>
        public int GetG3StageID()
        {
            return G3StageID;
        }
        #endregion



        #region G3ResultDropNoを更新する
        /// <summary>
        /// G3ResultDropNoを更新する
        /// </summary>
        public void SetG3ResultDropNo(string inG3ResultDropNo)
        {
            // Setting the string does not rebuild G3ResultDropNoList; GetG3ResultDropNoList does
            // that.
            G3ResultDropNo = inG3ResultDropNo;
        }
        #endregion

        #region G3ResultDropNoを取得する
        /// <summary>
        /// G3ResultDropNoを取得する
        /// </summary>
        public string GetG3ResultDropNo()
        {
            return G3ResultDropNo;
        }
        #endregion

        #region G3ResultDropNoListを計算する
        /// <summary>
        /// G3ResultDropNoListを計算する
        /// </summary>
        public void ComputeG3ResultDropNoList()
        {
            // Same clear-then-parse pattern as the other drop number lists.
            G3ResultDropNoList.Clear();
            if (!string.IsNullOrEmpty(G3ResultDropNo))
            {
                // Entries that are not integers are skipped; "1,2,3" gives [1, 2, 3].
                string[] TmpArray = G3ResultDropNo.Split(',');
                int TmpPairPos = 0;
                for (int DropPos = 0; DropPos < TmpArray.Length; DropPos++)
                {
                    if (int.TryParse(TmpArray[DropPos], out TmpPairPos))
                    {
                        G3ResultDropNoList.Add(TmpPairPos);
                    }
                }
            }
        }
        #endregion



        #region Itemリストを作成する
        /// <summary>
        /// ソート済みItemリストを作成・作り直しを行う
        /// </summary>
		public List<PlayerItemData> ComputeSortedItemList()
        {
            //初期化しといてーな
            ItemList.Clear();
            // Copies every dictionary value into the current ItemList instance, which is the one
            // the previous call returned, so a list a caller kept is cleared and refilled in
            // dictionary order.
            foreach (PlayerItemData val in Items.Values)
            {
                ItemList.Add(val);
            }
            // OrderBy builds a new list and the field is replaced, so the returned list is a new
            // instance on each call. For example items with IDs 7, 2 and 5 come back as [2, 5, 7].
            ItemList = ItemList.OrderBy(o => o.GetItemID()).ToList();
            return ItemList;
        }
        #endregion

        #region ソート済み Itemリスト から アイテム情報を取得する
        /// <summary>
        /// ソート済み Itemリスト から アイテム情報を取得する
        /// </summary>
        public PlayerItemData GetItemFromSortedItemList(int x)
        {
            // Reads the last sorted list; entries added since the last ComputeSortedItemList are
            // not seen. Out-of-range positions return null, so with three items position 3 gives
            // null.
            return x >= 0 && x < ItemList.Count ? ItemList[x] : null;
        }
        #endregion

        #region Item中身情報のDictionaryを取得する
        /// <summary>
        /// Item中身情報のDictionaryを取得する
        /// </summary>
        public Dictionary<int, PlayerItemData> GetItems()
		{
			// Returns the live dictionary, so changes made through it bypass
			// AddOrUpdatePlayerItemData and its copying.
			return Items;
		}
        #endregion

        #region Item中身情報のDictionaryを初期化する
        /// <summary>
        /// Item中身情報のDictionaryを初期化する
        /// </summary>
        public void ClearItems()
		{
			// Only the dictionary is cleared; ItemList still holds the old entries until it is
			// cleared or recomputed.
			Items.Clear();
		}
		#endregion

        #region IDからアイテム情報を取得する
        /// <summary>
        /// IDからアイテム情報を取得する
        /// </summary>
        public PlayerItemData GetItemByID(int x)
        {
			PlayerItemData tmpItem = null;
			// Lookup by item ID that returns null instead of throwing on a missing key.
			return Items.TryGetValue(x, out tmpItem) ? tmpItem : null;
        }
        #endregion

        #region アイテム中身情報のDictionaryのカウントを取得する
        /// <summary>
        /// アイテム中身情報のDictionaryのカウントを取得する
        /// </summary>
        public int GetItemsCount()
        {
            // Counts dictionary entries, which can differ from ItemList.Count until the list is
            // recomputed.
            return Items.Count;
        }
        #endregion



        #region ソート済みHomeBannerリストを作成・作り直しを行う

        /// <summary>
        /// ソート済みHomeBannerリストを作成・作り直しを行う
        /// </summary>
		public List<PlayerHomeBannerData> ComputeSortedHomeBannerList()
        {
            //初期化しといてーな
            HomeBannerList.Clear();
            // Same rebuild as ComputeSortedItemList: the old list instance is refilled in
            // dictionary order, then replaced by a new list sorted by banner ID.
            foreach (PlayerHomeBannerData val in HomeBanners.Values)
            {
                HomeBannerList.Add(val);
            }
            HomeBannerList = HomeBannerList.OrderBy(o => o.GetHomeBannerID()).ToList();
            return HomeBannerList;
        }
        #endregion

        #region ソート済みHomeBannerリストからHomeBannerを抜き取る
        /// <summary>
        /// ソート済みHomeBannerリストからHomeBannerを抜き取る
        /// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public PlayerHomeBannerData GetHomeBannerFromSortedHomeBannerList(int x)
        {
            // Reads only the last sorted banner list, with null outside its bounds.
            return x >= 0 && x < HomeBannerList.Count ? HomeBannerList[x] : null;
        }
        #endregion

        #region HomeBannerリストのdictionaryを得る
        /// <summary>
        /// HomeBannerリストのdictionaryを得る
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, PlayerHomeBannerData> GetHomeBanners()
        {
            // Returns the live banner dictionary, not a copy.
            return HomeBanners;
        }
        #endregion

        #region HomeBannerリストを初期化する
        /// <summary>
        /// HomeBannerリストを初期化する
        /// </summary>
        public void ClearHomeBanners()
        {
            // Clears only the dictionary; HomeBannerList is left as it is.
            HomeBanners.Clear();
        }
        #endregion

        #region HomeBannerリストからIDをキーにHomeBannerを抜き取る
        /// <summary>
        /// HomeBannerリストからIDをキーにHomeBannerを抜き取る
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public PlayerHomeBannerData GetHomeBannerByID(int x)
        {
            PlayerHomeBannerData tmpHomeBanner = null;
            // Null when no banner has that ID.
            return HomeBanners.TryGetValue(x, out tmpHomeBanner) ? tmpHomeBanner : null;
        }
        #endregion

        #region HomeBannerリストのカウントを取得する
        /// <summary>
        /// HomeBannerリストのカウントを取得する
        /// </summary>
        public int GetHomeBannersCount()
        {
            return HomeBanners.Count;
        }
        #endregion



        #region ガチャ抽出譜面IDを更新する
        /// <summary>
        /// ガチャ抽出譜面IDを更新する
        /// </summary>
        public void SetGachaIDSelection(int inGachaIDSelection)
        {
            // Stored as given; -1 is the value set by the constructor.
            GachaIDSelection = inGachaIDSelection;
        }
        #endregion

        #region ガチャ抽出譜面IDを取得する
        /// <summary>
        /// ガチャ抽出譜面IDを取得する
        /// </summary>
        public int GetGachaIDSelection()
        {
            return GachaIDSelection;
        }
        #endregion



        #region ソート済みNoticeリストを作成する
        /// <summary>
        /// ソート済みNoticeリストを作成・作り直しを行う
        /// </summary>
		public List<PlayerNoticeData> ComputeSortedNoticeList()
        {
            //初期化しといてーな
            NoticeList.Clear();
            // Same rebuild pattern: the notice list is refilled, then replaced by a new list
            // sorted by notice ID.
            foreach (PlayerNoticeData val in Notices.Values)
            {
                NoticeList.Add(val);
            }
            NoticeList = NoticeList.OrderBy(o => o.GetNoticeID()).ToList();
            return NoticeList;
        }
        #endregion

        #region ソート済みNoticeリストからNoticeを抜き取る
        /// <summary>
        /// ソート済みNoticeリストからNoticeを抜き取る
        /// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public PlayerNoticeData GetNoticeFromSortedNoticeList(int x)
        {
            // Position lookup into the last sorted notice list; null outside 0 to Count-1.
            return x >= 0 && x < NoticeList.Count ? NoticeList[x] : null;
        }
        #endregion

        #region Noticeリストのdictionaryを得る
        /// <summary>
        /// Noticeリストのdictionaryを得る
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, PlayerNoticeData> GetNotices()
		{
			// Live notice dictionary; edits through it skip the copying in
			// AddOrUpdatePlayerNoticeData.
			return Notices;
		}
		#endregion

        #region Noticeリストを初期化する
        /// <summary>
        /// Noticeリストを初期化する
        /// </summary>
		public void ClearNotices()
		{
			// Clears only Notices; NoticeList keeps its entries until recomputed.
			Notices.Clear();
		}
		#endregion

        #region NoticeリストからIDをキーにNoticeを抜き取る
        /// <summary>
        /// NoticeリストからIDをキーにNoticeを抜き取る
        /// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public PlayerNoticeData GetNoticeByID(int x)
        {
			PlayerNoticeData tmpNotice = null;
			// Null when no notice has that ID.
			return Notices.TryGetValue(x, out tmpNotice) ? tmpNotice : null;
        }
        #endregion

        #region Noticeリストのカウントを取得する
        /// <summary>
        /// Noticeリストのカウントを取得する
        /// </summary>
		public int GetNoticesCount()
        {
            return Notices.Count;
        }
        #endregion


        #region CardCountIsOverを更新する
        /// <summary>
        /// CardCountIsOverを更新する
        /// </summary>
        public void SetCardCountIsOver(int inCardCountIsOver)
        {
            // Stored as given; 0 is the value set by the constructor.
            CardCountIsOver = inCardCountIsOver;
        }
        #endregion

        #region CardCountIsOverを取得する
        /// <summary>
        /// CardCountIsOverを取得する
        /// </summary>
        public int GetCardCountIsOver()
        {
            return CardCountIsOver;
        }
        #endregion



        #region NotRecieveCountを更新する
        /// <summary>
        /// NotRecieveCountを更新する
        /// </summary>
        public void SetNotRecieveCount(int inNotRecieveCount)
        {
            // The count stays -1 until set.
            NotRecieveCount = inNotRecieveCount;
        }
        #endregion

        #region NotRecieveCountを取得する
        /// <summary>
        /// NotRecieveCountを取得する
        /// </summary>
        public int GetNotRecieveCount()
        {
            return NotRecieveCount;
        }
        #endregion



        #region EndTimeSoonCountを更新する
        /// <summary>
        /// EndTimeSoonCountを更新する
        /// </summary>
        public void SetEndTimeSoonCount(int inEndTimeSoonCount)
        {
            // The count stays -1 until set.
            EndTimeSoonCount = inEndTimeSoonCount;
        }
        #endregion

        #region EndTimeSoonCountを取得する
        /// <summary>
        /// EndTimeSoonCountを取得する
        /// </summary>
        public int GetEndTimeSoonCount()
        {
            return EndTimeSoonCount;
        }
        #endregion



        #region ソート済みPresentリストを作成・作り直しを行う
        /// <summary>
        /// ソート済みPresentリストを作成・作り直しを行う
        /// </summary>
		public List<PlayerPresentData> ComputeSortedPresentList()
        {
            //初期化しといてーな
            PresentList.Clear();
            // Same rebuild pattern for presents: the old list instance is refilled, then replaced
            // by a new list sorted by present ID.
            foreach (PlayerPresentData val in Presents.Values)
            {
                PresentList.Add(val);
            }
            PresentList = PresentList.OrderBy(o => o.GetPresentID()).ToList();
            return PresentList;
        }
        #endregion

        #region ソート済みPresentリストからPresentを抜き取る
        /// <summary>
        /// ソート済みPresentリストからPresentを抜き取る
        /// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public PlayerPresentData GetPresentFromSortedPresentList(int x)
        {
            // Reads the last sorted present list; null outside its bounds.
            return x >= 0 && x < PresentList.Count ? PresentList[x] : null;
        }
        #endregion

        #region Presentリストのdictionaryを得る
        /// <summary>
        /// Presentリストのdictionaryを得る
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, PlayerPresentData> GetPresents()
		{
			// Returns the live present dictionary.
			return Presents;
		}
		#endregion

        #region Presentリストを初期化する
        /// <summary>
        /// Presentリストを初期化する
        /// </summary>
		public void ClearPresents()
		{
			// Clears only Presents; PresentList keeps its entries until recomputed.
			Presents.Clear();
		}
		#endregion

        #region PresentリストからIDをキーにPresentを抜き取る
        /// <summary>
        /// PresentリストからIDをキーにPresentを抜き取る
        /// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public PlayerPresentData GetPresentByID(int x)
        {
			PlayerPresentData tmpPresent = null;
			// Null when no present has that ID.
			return Presents.TryGetValue(x, out tmpPresent) ? tmpPresent : null;
        }
        #endregion

        #region Presentリストのカウントを取得する
        /// <summary>
        /// Presentリストのカウントを取得する
        /// </summary>
		public int GetPresentsCount()
        {
            // Counts dictionary entries, not PresentList.
            return Presents.Count;
        }
        #endregion




        #region ソート済みIPリストを作成・作り直しを行う
        /// <summary>
        /// ソート済みIPリストを作成・作り直しを行う
        /// </summary>
		public List<PlayerIPData> ComputeSortedIPList()
        {
            //初期化しといてーな
            IPList.Clear();
            // Same rebuild pattern for IPs, sorted by GetIPID.
            foreach (PlayerIPData val in IPs.Values)
            {
                IPList.Add(val);
            }
            IPList = IPList.OrderBy(o => o.GetIPID()).ToList();
            return IPList;
        }
        #endregion

        #region ソート済みIPリストからIPを抜き取る
        /// <summary>
        /// ソート済みIPリストからIPを抜き取る
        /// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public PlayerIPData GetIPFromSortedIPList(int x)
        {
            // Reads the last sorted IP list; null outside its bounds.
            return x >= 0 && x < IPList.Count ? IPList[x] : null;
        }
        #endregion

        #region IPリストのdictionaryを得る
        /// <summary>
        /// IPリストのdictionaryを得る
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, PlayerIPData> GetIPs()
		{
			// Returns the live IPs dictionary.
			return IPs;
		}
		#endregion

        #region IPリストを初期化する
        /// <summary>
        /// IPリストを初期化する
        /// </summary>
		public void ClearIPs()
		{
			// Clears only IPs; IPList is left as it is.
			IPs.Clear();
		}
		#endregion

        #region IPリストからIDをキーにIPを抜き取る
        /// <summary>
        /// IPリストからIDをキーにIPを抜き取る
        /// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public PlayerIPData GetIPByID(int x)
        {
			PlayerIPData tmpIP = null;
			// Null when no entry has that ID.
			return IPs.TryGetValue(x, out tmpIP) ? tmpIP : null;
        }
        #endregion

        #region IPリストのカウントを取得する
        /// <summary>
        /// IPリストのカウントを取得する
        /// </summary>
		public int GetIPsCount()
        {
            return IPs.Count;
        }
        #endregion



        #region AppliedCountを更新する
        /// <summary>
        /// AppliedCountを更新する
        /// </summary>
        public void SetAppliedCount(int inAppliedCount)
        {
            // -1 until set.
            AppliedCount = inAppliedCount;
        }
        #endregion

        #region AppliedCountを取得する
        /// <summary>
        /// AppliedCountを取得する
        /// </summary>
        public int GetAppliedCount()
        {
            return AppliedCount;
        }
        #endregion



        #region SendableCountを更新する
        /// <summary>
        /// SendableCountを更新する
        /// </summary>
        public void SetSendableCount(int inSendableCount)
        {
            // -1 until set.
            SendableCount = inSendableCount;
        }
        #endregion

        #region SendableCountを取得する
        /// <summary>
        /// SendableCountを取得する
        /// </summary>
        public int GetSendableCount()
        {
            return SendableCount;
        }
        #endregion


        #region ソート済みSpotTalkリストを作成する

        /// <summary>
        /// ソート済みSpotTalkリストを作成・作り直しを行う
        /// </summary>
		public List<PlayerSpotTalkData> ComputeSortedSpotTalkList()
        {
            //初期化しといてーな
            SpotTalkList.Clear();
            // Same rebuild pattern for spot talks, sorted by talk ID.
            foreach (PlayerSpotTalkData val in SpotTalks.Values)
            {
                SpotTalkList.Add(val);
            }
            SpotTalkList = SpotTalkList.OrderBy(o => o.GetSpotTalkID()).ToList();
            return SpotTalkList;
        }
        #endregion

        #region ソート済みSpotTalkリストからSpotTalkを抜き取る

        /// <summary>
        /// ソート済みSpotTalkリストからSpotTalkを抜き取る
        /// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public PlayerSpotTalkData GetSpotTalkFromSortedSpotTalkList(int x)
        {
            // Reads the last sorted spot talk list; null outside its bounds.
            return x >= 0 && x < SpotTalkList.Count ? SpotTalkList[x] : null;
        }
        #endregion
        #region SpotTalkリストのdictionaryを得る

        /// <summary>
        /// SpotTalkリストのdictionaryを得る
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, PlayerSpotTalkData> GetSpotTalks()
		{
			// Returns the live spot talk dictionary.
			return SpotTalks;
		}
		#endregion
        #region SpotTalkリストを初期化する

        /// <summary>
        /// SpotTalkリストを初期化する
        /// </summary>
		public void ClearSpotTalks()
		{
			// Clears only SpotTalks; SpotTalkList keeps its entries until recomputed.
			SpotTalks.Clear();
		}
        #endregion
        #region SpotTalkリストからIDをキーにSpotTalkを抜き取る

        /// <summary>
        /// SpotTalkリストからIDをキーにSpotTalkを抜き取る
        /// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public PlayerSpotTalkData GetSpotTalkByID(int x)
        {
			PlayerSpotTalkData tmpSpotTalk = null;
			// Null when no spot talk has that ID.
			return SpotTalks.TryGetValue(x, out tmpSpotTalk) ? tmpSpotTalk : null;
        }
        #endregion

        #region SpotTalkリストのカウントを取得する

        /// <summary>
        /// SpotTalkリストのカウントを取得する
        /// </summary>
		public int GetSpotTalksCount()
        {
            return SpotTalks.Count;
        }
        #endregion



        #region NowTimeを更新する
        /// <summary>
        /// NowTime
        /// </summary>
        public void SetNowTime(string inNowTime)
        {
            // Stored as a string with no parsing or format check.
            NowTime = inNowTime;
        }
        #endregion

        #region NowTimeを取得する
        /// <summary>
        /// NowTimeを取得する
        /// </summary>
        public string GetNowTime()
        {
            return NowTime;
        }
        #endregion



        #region EventIDを更新する
        /// <summary>
        /// EventID
        /// </summary>
        public void SetEventID(int inEventID)
        {
            // 0 is the value set by the constructor.
            EventID = inEventID;
        }
        #endregion

        #region EventIDを取得する
        /// <summary>
        /// EventIDを取得する
        /// </summary>
        public int GetEventID()
        {
            return EventID;
        }
        #endregion



        #region EventPointを更新する
        /// <summary>
        /// EventPointを更新する
        /// </summary>
        public void SetEventPoint(int inEventPoint)
        {
            EventPoint = inEventPoint;
        }
        #endregion

        #region EventPointを取得する
        /// <summary>
        /// EventPointを取得する
        /// </summary>
        public int GetEventPoint()
        {
            return EventPoint;
        }
        #endregion



        #region TotalEventPointを更新する
        /// <summary>
        /// TotalEventPointを更新する
        /// </summary>
        public void SetTotalEventPoint(int inTotalEventPoint)
        {
            TotalEventPoint = inTotalEventPoint;
        }
        #endregion

        #region TotalEventPointを取得する
        /// <summary>
        /// TotalEventPointを取得する
        /// </summary>
        public int GetTotalEventPoint()
        {
            return TotalEventPoint;
        }
        #endregion



        #region FirstLogingTodayを更新する
        /// <summary>
        /// FirstLogingTodayを更新する
        /// </summary>
        public void SetFirstLogingToday(int inFirstLogingToday)
        {
            // Kept as an int flag with no range check.
            FirstLogingToday = inFirstLogingToday;
        }
        #endregion

        #region FirstLogingTodayを取得する
        /// <summary>
        /// FirstLogingTodayを取得する
        /// </summary>
        public int GetFirstLogingToday()
        {
            return FirstLogingToday;
        }
        #endregion



        #region G1StaminaTmpを更新する
        /// <summary>
        /// G1StaminaTmpを更新する
        /// </summary>
        public void SetG1StaminaTmp(int inG1StaminaTmp)
        {
            // Changes only the copy; G1Stamina keeps its value.
            G1StaminaTmp = inG1StaminaTmp;
        }
        #endregion

        #region G1StaminaTmpを取得する
        /// <summary>
        /// G1StaminaTmpを取得する
        /// </summary>
        public int GetG1StaminaTmp()
        {
            return G1StaminaTmp;
        }
        #endregion



        #region G2StaminaTmpを更新する
        /// <summary>
        /// G2StaminaTmpを更新する
        /// </summary>
        public void SetG2StaminaTmp(int inG2StaminaTmp)
        {
            // Changes only the copy; G2Stamina keeps its value.
            G2StaminaTmp = inG2StaminaTmp;
        }
        #endregion

        #region G2StaminaTmpを取得する
        /// <summary>
        /// G2StaminaTmpを取得する
        /// </summary>
        public int GetG2StaminaTmp()
        {
            return G2StaminaTmp;
        }
        #endregion



        #region DailyBonusDataを取得する
        /// <summary>
        /// DailyBonusDataを取得する
        /// </summary>
        public LoginBonusData GetDailyBonusData()
        {
            // Returns the shared object, so changes made by the caller are kept in this manager.
            return DailyBonusData;
        }
        #endregion



        #region 開催期間ボーナス配列を初期化する
        /// <summary>
        /// 開催期間ボーナス配列を初期化する
        /// </summary>
        public void ResetPeriodBonusData()
        {
            // Clears the dictionary in place, so references a caller holds to it become empty too.
            PeriodBonusDatas.Clear();
        }
        #endregion

        #region 開催期間ボーナス配列個数を取得する
        /// <summary>
        /// 開催期間ボーナス配列個数を取得する
        /// </summary>
        public int GetPeriodBonusDataCount()
        {
            return PeriodBonusDatas.Count;
        }
        #endregion

        #region TitleIDを元に開催期間ボーナスを取得する
        /// <summary>
        /// TitleIDを元に開催期間ボーナスを取得する
        /// </summary>
        public LoginBonusData GetPeriodBonusDataByTitleID(int ID)
        {
            LoginBonusData tmp = null;
            // Looks up by dictionary key and returns null when the key is missing.
            return PeriodBonusDatas.TryGetValue(ID, out tmp) ? tmp : null;
        }
        #endregion

        #region Posから開催期間ボーナスを取得する
        /// <summary>
        /// Posから開催期間ボーナスを取得する
        /// </summary>
        public LoginBonusData GetPeriodBonusDataByPos(int Pos)
        {
            // Positions outside 0 to Count-1 return null before any list is built.
            if (Pos < 0 || Pos >= GetPeriodBonusDataCount())
            {
                return null;
            }

            // The sorted list is built fresh on every call, so each lookup costs a full sort of
            // the bonus entries.
            List<LoginBonusData> tmpDatas = null;

            //ここでは新しいリストを作成して、PeriodBonusDatasの内容が変わらないようにする。
            tmpDatas = new List<LoginBonusData>();

            tmpDatas.Clear();

            // Copies the values out of the dictionary so sorting does not touch PeriodBonusDatas.
            foreach (LoginBonusData val in PeriodBonusDatas.Values)
            {
                tmpDatas.Add(val);
            }
            // Sorted by each value's GetTitleID. For example entries with title IDs 30, 10 and 20
            // give [10, 20, 30], so Pos 0 returns the entry with 10.
            tmpDatas = tmpDatas.OrderBy(o => o.GetTitleID()).ToList();
            return tmpDatas[Pos];
        }
        #endregion



        #region BirthDayBonusDataを取得する
        /// <summary>
        /// BirthDayBonusDataを取得する
        /// </summary>
        public LoginBonusData GetBirthDayBonusData()
        {
            // Returns the shared birthday bonus object, not a copy.
            return BirthDayBonusData;
        }
        #endregion



        #region LikedPostIDGroupを更新する

        /// <summary>
        /// LikedPostIDGroupを更新する
        /// </summary>
        public void SetLikedPostIDGroup(List<int> inLikedPostIDGroup)
        {
            // A new list is created, so lists returned earlier by GetLikedPostIDGroup no longer
            // track this field. A null argument throws in the foreach.
            LikedPostIDGroup = new List<int>();
            foreach (int post_id in inLikedPostIDGroup)
            {
                // IDs are copied one by one in order, duplicates included, so later changes to the
                // caller's list do not reach this one.
                LikedPostIDGroup.Add(post_id);
            }
        }
        #endregion

        #region LikedPostIDGroupを取得する
        /// <summary>
        /// LikedPostIDGroupを取得する
        /// </summary>
        public List<int> GetLikedPostIDGroup()
        {
            // Returns the internal list itself, so changes made by the caller change this
            // manager's list until the next SetLikedPostIDGroup.
            return LikedPostIDGroup;
        }
        #endregion
    }
}
