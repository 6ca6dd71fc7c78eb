namespace Data
{
    /// <summary>
    /// 数据计算器，负责具体的运算流程
    /// </summary>
    public class DataStatusComputer
    {
        /// <summary>
        /// 总量
        /// </summary>
        int Total = 0;

        /// <summary>
        /// 下一个值
        /// </summary>
        int NextStart = 0;

        /// <summary>
        /// 当前值
        /// </summary>
        int CurrentStart = 0;

        /// <summary>
        /// Next等级判断是否为临界值
        /// </summary>
        int Flag_Next_Null = 0;

        /// <summary>
        /// 总分类
        /// </summary>
        int CurrentCage = 0;

        /// <summary>
        /// 总余额减去当前等级量
        /// </summary>
        int FromStart = 0;

        /// <summary>
        /// 下一个和总量的差量
        /// </summary>
        int Remained = 0;

        /// <summary>
        /// 运算结束状态
        /// </summary>
        int Status = 0;

        /// <summary>
        /// 主构造函数
        /// </summary>
        public DataStatusComputer()
        {
            // The derived fields stay 0 until a ParseLineData overload runs Compute.
            Total = 0;
            NextStart = 0;
            CurrentStart = 0;
        }

        /// <summary>
        /// 是否临界值检查
        /// </summary>
        /// <param name="Next"></param>
        public void CheckNextLineData(TableLine Next)
        {
            // 1 means there is no next threshold, so the current line is the top one. Compute
            // reads this flag, so it must be set before Compute runs.
            Flag_Next_Null = Next == null ? 1 : 0;
        }

        /// <summary>
        /// 数据Parse，排名
        /// </summary>
        /// <param name="TotalNow"></param>
        /// <param name="Current"></param>
        /// <param name="Next"></param>
        public void ParseLineData(int TotalNow, UserRankTableLineData Current, UserRankTableLineData Next)
        {
            // The check must come before Compute, because Compute branches on the flag. Current is
            // dereferenced, so it must not be null. Only Next may be null.
            CheckNextLineData(Next);
            Total = TotalNow;
            CurrentStart = Current.GetRankStartExp();
            // With no next line, NextStart is 0. Compute then ignores it because the flag is
            // already set.
            NextStart = Next == null ? 0 : Next.GetRankStartExp();
            Compute();
        }

        /// <summary>
        /// Parse数据，等级
        /// </summary>
        /// <param name="TotalNow"></param>
        /// <param name="Current"></param>
        /// <param name="Next"></param>
        public void ParseLineData(int TotalNow, MST_Level_TableLineData Current, MST_Level_TableLineData Next)
        {
            // Same order as the rank overload: flag, then bounds, then Compute.
            CheckNextLineData(Next);
            Total = TotalNow;
            CurrentStart = Current.GetLevelStartExp();
            NextStart = Next == null ? 0 : Next.GetLevelStartExp();
            Compute();
        }

        /// <summary>
        /// Parse数据，Class
        /// </summary>
        /// <param name="TotalNow"></param>
        /// <param name="Current"></param>
        /// <param name="Next"></param>
        public void ParseLineData(int TotalNow, MST_G2_League_Class_TableLineData Current, MST_G2_League_Class_TableLineData Next)
        {
            // Class thresholds use start points rather than experience, but the progress maths is
            // the same.
            CheckNextLineData(Next);
            Total = TotalNow;
            CurrentStart = Current.GetClassStartPoint();
            NextStart = Next == null ? 0 : Next.GetClassStartPoint();
            Compute();
        }

        /// <summary>
        /// Parse数据，MST_U_RANK
        /// </summary>
        /// <param name="TotalNow"></param>
        /// <param name="Current"></param>
        /// <param name="Next"></param>
        public void ParseLineData(int TotalNow, MST_U_Rank_TableLineData Current, MST_U_Rank_TableLineData Next)
        {
            // Unit rank thresholds follow the same flag, bounds, Compute order.
            CheckNextLineData(Next);
            Total = TotalNow;
            CurrentStart = Current.GetUnitRankStartExp();
            NextStart = Next == null ? 0 : Next.GetUnitRankStartExp();
            Compute();
        }

        /// <summary>
        /// 得到总量
        /// </summary>
        /// <returns></returns>
        public int GetTotal()
        {
            return Total;
        }

        /// <summary>
        /// 得到当前范围左边界
        /// </summary>
        /// <returns></returns>
        public int GetCurrentStart()
        {
            return CurrentStart;
        }

        /// <summary>
        /// 得到下一个范围左边界
        /// </summary>
        /// <returns></returns>
        public int GetNextStart()
        {
            return NextStart;
        }

        /// <summary>
        /// 计算状态
        /// </summary>
        public void Compute()
        {
            //判断Next是否实际存在
            if (Flag_Next_Null == 1)
            {
                //如果尚未有下一个值，那么得到的是MAXRANK ，直接赋值
                CurrentCage = 0;
                // At the top threshold all progress values are 0 and Status is pinned at 100, so
                // callers see a full bar.
                FromStart = 0;
                Remained = 0;
                Status = 100;
                return;
            }
            else
            {
                //Compute
                CurrentCage = NextStart - CurrentStart;
                // Worked example: CurrentStart 100, NextStart 300, Total 150 gives CurrentCage
                // 200, FromStart 50, Remained 150 and Status 25.
                FromStart = Total - CurrentStart;
                Remained = NextStart - Total;
                // Status is a truncated percentage: 199 of 200 gives 99. It is -1 when two
                // thresholds are equal, which avoids dividing by zero. A Total outside the band
                // gives values below 0 or above 100.
                Status = CurrentCage == 0 ? -1 : (int)(FromStart * 100f / CurrentCage);
            }
        }

        /// <summary>
        /// 当前分级边界
        /// </summary>
        /// <returns></returns>
        public int GetCurrentCage()
        {
            return CurrentCage;
        }

        /// <summary>
        /// 从边界开始
        /// </summary>
        /// <returns></returns>
        public int GetFromStart()
        {
            return FromStart;
        }

        /// <summary>
        /// 剩余
        /// </summary>
        /// <returns></returns>
        public int GetRemained()
        {
            return Remained;
        }

        /// <summary>
        /// 状态
        /// </summary>
        /// <returns></returns>
        public int GetStatus()
        {
            return Status;
        }

    }
}
