/*
 * Runs one timed walk: a slider goes from 0 to 1 over TotalTime seconds, two small characters
 * slide along it, a minute and second countdown ticks, and item boxes open as the slider passes
 * evenly spaced thresholds. OnEnable starts GetNowTime, which builds the thresholds and sets
 * IsGetTimeOver. After that, Update advances the timeline, moves the characters, checks the boxes
 * every frame and starts the one-second countdown chain. When the countdown reads 0:00 and elapsed
 * time has reached TotalTime, SetWalkFinish replaces the main page with the finish screens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WalkGameController : MonoBehaviour
{
    public GameObject WalkMainPage, WalkFinishTitle, WalkFinish;
    public GameObject Button1, Button2;
    public GameObject C1Contain, C2Contain;
    public GameObject Character1Frame, Character2Frame;
    public RectTransform SmallCharacter1, SmallCharacter2;
    public Image CloseBox, OpenBox;
    public GameObject Get, GetItem;
    public Animator CloseBoxAnimator;
    public int ItemKinds;
    public GameObject ItemNumberObject;
    public Animator Character1, Character2;
    public Image Character2Image;
    public Sprite[] CloseBoxSprite = new Sprite[3];
    public Sprite[] OpenBoxSprite = new Sprite[3];
    public GameObject[] BoxEffect = new GameObject[3];
    public APIController APIcontroll;
    public WalkSelection WalkSelect;
    public Slider TimeLine;
    public Text MinuteText, SecondText;
    public GameObject MinuteObject, SecondObject;
    private bool IsGetTimeOver;
    private bool IsTimeCount;
    private float RestTime;
    private int Minute;
    private int Second;
    private float StartWait = 2.0f;
    private float FinishWait = 2.5f;
    /// <summary>
    /// Horizontal distance each small character travels across the whole timeline, in local units.
    /// </summary>
    private float Distance = 530;
    private float PlusTime;
    private float TotalTime;
    private Vector3 Character1Movement = new Vector3(0, 0, 0);
    private Vector3 Character2Movement = new Vector3(0, 0, 0);
    private bool IsEndNormal;
    /// <summary>
    /// Number of boxes the latest SetCloseBoxMove call treated as already passed; it keeps its last
    /// value while the slider is at or below 0.11.
    /// </summary>
    private int count = 0;
    /// <summary>
    /// Lets the restore pass in SetCloseBoxMove run only once, the first time count is positive.
    /// </summary>
    private bool IsReset;
    private float BoxWaitTime = 1.1f;
    /// <summary>
    /// Box thresholds as timeline fractions, replaced by ItemList(ItemKinds) in GetNowTime; its
    /// length sets how many boxes are checked.
    /// </summary>
    private float[] GetTime = new float[10];
    /// <summary>
    /// Per-box found flags; each box index must stay below six, the size of this array and of the
    /// box image arrays.
    /// </summary>
    private bool[] IfTake = new bool[6];
    public Image[] ViewBoxImage = new Image[6];
    public Image[] CloseBoxImage = new Image[6];
    public Image[] OpenBoxImage = new Image[6];
    public Sprite[] Character2Sprite = new Sprite[6];
    public Image[] FinishItemImage = new Image[6];
    public Sprite[] FinishItemSprite = new Sprite[6];
    private int[] ItemID = new int[6];

    private void Start()
    {
    }

    private void OnEnable()
    {
        StartCoroutine(GetNowTime());
        StartCoroutine(SetMainPage());
    }

    private void Update()
    {
        if (IsGetTimeOver == true)
        {
            // A new WithTimeChanged coroutine starts every frame, so IsEndNormal and IfTake are
            // what keep its work from repeating.
            StartCoroutine(WithTimeChanged());
            SmallCharacterAnimation();
            SetTimeLine();
        }
        // IsTimeCount keeps this to one TimeCounter chain, because each chain restarts itself.
        if (IsGetTimeOver == true && IsTimeCount == false)
        {
            StartCoroutine(TimeCounter());
            IsTimeCount = true;
        }
    }

    IEnumerator SetMainPage()
    {
        yield return new WaitForSeconds(StartWait);
        // Elapsed time grows during the wait once IsGetTimeOver is set, so a walk shorter than
        // about StartWait never shows the main page.
        if (PlusTime < TotalTime)
        {
            WalkMainPage.SetActive(true);
        }
    }

    public IEnumerator WithTimeChanged()
    {
        if (Minute == 0 && Second == 0)
        {
            // Keeps the finish sequence from starting again on later frames.
            if (IsEndNormal == false)
            {
                Debug.Log("if WalkFinished????????????");
                if (PlusTime >= TotalTime)
                {
                    IsEndNormal = true;
                    Debug.Log("*************NormalEndAPI");
                    // Waiting here delays this call's box check by FinishWait.
                    yield return StartCoroutine(SetWalkFinish());
                }
            }
        }
        StartCoroutine(SetCloseBoxMove(TimeLine.value));
    }

    public void SmallCharacterAnimation()
    {
        Character1Movement = SmallCharacter1.localPosition;
        Character2Movement = SmallCharacter2.localPosition;
        // At value 0 the characters sit at x -297 and -231, and at value 1 at 233 and 299; y and z
        // come from their current positions.
        Character1Movement.x = -297.0f + Distance * TimeLine.value;
        Character2Movement.x = -231.0f + Distance * TimeLine.value;
        SmallCharacter1.localPosition = Character1Movement;
        SmallCharacter2.localPosition = Character2Movement;
    }

    public void SetBoxImage(int BoxIndex)
    {
        CloseBox.sprite = CloseBoxSprite[BoxIndex];
        OpenBox.sprite = OpenBoxSprite[BoxIndex];
    }

    public void SetEffectOn(int EffectIndex)
    {
        BoxEffect[EffectIndex].SetActive(true);
    }

    public float[] ItemList(int Index)
    {
        float[] ItemList = new float[Index];
        for (int i = 0; i < Index; i++)
        {
            // Example with Index 3: 0.1, 0.4, 0.7. The 0.9f factor makes the division floating
            // point. Index 0 returns an empty array, and a negative Index throws.
            ItemList[i] = 0.1f + 0.9f * i / Index;
        }
        return ItemList;
    }

    private IEnumerator SetCloseBoxMove(float value)
    {
        // Example with ItemKinds 3: at value 0.5, count starts at 1, passes the 0.4 test and
        // becomes 1 + (int)(0.39 * 3 / 0.9) = 2.
        if (value > 0.11f)
        {
            count = 1;
            if (value > (0.1f + 0.9f / ItemKinds))
            {
                count = 1 + (int)((value - 0.11f) * ItemKinds / 0.9f);
            }
        }
        if (IsReset == false)
        {
            // The restore pass shows the boxes below count without effects or animation.
            for (int i = 0; i < count; i++)
            {
                Debug.Log("**********The Reseted Box Number " + i);
                ItemNumberObject.SetActive(true);
                FinishItemImage[i].sprite = FinishItemSprite[ItemID[i]];
                // Boxes 0 and 1 use sprite set 1, boxes 2 and 3 use set 0, and box 4 onward uses
                // set 2; the found pass below uses the same split.
                if (i >= 0 && i < 2)
                {
                    ResetBox(i, 1);
                }
                if (i >= 2 && i < 4)
                {
                    ResetBox(i, 0);
                }
                if (i >= 4 && i < count)
                {
                    ResetBox(i, 2);
                }
                Debug.Log("**********The Reseted Box Number " + i);
                IsReset = true;
            }
        }
        // Checks boxes from count upward; a box opens once value reaches its GetTime threshold.
        for (int i = count; i < GetTime.Length; i++)
        {
            if (IfTake[i] == false)
            {
                if (value >= GetTime[i])
                {
                    ItemNumberObject.GetComponentInChildren<Text>().text = (i + 1).ToString();
                    FinishItemImage[i].sprite = FinishItemSprite[ItemID[i]];
                    Get.SetActive(true);
                    GetItem.SetActive(true);
                    Character1Frame.GetComponent<Animator>().Play("FoundItemText", -1, 0);
                    Character2Frame.GetComponent<Animator>().Play("FoundItemText2", -1, 0);
                    if (i >= 0 && i < 2)
                    {
                        NormalFinBox(i, 1);
                    }
                    if (i >= 2 && i < 4)
                    {
                        NormalFinBox(i, 0);
                    }
                    if (i >= 4 && i < GetTime.Length)
                    {
                        NormalFinBox(i, 2);
                    }
                    // Set before the yield, so coroutines started on later frames skip this box
                    // while it animates.
                    IfTake[i] = true;
                    CloseBoxAnimator.Play("BoxAnimation", -1, 0);
                    // After BoxWaitTime, the second character switches to sprite 3, all three
                    // effects turn off and Get hides.
                    yield return new WaitForSeconds(BoxWaitTime);
                    Character2Image.sprite = Character2Sprite[3];
                    for (int EffectReset = 0; EffectReset < 3; EffectReset++)
                    {
                        BoxEffect[EffectReset].SetActive(false);
                    }
                    Get.SetActive(false);

                }
            }
        }
    }

    /// <summary>
    /// Does the same as NormalFinBox, but only when BoxNumber lies in the range from Min up to but
    /// not including Max.
    /// </summary>
    public void FindBox(int Min, int Max, int IamgeNumber, int SpriteNumber, int BoxNumber)
    {
        if (BoxNumber >= Min && BoxNumber < Max)
        {
            SetBoxImage(SpriteNumber);
            SetEffectOn(SpriteNumber);
            Character2Image.sprite = Character2Sprite[SpriteNumber];
            ViewBoxImage[IamgeNumber].enabled = true;
            ViewBoxImage[IamgeNumber].sprite = CloseBoxSprite[SpriteNumber];
            CloseBoxImage[IamgeNumber].enabled = true;
            CloseBoxImage[IamgeNumber].sprite = CloseBoxSprite[SpriteNumber];
            OpenBoxImage[IamgeNumber].sprite = OpenBoxSprite[SpriteNumber];
        }
    }

    /// <summary>
    /// Shows box ImageNumber closed with SpriteNumber's art, lights that effect and switches the
    /// second character's sprite to match.
    /// </summary>
    public void NormalFinBox(int ImageNumber, int SpriteNumber)
    {
        SetBoxImage(SpriteNumber);
        SetEffectOn(SpriteNumber);
        Character2Image.sprite = Character2Sprite[SpriteNumber];
        ViewBoxImage[ImageNumber].enabled = true;
        ViewBoxImage[ImageNumber].sprite = CloseBoxSprite[SpriteNumber];
        CloseBoxImage[ImageNumber].enabled = true;
        CloseBoxImage[ImageNumber].sprite = CloseBoxSprite[SpriteNumber];
        OpenBoxImage[ImageNumber].sprite = OpenBoxSprite[SpriteNumber];
    }

    /// <summary>
    /// Unlike NormalFinBox, this sets the displayed item number and neither lights an effect nor
    /// changes the character sprite.
    /// </summary>
    public void ResetBox(int ImageNumber, int SpriteNumber)
    {
        ItemNumberObject.GetComponentInChildren<Text>().text = (ImageNumber + 1).ToString();
        SetBoxImage(SpriteNumber);
        ViewBoxImage[ImageNumber].enabled = true;
        ViewBoxImage[ImageNumber].sprite = CloseBoxSprite[SpriteNumber];
        CloseBoxImage[ImageNumber].enabled = true;
        CloseBoxImage[ImageNumber].sprite = CloseBoxSprite[SpriteNumber];
        OpenBoxImage[ImageNumber].sprite = OpenBoxSprite[SpriteNumber];
    }

    /// <summary>
    /// Hides the buttons and main page and shows the finish title; after FinishWait it sets the
    /// finish bools, hides the frames and shows the finish panel.
    /// </summary>
    IEnumerator SetWalkFinish() //when timeline is over
    {
        Button1.SetActive(false);
        Button2.SetActive(false);
        C1Contain.GetComponent<Animator>().enabled = false;
        C2Contain.GetComponent<Animator>().enabled = false;
        WalkMainPage.SetActive(false);
        WalkFinishTitle.SetActive(true);
        yield return new WaitForSeconds(FinishWait);
        Character1.SetBool("IsFinished1", true);
        Character2.SetBool("IsFinished2", true);
        Character1Frame.SetActive(false);
        Character2Frame.SetActive(false);
        WalkFinish.SetActive(true);
    }

    public IEnumerator GetNowTime()
    {
        Debug.Log("*********Itemkinds : " + ItemKinds);
        // Yielding the assignment delays IsGetTimeOver by one frame.
        yield return GetTime = ItemList(ItemKinds);
        Debug.Log("**********GetTime : " + string.Join(", ", System.Array.ConvertAll(GetTime, t => t.ToString())));
        IsGetTimeOver = true;
        Debug.Log("*************************TotalTime :" + TotalTime);
        Debug.Log("*************************PlusTime :" + PlusTime);
        RestTime = TotalTime - PlusTime;
        if (RestTime >= 0)
        {
            // The cast applies to RestTime before the division, so 125.7 s becomes 125, which
            // gives 2 minutes 5 seconds. A negative RestTime leaves both at their previous values.
            Minute = (int)RestTime / 60;
            Second = (int)RestTime % 60;
        }
        if (Minute < 1)
        {
            MinuteObject.SetActive(false);
        }
        TimeDisplay();
    }

    public void SetTimeLine()
    {
        // Example: with TotalTime 600, after 150 s the slider reads 0.25.
        PlusTime += Time.deltaTime;
        TimeLine.value = PlusTime / TotalTime;
    }

    public IEnumerator TimeCounter()
    {
        yield return new WaitForSeconds(1.0f);
        // Counts down once per second: 1:00 becomes 0:59, and at 0:00 nothing changes but the
        // chain keeps running.
        if (Second > 0)
        {
            Second -= 1;
            TimeDisplay();
        }
        else if (Minute > 0)
        {
            Minute -= 1;
            Second = 59;
            TimeDisplay();
            if (Minute < 1)
            {
                MinuteObject.SetActive(false);
            }

        }
        // Each run starts the next one and then ends, so one counter runs at a time.
        StartCoroutine(TimeCounter());
    }

    public void TimeDisplay()
    {
        // Clamps Second at zero before both values are shown.
        Second = Mathf.Max(Second, 0);
        MinuteText.text = Minute.ToString();
        SecondText.text = Second.ToString();
    }
}
