/*
 * Holds one calendar date-time parsed from text such as 2018/9/30 7:15:00, and computes its
 * difference to a later one as another TimeString. ParseRowString resets every field through
 * Refresh, then parses and validates year, month, day, hour, minute and second in that order. It
 * clears FlagTimeStringFailure only when all six pass. Diff requires both instances to be parsed,
 * subtracts field by field with borrowing, and labels the result with a DiffState by its largest
 * nonzero unit. GetTotalDiffSecondsWhole converts such a result into seconds, using the leap-year
 * and month-length helpers' rules indirectly through Diff.
 */
namespace Data
{
    /// <summary>
    /// 时间字符串
    /// </summary>
    public class TimeString
    {
        //原始传入时间形式 2018/9/30 7:15:00
        public string RawString;

        //2018
        public int Raw_Year;

        //9
        public int Raw_Month;

        //30
        public int Raw_Day;

        //7
        public int Raw_Hour;

        //15
        public int Raw_Minute;

        //00
        public int Raw_Second;

        //时间字符串解析错误状态 1：时间字符串错误 0：解析成功
        public int FlagTimeStringFailure;

        //比较结果状态
        public DataTimerDiffState DiffState;

        //时间差转换为秒数，默认值是0
        public int TotalDiff_Second;

        //时间差换算秒数时加上了小时日月年，表示的是绝对值
        public int TotalDiff_Second_Whole;

        /// <summary>
        /// 直接创建，不赋值
        /// </summary>
        public TimeString()
        {
            // A new instance starts unparsed, with FlagTimeStringFailure 1 and DiffState
            // State_Default, so Diff rejects it until ParseRowString succeeds.
            Refresh();
        }

        /// <summary>
        /// Print
        /// </summary>
        /// <returns></returns>
        public string Print()
        {
            // Joins the six fields with commas and ends with a period, without zero padding, e.g.
            // 2018,9,30,7,15,0.
            string S = Raw_Year + "," + Raw_Month + "," + Raw_Day + "," + Raw_Hour + "," + Raw_Minute + "," + Raw_Second + ".";
            return S;
        }

        /// <summary>
        /// 刷新，使得时间常量为Padding状态
        /// </summary>
        public void Refresh()
        {
            //时间字符串
            RawString = null;
            //年
            Raw_Year = 0;
            //月
            Raw_Month = 0;
            //日
            Raw_Day = 0;
            //时
            Raw_Hour = 0;
            //分
            Raw_Minute = 0;
            //秒
            Raw_Second = 0;
            //解析状态
            FlagTimeStringFailure = 1;
            DiffState = DataTimerDiffState.State_Default;
            // TotalDiff_Second_Whole is not reset here, so it keeps whatever value it last held.
            TotalDiff_Second = 0;
        }

