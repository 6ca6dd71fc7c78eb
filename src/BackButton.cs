/*
 * Clicking loads the Home scene through the shared LoadSceneDataManager singleton.
 */
using UnityEngine;
using Data;
using UnityEngine.UI;
using fentaNor;


public class BackButton : MonoBehaviour
{
    public void OnClick()
    {
        SingletonMonoBehaviour<LoadSceneDataManager>.Instance.LoadScene("Home");
    }
}
