/// <summary>
/// The typeCode of friendSearchAPI (FriendDataManager.CallFriendSearchAPI sends friendId only with 2).
/// </summary>
public static class GetFriendSearchType
{
    /// <summary>
    /// The players the server recommends, replacing the search list.
    /// </summary>
    public const int OverWriteRequestList = 1;
    /// <summary>
    /// The one player whose friend id was given (FriendDataManager's search id).
    /// </summary>
    public const int NoSearchSingle = 2;
}
