using fentaNor;
using V2Data;

namespace Data
{
	/// <summary>
	/// Fixed game rules that the client computes itself rather than reading from a master table.
	/// </summary>
	public static class Constant_Table
	{
		/// <summary>
		/// The base lesson exp that one practice card of this rarity gives (MemberDataManager's
		/// prediction adds the level part and the element bonus).
		/// </summary>
		public static int GetLessonExpUpByRarity(CardRarity Rarity)
		{
			switch (Rarity)
			{
			case CardRarity.N: return 100;
			case CardRarity.R: return 200;
			case CardRarity.SR: return 300;
			case CardRarity.SSR: return 400;
			}
			return 0;
		}

		/// <summary>
		/// The lesson exp added per level of the practice card.
		/// </summary>
		public static int GetLessonExpUp_LevelPartByRarity(CardRarity Rarity)
		{
			switch (Rarity)
			{
			case CardRarity.N: return 5;
			case CardRarity.R: return 10;
			case CardRarity.SR: return 15;
			case CardRarity.SSR: return 20;
			}
			return 0;
		}

		/// <summary>
		/// The character's place in the card lists' character order. The character IDs already
		/// run in that order (CodeDefManager's list), so the ID is its own place.
		/// </summary>
		public static int GetReOrderedCharaID(int CharaID)
		{
			return CharaID;
		}

		/// <summary>
		/// The item ID of lesson item slot 1-3 (MemberDataManager holds the mapping).
		/// </summary>
		public static int GetLessonItemIDByNo(int No)
		{
			return SingletonMonoBehaviour<MemberDataManager>.Instance.GetLessionItemID(No);
		}

		/// <summary>
		/// A card has as many off-record stories as its rarity has hearts (N 1 to SSR 4).
		/// </summary>
		public static int GetOffrecoStoryCountByRarity(CardRarity Rarity)
		{
			switch (Rarity)
			{
			case CardRarity.N: return 1;
			case CardRarity.R: return 2;
			case CardRarity.SR: return 3;
			case CardRarity.SSR: return 4;
			}
			return 0;
		}

		/// <summary>
		/// The intimacy that off-record story StoryNo (counted from 0) asks for: one heart (1000)
		/// per story before it, so the first is open from the start. -1 for a story the card has
		/// not got.
		/// </summary>
		public static int GetOffrecoRequestByStoryNo(CardRarity Rarity, int StoryNo)
		{
			if (StoryNo < 0 || StoryNo >= GetOffrecoStoryCountByRarity(Rarity))
			{
				return -1;
			}
			return StoryNo * 1000;
		}

		/// <summary>
		/// The voice file of a voice table row: its type code and first two parameters, named as
		/// the AudioManager names every voice.
		/// </summary>
		public static string GetVoiceFileNameByCodeAndParams(int Code, int Param1, int Param2)
		{
			return AudioSystem.AudioManager.GetVoiceFileName(Code, Param1, Param2);
		}

		/// <summary>
		/// What a lucky (ad-lib chance) return type gives, as ImproSceneManager handles codes 1-21.
		/// </summary>
		public static string GetLuckyReturnTypeStringByTypeCode(int Code)
		{
			switch (Code)
			{
			case 1: return "【リターンID=アイテムID】のアイテムを【リターン数】獲得";
			case 2: return "通貨1を【リターン数】獲得";
			case 3: return "通貨2を【リターン数】獲得";
			case 4: return "通貨3を【リターン数】獲得";
			case 5: return "イベント通貨を【リターン数】獲得";
			case 6: return "スタミナ1を【リターン数】獲得";
			case 7: return "スタミナ2を【リターン数】獲得";
			case 8: return "フィーバー値を【リターン数】獲得";
			case 9: return "フィーバーをめちゃフィバにUP";
			case 10: return "(めちゃ)フィーバーの時間を【リターン数】秒延長";
			case 11: return "ハッピー値を【リターン数】獲得";
			case 12: return "ハッピーをめちゃハピにUP";
			case 13: return "(めちゃ)ハッピーの時間を【リターン数】秒延長";
			case 14: return "トリップをユーフォリアにUP";
			case 15: return "トリップ/ユーフォの時間を【リターン数】秒延長";
			case 16: return "ユーザーランク経験値を獲得 (現在ランク * 100 * 【リターン数】)";
			case 17: return "カードレベル経験値を獲得 (対象カードの現在レベル * 500 * 【リターン数】)";
			case 18: return "カード親密度経験値を【リターン数】獲得";
			case 19: return "カードパラメータ1を【リターン数】獲得";
			case 20: return "カードパラメータ2を【リターン数】獲得";
			case 21: return "カードパラメータ3を【リターン数】獲得";
			}
			return "Undefined";
		}
	}
}
