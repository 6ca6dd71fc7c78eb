/*
 * Converts between integer codes and the enums UnitType, CardRarity, ScenarioType, GachaStepType
 * and LoadingCoverUnitType, and maps chara IDs and types to fixed strings. Each conversion is a
 * switch with a fallback: unknown codes give a WrongCode or Undefined enum value, unknown enum
 * values give -1, and unknown text lookups give an empty or Undefined string.
 * GetLoadingCoverUnitTypeFromIntCode is the one lookup without such an error value. The class
 * declares no fields, and construction only runs Initialize, which calls Initialize_Table.
 */
using System;

using fentaNor;

using Data;

namespace Data
{
	public class CodeDefManager : SingletonMonoBehaviour<CodeDefManager>
	{
		public CodeDefManager()
		{
			this.Initialize();
		}

		public CodeDefManager GetSelf()
		{
			return( this );
		}

		/// <summary>
		/// シナリオマスターに記載のキャラIDに紐付くシナリオ用キャラ英名
		/// </summary>
		/// <returns>The chara scenario english name by chara I.</returns>
		/// <param name="CharaID">Chara I.</param>
		public string GetCharaScenarioEnglishNameByCharaID(int CharaID)
		{
			// Chara IDs 1 to 30 each map to one lowercase name. Any other ID, including 0 and
			// negatives, gives string.Empty rather than null, so callers should test for an empty
			// result.
			switch (CharaID)
			{
			case 1: return "arata";
			case 2: return "yuna";
			case 3: return "shin";
			case 4: return "mamoru";
			case 5: return "inori";
			case 6: return "tsubaki";
			case 7: return "ren";
			case 8: return "kasumi";
			case 9: return "ohta";
			case 10: return "rin";
			case 11: return "chihiro";
			case 12: return "aoi";
			case 13: return "momose";
			case 14: return "nanao";
			case 15: return "hotaru";
			case 16: return "mikado";
			case 17: return "rikka";
			case 18: return "shiroh";
			case 19: return "sora";
			case 20: return "yukiya";
			case 21: return "midori";
			case 22: return "sawa";
			case 23: return "azuki";
			case 24: return "haruto";
			case 25: return "ramma";
			case 26: return "rei";
			case 27: return "sairi";
			case 28: return "tomoe";
			case 29: return "an";
			case 30: return "sae";
			}

			return string.Empty;
		}

		/// <summary>
		/// GetUnitTypeFromIntCode
		/// </summary>
		/// <returns>The unit type.</returns>
		/// <param name="Code">Code.</param>
		public UnitType GetUnitTypeFromIntCodeUserSideOnly(int Code)
		{
			// Accepts only codes 1 to 6. Codes 7 and 8, which GetUnitTypeFromIntCode maps to
			// Alexandrite_Teacher and Other, give WrongCode here.
			switch (Code)
			{
			case 1: return UnitType.Opal_Maisy;
			case 2: return UnitType.Ruby_HotBlood;
			case 3: return UnitType.Diamond_Pride;
			case 4: return UnitType.Sapphire_ReFly;
			case 5: return UnitType.Emerald_Emekare;
			case 6: return UnitType.Pearl_Drop;
			}

			return UnitType.WrongCode;
		}

		/// <summary>
		/// GetUnitTypeFromIntCode
		/// </summary>
		/// <returns>The unit type.</returns>
		/// <param name="Code">Code.</param>
		public UnitType GetUnitTypeFromIntCode(int Code)
		{
			switch (Code)
			{
				case 1: return UnitType.Opal_Maisy;
				case 2: return UnitType.Ruby_HotBlood;
				case 3: return UnitType.Diamond_Pride;
				case 4: return UnitType.Sapphire_ReFly;
				case 5: return UnitType.Emerald_Emekare;
				case 6: return UnitType.Pearl_Drop;
				case 7: return UnitType.Alexandrite_Teacher;
				case 8: return UnitType.Other;
			}

			return UnitType.WrongCode;
		}

