/*
 * Runs a debug scene that sends cheat flags to the API server. Start looks up every toggle by
 * GameObject name, resets its int flag to 0 and starts CheatFlow, which fades the curtain, shows a
 * welcome text, logs in through the shared APICall and then loads the CSV and AB tables. Each of
 * the two buttons copies its group of toggles into the int flags as 1 or 0 and starts a coroutine
 * that sends them as named integer fields through a CheatCardAPI or CheatUserAPI caller. Flag_Busy
 * is shared by both buttons and BacktoTitle, so clicks are ignored until the running request
 * finishes.
 */
using fentaNor;
using Data;
using Network;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class CheatManager : MonoBehaviour
{
    /// <summary>
    /// Found in Awake so that it is set before Start launches CheatFlow, which writes the welcome
    /// text into it.
    /// </summary>
    private TextController TransferMessage = default;
    private ImageController LoadingMessage = default;

    private const float TimeChangingAPI = 0.15f;
    private Toggle Toggle_ClassUp = default;
    /// <summary>
    /// Each public Flag_ int holds its toggle's state at the moment of the last button click, 1 for
    /// on and 0 for off. The API coroutines read these fields, not the toggles.
    /// </summary>
    public int Flag_Toggle_ClassUp = 0;
    private Toggle Toggle_ExpMax = default;
    public int Flag_Toggle_ExpMax = 0;
    private Toggle Toggle_IntMax = default;
    public int Flag_Toggle_IntMax = 0;
    private Toggle Toggle_ParamPlusMax = default;
    public int Flag_Toggle_ParamPlusMax = 0;
    private Toggle Toggle_Release = default;
    public int Flag_Toggle_Release = 0;


    private Toggle Toggle_RankMax = default;
    public int Flag_Toggle_RankMax = 0;
    private Toggle Toggle_URankMax = default;
    public int Flag_Toggle_URankMax = 0;
    private Toggle Toggle_Money1Max = default;
    public int Flag_Toggle_Money1Max = 0;
    private Toggle Toggle_Money2Max = default;
    public int Flag_Toggle_Money2Max = 0;
    private Toggle Toggle_Money3Max = default;
    public int Flag_Toggle_Money3Max = 0;
    private Toggle Toggle_AllItem = default;
    public int Flag_Toggle_AllItem = 0;

  
    /// <summary>
    /// 1 from a button click until its API coroutine finishes, 0 otherwise.
    /// </summary>
    public int Flag_Busy = 0;

    private int Flag_ispartyListAPIFailed = 0;
    /// <summary>
    /// Reset in Start and advanced once per frame in Update until it reaches 900.
    /// </summary>
    private int Count = 0;

    public IEnumerator StartCheatCardAPI()
    {
        Network.CheatCardAPI Caller = new Network.CheatCardAPI(this);
        Caller.RenewDataSentToAPIServer();
        // Each key is paired with the flag value copied from its toggle in ClickCheatCardButton.
        // For example, only ClassUp ticked sends classUpFlag=1 and the other four as 0.
        Caller.AddDataSentToAPIServerInt("classUpFlag", Flag_Toggle_ClassUp);
        Caller.AddDataSentToAPIServerInt("expMaxFlag", Flag_Toggle_ExpMax);
        Caller.AddDataSentToAPIServerInt("intimacyMaxFlag", Flag_Toggle_IntMax);
        Caller.AddDataSentToAPIServerInt("paramPlusMaxFlag", Flag_Toggle_ParamPlusMax);
        Caller.AddDataSentToAPIServerInt("releaseCharaFlag", Flag_Toggle_Release);
        // Flag_Busy is cleared only after the call coroutine ends. If it never ends, both buttons
        // and BacktoTitle stay locked.
        yield return StartCoroutine(Caller.CallAPIProcess(0));
        Flag_Busy = 0;
    }
    public void ClickCheatCardButton()
    {
        // Returns while a request is in flight, so repeated clicks do not send the request twice.
        if (Flag_Busy == 1)
            return;
        // Set before the toggles are read and the coroutine starts, so a second click in the same
        // frame is already rejected.
        Flag_Busy = 1;
        Flag_Toggle_ClassUp = (Toggle_ClassUp.isOn) ? 1 : 0;
        Flag_Toggle_ExpMax = (Toggle_ExpMax.isOn) ? 1 : 0;
        Flag_Toggle_IntMax = (Toggle_IntMax.isOn) ? 1 : 0;
        Flag_Toggle_ParamPlusMax = (Toggle_ParamPlusMax.isOn) ? 1 : 0;
        Flag_Toggle_Release = (Toggle_Release.isOn) ? 1 : 0;
        StartCoroutine(StartCheatCardAPI());
    }
    public IEnumerator StartCheatUserAPI()
    {
        Network.CheatUserAPI Caller = new Network.CheatUserAPI(this);
        Caller.RenewDataSentToAPIServer();
        // The same pattern as the card request, with six user-level keys taken from the flags set
        // in ClickCheatUserButton.
        Caller.AddDataSentToAPIServerInt("rankMaxFlag", Flag_Toggle_RankMax);
        Caller.AddDataSentToAPIServerInt("uRankMaxFlag", Flag_Toggle_URankMax);
        Caller.AddDataSentToAPIServerInt("money1MaxFlag", Flag_Toggle_Money1Max);
        Caller.AddDataSentToAPIServerInt("money2MaxFlag", Flag_Toggle_Money2Max);
        Caller.AddDataSentToAPIServerInt("money3MaxFlag", Flag_Toggle_Money3Max);
        Caller.AddDataSentToAPIServerInt("allItemFlag", Flag_Toggle_AllItem);
        yield return StartCoroutine(Caller.CallAPIProcess(0));
        Flag_Busy = 0;
    }
    public void ClickCheatUserButton()
    {
        if (Flag_Busy == 1)
            return;
        Flag_Busy = 1;
        // Same as ClickCheatCardButton, but for the user toggles.
        Flag_Toggle_RankMax = (Toggle_RankMax.isOn) ? 1 : 0;
        Flag_Toggle_URankMax = (Toggle_URankMax.isOn) ? 1 : 0;
        Flag_Toggle_Money1Max = (Toggle_Money1Max.isOn) ? 1 : 0;
        Flag_Toggle_Money2Max = (Toggle_Money2Max.isOn) ? 1 : 0;
        Flag_Toggle_Money3Max = (Toggle_Money3Max.isOn) ? 1 : 0;
        Flag_Toggle_AllItem = (Toggle_AllItem.isOn) ? 1 : 0;
        StartCoroutine(StartCheatUserAPI());
    }
    public void BacktoTitle()
    {
        // Leaving the scene is blocked while a cheat request is still running.
        if (Flag_Busy == 1)
            return;
        LoadSceneDataManager.Instance.LoadScene("Title");
    }
    void Awake()
    {
        TransferMessage = GameObject.Find("TransferMessage").GetComponent<TextController>();
    }

    private void Start()
    {
        Count = 0;
        Toggle_ClassUp = GameObject.Find("Toggle_ClassUp").GetComponent<Toggle>();
        Flag_Toggle_ClassUp = 0;
        Toggle_ExpMax = GameObject.Find("Toggle_ExpMax").GetComponent<Toggle>();
        Flag_Toggle_ExpMax = 0;
        Toggle_IntMax = GameObject.Find("Toggle_IntMax").GetComponent<Toggle>();
        Flag_Toggle_IntMax = 0;
        Toggle_ParamPlusMax = GameObject.Find("Toggle_ParamPlusMax").GetComponent<Toggle>();
        Flag_Toggle_ParamPlusMax = 0;
        Toggle_Release = GameObject.Find("Toggle_Release").GetComponent<Toggle>();
        Flag_Toggle_Release = 0;

        Toggle_RankMax = GameObject.Find("Toggle_RankMax").GetComponent<Toggle>();
        Flag_Toggle_RankMax = 0;
        Toggle_URankMax = GameObject.Find("Toggle_URankMax").GetComponent<Toggle>();
        Flag_Toggle_URankMax = 0;
        Toggle_Money1Max = GameObject.Find("Toggle_Money1Max").GetComponent<Toggle>();
        Flag_Toggle_Money1Max = 0;
        Toggle_Money2Max = GameObject.Find("Toggle_Money2Max").GetComponent<Toggle>();
        Flag_Toggle_Money2Max = 0;
        Toggle_Money3Max = GameObject.Find("Toggle_Money3Max").GetComponent<Toggle>();
        Flag_Toggle_Money3Max = 0;
        Toggle_AllItem = GameObject.Find("Toggle_AllItem").GetComponent<Toggle>();
        Flag_Toggle_AllItem = 0;
        StartCoroutine(CheatFlow());
    }
    public IEnumerator CheatFlow()
    {
        Data.APICall Caller = TotalDataManager.Instance.CallAPI;
        LoadSceneDataManager.Instance.FadeCurtainOut();
        Debug.Log(Environment.Version);

        string Message = "Welcome To Cheat Scene!先にユーザーを作ってください！ 各ボタンは何回も押さないてください！ \n";
        TransferMessage.SetText(Message);
        
        // Logs in with empty strings, zeros and null. Because of yield return, the tables below
        // load only after this call completes.
        yield return StartCoroutine(Caller.CallLoginAPIByPlayerDataManager(string.Empty, string.Empty, string.Empty, string.Empty, 0, 0, 0, null));
        yield return StartCoroutine(TotalDataManager.Instance.LoadCSVandABTables());
    }
    void Update()
    {
        // Stops counting at 900, so Count stays at 900 from the 900th frame on.
        if(Count < 900)
            Count = Count + 1;
    }
}
