/// <summary>
/// A bag of settable properties describing one card: base and bonus stats, rarity, element, group,
/// flags, and list-view state such as selection, grouping and narrowing. It has no behaviour of its
/// own. Total is stored separately rather than computed from Voice, Act and Sense, so whoever fills
/// the object must keep them consistent. Several flags are plain ints rather than bools, so their
/// meaning rests with the code that reads them.
/// </summary>
public class CardInfo
{
	public int CiNo { get; set; }

	public int UID { get; set; }

	public int CID { get; set; }

	public int Voice { get; set; }

	public int Act { get; set; }

	public int Sense { get; set; }

	public int Carat { get; set; }

	public int Total { get; set; }

	public int Intimacy { get; set; }

	public System.DateTime CreatedTime { get; set; }

	public int Rarity { get; set; }

	public int SkillLevel { get; set; }

	public int LockFlag { get; set; }

	public int Fever { get; set; }

	public int Lucky { get; set; }

	public int CvCount { get; set; }

	public int Element { get; set; }

	public int GroupCode { get; set; }

	public bool IsRaised { get; set; }

	public int RetakeTypeCode { get; set; }

	public int VoicePlus { get; set; }

	public int ActPlus { get; set; }

	public int SensePlus { get; set; }

	public int ImproMaxSum { get; set; }

	public int RemovedFlag { get; set; }

	public string Name { get; set; }

	public int CharaOrder { get; set; }

	public int CuFlag { get; set; }

	public int GroupedCount { get; set; }

	public bool Narrowed { get; set; }

	public int SelectFrameNum { get; set; }

	public bool SingleSelected { get; set; }

	public bool TmpLocked { get; set; }

	public bool PlayedinWalk { get; set; }

	public int EventBonus { get; set; }
}