        /// <summary>
        /// 解析原始字符串
        /// 原始字符串 2009/9/30 8:13:22
        /// </summary>
        /// <param name="Input"></param>
        public void ParseRowString(string Input = null)
        {
            //删除旧的
            Refresh();
            //判断传入字符串
            if (string.IsNullOrEmpty(Input))
            {
                // Null or empty input leaves the instance exactly as Refresh left it: RawString
                // null and the failure flag set.
                UnityEngine.Debug.Log("TimeString ParseRowString Error: Input Error!");
                return;
            }
            //取得扫描字符串
            RawString = Input;
            //开始解析字符串
            //1.分割
            char[] splitSpan = new char[] { ',', '-', '/', ' ', ':' };
            // Each of ',', '-', '/', ' ' and ':' splits. Repeated separators leave empty tokens, which
            // change the count or fail the int parse. "2018-9-30 7:15:00" gives exactly six
            // tokens.
            string[] tokens = RawString.Split(splitSpan);
            // Exactly six tokens are required. For example, "2018/9/30 7:15" gives five tokens and
            // is rejected, and the flag stays 1.
            if (tokens.Length != 6)
            {
                UnityEngine.Debug.Log("TimeString ParseRowString Error: tokens Length not equal to time cons (6)");
                return;
            }
            //2.逐个解析时间字符串
            //Parse Raw_Year
            if (int.TryParse(tokens[0], out Raw_Year) == false)
            {
                // A failed TryParse sets the field to 0, so this message prints 0. Fields parsed
                // earlier keep their values after any later failure; only the flag marks the
                // instance as invalid.
                UnityEngine.Debug.Log("TimeString ParseRowString Error: Raw_Year parsed fail:" + Raw_Year);
                return;
            }
            //年不能为零
            if (Raw_Year <= 0)
            {
                UnityEngine.Debug.Log("TimeString ParseRowString Error: Raw_Year parsed fail:" + Raw_Year);
                return;
            }

            //Parse Raw_Month
            if (int.TryParse(tokens[1], out Raw_Month) == false)
            {
                UnityEngine.Debug.Log("TimeString ParseRowString Error: Raw_Month parsed fail:" + Raw_Month);
                return;
            }
            //Month 1 - 12
            if ((Raw_Month < 1) || (Raw_Month > 12))
            {
                UnityEngine.Debug.Log("TimeString ParseRowString Error: Raw_Month parsed fail:" + Raw_Month);
                return;
            }

            //DayParse 判断日必须是1-本月最后一天，包含闰年
            if (int.TryParse(tokens[2], out Raw_Day) == false)
            {
                UnityEngine.Debug.Log("TimeString ParseRowString Error: Raw_Day parsed fail:" + Raw_Day);
                return;
            }
            //Day 判断
            if ((Raw_Day < 1) || (Raw_Day > ComputeLastDayByYearMonth(Raw_Year, Raw_Month)))
            {
                // Year and month are already validated at this point, so the bound is 28 to 31 and
                // never the -1 returned for a bad month. For example, 2020/2/29 passes while
                // 2019/2/29 fails.
                UnityEngine.Debug.Log("TimeString ParseRowString Error: Raw_Day parsed fail:" + Raw_Day);
                return;
            }
            //Parse Raw_Hour
            if (int.TryParse(tokens[3], out Raw_Hour) == false)
            {
                UnityEngine.Debug.Log("TimeString ParseRowString Error: Raw_Hour parsed fail:" + Raw_Hour);
                return;
            }
            //Hour 0-23
            if ((Raw_Hour < 0) || (Raw_Hour > 23))
            {
                UnityEngine.Debug.Log("TimeString ParseRowString Error: Raw_Hour parsed fail:" + Raw_Hour);
                return;
            }

            //Parse Raw_Minute
            if (int.TryParse(tokens[4], out Raw_Minute) == false)
            {
                UnityEngine.Debug.Log("TimeString ParseRowString Error: Raw_Minute parsed fail:" + Raw_Minute);
                return;
            }

            //Miunte 0-59
            if ((Raw_Minute < 0) || (Raw_Minute > 59))
            {
                UnityEngine.Debug.Log("TimeString ParseRowString Error: Raw_Minute parsed fail:" + Raw_Minute);
                return;
            }

            //Parse Raw_Second
            if (int.TryParse(tokens[5], out Raw_Second) == false)
            {
                UnityEngine.Debug.Log("TimeString ParseRowString Error: Raw_Second parsed fail:" + Raw_Second);
                return;
            }

            //Second 0-59
            if ((Raw_Second < 0) || (Raw_Second > 59))
            {
                UnityEngine.Debug.Log("TimeString ParseRowString Error: Raw_Second parsed fail:" + Raw_Second);
                return;
            }

            //Flag :Parse  Success
            FlagTimeStringFailure = 0;

        }

