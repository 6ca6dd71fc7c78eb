/*
 * Handles the two buttons on the lesson result screen. ClickOK closes the result and resets the
 * lesson view to its partner tab. ClickAgain only closes the result overlay and has the card list
 * rebuild the lesson base for another run. Both restart the dorm BGM from the beginning.
 */
using UnityEngine;
using fentaNor;


public class LessonResultButton : MonoBehaviour
{
    public CardListDirector _CardListDirector;
    public LessonManager _LessonManager;
    public GameObject Panel;
    public GameObject Image;
    public GameObject Button;
    public GameObject LessonLargeFrame;
    public GameObject LessonImage;
    public GameObject LessonButton;
    public GameObject CardInfo;
    public GameObject SortButton;
    public GameObject OrderButton;
    public GameObject PossessNumImge;
    public GameObject PartnerFrame;
    public GameObject ItemFrame;
    public GameObject ResultAnimationFrame;
    public GameObject BackButton2;
    public GameObject AnimationFrame;
    public GameObject PartnerTabSelected;
    public GameObject ItemTabSelected;

    public void ClickOK() // OKボタンを押した時
    {
        _CardListDirector.CardListUpdate(2);//現在有効になっている一覧のリスト番号が引数
        Panel.SetActive(false);
        Image.SetActive(false);
        Button.SetActive(false);
        LessonLargeFrame.SetActive(true);
        LessonImage.SetActive(false);
        LessonButton.SetActive(false);
        CardInfo.SetActive(false);
        this.SortButton.SetActive(true);
        this.OrderButton.SetActive(true);
        PossessNumImge.SetActive(true);
        PartnerFrame.SetActive(false);
        ItemFrame.SetActive(false);        
        // Restores the partner tab markers and sets withPartner to true, so leaving through OK
        // always lands on the partner tab.
        PartnerTabSelected.SetActive(true);
        ItemTabSelected.SetActive(false);
        ResultAnimationFrame.SetActive(false);
        BackButton2.SetActive(false);
        AnimationFrame.SetActive(false);
        _LessonManager.withPartner = true;

        SingletonMonoBehaviour<DormBGMManager>.Instance.PlayBGMFromStart();
    }

    public void ClickAgain() // もう一度レッスンをやるボタンを押した時
    {
        // Leaves LessonLargeFrame, the tabs and withPartner as they were, so a repeat keeps the
        // current partner or item mode.
        Panel.SetActive(false);
        Image.SetActive(false);
        Button.SetActive(false);
        ResultAnimationFrame.SetActive(false);
        AnimationFrame.SetActive(false);

        _CardListDirector.LessonBaseReupdate();
        SingletonMonoBehaviour<DormBGMManager>.Instance.PlayBGMFromStart();
    }
}
