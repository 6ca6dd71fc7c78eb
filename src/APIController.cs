/*
 * Sets up the walk preparation screen: Start runs Test as a coroutine, which enables the
 * WalkSelect component, waits a frame, then runs SetPrepare. SetPair fills the text fields from
 * one row of three parallel string arrays through SetCompatibility, and SetStage has an empty
 * body.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class APIController : MonoBehaviour
{
    public GameObject WalkGamePrepare;
    public GameObject WalkGame;
    public WalkSelection WalkSelect;
    public Text PairName;
    public Image[] CharaImageBig = new Image[2];
    public Text[] CharaBigName = new Text[2];
    public Text[] CharaBigLevel = new Text[2];

    public Image[] CharaImageSmall = new Image[4];
    public Text[] CharaSmallName = new Text[2];

    public Text[] CharaFinishName = new Text[2];
 

    int Chara1;
    int Chara2;

    public Text CompatibilityText;
    int CompatibilityNumber;

    public Text TimeText;
    public Text ItemText;
    public bool APIFlag;


    public string[] Compatibility = new string[5];
    public string[] TimeNumber = new string[5];
    public string[] ItemNumber = new string[5];

    public int[] StageID = new int[2];
    public Text[] StageText = new Text[2];
    public GameObject[] Clear = new GameObject[2];

    public int ID1 = 15;
    public int ID2 = 75;
    public void Awake()
    {
      
    }

    public IEnumerator Test()
    {
        // Yielding the bool produced by the assignment is not a wait instruction, so Unity resumes
        // this coroutine on the next frame.
        yield return WalkSelect.enabled = true;
        yield return StartCoroutine(SetPrepare());
    }

    void Start()
    {
        StartCoroutine(Test());
    }

    public IEnumerator SetPrepare()
    {
        SetPair();
        SetStage();
        yield break;
    }

    /// <summary>
    /// Index picks the same row in Compatibility, TimeNumber and ItemNumber, so 0–4 with the
    /// five-element defaults; an index outside any array throws IndexOutOfRangeException.
    /// </summary>
    public void SetCompatibility(int Index)
    {
        CompatibilityText.text = Compatibility[Index];
        TimeText.text = TimeNumber[Index];
        ItemText.text = ItemNumber[Index];
    }

    public void SetPair()
    {
        ///文本设置
        SetCompatibility(CompatibilityNumber);
    }

    public void SetStage()
    {
 

    }
}
