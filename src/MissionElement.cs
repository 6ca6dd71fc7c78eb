/*
 * Base class for one row of a mission list. Init stores the owning window. DataSet copies a
 * MissionData into the title, progress text and slider, and caches the id, list index and status.
 * The row button runs elementBtnClick, which subclasses assign in their Init. OnChallengeBtn
 * forwards a mission type to the owner window's OnChallengeBtn delegate.
 */
using UnityEngine;
using UnityEngine.UI;


public class MissionElement : MonoBehaviour
{

    [System.NonSerialized]
    public MissionWindow owner;
    /// <summary>
    /// DBのMissionIDを格納
    /// </summary>
    [System.NonSerialized]
    public int MissionID;
    /// <summary>
    /// 自信の要素数
    /// </summary>
    [System.NonSerialized]
    public int ElementCount;
    /// <summary>
    /// 報酬受け取りステータスの格納
    /// </summary>
    [System.NonSerialized]
    public int Status;

    public Button MissionButton;
    public Button DetailButton;
    public Image ItemIcon;
    public Text MissionTitle;
    public Text ProgressText;
    public Slider ProgressBar;
    protected MissionData missionData;
    protected System.Action elementBtnClick;

    private const string highLightTextColor = "#FF5191FF";
    private const int highLightTextSize = 25;

    public MissionData Mission_Data { get { return missionData; } }

    void Start()
    {
        // Uses a null-conditional call, so a click before a subclass sets elementBtnClick does
        // nothing.
        MissionButton.onClick.AddListener(() =>
        {
            elementBtnClick?.Invoke();
        });
    }

    public virtual void Init(MissionWindow owner)
    {
        this.owner = owner;
    }

    public virtual void DataSet(MissionData data, int i)
    {
        missionData = data;
        MissionID = missionData.Id;
        // This index is what subclasses later hand to MissionWindow.MissionRecieve as a position
        // in its missionList.
        ElementCount = i;
        MissionTitle.text = missionData.Title;
        // Brackets become highlight tags, so "Win [3] times" turns into "Win
        // <size=25><color=#FF5191FF>3</color></size> times", and the two-character backslash-n
        // becomes a real line break.
        MissionTitle.text = MissionTitle.text.Replace("[", "<size=" + highLightTextSize + "><color=" + highLightTextColor + ">").Replace("]", "</color></size>").Replace("\\n", "\n"); ;
        ProgressText.text = missionData.NowProgress + " / " + missionData.MaxProgress;
        // Both values are cast to float before dividing, so 3 of 10 gives 0.3 instead of integer
        // 0.
        ProgressBar.value = ((float)missionData.NowProgress) / ((float)missionData.MaxProgress);
        Status = missionData.Status;
    }
    public virtual void OnChallengeBtn(int missionType)
    {
        // Reaches the window's delegate, which MissionWindowController sets to its goChallenge.
        owner.OnChallengeBtn(missionType);
    }







}