        /// <summary>
        /// 计算差
        /// 以ComparedTimeString 为主，计算出差的结果
        /// </summary>
        /// <param name="ComparedTimeString"></param>
        public TimeString Diff(TimeString ComparedTimeString)
        {
            //New变量
            TimeString ResultDiff = new TimeString();
            //断言
            if (ComparedTimeString == null)
            {
                // Each rejection returns a fresh TimeString with all fields zero and
                // State_Failure. The order of the checks only decides which message is logged.
                UnityEngine.Debug.Log("TimeString Diff Error: ComparedTimeString null");
                ResultDiff.DiffState = DataTimerDiffState.State_Failure;
                return ResultDiff;
            }

            if (ComparedTimeString.FlagTimeStringFailure == 1)
            {
                // RawString is stored before token validation, so this log shows the rejected text
                // unless the input was null or empty.
                UnityEngine.Debug.Log("TimeString Diff Error: ComparedTimeString FlagTimeStringFailure:" + ComparedTimeString.RawString);
                ResultDiff.DiffState = DataTimerDiffState.State_Failure;
                return ResultDiff;
            }

            if (FlagTimeStringFailure == 1)
            {
                UnityEngine.Debug.Log("TimeString Diff Error: this FlagTimeStringFailure:" + RawString);
                ResultDiff.DiffState = DataTimerDiffState.State_Failure;
                return ResultDiff;
            }

            //计算时 分 秒
            ResultDiff.Raw_Hour = ComparedTimeString.Raw_Hour - this.Raw_Hour;
            ResultDiff.Raw_Minute = ComparedTimeString.Raw_Minute - this.Raw_Minute;
            ResultDiff.Raw_Second = ComparedTimeString.Raw_Second - this.Raw_Second;
            //判断分钟是否溢出，小于0   60s -> 1minute , -1minute
            if (ResultDiff.Raw_Second < 0)
            {
                //秒可以+60
                ResultDiff.Raw_Second = ResultDiff.Raw_Second + 60;
                // Each borrow is one unit. Seconds and minutes range 0-59 on both sides, so the
                // second difference is at least -59 and the minute difference at least -60 after
                // its borrow; a single +60 always makes either non-negative.
                ResultDiff.Raw_Minute = ResultDiff.Raw_Minute - 1;
            }
            //判断小时是否溢出，小于0  60m -> 1hour , -1hour
            if (ResultDiff.Raw_Minute < 0)
            {
                //分钟可以+60
                ResultDiff.Raw_Minute = ResultDiff.Raw_Minute + 60;
                ResultDiff.Raw_Hour = ResultDiff.Raw_Hour - 1;
            }

            //判断天 - 特殊，当小时溢出的时候，需要取反+24，天回退1天
            int BorrowOneDay = 0;
            // The hour difference ranges from -24, after a minute borrow, to 23. A single +24
            // brings it into 0-23, and the borrowed day is recorded for the date step below.
            if (ResultDiff.Raw_Hour < 0)
            {
                BorrowOneDay = 1;
                //小时+24
                ResultDiff.Raw_Hour = ResultDiff.Raw_Hour + 24;
           }
            //继承年月
            ResultDiff.Raw_Year = this.Raw_Year;
            // Raw_Year and Raw_Month hold the base's values only temporarily. The day borrow below
            // reads them to find the base month's length, and they are overwritten with the
            // differences afterwards.
            ResultDiff.Raw_Month = this.Raw_Month;
            ResultDiff.Raw_Day = this.Raw_Day;
            //日更改
            if (BorrowOneDay == 1)
            {
                // Advancing the base day by one charges the borrowed hours to the date, so the day
                // difference shrinks by one. For example, 7:15:00 to 7:05:50 gives 23:50:50 with
                // one day borrowed.
                ResultDiff.Raw_Day =  ResultDiff.Raw_Day + 1; 
            }


            //2018/9/30 7:15:00
            //2020/9/30 7:05:50
            #region 计算年月日
            //计算年
            int ResultYear = ComparedTimeString.Raw_Year - ResultDiff.Raw_Year;
            //计算月
            int ResultMonth = ComparedTimeString.Raw_Month - ResultDiff.Raw_Month;
            //计算日
            int ResultDay = ComparedTimeString.Raw_Day - ResultDiff.Raw_Day;
            //判断日是否溢出
            if (ResultDay < 0)
            {
                //判断
                if (ResultMonth > 0)
                {
                    //则月份可以减1，前进1个月
                    ResultMonth = ResultMonth - 1;
                    //如果1个月的日数是30，那么就是29为最大溢出值
                    ResultDiff.Raw_Day = ComputeLastDayByYearMonth(ResultDiff.Raw_Year, ResultDiff.Raw_Month) - ResultDiff.Raw_Day + ComparedTimeString.Raw_Day;
                }
                else
                {
                    //如果月份不足，则判断年份是否能-1
                    if (ResultYear > 0)
                    {
                        //则年份可以减1
                        ResultYear = ResultYear - 1;
                        //则月份需要+12 月，再-1month , 12-1 => 11 
                        ResultMonth = ResultMonth + 11;
                        //如果1个月的日数是30，那么就是29为最大溢出值
                        ResultDiff.Raw_Day = ComputeLastDayByYearMonth(ResultDiff.Raw_Year, ResultDiff.Raw_Month) - ResultDiff.Raw_Day + ComparedTimeString.Raw_Day;

                    }
                    else
                    {
                        //如果年份不足，那么返回负数，不能这样比较
                        ResultDiff.DiffState = DataTimerDiffState.State_NegativeDiff;
                        // Reached when the day falls short and neither a month nor a year is left
                        // to borrow from. For example, base 2018/9/30 and compared 2018/9/29 give
                        // a day difference of -1 with month and year differences of 0.
                        return ResultDiff;
                    }
                }
            }
            else
            {
                //如果没有溢出，就赋值回去
                ResultDiff.Raw_Day = ResultDay;
            }

            //判断月是否溢出
            if (ResultMonth < 0)
            {
                //则年份需要再次判断减一
                if (ResultYear > 0)
                {
                    //则年份可以减一
                    ResultYear = ResultYear - 1;
                    //月份+12
                    ResultMonth = ResultMonth + 12;
                    //赋值给月
                    ResultDiff.Raw_Month = ResultMonth;
                }
                else
                {
                    //月份计算失败，也返回负数
                    ResultDiff.DiffState = DataTimerDiffState.State_NegativeDiff;
                    // Reached when the month difference is negative with no year left to borrow.
                    // For example, base 2018/9/1 and compared 2018/8/5 give a day difference of 4
                    // but a month difference of -1.
                    return ResultDiff;
                }
            }
            else
            {
                ResultDiff.Raw_Month = ResultMonth;
            }

            //判断年是否溢出
            if (ResultYear < 0)
            {
                //返回负数状态
                ResultDiff.DiffState = DataTimerDiffState.State_NegativeDiff;
                // Reached only when the year difference is negative and no borrow consumed it. For
                // example, base 2019/1/1 and compared 2018/5/1 give a month difference of 4 but a
                // year difference of -1.
                return ResultDiff;
            }
            else
            {
                ResultDiff.Raw_Year = ResultYear;
            }
            #endregion
            //判断差的结果
            if (ResultDiff.Raw_Year >= 1)
            {
                // Tracing 2018/9/30 7:15:00 to 2020/9/30 7:05:50: the time part gives 23:50:50
                // with a borrowed day, so the day difference is 30 - 31 = -1. With no month to
                // borrow, a year is borrowed instead, giving 1 year, 11 months and 30 - 31 + 30 =
                // 29 days, hence State_MoreThan1Year.
                ResultDiff.DiffState = DataTimerDiffState.State_MoreThan1Year;
                return ResultDiff;
            }
            // States are tested largest unit first, so the result is labeled by its highest
            // nonzero field. Smaller fields stay filled, but TotalDiff_Second stays 0 in these
            // three states.
            if (ResultDiff.Raw_Month >= 1)
            {
                ResultDiff.DiffState = DataTimerDiffState.State_MoreThan1Month;
                return ResultDiff;
            }
            if (ResultDiff.Raw_Day >= 1)
            {
                ResultDiff.DiffState = DataTimerDiffState.State_MoreThan1Day;
                return ResultDiff;
            }
            //默认返回
            ResultDiff.DiffState = DataTimerDiffState.State_Normal;
            // Reached only when years, months and days are all zero, so the total is at most
            // 23*3600 + 59*60 + 59 = 86399 seconds. Equal times give 0 with State_Normal.
            ResultDiff.TotalDiff_Second = ResultDiff.Raw_Second + (ResultDiff.Raw_Minute * 60) + (ResultDiff.Raw_Hour * 3600);
            return ResultDiff;
        }