		/// <summary>
		/// GetIntCodeFromUnitType
		/// </summary>
		/// <returns>The int code.</returns>
		/// <param name="Type">Type.</param>
		public int GetIntCodeFromUnitType(UnitType Type)
		{
			// Inverse of GetUnitTypeFromIntCode for codes 1 to 8, so
			// GetIntCodeFromUnitType(GetUnitTypeFromIntCode(7)) is 7. WrongCode and any other
			// value give -1, so a round trip from an unknown code ends at -1.
			switch (Type)
			{
				case UnitType.Opal_Maisy: return 1;
				case UnitType.Ruby_HotBlood: return 2;
				case UnitType.Diamond_Pride: return 3;
				case UnitType.Sapphire_ReFly: return 4;
				case UnitType.Emerald_Emekare: return 5;
				case UnitType.Pearl_Drop: return 6;
				case UnitType.Alexandrite_Teacher: return 7;
				case UnitType.Other: return 8;
			}

			return -1;
		}

		/// <summary>
		/// GetCardRarityFromIntCode
		/// </summary>
		/// <returns>The card rarity.</returns>
		/// <param name="Code">Code.</param>
		public CardRarity GetCardRarityFromIntCode(int Code)
		{
			// Codes 1 to 4 rise from N to SSR. GetIntCodeFromCardRarity reverses the mapping and
			// returns -1 for WrongCode.
			switch (Code)
			{
			case 1: return CardRarity.N;
			case 2: return CardRarity.R;
			case 3: return CardRarity.SR;
			case 4: return CardRarity.SSR;
			}

			return CardRarity.WrongCode;
		}

		/// <summary>
		/// GetIntCodeFromCardRarity
		/// </summary>
		/// <returns>The int code.</returns>
		/// <param name="Type">Type.</param>
		public int GetIntCodeFromCardRarity(CardRarity Type)
		{
			switch (Type)
			{
			case CardRarity.N: return 1;
			case CardRarity.R: return 2;
			case CardRarity.SR: return 3;
			case CardRarity.SSR: return 4;
			}

			return -1;
		}

		/// <summary>
		/// GetScenarioTypeFromIntCode
		/// </summary>
		/// <returns>The scenario type.</returns>
		/// <param name="Code">Code.</param>
		public ScenarioType GetScenarioTypeFromIntCode(int Code)
		{
			switch (Code)
			{
			case 1: return ScenarioType.MainStory;
			case 2: return ScenarioType.UnitStory;
			case 3: return ScenarioType.CardStory;
			case 4: return ScenarioType.EventStory;
			}

			return ScenarioType.Undefined;
		}

		/// <summary>
		/// GetIntCodeFromScenarioType
		/// </summary>
		/// <returns>The int code.</returns>
		/// <param name="Type">Type.</param>
		public int GetIntCodeFromScenarioType(ScenarioType Type)
		{
			// Inverse of GetScenarioTypeFromIntCode, so Undefined maps to -1.
			switch (Type)
			{
			case ScenarioType.MainStory: return 1;
			case ScenarioType.UnitStory: return 2;
			case ScenarioType.CardStory: return 3;
			case ScenarioType.EventStory: return 4;
			}

			return -1;
		}

		/// <summary>
		/// GetExplanationFromScenarioType
		/// </summary>
		/// <returns>The explanation from scenario type.</returns>
		/// <param name="Type">Type.</param>
		public string GetExplanationFromScenarioType(ScenarioType Type)
		{
			// Gives display labels. CardStory, code 3, is labelled with the オフレコ text.
			switch (Type)
			{
			case ScenarioType.MainStory: return "シナリオタイプ:メイン";
			case ScenarioType.UnitStory: return "シナリオタイプ:ユニット";
			case ScenarioType.CardStory: return "シナリオタイプ:オフレコ";
			case ScenarioType.EventStory: return "シナリオタイプ:イベント";
			}

			return "シナリオタイプ:Undefined";
		}





