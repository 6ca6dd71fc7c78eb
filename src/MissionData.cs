/// <summary>
/// One mission as the mission windows show it, read from the mission tables and the player's mission
/// status (MissionWindow.MissionDataTake). Not Data.MissionData, which holds the server's status rows.
/// </summary>
public class MissionData
{
    public int Id;
    /// <summary>
    /// StatusEnum: 1 in progress, 2 achieved (its reward can be received), 3 received.
    /// </summary>
    public int Status;
    /// <summary>
    /// The mission category of its title (TaskCategory; "1" beginner, "2" daily, "3" weekly, "4" event).
    /// </summary>
    public int Category;
    /// <summary>
    /// Where the challenge button leads (MissionWindowController.goChallenge).
    /// </summary>
    public int MissionType;
    /// <summary>
    /// The end and closing times of an event mission's title ("yyyy-MM-dd HH:mm:ss").
    /// </summary>
    public string CharangeDay;
    public string EndDay;
    public int rewardID;
    public string Title;
    public int NowProgress;
    public int MaxProgress;
    public int ItemCount;
}
