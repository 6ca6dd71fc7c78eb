/*
 * Animates the result screen after a walk: each frame Update raises the player experience slider
 * and each character slider, writing level-ups into the rank and level texts. OnEnable first reads
 * those texts with int.Parse, so they must hold integers. Shared flags stop each bar at its
 * target. The first click opens the item boxes; a click after ReadyOver has set IsReady loads the
 * Stroll scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BackToPrepare : MonoBehaviour
{
    public GameObject RankUp;
    public WalkGameController WalkGame;
    public Slider MainSlider;
    public Text CurrentExp;
    public Text TotalExp;
    public Text RankNumber;

    public Slider[] CharaSlider = new Slider[4];
    public Text[] CurrentCharacterLevel = new Text[4];
    public GameObject[] CharaUpIcon = new GameObject[2];

    int CurrentPlayerEXP = 840;
    int IncreasePlayerEXP = 2000;
    int[] TotalPlayerExp = new int[3] { 2070, 2080, 2090 };

    int CurrentPlayerLevel;
    int TotalPlus;
    int CountLevelUp;

    public int[] CharaCurrentValue = new int[4];
    public int[] CharaIncreaseValue = new int[4];
    public int[] CharaTotalValue = new int[4];
    float[] CharaCurrentTime = new float[4];

    public int[] CurrentCharaNumer = new int[4];

    /// <summary>
    /// The main slider gains IncreasePlayerEXP / FPS per frame (2000 / 100 = 20). A character
    /// slider gains its increase / FPS per step, with at most one step every PerTime seconds.
    /// </summary>
    float FPS = 100;
    float PerTime = 0.01f;
    float RankUpWait = 0.5f;

    bool IsMain;
    bool IsMainOver;
    bool IsGradeUp;
    int[] CountCharaLevelUp = new int[4];
    bool[] IsChara = new bool[4];
    bool[] IsCharaOver = new bool[4];
    bool IsReady;
    bool IsCheckItem;

    public GameObject[] CloseBoxGrouop = new GameObject[6];
    public GameObject[] OpenBoxGroup = new GameObject[6];
    public GameObject[] ItemGroup = new GameObject[6];

    void OnEnable()
    {
        
        MainSlider.value = CurrentPlayerEXP;
        CurrentPlayerLevel = int.Parse(RankNumber.text);

        for (int i = 0; i < CurrentCharaNumer.Length; i++)
        {
            CurrentCharaNumer[i] = int.Parse(CurrentCharacterLevel[i].text);
            CharaSlider[i].value = CharaCurrentValue[i];
        }
        
    }

    void Update()
    {
        SetMainSliderValue();
        for(int i = 0; i < CharaSlider.Length; i++)
        {
            SetCharacterSliderValue(i);
        }

        // IsGradeUp is shared by all characters, so a level-up of any one of them shows both
        // icons.
        if(IsGradeUp)
        {
            CharaUpIcon[0].SetActive(true);
            CharaUpIcon[1].SetActive(true);
        }

        if(IsCheckItem==false)
        {
            if (Input.GetMouseButtonDown(0) == true)
            {
                for (int i = 0; i < WalkGame.ItemKinds; i++)
                {
                    OpenBox(i);
                }
                IsCheckItem = true;
            }
        }

        NormalEndWalk();
    }

    public void SetMainSliderValue()
    {
        if (IsMainOver == false)
        {
            CurrentExp.text = MainSlider.value.ToString();
            MainSlider.value += IncreasePlayerEXP / FPS;

            for (int i = 0; i < TotalPlayerExp.Length; i++)
            {
                // Each frame every threshold is tested against the same value. With the defaults,
                // only the first is crossed: 840 + 62 × 20 = 2080 ≥ 2070, so the slider restarts
                // at 0 and TotalPlus becomes 2070.
                if (MainSlider.value >= TotalPlayerExp[i])
                {
                    CountLevelUp += 1;
                    MainSlider.value = 0;
                    TotalPlus += TotalPlayerExp[i];
                    TotalExp.text = "/ " + TotalPlayerExp[i + 1];
                    RankNumber.text = (CurrentPlayerLevel + CountLevelUp).ToString();
                    IsMain = true;
                }

            }

            // The end point is the gained experience left over after the passed thresholds: 840 +
            // 2000 − 2070 = 770 on the restarted slider.
            if (MainSlider.value >= CurrentPlayerEXP + IncreasePlayerEXP - TotalPlus)
            {
                IsMainOver = true;
            }
            // Once IsMainOver is set, this block is never entered again, so the rank-up panel
            // starts at most once, and only if a threshold was crossed.
            if (IsMain == true && IsMainOver == true)
            {
                StartCoroutine(RankUpOn());
            }
        }
    }

    public void SetCharacterSliderValue(int Index)
    {
        if (IsCharaOver[Index] == false && IsChara[Index] == false)
        {

            if (Time.time - CharaCurrentTime[Index] > PerTime)
            {
                CharaSlider[Index].value += CharaIncreaseValue[Index] / FPS;
                // This is the remaining target on the current bar, using the level-up count from
                // before this step. Example: current 300, increase 500, total 600, step 5. At 600
                // the bar resets and the count becomes 1, so the next target is 800 − 600 = 200.
                float MaxValue = CharaCurrentValue[Index] + CharaIncreaseValue[Index] - CharaTotalValue[Index] * CountCharaLevelUp[Index];
                if (CharaSlider[Index].value - MaxValue >= 0)
                {
                    IsCharaOver[Index] = true;
                }

                if (CharaSlider[Index].value >= CharaTotalValue[Index])
                {
                    IsGradeUp = true;
                    CountCharaLevelUp[Index] += 1;
                    CharaSlider[Index].value = 0;
                    CurrentCharacterLevel[Index].text = (CurrentCharaNumer[Index] + CountCharaLevelUp[Index]).ToString();
                }

                // This is a second stop condition: the bar has climbed the whole increase above
                // its starting value without resetting.
                if (CharaSlider[Index].value - CharaIncreaseValue[Index] >= CharaCurrentValue[Index])
                {
                    IsChara[Index] = true;
                }

                CharaCurrentTime[Index] = Time.time;
            }
        }
    }

    public void OpenBox(int BoxNumber)
    {
        CloseBoxGrouop[BoxNumber].SetActive(false);
        OpenBoxGroup[BoxNumber].SetActive(true);
        ItemGroup[BoxNumber].SetActive(true);
    }

    IEnumerator RankUpOn()
    {
        yield return new WaitForSeconds(RankUpWait);
        RankUp.SetActive(true);
    }

    public void NormalEndWalk()
    {
        // IsCheckItem turns true on the box-opening click, so IsReady follows two seconds later
        // and the loading click must be a later one.
        if (IsCheckItem == true)
        {
            StartCoroutine(ReadyOver());
        }
        if (IsReady == true)
        {

            if (Input.GetMouseButtonDown(0) == true)
            {
                fentaNor.SingletonMonoBehaviour<Data.LoadSceneDataManager>.Instance.LoadScene("Stroll");
            }
        }

    }



    public IEnumerator ReadyOver()
    {
        yield return new WaitForSeconds(2f);
        IsReady = true;
      
    }

    public IEnumerator SetPlayer()
    {
        yield return CurrentPlayerEXP = 840;
        yield return IncreasePlayerEXP = 2000;
    }
}
