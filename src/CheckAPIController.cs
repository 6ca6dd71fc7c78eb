/*
 * On Start, swaps the sprite of the child button whose name matches the active scene, so the
 * navigation bar marks the current screen. WalkAPICheck is started but ends at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CheckAPIController : MonoBehaviour
{
    [Header("GameFlag")]
    public GameObject WalkOverHint;
    int TotalTime;
    int CurrentTime;

    [Header("MainButton")]
    public GameObject MainButton;
    /// <summary>
    /// Order matters: entries 0–6 go to Home, Studio, Stroll, Story, NewDorm, Scout and Menu, as
    /// the switch below maps them.
    /// </summary>
    public Sprite[] MainSprite = new Sprite[7];

    private void Start()
    {
        CurrentSceneCheck();
        StartCoroutine(WalkAPICheck());
        
    }

    public IEnumerator WalkAPICheck()
    {
        yield break;
    }

    public void CurrentSceneCheck()
    {
        switch (SceneManager.GetActiveScene().name)
        {
            case "Home":
                // Transform.Find looks up a direct child of MainButton by name. If that child is
                // missing, Find returns null and GetComponent throws.
                MainButton.transform.Find("HomeButton").GetComponent<Image>().sprite = MainSprite[0];
                break;
            case "Studio":
                MainButton.transform.Find("StudioButton").GetComponent<Image>().sprite = MainSprite[1];
                break;
            case "Stroll":
                MainButton.transform.Find("StrollButton").GetComponent<Image>().sprite = MainSprite[2];
                break;
            case "Story":
                MainButton.transform.Find("StoryButton").GetComponent<Image>().sprite = MainSprite[3];
                break;
            case "NewDorm":
                MainButton.transform.Find("NewDormButton").GetComponent<Image>().sprite = MainSprite[4];
                break;
            case "Scout":
                MainButton.transform.Find("ScoutButton").GetComponent<Image>().sprite = MainSprite[5];
                break;
            case "Menu":
                MainButton.transform.Find("MenuButton").GetComponent<Image>().sprite = MainSprite[6];
                break;

            // Any scene outside the seven names only logs a message and leaves every sprite
            // unchanged.
            default:
                Debug.Log(" There is a scene not the MainScene!");
                break;
        }
    }
}
