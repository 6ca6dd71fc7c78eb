/*
 * Cycles a vertical carousel of six studios. SwapChange reads the container's vertical offset; a
 * drag of 30 units or more calls SetStudio with -1 (upward) or +1 (downward) and snaps the
 * container back to zero. SetStudio starts the slide animations from the old index, moves
 * CurrentIndex with wrap-around between 0 and 5, shows only the current studio's base object and
 * buttons, and after 0.3 seconds updates the upper and lower preview sprites. AvoidDoubleClick
 * disables the buttons and vertical scrolling for WaitDuration seconds, then clears IfUp and
 * IfDown so another swap can trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;

[RequireComponent(typeof(ScrollRect))]
[RequireComponent(typeof(Image))]
public class StudioSnap : MonoBehaviour
{
    public GameObject Container;
    public float WaitDuration = 0.5f;

    /// <summary>
    /// The code hard-codes indices 0 to 5, so every array needs six entries. SetSiblingIndex(5)
    /// makes the current snap object the last of six siblings, so it is drawn on top.
    /// </summary>
    public GameObject[] SnapObject = new GameObject[6];
    public GameObject[] BaseObject = new GameObject[6];
    public Sprite[] StudioSprite = new Sprite[6];
    public GameObject[] EtudeButton = new GameObject[6];
    public GameObject[] AuditionButton = new GameObject[6];

    public GameObject UpperImage;
    public GameObject LowerImage;

    public Button UpButton;
    public Button DownButton;

    /// <summary>
    /// Start reads CurrentIndex+1 and CurrentIndex-1 without wrapping, so the starting value must
    /// be between 1 and 4.
    /// </summary>
    public int CurrentIndex = 2;

    /// <summary>
    /// These latch after one swap, so a single long drag cannot swap twice before AvoidDoubleClick
    /// resets them.
    /// </summary>
    public bool IfUp;
    public bool IfDown;
    private void Start()
    {
        SnapObject[CurrentIndex].transform.SetSiblingIndex(5);
        BaseObject[CurrentIndex].SetActive(true);
        EtudeButton[CurrentIndex].SetActive(true);
        AuditionButton[CurrentIndex].SetActive(true);
        UpperImage.GetComponent<Image>().sprite = StudioSprite[CurrentIndex + 1];
        LowerImage.GetComponent<Image>().sprite = StudioSprite[CurrentIndex - 1];
    }
    public void SwapChange()
    {
        float cLY = Container.GetComponent<RectTransform>().localPosition.y;
        // For example, y = 42 calls SetStudio(-1), moving index 2 to 1. A value of -42 takes the
        // other branch and moves it to 3.
        if (cLY >= 30)
        {
            if (IfUp == false)
            {
                SetStudio(-1);
                Container.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
                IfUp = true;
            }
        }
        else if (cLY <= -30)
        {
            if (IfDown == false)
            {
                SetStudio(1);
                Container.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
                IfDown = true;
            }
        }
    }
    public void SetStudio(int index)
    {
        StartCoroutine(AvoidDoubleClick());
        // Receives the old index, because CurrentIndex changes on the next line.
        StartCoroutine(ChangeAnimation(CurrentIndex, index));
        CurrentIndex = CurrentIndex + index;

        // Wraps around the six studios: 5 + 1 becomes 0, and 0 - 1 becomes 5.
        if (CurrentIndex > 5)
        {
            CurrentIndex = 0;
        }
        else if (CurrentIndex < 0)
        {
            CurrentIndex = 5;
        }
        SnapObject[CurrentIndex].transform.SetSiblingIndex(5);
        // All studios are hidden first, so only the current one stays visible afterwards.
        for (int i = 0; i < BaseObject.Length; i++)
        {
            BaseObject[i].SetActive(false);
            EtudeButton[i].SetActive(false);
            AuditionButton[i].SetActive(false);
        }
        BaseObject[CurrentIndex].SetActive(true);
        EtudeButton[CurrentIndex].SetActive(true);
        AuditionButton[CurrentIndex].SetActive(true);
        StartCoroutine(ChnageUpAndDown(CurrentIndex));


    }
    public IEnumerator ChangeAnimation(int index, int Direction)
    {
        // With -1, the old snap plays UpAnimation and the one before it plays NewUpAnimation
        // (index 5 when the old index is 0). All other snaps are hidden.
        if (Direction == -1)
        {
            for (int i = 0; i < SnapObject.Length; i++)
            {
                SnapObject[i].SetActive(false);
            }
            SnapObject[index].SetActive(true);
            SnapObject[index].GetComponent<Animator>().Play("UpAnimation", -1);
            if (index == 0)
            {
                SnapObject[5].SetActive(true);
                SnapObject[5].GetComponent<Animator>().Play("NewUpAnimation", -1);
            }
            else
            {
                SnapObject[index - 1].SetActive(true);
                SnapObject[index - 1].GetComponent<Animator>().Play("NewUpAnimation", -1);
            }

        }
        else if (Direction == 1)
        {
            // The mirror case: the old snap plays DownAnimation and the next one plays
            // NewDownAnimation, wrapping 5 to 0.
            for (int i = 0; i < SnapObject.Length; i++)
            {
                SnapObject[i].SetActive(false);
            }
            SnapObject[index].SetActive(true);
            SnapObject[index].GetComponent<Animator>().Play("DownAnimation", -1);
            if (index == 5)
            {
                SnapObject[0].SetActive(true);
                SnapObject[0].GetComponent<Animator>().Play("NewDownAnimation", -1);
            }
            else
            {
                SnapObject[index + 1].SetActive(true);
                SnapObject[index + 1].GetComponent<Animator>().Play("NewDownAnimation", -1);
            }
        }
        else
        {
            Debug.Log("The index of this Direction is invalid!");
        }
        yield return null;
    }
    /// <summary>
    /// The parameter hides the field, so the sprites use the index passed at call time even if
    /// CurrentIndex changes during the 0.3 second wait.
    /// </summary>
    public IEnumerator ChnageUpAndDown(int CurrentIndex)
    {
        yield return new WaitForSeconds(.3f);
        // The upper image shows the next studio and the lower image the previous one, with
        // wrap-around. Index 5 gives upper 0 and lower 4; index 0 gives upper 1 and lower 5.
        if (CurrentIndex == 5)
        {
            UpperImage.GetComponent<Image>().sprite = StudioSprite[0];
            LowerImage.GetComponent<Image>().sprite = StudioSprite[CurrentIndex - 1];
        }
        else if (CurrentIndex == 0)
        {
            UpperImage.GetComponent<Image>().sprite = StudioSprite[CurrentIndex + 1];
            LowerImage.GetComponent<Image>().sprite = StudioSprite[5];
        }
        else
        {
            UpperImage.GetComponent<Image>().sprite = StudioSprite[CurrentIndex + 1];
            LowerImage.GetComponent<Image>().sprite = StudioSprite[CurrentIndex - 1];
        }
    }
    public IEnumerator AvoidDoubleClick()
    {
        UpButton.interactable = false;
        DownButton.interactable = false;
        this.GetComponent<ScrollRect>().vertical = false;
        // Input stays off for WaitDuration (0.5 by default), which is longer than the 0.3 second
        // sprite delay.
        yield return new WaitForSeconds(WaitDuration);
        UpButton.interactable = true;
        DownButton.interactable = true;
        this.GetComponent<ScrollRect>().vertical = true;
        IfUp = false;
        IfDown = false;
    }
}
