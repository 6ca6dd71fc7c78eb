/*
 * Three seconds after start, shows the result page's blinking OverHint, then wires OverButton once
 * to load the Stroll scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WalkFinishCantroller : MonoBehaviour
{
    public GameObject ResultPage;
    public  GameObject OverButton;
    GameObject OverHint;
    bool IsCheckItem;
    bool IsReady;

    void Start()
    {
        // Find searches only ResultPage's direct children; if OverHint is missing, reading
        // .gameObject throws.
        OverHint = ResultPage.transform.Find("OverHint").gameObject;
        StartCoroutine(ReadyOver());

    }

    void Update()
    {
        NormalEndWalk();
    }

    public void NormalEndWalk()
    {
        if(IsReady)
        {
            
            if (OverButton)
            {
                OverButton.GetComponent<Button>().onClick.AddListener(delegate ()
                {
                    fentaNor.SingletonMonoBehaviour<Data.LoadSceneDataManager>.Instance.LoadScene("Stroll");
                }); ;
                // Clearing IsReady stops Update from adding the listener again; if OverButton is
                // unassigned, the check repeats every frame.
                IsReady = false;
            }
        }
        
    }

    public IEnumerator ReadyOver()
    {
        yield return new WaitForSeconds(3f);
        OverHint.SetActive(true);
        // A loop count of -1 repeats forever, and Yoyo fades the alpha to 0 and back, each way
        // taking 0.8 seconds.
        OverHint.GetComponent<Image>().DOFade(0, 0.8f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
        IsReady = true;
    }
}
