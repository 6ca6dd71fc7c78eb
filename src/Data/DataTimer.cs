/*
 * Compares two date-time strings by parsing each into its own TimeString and keeping their
 * difference as a third TimeString. DiffString must run first; until then the result is a fresh
 * TimeString in State_Default, and GetDiffResultTime returns -1. Each DiffString call reparses
 * both inputs and replaces the stored result.
 */
namespace Data
{
    /// <summary>
    /// 数据计时器
    /// </summary>
    public class DataTimer
    {
        //时间字符串，过去
        public TimeString BaseTimeString;

        //时间字符串，现在
        public TimeString ComparedTimeString;

        //时间字符串，差
        public TimeString ResultDiffString;

        public DataTimer()
        {
            BaseTimeString = new TimeString();
            ComparedTimeString = new TimeString();
            ResultDiffString = new TimeString();
        }

        /// <summary>
        /// 对比两个时间字符串
        /// </summary>
        /// <param name="S1"></param>
        /// <param name="S2"></param>
        public void DiffString(string S1, string S2)
        {
            //Base Parse
            BaseTimeString.ParseRowString(S1);

            //Compared Parese
            ComparedTimeString.ParseRowString(S2);

            //Diff
            ResultDiffString = BaseTimeString.Diff(ComparedTimeString);
        }

        /// <summary>
        /// 数据结果状态
        /// </summary>
        /// <returns></returns>
        public DataTimerDiffState GetDiffResultState()
        {
            return ResultDiffString.DiffState;
        }

        /// <summary>
        /// 数据结果状态
        /// </summary>
        /// <returns></returns>
        public int GetDiffResultStateInteger()
        {
            return (int)ResultDiffString.DiffState;
        }

		/// <summary>
		/// 得到所需时间
		/// 年份返回年份
		/// 月份返回月份
		/// 天数返回天数
		/// 时间返回秒数
		/// </summary>
		/// <returns></returns>
		public int GetDiffResultTime()
        {
            // The unit depends on the state. The three MoreThan states return only the whole
            // years, months or days, ignoring smaller parts. State_Normal returns the seconds
            // within the last day, 0 to 86399. For example, 1 year 11 months gives 1. Default,
            // Failure and NegativeDiff return -1.
            switch (ResultDiffString.DiffState)
            {
                case DataTimerDiffState.State_MoreThan1Year:
                    return ResultDiffString.Raw_Year;
                case DataTimerDiffState.State_MoreThan1Month:
                    return ResultDiffString.Raw_Month;
                case DataTimerDiffState.State_MoreThan1Day:
                    return ResultDiffString.Raw_Day;
                case DataTimerDiffState.State_Normal:
                    return ResultDiffString.TotalDiff_Second;
                default:
                    return -1;
            }
        }
    }
}
