using UnityEngine;

namespace Data
{
    /// <summary>
    /// One drawn card in a draw result. All fields start at -1, meaning unset.
    /// </summary>
    public class GachaResult
    {
        private int Order;			// 抽選されたカード順
		/// <summary>
		/// Card ID and awakening state packed into one int; don't treat it as a plain card ID.
		/// </summary>
		private int CardID;         // カードID+覚醒状態
		/// <summary>
		/// Stored as int, not bool, so -1 can mark it unset besides the values the caller sets.
		/// </summary>
		private int NewFlag;		// NEW!フラグ
		
        //コンストラクタ
        public GachaResult( int Order )
        {
            // Refresh would reset Order, so SetOrder has to come after Initialize.
            Initialize();
            SetOrder( Order );
        }

        /// <summary>
        /// リフレッシュ
        /// </summary>
        public void Refresh()
        {
            // 抽選されたカード順
            Order = -1;

            // カードID+覚醒状態
            CardID = -1;

            // NEW!フラグ
            NewFlag = -1;
        }
        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            Refresh();
        }


        /// <summary>
        /// 抽選されたカード順設定
        /// </summary>
        /// <param name="inOrder">抽選されたカード順</param> 
        public void SetOrder( int inOrder )
        {
            Order = inOrder;
        }

        /// <summary>
        /// 抽選されたカード順取得
        /// </summary>
        /// <returns>int Order</returns>
        public int GetOrder()
        {
            return Order;
        }

        /// <summary>
        /// カードID+覚醒状態設定
        /// </summary>
        /// <param name="inCardID">カードID+覚醒状態</param> 
        public void SetCardID( int inCardID )
        {
            CardID = inCardID;
        }

        /// <summary>
        /// カードID+覚醒状態取得
        /// </summary>
        /// <returns>int CardID</returns>
        public int GetCardID()
        {
            return CardID;
        }

        /// <summary>
        /// NEW!フラグ設定
        /// </summary>
        /// <param name="inNewFlag">NEW!フラグ</param> 
        public void SetNewFlag( int inNewFlag )
        {
            NewFlag = inNewFlag;
        }

        /// <summary>
        /// NEW!フラグ取得
        /// </summary>
        /// <returns>int NewFlag</returns>
        public int GetNewFlag()
        {
            return NewFlag;
        }
    }
}
