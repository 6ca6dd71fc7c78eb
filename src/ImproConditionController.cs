/*
 * Tracks a build-up count toward a timed condition and shows it as icons. Each
 * CheckConditionCountPlus call may add one to ConditionCount, then either starts the condition
 * once the count reaches ConditionCountMax or just ends the step; both paths fire ProcessEndEvent.
 * Starting the condition resets the count, sets IsCondition and schedules ConditionEnd after
 * ConditionContinuousTime. EXConditionBegin switches to the extreme state and restarts that timer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ImproConditionController : MonoBehaviour
{

    public int ConditionCount;
    public int ConditionCountMax;
    public int ConditionGetProbability;
    public float ConditionContinuousTime;

    [Header("Init")]
    [SerializeField]public string ConditionName;
    [SerializeField] public string IconName;
    [SerializeField] public GameObject FindArea;

    [Header("Status")]
    public bool ConditionProcessIsEnd;
    public bool IsCondition;
    public bool IsExtremeCondition;

    [Header("Main")]
    [SerializeField]public Image[] ConditionIcon = new Image[5];

    [Header("Event")]
    public UnityEvent AfterConditionHappenEvent_Normal = new UnityEvent();
    public UnityEvent AfterConditionHappenEvent_EX = new UnityEvent();
    public UnityEvent ProcessEndEvent = new UnityEvent();

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }
    private void Init()
    {
        for(var i = 0; i < ConditionCountMax; i++)
        {
            // Icons are found under FindArea by IconName plus a 1-based index, so a maximum of 3
            // finds names ending in 1, 2 and 3. ConditionCountMax must not exceed ConditionIcon's
            // length, 5 by default.
            ConditionIcon[i] = FindArea.transform.Find(IconName + (i + 1).ToString()).gameObject.GetComponent<Image>();
        }
    }
    private bool ConditionIsHappen()
    {
        return ConditionCount >= ConditionCountMax;
    }
    private void ConditionIconChange()
    {
        // Icons below ConditionCount are shown and the rest hidden; a count of 2 out of 5 shows
        // only the first two.
        for(int i = 0; i < ConditionCount;i++)
            ConditionIcon[i].gameObject.SetActive(true);
        for(int i = ConditionCount; i< ConditionCountMax;i++)
            ConditionIcon[i].gameObject.SetActive(false);
    }
    private bool ConditionCountPlusIsPermit()
    {
        // Integer Random.Range(0, 100) returns 0 to 99, and the roll must exceed
        // ConditionGetProbability: with 30, rolls 31 to 99 succeed, 69 in 100. No gain happens
        // while the count is full or either condition is active.
        return Random.Range(0, 100) > ConditionGetProbability && ConditionCount < ConditionCountMax && IsCondition == false && IsExtremeCondition == false;
    }
    public void CheckConditionCountPlus()
    {
        if (ConditionCountPlusIsPermit())
        {
            ConditionCount++;
            ConditionIconChange();
            Debug.Log(ConditionName + " succeess " + ConditionCount);
        }
        CheckConditionIsHappen();
    }
    private void CheckConditionIsHappen()
    {
        if (ConditionIsHappen())
            ConditionBegin();
        else
            ConditionProcessEnd();
    }
    private void ConditionBegin()
    {
        Debug.Log(ConditionName + " Begin");
        ConditionCount = 0;
        ConditionIconChange();
        IsCondition = true;
        AfterConditionHappenEvent_Normal.Invoke();
        // Invoked by name. ConditionEnd clears IsCondition and IsExtremeCondition.
        Invoke("ConditionEnd", ConditionContinuousTime);
        // Ending the step here too means ProcessEndEvent fires once per check on both paths.
        ConditionProcessEnd();
    }
    public void EXConditionBegin()
    {
        ConditionCount = 0;
        ConditionIconChange();
        IsCondition = false;
        IsExtremeCondition = true;
        AfterConditionHappenEvent_EX.Invoke();
        // Cancelling first replaces any pending end from the normal condition, so the extreme
        // state lasts a full ConditionContinuousTime from now.
        CancelInvoke("ConditionEnd");
        Invoke("ConditionEnd", ConditionContinuousTime);

    }
    /// <summary>
    /// IsExtremeCondition is cleared here as well.
    /// </summary>
    private void ConditionEnd()
    {
        IsCondition = false;
        IsExtremeCondition = false;
    }
    private void ConditionProcessEnd()
    {
        Debug.Log(ConditionName + " End");
        ConditionProcessIsEnd = true;
        ProcessEndEvent.Invoke();
    }
}
