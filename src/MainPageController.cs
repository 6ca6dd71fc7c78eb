/*
 * Plays tap reactions for two character animators. A tap sets a bool parameter and stamps the
 * time. Update checks each bool no sooner than 0.1 s later and clears it, so the parameter stays
 * set long enough for the animator to see it. Clearing the second character's bool also restores
 * its base sprite 0.8 s later, and repeated taps swap in other sprites.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using fentaNor;
using Data;

public class MainPageController : MonoBehaviour
{
    public Animator Character1;
    public Animator Character2;
    public Image Character2Image;
    public Sprite[] Character2Sprite = new Sprite[3];
    private bool C1;
    private bool C2;
    private float TimeC1;
    private float TimeC2;
    private int count2;

    private void OnEnable()
    {
        
    }

    private void Update()
    {
        if (Time.time - TimeC1 >= 0.1f)
        {
            C1 = Character1.GetBool("IsTouchC1");
            if (C1)
            {
                Character1.SetBool("IsTouchC1", false);            
            }
            TimeC1 = Time.time;
        }

        if (Time.time - TimeC2 >= 0.1f)
        {
            C2 = Character2.GetBool("IsTouchC2");
            if (C2)
            {
                Character2.SetBool("IsTouchC2", false);
                StartCoroutine(ReChangeSprite());
            }
            TimeC2 = Time.time;
        }
    }

    public void SetTouchAnimationC1()
    {
        Character1.SetBool("IsTouchC1", true);
        TimeC1 = Time.time;
    }

    public void SetTouchAnimationC2()
    {
        Character2.SetBool("IsTouchC2", true);
        TimeC2 = Time.time;
        // count2 only grows: the 10th tap picks sprite 1 and the 20th sprite 2, but each clear in
        // Update schedules sprite 0 again.
        count2++;
        if(count2 >= 10)
        {
            Character2Image.sprite = Character2Sprite[1];
        }
        if(count2 >= 20)
        {
            Character2Image.sprite = Character2Sprite[2];
        }
    }

    private IEnumerator ReChangeSprite()
    {
        yield return new WaitForSeconds(0.8f);
        Character2Image.sprite = Character2Sprite[0];
    }

    public void StopWalk(string SceneName)
    {
        // The scene load is requested right after the end-walk coroutine starts, not after it
        // finishes.
        StartCoroutine(SingletonMonoBehaviour<WalkDataManager>.Instance.CallWalkEndAPI(0));
        SingletonMonoBehaviour<LoadSceneDataManager>.Instance.LoadScene(SceneName);
    }
}
