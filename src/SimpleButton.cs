/*
 * On click, deactivates every object in disappear, then activates every object in appear.
 */
using UnityEngine;

public class SimpleButton : MonoBehaviour
{
    public GameObject[] disappear;
    public GameObject[] appear;

    public void OnClick()
    {
        foreach(GameObject d in disappear)
            d.SetActive(false);

        foreach (GameObject a in appear)
            a.SetActive(true);
    }
}
