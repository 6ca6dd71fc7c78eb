namespace Data
{
	/// <summary>
	/// The player's rank, currencies and two stamina gauges as PlayerRankController reads them
	/// from PlayerBasicInfo and PlayerGameInfo.
	/// </summary>
	public class PlayerRank
	{
		public string NowTime;

		public int Rank;
		public int RankExp;
		public int RankExpStatus;
		public int RankExpFromStart;
		public int RankExpToEnd;
		public int RankExpRemained;
		public int RankExpToMaxLevel;

		public int Money1;
		public int Money2;
		public int Money3;
		public int Money3Paid;
		public int Money3Free;

		public int G1Stamina;
		public int G1StaminaTmp;
		public int G1StaminaMax;
		public int G1StaminaTotalRecoveryTime;
		public int G1StaminaStatus;
		public int G1StaminaTmpStatus;
		public string G1NextRecoveryTime;

		public int G2Stamina;
		public int G2StaminaTmp;
		public int G2StaminaMax;
		public int G2StaminaTotalRecoveryTime;
		public int G2StaminaStatus;
		public int G2StaminaTmpStatus;
		public string G2NextRecoveryTime;
	}
}
