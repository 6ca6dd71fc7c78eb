/*
 * Fetches the shared API caller when the menu starts, then runs one chain: the home API call, then
 * the rank update, then item setup, each waiting for the step before it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Data;

public class APIControllerInMenu : MonoBehaviour
{
    APICall Caller;
    public ItemManager _ItemManager;

    // Use this for initialization
    private void Start()
    {
        Caller = Data.TotalDataManager.Instance.CallAPI;

        StartCoroutine(CallAPI());
    }

    IEnumerator CallAPI()
    {
        yield return StartCoroutine(Caller.CallHomeAPI(null));
        {
            PlayerRankController CtrlRank = new PlayerRankController();
            CtrlRank = GetComponent<PlayerRankController>();
            // The rank step is skipped when this object has no PlayerRankController.
            if (null != CtrlRank)
            {
                yield return StartCoroutine(CtrlRank.UpdateUserRankShortNotCallAPI());
            }  
        }

        _ItemManager.SetupItemInfo();
    }
}
