/*
 * Shows a loading screen and drives a slider and a percent text from an asynchronous scene load
 * started by LoadLevel, updating once per frame until the load is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingSceneController : MonoBehaviour {

    public GameObject LoadingScreen;
    public Slider LoadingSlider;
    public Text LoadingText;

    public void LoadLevel(string SceneName)
    {
        StartCoroutine(LoadAsynchronous(SceneName));
    }

    public IEnumerator LoadAsynchronous(string SceneName)
    {
        AsyncOperation Operation = SceneManager.LoadSceneAsync(SceneName);
        LoadingScreen.SetActive(true);

        while (!Operation.isDone)
        {
            // Unity reports load progress up to 0.9 before activation, so dividing by 0.9 and
            // clamping maps it to 0..1; 0.45 shows 50%.
            float Progress = Mathf.Clamp01(Operation.progress / 0.9f);
            LoadingSlider.value = Progress;
            LoadingText.text = Progress * 100f + "%";
            Debug.Log("Progress :" + Progress);
            yield return new WaitForEndOfFrame();
        }
    }
}
