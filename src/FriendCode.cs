/// <summary>
/// The friend window's texts. A friend action's type is the friendStatus of friendAPI: 1 apply,
/// 2 accept an application, 3 refuse it, 4 take back this player's application, 5 end a friendship.
/// The ForOne messages follow the other player's name.
/// </summary>
public static class FriendCode
{
    /// <summary>
    /// The empty-list texts say, in order: no friends, no users with pending applications, and no
    /// applications received. NoFriendError is for when friend data could not be fetched.
    /// </summary>
    public const string NoFriend1 = "フレンドがいません";
    public const string NoFriend2 = "申請中のユーザーがいません";
    public const string NoFriend3 = "フレンド申請が届いていません";
    public const string NoFriendError = "フレンド情報を取得できませんでした";

    public const string IPSendError = "IPを送付できませんでした。\nIPが満タンか、本日送付済みのフレンドのみです。";
    /// <summary>
    /// This follows the other player's name, as the ForOne messages do, so it has no subject of its
    /// own.
    /// </summary>
    public const string IPSendFirstToOne = "さんにIPを送付しますか？";
    public const string IPSendFirstToAll = "フレンド全員にIPを送付しますか？";

    // The server's codes for a friend action it refuses.
    const int NoSuchFriend = 30001;
    const int FriendAlready = 30002;
    const int FriendSelf = 30003;
    const int FriendsFull = 30004;

    /// <summary>
    /// Every window title starts from this action name. Any type outside 1-5 gets the bare word
    /// "フレンド", so titles are never empty.
    /// </summary>
    static string Action(int type)
    {
        switch (type)
        {
            case 1: return "フレンド申請";
            case 2: return "フレンド承認";
            case 3: return "フレンド申請拒否";
            case 4: return "フレンド申請取消";
            case 5: return "フレンド解除";
            default: return "フレンド";
        }
    }

    public static string GetFriendWindowFirstTitleForOne(int type)
    {
        return Action(type);
    }

    public static string GetFriendWindowFirstMessageForOne(int type)
    {
        // An unknown type returns an empty string, so the window shows only the name.
        switch (type)
        {
            case 1: return "さんにフレンド申請しますか？";
            case 2: return "さんのフレンド申請を承認しますか？";
            case 3: return "さんのフレンド申請を拒否しますか？";
            case 4: return "さんへのフレンド申請を取り消しますか？";
            case 5: return "さんとのフレンドを解除しますか？";
            default: return string.Empty;
        }
    }

    public static string GetFriendWindowFirstTitleForAll(int type)
    {
        // The bulk title is the single title plus "（一括）". For example, type 2 gives "フレンド承認（一括）".
        return Action(type) + "（一括）";
    }

    public static string GetFriendWindowFirstMessageForAll(int type)
    {
        // Only types 2-4 have their own bulk wording. Types 1, 5 and unknown codes get a sentence
        // built from Action. For example, type 5 gives "フレンド解除をすべて行いますか？".
        switch (type)
        {
            case 2: return "届いているフレンド申請をすべて承認しますか？";
            case 3: return "届いているフレンド申請をすべて拒否しますか？";
            case 4: return "申請中のフレンド申請をすべて取り消しますか？";
            default: return Action(type) + "をすべて行いますか？";
        }
    }

    public static string GetFriendWindowSecondTitleForOne(int type)
    {
        // This is identical to GetFriendWindowSecondTitleForAll: the action name plus "完了".
        return Action(type) + "完了";
    }

    public static string GetFriendWindowSecondMessageForOne(int type)
    {
        switch (type)
        {
            case 1: return "さんにフレンド申請しました。";
            case 2: return "さんとフレンドになりました。";
            case 3: return "さんのフレンド申請を拒否しました。";
            case 4: return "さんへのフレンド申請を取り消しました。";
            case 5: return "さんとのフレンドを解除しました。";
            default: return string.Empty;
        }
    }

    public static string GetFriendWindowSecondTitleForAll(int type)
    {
        return Action(type) + "完了";
    }

    public static string GetFriendWindowSecondMessageForAll(int type)
    {
        // Like the first bulk message, this falls back to Action for every type but 2-4.
        switch (type)
        {
            case 2: return "届いているフレンド申請をすべて承認しました。";
            case 3: return "届いているフレンド申請をすべて拒否しました。";
            case 4: return "申請中のフレンド申請をすべて取り消しました。";
            default: return Action(type) + "をすべて行いました。";
        }
    }

    /// <summary>
    /// The message for the status of a refused friend action or search.
    /// </summary>
    public static string GetFriendWindowErrorMessage(int code)
    {
        // The four refusal codes can be case labels because they are constants. Any other status,
        // including 0, gets the generic retry message.
        switch (code)
        {
            case NoSuchFriend: return "該当するユーザーが見つかりませんでした。\nIDを確認してください。";
            case FriendAlready: return "既にフレンド、または申請中のユーザーです。";
            case FriendSelf: return "自分自身には申請できません。";
            case FriendsFull: return "フレンド数が上限に達しています。";
            default: return "フレンド処理に失敗しました。\n時間をおいて再度お試しください。";
        }
    }
}
