/*
 * Moves three detail transforms between DetailOrigin and DetailSub by reparenting them. While the
 * transforms are under DetailSub, a visible lesson or retake confirmation panel can be hidden and
 * is reopened on the way back. inDetailSub keeps MoveToOrigin from acting more than once per
 * MoveToSub.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class DetailPositionChange : MonoBehaviour
{
    public Transform DetailFrame;
    public Transform CardProfile;
    public Transform UnitDetail;
    public Transform DetailOrigin;
    public Transform DetailSub;
    public GameObject LessonConfPanel;
    public GameObject RetakeConfPanel;
    private bool inDetailSub;
    private bool closedPanelinLesson;
    private bool closedPanelinRetake;
    // Start is called before the first frame update
    void Start()
    {
        closedPanelinLesson = false;
        closedPanelinRetake = false;
    }

    public void MoveToSub(){
        inDetailSub = true;

        DetailFrame.SetParent(DetailSub);
        CardProfile.SetParent(DetailSub);
        UnitDetail.SetParent(DetailSub);
        
    }

    /// <summary>
    /// At most one panel is hidden, with the lesson panel checked first. The matching flag
    /// remembers which one to reopen.
    /// </summary>
    public void CheckConfPanelOn(){
        if (LessonConfPanel.activeSelf){
            LessonConfPanel.SetActive(false);
            closedPanelinLesson = true;
        }
        else if (RetakeConfPanel.activeSelf){
            RetakeConfPanel.SetActive(false);
            closedPanelinRetake = true;
        }
    }

    public void MoveToOrigin(){
        //詳細画面から戻るときは詳細画面の子供を非表示で処理されるので、複数回Originが呼ばれるのを防ぎたい。
        if (inDetailSub){
            DetailFrame.SetParent(DetailOrigin);
            CardProfile.SetParent(DetailOrigin);
            UnitDetail.SetParent(DetailOrigin);

            inDetailSub = false;

            // Reopens only the panel that CheckConfPanelOn hid, then clears its flag so a later
            // return does not reopen it again.
            if (closedPanelinLesson){
                LessonConfPanel.SetActive(true);
                closedPanelinLesson = false;
            }
            else if (closedPanelinRetake){
                RetakeConfPanel.SetActive(true);
                closedPanelinRetake = false;
            }
        }
    }
}
