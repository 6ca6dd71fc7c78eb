/*
 * Switches to partner selection: sets contentID to 3, asks LessonTab to show the partner frame,
 * then activates the appear objects and hides the disappear ones.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LessonCardSelect : MonoBehaviour
{
    public GameObject[] appear;
    public GameObject[] disappear;
    public int appearMax;
    public int disappearMax;
    int i;

    public CardListDirector _CardListDirector;
    public LessonTab _LessonTab;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void OnClick()
    {
        _CardListDirector.contentID = 3;
        _LessonTab.ShowPartnerFrame();

        // Loops run to appearMax and disappearMax, not the array lengths, so those counts must not
        // exceed the arrays; a count of 0 skips the loop.
        for (i = 0; i <= (appearMax - 1); i++)
        {
            appear[i].SetActive(true);
        }

        for (i = 0; i <= (disappearMax - 1); i++)
        {
            disappear[i].SetActive(false);
        }
    }

}
