/*
 * Shows the notification badges on the sub menu's five buttons (news, present, mission, friend,
 * Twiine). Awake caches the buttons by child name. Each OnEnable reads the present, friend and
 * mission counts from TotalDataManager's TakeData and the new Twiine count from TwiineManager,
 * then shows or hides each button's count frame and attention mark. GetSubData turns the object
 * off and back on, which makes Unity run OnEnable again and redraw every badge.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Data;
using fentaNor;

public class SubButtonCtrl : MonoBehaviour
{
    public AudioSource CharaVoice;

    GameObject NewsButton;
    GameObject PresentButton;
    GameObject MissionButton;
    GameObject FriendButton;
    GameObject TwiineButton;
    public static int CHARACOUNT = 5;

    public int NotRecieveCount;
    public int EndTimeSoonCount;
    public int AchievedCount;
    public int AppliedCount;
    public int SendableCount;
    TotalDataTake TakeData;

    /// <summary>
    /// Paths under each button: the count frame, the count label inside that frame, and the
    /// attention mark. Because the label is nested, hiding the frame also hides the label.
    /// </summary>
    string text1 = "NotReadedFrame";
    string text2 = "NotReadedFrame/NotReadedText";
    string text3 = "NotReadedAttention";

    public IEnumerator GetSubData()
    {
        // The off-then-on toggle triggers OnEnable when the object ends up active in the
        // hierarchy, and OnEnable repeats these same reads before drawing.
        gameObject.SetActive(false);

        TakeData = SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
        NotRecieveCount = TakeData.TakeInt("PlayerPresentInfo", "NotRecieveCount");
        EndTimeSoonCount = TakeData.TakeInt("PlayerPresentInfo", "EndTimeSoonCount");
        AppliedCount = TakeData.TakeInt("PlayerFriendInfo", "AppliedCount");
        SendableCount = TakeData.TakeInt("PlayerFriendInfo", "SendableCount");
        AchievedCount = TakeData.TakeInt("PlayerMissionInfo", "AchievedCount");

        gameObject.SetActive(true);
        yield return null;
    }

    /// <summary>
    /// Awake runs before the first OnEnable, so the button references exist when badges are first
    /// drawn. A missing child makes Find return null and .gameObject throw.
    /// </summary>
    void Awake()
    {
        NewsButton = transform.Find("NewsButton").gameObject;
        PresentButton = transform.Find("PresentButton").gameObject;
        MissionButton = transform.Find("MissionButton").gameObject;
        FriendButton = transform.Find("FriendButton").gameObject;
        TwiineButton = transform.Find("TwiineButton").gameObject;
    }

    void OnEnable()
    {
        TakeData = SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
        NotRecieveCount = TakeData.TakeInt("PlayerPresentInfo", "NotRecieveCount");
        EndTimeSoonCount = TakeData.TakeInt("PlayerPresentInfo", "EndTimeSoonCount");
        AppliedCount = TakeData.TakeInt("PlayerFriendInfo", "AppliedCount");
        SendableCount = TakeData.TakeInt("PlayerFriendInfo", "SendableCount");
        AchievedCount = TakeData.TakeInt("PlayerMissionInfo", "AchievedCount");

        
        // The news badges are always hidden here, whatever the data says.
        NewsButton.transform.Find(text1).gameObject.SetActive(false);
        NewsButton.transform.Find(text3).gameObject.SetActive(false);

        if (NotRecieveCount > 0)
        {
            PresentButton.transform.Find(text1).gameObject.SetActive(true);
            string Text = NotRecieveCount.ToString();
            // Counts above 99 are capped for display. For example 150 shows "99+", 42 shows "42",
            // and 0 or below hides the frame. The same rule applies to each count below.
            if (NotRecieveCount > 99)
            {
                Text = "99+";
            }
            PresentButton.transform.Find(text2).gameObject.GetComponent<Text>().text = Text;
        }
        else
        {
            PresentButton.transform.Find(text1).gameObject.SetActive(false);
        }
        if (EndTimeSoonCount > 0)
        {
            PresentButton.transform.Find(text3).gameObject.SetActive(true);
        }
        else
        {
            PresentButton.transform.Find(text3).gameObject.SetActive(false);
        }
        if (AchievedCount > 0)
        {
            MissionButton.transform.Find(text1).gameObject.SetActive(true);
            string Text = AchievedCount.ToString();
            if (AchievedCount > 99)
            {
                Text = "99+";
            }
            MissionButton.transform.Find(text2).gameObject.GetComponent<Text>().text = Text;
        }
        else
        {
            MissionButton.transform.Find(text1).gameObject.SetActive(false);
        }
        // The mission button's attention mark is always hidden.
        MissionButton.transform.Find(text3).gameObject.SetActive(false);

        // Sendable takes precedence: it shows the attention mark and hides the applied count,
        // which is only shown when nothing is sendable.
        if (SendableCount > 0)
        {
            FriendButton.transform.Find(text3).gameObject.SetActive(true);
            FriendButton.transform.Find(text1).gameObject.SetActive(false);
        }
        else
        {
            FriendButton.transform.Find(text3).gameObject.SetActive(false);
            if (AppliedCount > 0)
            {
                FriendButton.transform.Find(text1).gameObject.SetActive(true);
                string Text = AppliedCount.ToString();
                if (AppliedCount > 99)
                {
                    Text = "99+";
                }
                FriendButton.transform.Find(text2).gameObject.GetComponent<Text>().text = Text;
            }
            else
            {
                FriendButton.transform.Find(text1).gameObject.SetActive(false);
            }

        }

        // The Twiine button is forced visible on every enable before its count badge is set.
        TwiineButton.SetActive(true);
        int NewTweenCount = SingletonMonoBehaviour<TwiineManager>.Instance.NewTwinneCount;

        if (NewTweenCount > 0)
        {
            TwiineButton.transform.Find(text1).gameObject.SetActive(true);
            string Text = NewTweenCount.ToString();
            if (NewTweenCount > 99)
            {
                Text = "99+";
            }
            TwiineButton.transform.Find(text2).gameObject.GetComponent<Text>().text = Text;
        }
        else
        {
            TwiineButton.transform.Find(text1).gameObject.SetActive(false);
        }
    }
}
