/*
 * Routes login-related queries by the inherited TypeCode. Bonus state queries go to the player's
 * PlayerDataManager, cached in Manager; table queries go to three master tables held by
 * TotalDataManager: daily login bonus rows, period bonus titles and period bonus rows. Each table
 * lookup parses the row key from Arg2, and from Arg3 too for period rows. It returns the
 * integer-parameter error if a key does not parse and the data error if no row matches, then picks
 * a column by the name in Arg1. Values are returned through ToString, and an unknown TypeCode or
 * column name yields null.
 */
using fentaNor;
using LitJson;
using V2Data;


namespace Data

{
    /// @file loginDataTake.cs
    /// <summary>
    /// ログイン関連のデータテーブルから
    /// 値を取得して返すクラス
    /// </summary>
    public partial class LoginDataTake : BasicDataTake
    {
        /// <summary>
        /// データ管理クラスのキャッシュポインタ
        /// </summary>
        private PlayerDataManager Manager;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LoginDataTake()
        {
            LinkData();
        }

        /// <summary>
        /// データ管理クラスのキャッシュを設定する
        /// </summary>
        public void LinkData()
        {
            // The player data manager is reached through the TotalDataManager singleton; the table
            // methods below read that singleton directly and do not use Manager.
            Manager = SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetSelf();
        }

        /// <summary>
        /// TypeCodeに応じて値を取得する
        /// </summary>
        /// <param name="Arg1">取得キー</param>
        public override string Take(string Arg1 = null, string Arg2 = null, string Arg3 = null, string Arg4 = null, string Arg5 = null)
        {
            // Arg4 and Arg5 are never forwarded.
            switch (TypeCode)
            {
                case "LoginBonusInfo":
                    return LoginBonusInfo(Arg1, Arg2, Arg3);
                case "LogboDailyTableData":
                    return LogboDailyTableData(Arg1, Arg2);
                case "LogboPeriodTitleTableData":
                    return LogboPeriodTitleTableData(Arg1, Arg2);
                case "LogboPeriodTableData":
                    return LogboPeriodTableData(Arg1, Arg2, Arg3);
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// 引数Arg1から値を取得できるクラス
        /// </summary>
        /// <param name="Arg1">取得キー</param>
        private string LogboDailyTableData(string Arg1, string Arg2)
        {
            int _ID = 0;
            int _num;
            MST_Logbo_Daily_TableLineData LD = null;

            // The row ID is validated and the row fetched before Arg1 is examined, so any key,
            // known or not, gets an error for a bad or unmatched ID.
            if (!int.TryParse(Arg2, out _ID))
            {
                return Error_IntParamterFailed();
            }

            LD = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Logbo_Dailys.GetLogboDailyDataByID(_ID);
            if (null == LD)
            {
                return Error_DataParseFailedByIntParamter(_ID);
            }

            switch (Arg1)
            {
                case "DailyLogboID":
                {
                    _num = LD.GetDailyLogboID();
                    return _num.ToString();
                    }
                case "Status":
                    {
                        return LD.GetStatus().ToString();
                    }
                case "RewardID":
                    {
                        return LD.GetRewardID().ToString();
                    }
                case "SpecialFlag":
                    {
                        return LD.GetSpecialFlag().ToString();
                    }
                case "CharaPicFileName":
                    {
                        return LD.GetCharaPicFileName().ToString();
                    }
                case "SDCharaFileName":
                    {
                        return LD.GetSDCharaFileName().ToString();
                    }
                case "VoiceID":
                    {
                        return LD.GetVoiceID().ToString();
                    }
                case "CountToNextSpecialDaily":
                    {
                        // Unlike the other keys, this one queries the table itself with the same
                        // ID rather than reading a column of the row.
                        return SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Logbo_Dailys.GetCountToNextSpecialDaily(_ID).ToString();
                    }
                    
                default:
                    break;
            }
            return null;
        }


        /// <summary>
        /// 引数Arg1から値を取得できるクラス
        /// </summary>
        /// <param name="Arg1">取得キー</param>
        private string LogboPeriodTitleTableData(string Arg1, string Arg2)
        {
            int _ID = 0;

            MST_Logbo_Period_Title_TableLineData LT = null;

            // As with daily rows, Arg2 is the title ID, and both error checks run before the
            // column switch.
            if (!int.TryParse(Arg2, out _ID))
            {
                return Error_IntParamterFailed();
            }

            LT = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Logbo_Period_Titles.GetLogboPeriodTitleDataByID(_ID);
            if (null == LT)
            {
                return Error_DataParseFailedByIntParamter(_ID);
            }

            switch (Arg1)
            {
                case "PeriodLogboTitleID":
                    {
                        return LT.GetPeriodLogboTitleID().ToString();
                    }
                case "Status":
                    {
                        return LT.GetStatus().ToString();
                    }
                case "OpenedTime":
                    {
                        // The open and close times are returned through ToString of whatever type
                        // the row stores them in.
                        return LT.GetOpenedTime().ToString();
                    }
                case "ClosedTime":
                    {
                        return LT.GetClosedTime().ToString();
                    }
                case "TitleFileName":
                    {
                        return LT.GetTitleFileName().ToString();
                    }
                case "BGFileName":
                    {
                        return LT.GetBGFileName().ToString();
                    }

                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// 引数Arg1から値を取得できるクラス
        /// </summary>
        /// <param name="Arg1">取得キー</param>
        private string LogboPeriodTableData(string Arg1, string Arg2, string Arg3)
        {
            int _TitleID = 0;
            int _SequenceNo = 0;

            MST_Logbo_Period_TableLineData LP = null;

            // SequenceNoCount needs only the title ID, so it is answered before Arg3 is parsed:
            // Arg2 "7" returns the count the table reports for title 7.
            if (0 == string.Compare(Arg1, "SequenceNoCount"))
            {
                if (!int.TryParse(Arg2, out _TitleID))
                {
                    return Error_IntParamterFailed();
                }

                return SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Logbo_Periods.GetLogboPeriodCountByTitleID(_TitleID).ToString();


            }

            // Every other key picks a row by the title ID in Arg2 and the sequence number in Arg3:
            // Arg2 "7" with Arg3 "2" selects row 2 of title 7.
            if (!int.TryParse(Arg2, out _TitleID))
            {
                return Error_IntParamterFailed();
            }

            if (!int.TryParse(Arg3, out _SequenceNo))
            {
                return Error_IntParamterFailed();
            }

            LP = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Logbo_Periods.GetLogboPeriodDataByTitleIDandNo(_TitleID, _SequenceNo);
            if (null == LP)
            {
                // Both keys are passed to the error helper, but only the title-ID result is
                // returned.
                Error_DataParseFailedByIntParamter(_SequenceNo);
                return Error_DataParseFailedByIntParamter(_TitleID);
            }

            switch (Arg1)
            {
                case "PeriodLogboID":
                    {
                        return LP.GetPeriodLogboID().ToString();
                    }
                case "PeriodLogboTitleID":
                    {
                        return LP.GetPeriodLogboTitleID().ToString();
                    }
                case "SequenceNo":
                    {
                        return LP.GetSequenceNo().ToString();
                    }
                case "Status":
                    {
                        return LP.GetStatus().ToString();
                    }
                case "RewardID":
                    {
                        return LP.GetRewardID().ToString();
                    }
                case "VoiceID":
                    {
                        return LP.GetVoiceID().ToString();
                    }
                default:
                    break;
            }
            // Unknown column names return null.
            return null;
        }


    }
}
