/*
 * Holds one notice as read by NotificationListCtrl: ids, type code, open time, title, content,
 * banner file name, and banner and new flags.
 */
using System;

[Serializable]
public class NoticeElement
{
    public int NoticeID;
    public int NoticeStatus;
    public int NoticeTypeCode;
    public int NoticeTargetId;
    public int Noticepriority;

    public bool IfNoticeBanner;
    public bool IfNoticeNew;

    public string NoticeOpenedTime = string.Empty;
    public string NoticeClosedTime = string.Empty;
    public string BannerFileName = string.Empty;
    public string NoticeTitle = string.Empty;
    public string NoticeContent = string.Empty;
}
