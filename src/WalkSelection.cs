/*
 * Handles the walk spot selection screen. Start logs a test value, WalkGameStart hides the detail
 * and preparation panels and records the start time, and CloseSpotDetail hides the detail panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using LitJson;

public class WalkSelection : MonoBehaviour
{
    public GameObject WalkSpotDetail;
    public GameObject WalkStartTitle;
    public GameObject WalkMainPage;
    public WalkGameController WalkGameControl;
    public WalkTimeController WalkTimeControl;
    public Text SpotName;
    public Text WalkTime;
    public Text TimeLineTime;
    public Text Introduction;
    public GameObject WalkGame;
    public GameObject WalkGamePrepare;
    public GameObject WalkFinish, Character1Frame, Character2Frame;
    public GameObject[] WalkBackground = new GameObject[2];
    public GameObject[] SpotButton = new GameObject[6];
    public Text[] SpotButtonText = new Text[2];
    public Image[] CompabilityImage = new Image[2];
    public Sprite[] CompabilitySprite = new Sprite[2];
    public Image[] ItemImage = new Image[6];
    public Sprite[] ItemSprite = new Sprite[2];
    public APIController APIcontroller;
    public Text ResultSpot;
    /// <summary>
    /// Time.time, in seconds since startup, when WalkGameStart last ran.
    /// </summary>
    public float NowTime;
    private testclass td;

    void Start()
    {
        td = new testclass();
        td.test();
    }

    public void SpotDetail(int SpotNumber)
    {
    }

    public void CloseSpotDetail()
    {
        WalkSpotDetail.SetActive(false);
    }

    public void WalkGameStart()
    {
        WalkSpotDetail.SetActive(false);
        WalkGamePrepare.SetActive(false);
        NowTime = Time.time;
    }

    /// <summary>
    /// Activates WalkGame and ends at once; nothing happens unless it is run through
    /// StartCoroutine.
    /// </summary>
    IEnumerator SetStartAPI()
    {
        WalkGame.SetActive(true);
        yield break;
    }
}

/// <summary>
/// Small helper: the constructor sets testdata to "YES" and test logs it.
/// </summary>
public class testclass
{
    public string testdata;
    public testclass()
    {
        testdata = "YES";
    }

    public void test()
    {
        Debug.Log("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA " + testdata);
    }
}
