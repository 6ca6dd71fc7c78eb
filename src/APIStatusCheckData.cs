/// <summary>
/// What ErrorManager.CheckApiStatusCode makes of a non-zero status: a personal error goes back to
/// the API's own callback; any other code comes with the window to show.
/// </summary>
public class APIStatusCheckData
{
    public bool isPersonalError;
    public ErrorWinInfo winInfo;
}
