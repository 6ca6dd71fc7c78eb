/*
 * Returns the unit screen to its top view. It waits for the top image to be set, swaps two groups
 * of objects, then plays the top character's voice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BackToTopButton : MonoBehaviour
{
    public GameObject[] appear;
    public GameObject[] disappear;

    public UnitEditor _UnitEditor;
    public void OnClick()
    {
        StartCoroutine(ClickEffect());
    }

    IEnumerator ClickEffect()
    {
        // The panel swap waits for this coroutine, so the top image is ready before the top view
        // appears.
        yield return StartCoroutine(_UnitEditor.SetTopImage());

        foreach (GameObject obj in disappear)
        {
            obj.SetActive(false);
        }

        // Appear runs after disappear, so an object listed in both ends up active.
        foreach (GameObject obj in appear)
        {
            obj.SetActive(true);
        }

        _UnitEditor.PlayTopCharaVoice();

    }
}
