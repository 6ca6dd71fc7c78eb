/*
 * Sends the auto button to AutoLessonSelect while PartnerFrame is active in the hierarchy, and to
 * AutoLessonItemSelect otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LessonAutoButton : MonoBehaviour
{
    public CardListDirector _CardListDirector;
    public GameObject PartnerFrame;
	
	public void OnClick()
    {
        if(PartnerFrame.activeInHierarchy)
        {
            _CardListDirector.AutoLessonSelect();
        }
        else
        {
            _CardListDirector.AutoLessonItemSelect();
        }
        
    }
}
