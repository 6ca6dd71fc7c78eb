namespace Data
{
	// The codes that CodeDefManager maps to and from the master tables' integer codes.

	public enum UnitType
	{
		WrongCode = 0,
		Opal_Maisy = 1,
		Ruby_HotBlood = 2,
		Diamond_Pride = 3,
		Sapphire_ReFly = 4,
		Emerald_Emekare = 5,
		Pearl_Drop = 6,
		Alexandrite_Teacher = 7,
		Other = 8,
	}

	public enum CardRarity
	{
		WrongCode = 0,
		N = 1,
		R = 2,
		SR = 3,
		SSR = 4,
	}

	public enum ScenarioType
	{
		Undefined = 0,
		MainStory = 1,
		UnitStory = 2,
		CardStory = 3,
		EventStory = 4,
	}

	public enum GachaStepType
	{
		Undefined = 0,
		GachaStepType1 = 1,
		GachaStepType2 = 2,
		GachaStepType3 = 3,
	}

	public enum LoadingCoverUnitType
	{
		Opal_Maisy = 1,
		Ruby_HotBlood = 2,
		Diamond_Pride = 3,
		Sapphire_ReFly = 4,
		Emerald_Emekan = 5,
		Pearl_Drop = 6,
		Alexandrite_Teacher = 7,
	}

	/// <summary>
	/// The result of TimeString.DiffString: Default before any comparison, Failure when a time
	/// string does not parse, otherwise the size of the difference.
	/// </summary>
	public enum DataTimerDiffState
	{
		State_Default,
		State_Failure,
		State_NegativeDiff,
		State_Normal,
		State_MoreThan1Day,
		State_MoreThan1Month,
		State_MoreThan1Year,
	}

	public enum FriendDataSortType
	{
		FriendID,
		LoginTime,
		FriendOKTime,
		Rank,
		CardID,
		CharaID,
		Rarity,
	}

	/// <summary>
	/// Which image of a card V2ResourceManager loads. The last five name the same files as the
	/// card_* ones under the names the screens use.
	/// </summary>
	public enum S3CardImageType
	{
		card_icon,
		card_icon_m,
		card_icon_l,
		card_cutin,
		card_sozai,
		card_illust,
		card_frame,
		card_frame_star,
		icon_small,
		icon_big,
		illust_small,
		illust_big,
		illust_cutin,
	}

	/// <summary>
	/// A mission title's category code (mst_mission_title Category): 1 is the beginner list, and
	/// the normal window's tabs are 2, 3 and 4.
	/// </summary>
	public enum MissionCategoryType
	{
		FirstMission = 1,
		DailyMission = 2,
		WeeklyMission = 3,
		EventMission = 4,
		OtherMission = 9,
	}

	/// <summary>
	/// A story's status code from the scenario list: 1 is opened, and ScenarioBaseAPI turns every
	/// opened story after the first of a scenario into 3.
	/// </summary>
	public enum ScenarioStatus
	{
		ScenarioOpend = 1,
		ScenarioRecently = 3,
	}

	/// <summary>
	/// ScenarioStartAPI sets the flag to 1 on success.
	/// </summary>
	public enum FunctionCallResult
	{
		fcrFail = 0,
	}

	/// <summary>
	/// A unit's group code in the scenario and character tables, numbered as UnitType.
	/// </summary>
	public enum CharaGroupEnum
	{
		Maisy = 1,
		Hotblood = 2,
		Celesteer = 3,
		Refly = 4,
		EmeCary = 5,
		drop = 6,
		Academy = 7,
	}

	/// <summary>
	/// The number in a unit story's file name ("gs&lt;code&gt;_1_story_01") for each group.
	/// </summary>
	public enum CharaGroupEnumCode
	{
		Maisy = 1,
		Hotblood = 2,
		Celesteer = 3,
		Refly = 4,
		EmeCary = 5,
		drop = 6,
		Academy = 7,
	}

	/// <summary>
	/// A scenario's type code (mst_scenario), as ScenarioType numbers it; 9 is the unit debut.
	/// </summary>
	public enum ScenarioSaveFileOffsetPerType
	{
		Main = 1,
		Unit = 2,
		Affureco = 3,
		Event = 4,
		MakeDebut = 9,
	}

	/// <summary>
	/// A card's rarity code, as CardRarity numbers it.
	/// </summary>
	public enum CharaPanelLabelCode
	{
		N = 1,
		R = 2,
		SR = 3,
		SSR = 4,
	}
}
