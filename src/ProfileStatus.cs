/// <summary>
/// The typeCode of profileAPI: which part of the profile its content changes (5, the title, takes a
/// title id; PlayerDataManager.CallProfileAPI accepts 0 to 5).
/// </summary>
public static class ProfileStatus
{
    public const int FamilyName = 1;
    public const int FirstName = 2;
    public const int Nickname = 3;
    public const int Comment = 4;
    public const int TitleId = 5;
}
