/*
 * Answers login bonus queries from the PlayerDataManager cached in Manager. Arg1 selects a daily,
 * birthday or period value; for period bonuses, Arg3 gives the list position and Arg2 the field.
 * Integer results are returned as strings and unknown keys as null.
 */
using fentaNor;
using LitJson;
using V2Data;

namespace Data

{
    public partial class LoginDataTake : BasicDataTake
    {

        /// <summary>
        /// 引数Arg1から値を取得できるクラス（マップ作成を免除する最大件数10以下のため、ハッシュテーブルにしない）
        /// </summary>
        /// <param name="Arg1">取得キー</param>
        private string LoginBonusInfo(string Arg1, string Arg2, string Arg3)
        {
            int _ID = 0;
            int num;

            switch (Arg1)
            {
                case "LastLoginTime":
                    {
                        // Returned through ToString of whatever type GetLastLoginTime yields, so
                        // the text format depends on that type.
                        return Manager.GetLastLoginTime().ToString();
                    }
                case "DailyBonusFlag":
                    {
                        // The daily and birthday data objects are used without a null check.
                        num = Manager.GetDailyBonusData().GetFlag();
                        return num.ToString();
                    }
                case "DailyBonusDaysCount":
                    {
                        num = Manager.GetDailyBonusData().GetDaysCount();
                        return num.ToString();
                    }

                case "PeriodBonusCount":
                    {
                        num = Manager.GetPeriodBonusDataCount();
                        return num.ToString();
                    }

                case "PeriodBonus":
                    {
                        LoginBonusData _data = null;
                        // Arg3, not Arg2, holds the position in the period bonus list: Arg3 "1"
                        // with Arg2 "PeriodBonusFlag" reads the flag of the entry at position 1.
                        if (!int.TryParse(Arg3, out _ID))
                        {
                            return Error_IntParamterFailed();
                        }

                        _data = Manager.GetPeriodBonusDataByPos(_ID);
                        // A position with no entry gives the data error built from that position.
                        if (null == _data)
                        {
                            return Error_DataParseFailedByIntParamter(_ID);
                        }

                        switch (Arg2)
                        {
                            case "PeriodBonusTitleID":
                                {
                                    num = _data.GetTitleID();
                                    return num.ToString();
                                }
                            case "PeriodBonusFlag":
                                {
                                    num = _data.GetFlag();
                                    return num.ToString();
                                }
                            case "PeriodBonusDaysCount":
                                {
                                    num = _data.GetDaysCount();
                                    return num.ToString();
                                }
                            default:
                                break;
                        }
                        // An unknown field name in Arg2 breaks out here and ends in null.
                        break;
                    }
                case "BirthDayPeriodBonusFlag":
                    {
                        num = Manager.GetBirthDayBonusData().GetFlag();
                        return num.ToString();
                    }


                default:
                    break;
            }
            return null;
        }
    }
}
