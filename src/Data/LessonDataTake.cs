/*
 * Routes a lesson data query to one of six private lookup methods according to the inherited
 * TypeCode, and holds the lookups for lesson settings, retake UIDs and graph and lock switch UIDs.
 * Every lookup in both parts of the class reads the MemberDataManager reference cached in Manager
 * by LinkData, which the constructor calls at once. Keys arrive in Arg1 and list positions in Arg2
 * as decimal strings. Integers are returned as strings and unknown keys as null.
 */
using fentaNor;
using LitJson;
using V2Data;



namespace Data

{
    /// @file LessonDataTake.cs
    /// <summary>
    /// レッスン関連のデータから値を取得して返すクラス
    /// </summary>
    public partial class LessonDataTake : BasicDataTake
    {
        /// <summary>
        /// データ管理クラスのキャッシュポインタ
        /// </summary>
        private MemberDataManager Manager;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LessonDataTake()
        {
            LinkData();
        }

        /// <summary>
        /// データ管理クラスのキャッシュを設定する
        /// </summary>
        public void LinkData()
        {
            // Caches the instance returned by GetSelf; calling LinkData again replaces the
            // reference that every lookup uses.
            Manager = SingletonMonoBehaviour<MemberDataManager>.Instance.GetSelf();
        }

        /// <summary>
        /// TypeCodeに応じて値を取得する
        /// </summary>
        /// <param name="Arg1">取得キー</param>
        public override string Take(string Arg1 = null, string Arg2 = null, string Arg3 = null, string Arg4 = null, string Arg5 = null)
        {
            // Only Arg1 to Arg2 are forwarded and Arg3 to Arg5 go unused; a TypeCode not listed
            // here returns null.
            switch (TypeCode)
            {
                case "LessonSettingInfo":
                    return LessonSettingInfo(Arg1, Arg2);
                case "LessonResultInfo":
                    return LessonResultInfo(Arg1, Arg2);
                case "LessonSelectionInfo":
                    // LessonSelectionInfo takes no second argument, so Arg2 is dropped for this
                    // type.
                    return LessonSelectionInfo(Arg1);
                case "CVLessonCheckInfo":
                    return CVLessonCheckInfo(Arg1, Arg2);
                case "RetakeSettingInfo":
                    return RetakeSettingInfo(Arg1, Arg2);
                case "FlagSwitchSettingInfo":
                    return FlagSwitchSettingInfo(Arg1, Arg2);
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// 引数Arg1から値を取得できるクラス（マップ作成を免除する最大件数10以下のため、ハッシュテーブルにしない）
        /// </summary>
        /// <param name="Arg1">取得キー</param>
        private string LessonSettingInfo(string Arg1, string Arg2)
        {
            int _pos = 0;
            int _num;
            switch (Arg1)
            {
                case "LessonTargetUID":
                    {
                        _num = Manager.GetLessonTargetUID();
                        return _num.ToString();
                    }
                case "LessonTrainingUIDCount":
                    {
                        _num = Manager.GetLessonTrainingUIDCount();
                        return _num.ToString();
                    }
                case "LessonTrainingUID":
                    {
                        // Arg2 is the position in the training UID list, e.g. "0" asks for the
                        // entry at position 0; a value that does not parse gives the
                        // integer-parameter error.
                        if (!int.TryParse(Arg2, out _pos))
                        {
                            return Error_IntParamterFailed();
                        }
                        return Manager.GetLessonTrainingUID(_pos).ToString();
                    }
                case "LessonResourceItemCount_1":
                    {
                        _num = Manager.GetLessonResourceItemCount_1();
                        return _num.ToString();
                    }
                case "LessonResourceItemCount_2":
                    {
                        _num = Manager.GetLessonResourceItemCount_2();
                        return _num.ToString();
                    }
                case "LessonResourceItemCount_3":
                    {
                        _num = Manager.GetLessonResourceItemCount_3();
                        return _num.ToString();
                    }
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// 引数Arg1から値を取得できるクラス（マップ作成を免除する最大件数10以下のため、ハッシュテーブルにしない）
        /// </summary>
        /// <param name="Arg1">取得キー</param>
        private string RetakeSettingInfo(string Arg1,string Arg2)
        {
            int _pos = 0;
            switch (Arg1)
            {
                // The Count key gives the list length, and the UID key reads one entry at the
                // position parsed from Arg2; no range check is made here.
                case "CardRetakeUIDCount":
                    return Manager.GetCardRetakeUIDCount().ToString();
                case "CardRetakeUID":
                    {
                        if (!int.TryParse(Arg2, out _pos))
                        {
                            return Error_IntParamterFailed();
                        }
                        return Manager.GetCardRetakeUID(_pos).ToString();
                    }

                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// 引数Arg1から値を取得できるクラス（マップ作成を免除する最大件数10以下のため、ハッシュテーブルにしない）
        /// </summary>
        /// <param name="Arg1">取得キー</param>
        private string FlagSwitchSettingInfo(string Arg1, string Arg2)
        {
            int _pos = 0;
            switch (Arg1)
            {
                // Graph switches and lock switches are two separate lists, each with its own count
                // key and positional UID key.
                case "CardGraphSwitchUIDCount":
                    return Manager.GetCardGraphSwitchUIDCount().ToString();
                case "CardGraphSwitchUID":
                    {
                        if (!int.TryParse(Arg2, out _pos))
                        {
                            return Error_IntParamterFailed();
                        }
                        return Manager.GetCardGraphSwitchUID(_pos).ToString();
                    }

                case "CardLockSwitchUIDCount":
                    return Manager.GetCardLockSwitchUIDCount().ToString();
                case "CardLockSwitchUID":
                    {
                        if (!int.TryParse(Arg2, out _pos))
                        {
                            return Error_IntParamterFailed();
                        }
                        return Manager.GetCardLockSwitchUID(_pos).ToString();
                    }

                default:
                    break;
            }
            // Unknown keys return null.
            return null;
        }


    }
}
