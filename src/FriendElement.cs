using System;
using System.Collections.Generic;

/// <summary>
/// One player of the friend window's lists, read from FriendInfo/FriendCardInfo (FriendWindow).
/// The constructor's flag only lets the struct start with its lists and texts set, as ErrorWinInfo does.
/// </summary>
public struct FriendElement
{
    public string FriendID;
    /// <summary>
    /// 1 this player applied to them, 2 they applied to this player, 3 friends, 4 a search result.
    /// </summary>
    public int FriendDispStatus;
    public DateTime FriendApplyTime;
    public DateTime FriendOKTime;
    public DateTime LoginTime;
    public string NickName;
    public string Comment;
    public string Title;
    public int IPSentFlag;
    public int Rank;
    public int CardsCount;
    public int URank1;
    public int URank2;
    public int URank3;
    public int URank4;
    public int URank5;
    public int URank6;
    /// <summary>
    /// The sort keys: login time, rank, the time the friendship began, and the list position.
    /// </summary>
    public DateTime order1;
    public int order2;
    public DateTime order3;
    public int order4;
    public List<FriendCardElement> CardList;
    public int FirstCardCID;
    public int FirstCardRarity;
    public int FirstCardElement;
    public int FirstCardClassUpFlag;

    public FriendElement(bool f)
    {
        FriendID = string.Empty;
        FriendDispStatus = 0;
        FriendApplyTime = DateTime.MinValue;
        FriendOKTime = DateTime.MinValue;
        LoginTime = DateTime.MinValue;
        NickName = string.Empty;
        Comment = string.Empty;
        Title = string.Empty;
        IPSentFlag = 0;
        Rank = 0;
        CardsCount = 0;
        URank1 = URank2 = URank3 = URank4 = URank5 = URank6 = 0;
        order1 = DateTime.MinValue;
        order2 = 0;
        order3 = DateTime.MinValue;
        order4 = 0;
        CardList = new List<FriendCardElement>();
        FirstCardCID = 0;
        FirstCardRarity = 0;
        FirstCardElement = 0;
        FirstCardClassUpFlag = 0;
    }
}

/// <summary>
/// One card of a friend's party (FriendCardInfo and the card table).
/// </summary>
public struct FriendCardElement
{
    public int CardCID;
    public int CardRarity;
    public int CardElement;
    public int CardCVLessonCount;
    /// <summary>
    /// 1 when the card shows its class-up icon (5 or more voice lessons and a rarity above 1).
    /// </summary>
    public int CardClassUpFlag;

    public FriendCardElement(bool f)
    {
        CardCID = 0;
        CardRarity = 0;
        CardElement = 0;
        CardCVLessonCount = 0;
        CardClassUpFlag = 0;
    }
}
