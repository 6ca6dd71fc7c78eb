/// <summary>
/// A mission title's category code (MissionTitleTableData "Category"); the beginner missions are
/// category "1" (BeginnerMissionWindow.BeginnerCategory).
/// </summary>
public enum TaskCategory
{
    Beginner = 1,
}
