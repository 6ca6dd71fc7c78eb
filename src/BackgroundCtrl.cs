/*
 * Picks and shows the home background by time of day. GetFileName joins a base file name, a day,
 * evening or night suffix and a fixed ending, caches the result and returns it; SetImage later
 * fetches that cached name from V2ResourceManager and puts the sprite on this object's Image.
 */
using System;
using fentaNor;
using Data;
using UnityEngine;
using UnityEngine.UI;
using V2Load;

public class BackgroundCtrl : MonoBehaviour
{
    private Image Background;
    private int HourNow;
    private int Home_bgId;
    public string BackgroundName = string.Empty;
    private string Home_bgName = string.Empty;
    private string Home_bgNameStart = string.Empty;
    private string Home_bgNameTime = string.Empty;
    private string Home_bgNameEnd = "_story_bg";

    private void Awake()
    {
        Background = gameObject.GetComponent<Image>();
    }

    public string GetFileName()
    {
        TotalDataTake TakeData = TotalDataManager.Instance.TakeData;

        //1時間ごとに背景を更新
        string datetime = TakeData.Take("PlayerBasicInfo", "NowTime");
        // The hour comes from the player data's NowTime value, not from the device clock.
        DateTime dt = ToParseDate.ParseDate(datetime);

        HourNow = dt.Hour;

        if (BackgroundName == string.Empty)
        {
            // Without an explicit BackgroundName, the id saved in PlayerPrefs, default 1, selects
            // the FileName row from BackgroundTableData.
            Home_bgId = PlayerPrefs.GetInt("Home_bgId", 1);
            Home_bgNameStart = TakeData.Take("BackgroundTableData", "FileName", Home_bgId.ToString());
        }
        else
        {
            Home_bgNameStart = BackgroundName;
        }

        switch (HourNow)
        {
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            case 12:
            case 13:
            case 14:
            case 15:
                Home_bgNameTime = "_hiru"; //昼の背景にする
                break;
            case 16:
            case 17:
            case 18:
                Home_bgNameTime = "_yu"; //夕方の背景にする
                break;
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 19:
            case 20:
            case 21:
            case 22:
            case 23:
                Home_bgNameTime = "_yoru"; //夜の背景にする
                break;
            default:
                Debug.Log("TimeError");
                Home_bgNameTime = "_hiru"; //昼の背景にする
                break;
        }

        // Example: base "room" at hour 17 gives "room_yu_story_bg"; at hour 4 it gives
        // "room_yoru_story_bg".
        Home_bgName = Home_bgNameStart + Home_bgNameTime + Home_bgNameEnd;

        return Home_bgName;
    }


    public void SetImage()
    {
        // Uses the name from the last GetFileName call, so GetFileName must run first or the name
        // is empty.
        V2ResourceManager.Instance.GetSprite(Home_bgName, (Sprite Sprite) =>
        {
            Background.sprite = Sprite;
        });
    }
}