        /// <summary>
        /// 得到总秒数
        /// 根据状态返回相应秒数
        /// </summary>
        /// <returns></returns>
        public int GetTotalDiffSecondsWhole()
        {
            //返回值
            int ResultWholeSeconds = -1;
            //判断状态
            if (this.DiffState == DataTimerDiffState.State_Default)
            {
                // Default, Failure and NegativeDiff all return -1, so -1 marks an unusable result
                // rather than a duration.
                return -1;
            }

            if (this.DiffState == DataTimerDiffState.State_Failure)
            {
                return -1;
            }

            if (this.DiffState == DataTimerDiffState.State_NegativeDiff)
            {
                return -1;
            }
            
            //开始计算
            //小时
            ResultWholeSeconds = this.Raw_Second + (this.Raw_Minute * 60) + (this.Raw_Hour * 3600);
            //如果是默认计算
            if (this.DiffState == DataTimerDiffState.State_Normal)
            {
                return ResultWholeSeconds;
            }

            // Each larger unit is added on top of the smaller ones, stopping at the result's
            // state. Months count as 30 days and years as 365. For example, 2 months, 3 days and
            // 10 seconds give 10 + 259200 + 5184000 = 5443210.
            ResultWholeSeconds = ResultWholeSeconds + (this.Raw_Day * 3600 * 24);
            if (this.DiffState == DataTimerDiffState.State_MoreThan1Day)
            {
                return ResultWholeSeconds;
            }

            ResultWholeSeconds = ResultWholeSeconds + (this.Raw_Month * 3600 * 24 * 30);
            if (this.DiffState == DataTimerDiffState.State_MoreThan1Month)
            {
                return ResultWholeSeconds;
            }

            // A year adds 31,536,000 seconds, so the sum fits in an int only for differences under
            // roughly 68 years.
            ResultWholeSeconds = ResultWholeSeconds + (this.Raw_Year * 3600 * 24 * 365);
            if (this.DiffState == DataTimerDiffState.State_MoreThan1Year)
            {
                return ResultWholeSeconds;
            }

            //返回
            return ResultWholeSeconds;
        }



