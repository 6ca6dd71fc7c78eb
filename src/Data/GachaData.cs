using UnityEngine;

namespace Data
{
    /// <summary>
    /// Mutable holder for one draw campaign's state. Every field is -1 until set, so -1 means "not
    /// yet received" rather than a real count or ID.
    /// </summary>
    public class GachaData
    {
        private int GachaTitleID;       // ガシャ祭ID
        private int GachaID;            // ガシャのガシャID
        private int TotalGachaCount;    // ガシャユーザー総回数
        /// <summary>
        /// Despite the name, this counts draws made as triple draws, kept apart from
        /// TotalGachaCount.
        /// </summary>
        private int TodayGachaCount;	// ガシャユーザー3回ガシャ時総回数
        /// <summary>
        /// Per its own note this keeps the highest sequence number minus one, e.g. a last drawn
        /// number of 5 is stored as 4.
        /// </summary>
        private int TmpSequenceNo;      // 最後に引いたSequenceNo(最大値-1)

        //コンストラクタ
        public GachaData( int ID )
        {
            // Initialize must run before SetGachaID, because Refresh resets GachaID to -1 and
            // would wipe the constructor argument if called afterward.
            Initialize();
            SetGachaID( ID );
         }

        /// <summary>
        /// リフレッシュ
        /// </summary>
        public void Refresh()
        {
            // ガシャ祭ID
            GachaTitleID = -1;

            // ガシャID
            GachaID = -1;

            // ガシャユーザー総回数
            TotalGachaCount = -1;

            // ガシャユーザー3回ガシャ時総回数
            TodayGachaCount = -1;

            // 最後に引いたSequenceNo
            TmpSequenceNo = -1;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            // Initialize and Refresh do the same work today, so any reset added to one must go in
            // the other as well.
            Refresh();
        }


        /// <summary>
        /// ガシャ祭ID設定
        /// </summary>
        /// <param name="inGachaTitleID">ガシャ祭ID</param> 
        public void SetGachaTitleID( int inGachaTitleID )
        {
            GachaTitleID = inGachaTitleID;
        }

        /// <summary>
        /// ガシャ祭ID取得
        /// </summary>
        /// <returns>int GachaTitleID</returns>
        public int GetGachaTitleID()
        {
            return GachaTitleID;
        }

        /// <summary>
        /// ガシャID設定
        /// </summary>
        /// <param name="inGachaID">ガシャID</param> 
        public void SetGachaID( int inGachaID )
        {
            GachaID = inGachaID;
        }

        /// <summary>
        /// ガシャID取得
        /// </summary>
        /// <returns>int GachaID</returns>
        public int GetGachaID()
        {
            return GachaID;
        }

        /// <summary>
        /// ガシャユーザー総回数設定
        /// </summary>
        /// <param name="inTotalGachaCount">ガシャユーザー総回数</param> 
        public void SetTotalGachaCount( int inTotalGachaCount )
        {
            TotalGachaCount = inTotalGachaCount;
        }

        /// <summary>
        /// ガシャユーザー総回数取得
        /// </summary>
        /// <returns>int TotalGachaCount</returns>
        public int GetTotalGachaCount()
        {
            return TotalGachaCount;
        }

        /// <summary>
        /// ガシャユーザー3回ガシャ時総回数設定
        /// </summary>
        /// <param name="inTodayGachaCount">ガシャユーザー3回ガシャ時総回数</param> 
        public void SetTodayGachaCount( int inTodayGachaCount )
        {
            TodayGachaCount = inTodayGachaCount;
        }

        /// <summary>
        /// ガシャユーザー3回ガシャ時総回数取得
        /// </summary>
        /// <returns>int TodayGachaCount</returns>
        public int GetTodayGachaCount()
        {
            return TodayGachaCount;
        }

        /// <summary>
        /// 最後に引いたSequenceNo設定
        /// </summary>
        /// <param name="inTmpSequenceNo">最後に引いたSequenceNo</param> 
        public void SetTmpSequenceNo( int inTmpSequenceNo )
        {
            // No range check: -1 here cannot be told apart from the unset state.
            TmpSequenceNo = inTmpSequenceNo;
        }

        /// <summary>
        /// 最後に引いたSequenceNo取得
        /// </summary>
        /// <returns>int TmpSequenceNo</returns>
        public int GetTmpSequenceNo()
        {
            return TmpSequenceNo;
        }
    }
}
