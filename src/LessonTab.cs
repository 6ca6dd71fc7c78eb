/*
 * Switches the lesson screen between its partner and item tabs. Each method shows the button for
 * the other tab, toggles the two frames, sets LessonManager.withPartner and passes a tab-specific
 * number to ExpTextChange. The sort and order buttons appear only on the partner tab.
 */
using UnityEngine;

public class LessonTab : MonoBehaviour
{
    public LessonManager _LessonManager;
    public GameObject PartnerButton;
    public GameObject ItemButton;
    public GameObject ItemFrame;
    public GameObject PartnerFrame;
    public GameObject Image;
    public GameObject SortButton;
    public GameObject OrderButton;
    //LessonExpText-----------------------------------------------------------
    public ExpTextChange _expTextChange;
    public void ShowPartnerFrame()
    {
        PartnerButton.SetActive(false);
        ItemButton.SetActive(true);
        ItemFrame.SetActive(false);
        PartnerFrame.SetActive(true);
        Image.SetActive(true);
        this.SortButton.SetActive(true);
        this.OrderButton.SetActive(true);
        _LessonManager.ClearUseNum();//レッスン確認パネルの消費ジュエルをクリアする
        //LessonExpText-----------------------------------------------------------
        _expTextChange.ChangeText(7);
        _LessonManager.withPartner=true;
    }

    public void ShowItemFrame()
    {
        PartnerButton.SetActive(true);
        ItemButton.SetActive(false);
        ItemFrame.SetActive(true);
        PartnerFrame.SetActive(false);
        Image.SetActive(false);
        this.SortButton.SetActive(false);
        this.OrderButton.SetActive(false);
        // The item tab calls LessonManager's clear-button handler, where the partner tab calls
        // ClearUseNum.
        _LessonManager.LessonClearButtonOnClick();
        //LessonExpText-----------------------------------------------------------
        _expTextChange.ChangeText(8);
        _LessonManager.withPartner=false;
    }
}   
