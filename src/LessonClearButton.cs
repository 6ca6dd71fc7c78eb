/*
 * Clears the lesson selection while PartnerFrame is active in the hierarchy, and otherwise only
 * clears the use counts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LessonClearButton : MonoBehaviour
{
    public GameObject PartnerFrame;
    public LessonManager _LessonManager;

    public void OnClick()
    {
        if (PartnerFrame.activeInHierarchy)
        {
            _LessonManager.LessonClearButtonOnClick();
        }
        else
        {
            _LessonManager.ClearUseNum();
        }
    }
}
