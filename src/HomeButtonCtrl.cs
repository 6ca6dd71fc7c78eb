/*
 * Drives the home screen's navigation bar. Start highlights the button for the active scene, then
 * reads saved player data to decide which notification badges appear. Badges with a reason to show
 * go into FlagImages, and the rest are hidden. Every frame, Update fades each listed badge's alpha
 * down and up in a loop through ToChangeStatus. TakeData must be available from TotalDataManager
 * before Start runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using fentaNor;
using Data;

/// <summary>
/// Expects child objects named StudioButton, StrollButton, StoryButton and one named after each
/// scene plus "Button", each holding the badge or "Selected" child used below.
/// </summary>
public class HomeButtonCtrl : MonoBehaviour {

    [Header ("GameFlag")]
    GameObject EventFlag;
    GameObject WalkFInishFlag;
    GameObject NotReadFlag;

    public float ChangeSpeed = 1.2f;

    Scene CurrentScene;
    GameObject MainButton;

	/// <summary>
	/// Only badges that should blink are kept here; Update does nothing while the list is empty.
	/// </summary>
	List<Image> FlagImages;
    [SerializeField]
    int NowStatus;

    TotalDataTake TakeData;

	void Start () {
        TakeData = SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
        CurrentScene = SceneManager.GetActiveScene();
        MainButton = this.gameObject;

        // For the scene "Home" this looks up "HomeButton/Selected".
        MainButton.transform.Find(CurrentScene.name+"Button/Selected").gameObject.SetActive(true);

        EventFlag = MainButton.transform.Find("StudioButton/EventFlag").gameObject;
        WalkFInishFlag = MainButton.transform.Find("StrollButton/WalkFInishFlag").gameObject;
        NotReadFlag = MainButton.transform.Find("StoryButton/NotReadFlag").gameObject;

        #region フラグファンクション
        bool eventflag = false;
        bool walkflag = false;
        bool notreadflag = false;

        var isEvent = TakeData.TakeInt("PlayerGameInfo","G3FinishFlag", null, null, null, null);
		// Only the exact value 1 turns the walk badge on.
		if (isEvent == 1)
		{
            walkflag = true;
		}

        //What is scene new Story Flag
        var result = 0;
        if(CurrentScene.name == "Home")
        {
            result = TakeData.TakeInt ("PlayerStoryInfo","UnreadStoryCount", null, null, null, null);
        }
        else if (CurrentScene.name == "Story")
        {
            result = TakeData.TakeInt("ScenarioInfo", "FlagNewStory", null, null, null, null);
        }
        else
        {
            result = TakeData.TakeInt("PlayerStoryInfo", "UnreadStoryCount", null, null, null, null);
        }


        // Any nonzero count, negative included, shows the unread badge.
        if(result != 0)
        {
            notreadflag = true;
        }

        //FlagSet
        var ImageEvent = EventFlag.GetComponent<Image>();
        var ImageWalk = WalkFInishFlag.GetComponent<Image>();
        var ImageRead = NotReadFlag.GetComponent<Image>();

        FlagImages = new List<Image> ();

        if (eventflag) {
            FlagImages.Add (ImageEvent);
		} else {
            EventFlag.SetActive(false);
		}

        if (walkflag)
        {
			FlagImages.Add(ImageWalk);
		}
        else
        {
            WalkFInishFlag.SetActive(false);
        }

        if (notreadflag)
        {
            FlagImages.Add(ImageRead);
		}
        else
        {
            NotReadFlag.SetActive(false);
        }
        #endregion
    }

    public IEnumerator WalkAPICheck()
    {
        yield break;
    }

    void Update () {
        //animation
        if (FlagImages != null && FlagImages.Count > 0) {
            for (int i = 0; i < FlagImages.Count; i++) {
                ToChangeStatus (i);
			}
		}
	}

	void ToChangeStatus(int count)
	{
		var alpha = 0.0f;
		// Alpha at or above 0.98 is snapped to 1 and the direction flips to fading out.
		if (FlagImages [count].color.a >= 0.98f)
		{
			NowStatus = 1;
            FlagImages[count].color = new Color (FlagImages [count].color.r, FlagImages [count].color.g, FlagImages [count].color.b, 1);
		}

        // Alpha at or below 0.02 is snapped to 0 and the direction flips to fading in.
        if (FlagImages[count].color.a <= 0.02f)
        {
            NowStatus = 2;
            FlagImages[count].color = new Color(FlagImages[count].color.r, FlagImages[count].color.g, FlagImages[count].color.b, 0);
        }

		// Between the thresholds the last direction set is kept. With ChangeSpeed 1.2, a full fade
		// from 1 to 0 takes about 0.83 seconds.
		switch (NowStatus)
		{
			case 1:
                alpha = FlagImages [count].color.a - Time.deltaTime * ChangeSpeed;
                FlagImages[count].color = new Color (FlagImages [count].color.r, FlagImages [count].color.g, FlagImages [count].color.b, alpha);
				break;
			case 2:
                alpha = FlagImages [count].color.a + Time.deltaTime * ChangeSpeed;
                FlagImages[count].color = new Color (FlagImages [count].color.r, FlagImages [count].color.g, FlagImages [count].color.b, alpha);
				break;
			default:
				break;
		}
	}
}