        /// <summary>
        /// 判断是否闰年
        /// </summary>
        /// <param name="Year"></param>
        /// <returns></returns>
        public int IsLeapYear(int Year)
        {
            // Applies the Gregorian rule: 2000 and 2024 are leap years, while 1900 and 2023 are
            // not.
            if ((Year % 400 == 0) || ((Year % 4 == 0) && (Year % 100 != 0)))
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// Returns 28 to 31 for months 1 to 12, with February following IsLeapYear, and logs and
        /// returns -1 for any other month.
        /// </summary>
        public int ComputeLastDayByYearMonth(int Year, int Month)
        {
            //计算月
            switch (Month)
            {
                case 1:

                    return 31;
                case 2:
                    {
                        if (IsLeapYear(Year) == 1)
                        {
                            return 29;
                        }
                        else
                        {
                            return 28;
                        }
                    }
                case 3:
                    return 31;
                case 4:
                    return 30;
                case 5:
                    return 31;
                case 6:
                    return 30;
                case 7:
                    return 31;
                case 8:
                    return 31;
                case 9:
                    return 30;
                case 10:
                    return 31;
                case 11:
                    return 30;
                case 12:
                    return 31;

            }
            UnityEngine.Debug.Log("ComputeLastDayByYearMonth Error: Not Effective Month:" + Month + ", return -1");
            return -1;
        }

    }
}
