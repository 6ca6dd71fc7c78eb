/*
 * Backs out of the lesson: clears the selection and use counts through LessonManager, sets
 * withPartner back to true, unlocks temporarily locked cards and refreshes the list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LessonBackButton : MonoBehaviour
{
    public CardListDirector _CardListDirector;
    public LessonManager _LessonManager;
    public void OnClick()
    {
        _LessonManager.LessonClearButtonOnClick();
        _LessonManager.withPartner = true;
        _LessonManager.ClearUseNum();

        _CardListDirector.TempLockedCardUnlock();
        _CardListDirector.CardListUpdate(2);
    }
}
