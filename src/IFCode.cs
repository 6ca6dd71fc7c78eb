/*
 * Static lookup helpers for UI text: rich-text colour tags, currency and outfit-type labels,
 * English month names and day ordinals, per-character name and height tables, and card rarity,
 * attribute and image-count mappings. The lookup arrays are indexed directly by the number passed
 * in, with a placeholder at index 0, and each getter range-checks before indexing.
 */
using UnityEngine;

public class IFCode : MonoBehaviour {
	public static string ColorStartPink = "<color=#FF5191FF>";
	public static string ColorStartBlack = "<color=#5E5E5EFF>";
	public static string ColorStartDarkBlue = "<color=#00489EFF>";
	public static string ColorStartLightBlue = "<color=#19A0FFFF>";
	public static string ColorEnd = "</color>";

	/// <summary>
	/// Wraps text in the pink opening tag and the shared closing tag.
	/// </summary>
	public static string ReturnColorStringPink(string text){
		return ColorStartPink + text + ColorEnd;
	}
	
	//サイズを変えた時に合わせるもの
	public static float PopUpPercent = 0.7f;

	//通貨
	public static string Money1 = "ピース";
	public static string Money2 = "レアピース";
	public static string Money3 = "クラウンスター";
	public static string Money3Paid = "クラウンスター(有償分)";

	//着せ替えタイプ
	public static string ClothType = "ki";
	public static string FaceType = "main";

	/// <summary>
	/// Indexed by day number, so index 0 is a placeholder.
	/// </summary>
	private static readonly string[] Days = {
		" ", "1st","2nd","3rd","4th","5th","6th","7th","8th","9th","10th", "11th" ,"12th" ,"13th" ,"14th" ,"15th" ,"16th" ,"17th" ,"18th" ,"19th" ,"20th", 
		"21st" ,"22nd" ,"23rd" ,"24th" ,"25th" ,"26th" ,"27th" ,"28th" ,"29th" ,"30th", "31st" 
	};
	public static string GetMonthEnglish( int Count ) {
		// Only 1 to 12 are valid, so 3 gives March; anything else gives an empty string.
		if( Count < 1 || Count > 12 ) { return string.Empty; } return Months[ Count ];
	}
	public static string GetDayEnglish( int Count ) {
		// For example, 22 gives 22nd and 32 gives an empty string.
		if( Count < 1 || Count > 31 ) { return string.Empty; } return Days[ Count ];
	}

	private static readonly string[] Months = {
		" ", "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December"
	};
	
	/// <summary>
	/// This table has 32 entries, indices 0 to 31, but the getters accept only 0 to 30, so the last
	/// entry is never returned; ID 0 yields the placeholder.
	/// </summary>
	private static readonly string[] CharaNames = {
		" "            , "arata"       , "yuna" , "shin"  , "mamoru", "inori", "tsubaki"       , "ren"     , "kasumi"   , "ohta"      , "rin"     , 
		"chihiro"      , "aoi"    , "momose", "nanao", "hotaru", "mikado", "rikka", "shiroh"      , "sora", "cosmo"    , 
		"midori"       , "sawa" , "azuki" , "haruto", "ramma" , "rei"   , "sairi", "tomoe"        , "ann"         , "sae" ,"Default"
	};
	public static string GetCharaName( int CharaID ) {
		if( CharaID < 0 || CharaID > 30 ) { return string.Empty; } return CharaNames[ CharaID ];
	}
	
	public static string GetCharaNameWhenIllust( int CharaID ) {
		// Uses the same range as GetCharaName; the illustration table differs from CharaNames only
		// at index 20.
		if( CharaID < 0 || CharaID > 30 ) { return string.Empty; } return CharaNamesIllust[ CharaID ];
	}
	
	private static readonly string[] CharaNamesIllust = {
		" "            , "arata"       , "yuna" , "shin"  , "mamoru", "inori", "tsubaki"       , "ren"     , "kasumi"   , "ohta"      , "rin"     , 
		"chihiro"      , "aoi"    , "momose", "nanao", "hotaru", "mikado", "rikka", "shiroh"      , "sora", "cosmo2"    , 
		"midori"       , "sawa" , "azuki" , "haruto", "ramma" , "rei"   , "sairi", "tomoe"        , "ann"         , "sae" ,"Default"
	};
	
	private static readonly int[] CharaHeight = {
		0, 170, 177, 158, 171, 172, 164, 176, 170, 175, 167, 
		174, 176, 178, 168, 170, 178, 180, 171, 169, 182, 173, 
		178, 150, 170, 170, 178, 165, 161, 175, 177, 170, 
	};
	
	public static int GetCharaHeight( int CharaID ) {
		// IDs outside 0 to 30 fall back to 170, while ID 0 returns 0 from the table.
		if( CharaID < 0 || CharaID > 30 ) { return 170; } return CharaHeight[ CharaID ];
	}
	
	public static string GetCardRarity(int Rarity) {
		switch( Rarity ) {
		// Unknown values fall back to N.
		case 1: return "N"; case 2: return "R"; case 3: return "SR"; case 4: return "SSR";
		default: return "N"; 
		}
	}
	
	public static string GetCardAttribute(int Rarity) {
		switch( Rarity ) {
		// Maps the value to an attribute name; unknown values fall back to ace.
		case 1: return "ace"; case 2: return "king"; case 3: return "queen"; case 4: return "jack";
		default: return "ace"; 
		}
	}
	
	public static int GetCardImageCount(int Rarity) {
		switch( Rarity ) {
		// Values 3 and 4, SR and SSR in GetCardRarity, have two images; all other values have one.
		case 1: return 1; case 2: return 1; case 3: return 2; case 4: return 2;
		default: return 1; 
		}
	}
}