		/// <summary>
		/// GetGachaStepTypeFromIntCode
		/// </summary>
		/// <returns>The gacha step type.</returns>
		/// <param name="Code">Code.</param>
		public GachaStepType GetGachaStepTypeFromIntCode(int Code)
		{
			switch (Code)
			{
			case 1: return GachaStepType.GachaStepType1;
			case 2: return GachaStepType.GachaStepType2;
			case 3: return GachaStepType.GachaStepType3;
			}

			return GachaStepType.Undefined;
		}

		/// <summary>
		/// GetIntCodeFromGachaStepType
		/// </summary>
		/// <returns>The int code.</returns>
		/// <param name="Type">Type.</param>
		public int GetIntCodeFromGachaStepType(GachaStepType Type)
		{
			switch (Type)
			{
			case GachaStepType.GachaStepType1: return 1;
			case GachaStepType.GachaStepType2: return 2;
			case GachaStepType.GachaStepType3: return 3;
			}

			return -1;
		}

		/// <summary>
		/// GetExplanationFromGachaStepType
		/// </summary>
		/// <returns>The explanation from gacha step type.</returns>
		/// <param name="Type">Type.</param>
		public string GetExplanationFromGachaStepType(GachaStepType Type)
		{
			// Returns the template text with the prm_1/prm_2 placeholders left in.
			// GetFullExplanationFromGachaStepType builds the same sentences with the numbers
			// filled in.
			switch (Type)
			{
			case GachaStepType.GachaStepType1: return "ガチャステップ特典:【prm_1 : アイテムID】のアイテムを【prm_2 : 獲得数】獲得";
			case GachaStepType.GachaStepType2: return "ガチャステップ特典:【prm_1 : ガチャリターングループID】内からのリターン確定";
			case GachaStepType.GachaStepType3: return "ガチャステップ特典:コスト数を【prm_1 : 効果値】%DOWN";
			}

			return "シナリオタイプ:Undefined";
		}

		public string GetFullExplanationFromGachaStepType(GachaStepType Type, int Param1 = 0, int Param2 = 0)
		{
			// Param1 and Param2 are concatenated where the placeholders were, so GachaStepType1
			// with Param1 = 500 and Param2 = 3 reads 【500: アイテムID】…【3: 獲得数】. Only GachaStepType1
			// uses Param2, and both parameters default to 0 when omitted.
			switch (Type)
			{
			case GachaStepType.GachaStepType1: return "ガチャステップ特典:【" + Param1 + ": アイテムID】のアイテムを【" + Param2 + ": 獲得数】獲得";
			case GachaStepType.GachaStepType2: return "ガチャステップ特典:【" + Param1 + ": ガチャリターングループID】内からのリターン確定";		
			case GachaStepType.GachaStepType3: return "ガチャステップ特典:コスト数を【" + Param1 + ": 効果値】%DOWN";			
			}

			return "ガチャステップ特典:Undefined";
		}

		public LoadingCoverUnitType GetLoadingCoverUnitTypeFromIntCode(int Code)
		{
			// Codes 1 to 7 map in the same order as GetUnitTypeFromIntCode. Any other code, such
			// as 0 or 8, falls through to Alexandrite_Teacher, the same result as code 7.
			switch (Code)
			{
			case 1: return LoadingCoverUnitType.Opal_Maisy;
			case 2: return LoadingCoverUnitType.Ruby_HotBlood;
			case 3: return LoadingCoverUnitType.Diamond_Pride;
			case 4: return LoadingCoverUnitType.Sapphire_ReFly;
			case 5: return LoadingCoverUnitType.Emerald_Emekan;
			case 6: return LoadingCoverUnitType.Pearl_Drop;
			case 7: return LoadingCoverUnitType.Alexandrite_Teacher;
			}

			return LoadingCoverUnitType.Alexandrite_Teacher;
		}

		public void Initialize_Table()
		{

		}

		public void Initialize()
		{
			this.Initialize_Table();
		}
	}
}
