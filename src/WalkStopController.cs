/*
 * Shows or hides the walk stop panel, and reloads a scene through the shared scene loader one
 * frame after ReloadScene is called.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using fentaNor;
using Data;

public class WalkStopController : MonoBehaviour
{
    public GameObject WalkStop;
    public APIController APIcontroll;
    public WalkSelection WalkSelect;

    public void ReloadScene(string SceneName)
    {
        // The coroutine runs on this object, so disabling the object before the next frame cancels
        // the load.
        StartCoroutine(TerminateWalking(1, SceneName));
    }

    public IEnumerator TerminateWalking(int flag, string SceneName)
    {
        yield return null;
        SingletonMonoBehaviour<LoadSceneDataManager>.Instance.LoadScene(SceneName);
    }

    public void SetStop()
    {
        WalkStop.SetActive(true);
    }

    public void CancleStop()
    {
        WalkStop.SetActive(false);
    }
}
