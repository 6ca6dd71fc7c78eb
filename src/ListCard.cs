/*
 * Drives one card cell in a card list. It shows the lock, bonus, selection, intimacy-heart and
 * equipped-CV state that CardListDirector pushes in, and turns taps into actions on whichever
 * screen owns the list. A tap reads the card's CID and UID from the director's arrays at index
 * thisCard, then branches on the director's contentID. Each branch calls a retake, detail, lesson,
 * unit, image or walk manager that it finds by hierarchy path. Holding the card down is counted in
 * FixedUpdate and opens the card detail instead. Values from ShowInfo are cached so ShowIntimacy
 * and ShowCVCount can redraw later, and DOTween sequences cross-fade the element, group and bonus
 * images.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using V2Load;
using DG.Tweening;
using UnityEngine.UI;
using Data;
using AudioSystem;
using fentaNor;

public class ListCard : MonoBehaviour, IPointerDownHandler, IPointerExitHandler, IPointerUpHandler
{
    public Image ElementImage;
    public Image GroupImage;
    public Image BonusImage;
    public Image BonusSelectedImage;

    /// <summary>
    /// Opaque white and fully transparent white, set as starting colors before fades so that only
    /// alpha changes.
    /// </summary>
    Color colorOn = new Color(1f,1f,1f,1f);
    Color colorOff = new Color(1f,1f,1f,0f);

    private GameObject CardDetailManager;
    private GameObject CardDetailImage;
    private GameObject LessonLargeFrame;
    private GameObject CardImg;
    private GameObject UnitCompleteButton;
    private GameObject LessonSelectAllOKButton;
    private GameObject Content;
    private GameObject UnitEditor;
    private GameObject RetakeManager;
    private GameObject LessonManager;
    private GameObject ImageManager;
    private GameObject WalkCardSelect;

    private CardListDirector _CardListDirector;
    public GameObject LockIcon;
    public GameObject SelectedMark;
    public GameObject Bonus;
    public GameObject IntimacyFrame;
    public GameObject CvCountFrame;
    public GameObject SelectFrame;
    public GameObject SingleSelectFrame;
    public GameObject BonusSelectedMark;
    public GameObject[] Hearts;
    public GameObject[] Jewels;
    public GameObject[] Hearts_m;
    public Image[] HeartImages;
    public Text LabelText;
    public Text BonusText;
    public Text selectNumText;
    /// <summary>
    /// Index of this card in the director's CIDini, UIDini and cardInfo arrays; every tap and long
    /// press uses it.
    /// </summary>
    public int thisCard;
    private int CID;
    private int UID;
    private int cardRarity;
    private int cardIntimacy;
    private int cardCvCount;
    private int UnitCardNum;
    /// <summary>
    /// Counts FixedUpdate steps while the card is held; it goes back to 0 as soon as the press
    /// ends.
    /// </summary>
    private int longTap;
    private bool pressed;
    private bool dragged;
    /// <summary>
    /// Set by Select; cases 0, 3 and 5 of OnClick read it to choose between select and unselect.
    /// </summary>
    public bool selected;
    /// <summary>
    /// While true, ShowInfo keeps the bonus badge off and SwitchSelectedMark uses the plain mark
    /// even for special cards.
    /// </summary>
    private bool hideBonus = false;
    /// <summary>
    /// seq cycles the element and group images; seq2 cycles the bonus images.
    /// </summary>
    private Sequence seq;
    private Sequence seq2;

    void Start()
    {
        GameObject tmpObj = GameObject.Find("Canvas/SafeArea/CardList/CardListDirector");
        // The director is looked up under Canvas first and, if that object is absent, under the
        // PartyChange path in MainCanvas, so the same cell works in either hierarchy.
        _CardListDirector = tmpObj != null ? tmpObj.GetComponent<CardListDirector>() : GameObject.Find("MainCanvas/SafeArea/PartyChange/CardList/CardListDirector").GetComponent<CardListDirector>();
        longTap = 0;
        pressed = false;
        dragged = false;
    }

    public void OnClick()
    {
        // Taps are ignored while dragged is true; OnPointerDown clears it at the start of each
        // press.
        if(!dragged){
            CID = _CardListDirector.CIDini[thisCard];
            UID = _CardListDirector.UIDini[thisCard];

            // contentID on the director picks the host screen (WalkCardSelect sets 8); a value
            // with no case does nothing.
            switch (_CardListDirector.contentID){
                //リテイクカード選択
                case 0:
                    RetakeManager = GameObject.Find("Canvas/SafeArea/Retake");
                    // If the card is not selected yet, it is selected and the tap sound plays; if
                    // it is already selected, the cancel sound plays and it is unselected. Each
                    // sound is fetched through the resource manager and played in its callback.
                    if(!selected){
                        RetakeManager.GetComponent<RetakeManager>().RetakeCardSelect(thisCard);
                        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("tap_small_se", (Object obj) => {
                            SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
                        });
                    }
                    else{
                        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("cancel_se", (Object obj) => {
                            SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
                        });
                        RetakeManager.GetComponent<RetakeManager>().RetakeCardUnselect(thisCard);
                    }
                    break;
                //カード詳細表示
                case 1:
                    CardDetailManager = GameObject.Find("Canvas/SafeArea/CardList/List/Detail/CardDetailManager");
                    CardDetailManager.GetComponent<CardDetailManager>().ShowCardDetail(thisCard, true);
                    break;
                //レッスンカード選択
                case 2:
                    LessonLargeFrame = GameObject.Find("Canvas/SafeArea/Lesson/LargeFrame");
                    CardImg = GameObject.Find("Canvas/SafeArea/Lesson/CardInfo/CardInfoFrame/CardImg");
                    LessonSelectAllOKButton = GameObject.Find("Canvas/SafeArea/Lesson/Button/LessonButton");

                    //レッスンカード大表示
                    if(_CardListDirector.cardInfo[thisCard].CuFlag == 0){
                        // CuFlag 0 loads the base icon, and any other value loads the class-up
                        // icon; for example, CID 12 gives card_icon_12_class_up.
                        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + CID, (Sprite obj) => {CardImg.GetComponent<Image>().sprite = obj;});
                    }else{
                        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + CID + "_class_up", (Sprite obj) => {CardImg.GetComponent<Image>().sprite = obj;});
                    }

                    SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("tap_small_se", (Object obj) => {
                        SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
                    });
                    // After the large frame reacts, the director re-marks the list for this card
                    // and the lesson OK button is disabled.
                    LessonLargeFrame.GetComponent<LessonCardSelect>().OnClick();
                    _CardListDirector.LessonListReupdate(thisCard, CID);
                    LessonSelectAllOKButton.GetComponent<Button>().interactable = false;
                    break;
                //レッスンカード選択（選択画面）
                case 3:
                    LessonManager = GameObject.Find("Canvas/SafeArea/Lesson");
                    if(!selected){
                        LessonManager.GetComponent<LessonManager>().LessonCardSelect(thisCard);
                        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("tap_small_se", (Object obj) => {
                            SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
                        });
                    }
                    else{
                        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("cancel_se", (Object obj) => {
                            SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
                        });
                        LessonManager.GetComponent<LessonManager>().LessonCardUnselect(thisCard);
                    }
                    break;
                // ユニット編集（詳細画面）
                case 4:
                    // Same two-path lookup as in Start, since the list can sit under either
                    // canvas.
                    UnitEditor = GameObject.Find("Canvas/SafeArea/CardList/UnitEditor");
                    if(UnitEditor == null){
                        UnitEditor = GameObject.Find("MainCanvas/SafeArea/PartyChange/CardList/UnitEditor");
                    }
                    SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("tap_small_se", (Object obj) => {
                            SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
                    });
                    // The slot being edited comes from the director. The editor puts this card's
                    // UID and CID into that slot, and then the bonus badges are shown again.
                    UnitCardNum = _CardListDirector.SelectedUnitCardNum;
                    UnitEditor.GetComponent<UnitEditor>().UnitListImageChange(UID, CID, UnitCardNum);
                    _CardListDirector.ShowBonusAgain();
                    break;
                //ユニット編集（選択画面）
                case 5:
                    UnitEditor = GameObject.Find("Canvas/SafeArea/CardList/UnitEditor");
                    if(UnitEditor == null){
                        UnitEditor = GameObject.Find("MainCanvas/SafeArea/PartyChange/CardList/UnitEditor");
                    }
                    if(!selected){
                        // At most five cards can be selected: when selectCount is already 5, the
                        // tap neither selects nor plays a sound.
                        if(UnitEditor.GetComponent<UnitEditor>().selectCount < 5){
                            UnitEditor.GetComponent<UnitEditor>().UnitCardSelectAll(thisCard);
                            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("tap_small_se", (Object obj) => {
                                SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
                            });
                        }
                    }
                    else{
                        UnitEditor.GetComponent<UnitEditor>().UnitCardUnselect(thisCard);
                        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("cancel_se", (Object obj) => {
                                SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
                        });
                    }
                    break;
                //CV選択画面
                case 6:
                    ImageManager = GameObject.Find("Canvas/SafeArea/ImageManager");
                    // The image change runs as a coroutine on this card's MonoBehaviour, so it
                    // stops if this object is disabled or destroyed.
                    StartCoroutine(ImageManager.GetComponent<ImageChange>().CVShownImageChange(CID, UID));
                    SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("tap_small_se", (Object obj) => {
                            SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
                    });
                    break;
                //プレゼント渡す（絵）
                case 7:
                    ImageManager = GameObject.Find("Canvas/SafeArea/ImageManager");
                    StartCoroutine(ImageManager.GetComponent<ImageChange>().PresentImageChange(CID, thisCard));
                    SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("tap_small_se", (Object obj) => {
                            SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
                    });
                    break;
                //てくカード選択
                case 8:
                    WalkCardSelect = GameObject.Find("Canvas");
                    // The walk controller is taken from the root Canvas object and is given the
                    // list index, not the UID.
                    WalkCardSelect.GetComponent<WalkAPIController>().SelectCard(thisCard);
                    SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("tap_small_se", (Object obj) => {
                            SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
                    });
                    break;
            }
        }
    }

    //ボタンが押されている判定
    public void OnPointerDown(PointerEventData eventData)
    {
        // A new press starts with no drag and arms the long-press counter in FixedUpdate.
        dragged = false;
        pressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        pressed = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Leaving the card ends the press just like a release, so sliding off cancels a long
        // press.
        pressed = false;
    }

    //一定時間押されていたら詳細を出す
    void FixedUpdate()
    {
        // Counts fixed steps while the card is held; a release or exit resets the count to 0 on
        // the next step.
        if(pressed){
            longTap++;
        }
        else{
            longTap = 0;
        }

        // Fires on the 61st fixed step of an unbroken hold, which is about 1.2 s at a 0.02 s fixed
        // step. pressed is cleared first, so it fires only once per hold.
        if(longTap > 60){
            pressed = false;
            longTap = 0;

            // The detail manager is searched for under Canvas first, then under the PartyChange
            // path in MainCanvas.
            CardDetailManager = GameObject.Find("Canvas/SafeArea/CardList/List/Detail/CardDetailManager");

            if (CardDetailManager == null)
            {
                Debug.Log("null");
                CardDetailManager = GameObject.Find("MainCanvas/SafeArea/PartyChange/CardList/List/Detail/CardDetailManager");
            }
            
            CardDetailManager.GetComponent<CardDetailManager>().ShowCardDetail(thisCard, true);
        }
    }

    //カード情報表示変更
    //ロックが解除されているかとボーナス値
    public void ShowInfo(int rarity, int element, int group, int lockflag, int bonus, int intimacy, int cvCount)
    {
        // カードに鍵をかけている場合
        if (lockflag == 1){
            // Only lockflag 1 shows the lock; any other value hides it.
            LockIcon.SetActive(true);
        }
        else{
            LockIcon.SetActive(false);
        }

        // 0％(ボーナスなし)でない場合
        if (bonus > 0 && !hideBonus) {
            // The badge shows only for a positive bonus while hideBonus is false; for example,
            // bonus 15 displays +15%.
            Bonus.SetActive(true);
            BonusText.text = "+" + bonus + "%";
        } else {
            Bonus.SetActive(false);
        }

        // Cached for ShowIntimacy and ShowCVCount, so ShowInfo has to run before them.
        cardRarity = rarity;
        cardIntimacy = intimacy;
        cardCvCount = cvCount;
    }

    //選んだときにいるマークを表示
    public void SwitchSelectedMark(int count, bool isSp)
    {
        // count 0 clears both marks. Otherwise a special card gets the bonus mark unless bonuses
        // are hidden, and every other case gets the plain mark.
        if(count == 0){
            SelectedMark.SetActive(false);
            BonusSelectedMark.SetActive(false);
        }
        else if (isSp && !hideBonus){
            BonusSelectedMark.SetActive(true);
            SelectedMark.SetActive(false);
        }
        else{
            SelectedMark.SetActive(true);
            BonusSelectedMark.SetActive(false);
        }
    }

    public void SwitchLockIcon(int status){
        // Unlike ShowInfo, any non-zero status shows the lock here.
        if(status == 0){
            LockIcon.SetActive(false);
        }
        else{
            LockIcon.SetActive(true);
        }
    }

    //カードに表示するテキストを変更
    public void SwitchInfo(string shownText){
        LabelText.text = shownText;
        // Text mode hides the heart and jewel frames so that only the label shows.
        IntimacyFrame.SetActive(false);
        CvCountFrame.SetActive(false);
    }

    //数値表示の場合
    public void SwitchInfo(int shownText){
        // Same as the string overload, with the number turned into text.
        LabelText.text = "" + shownText;
        IntimacyFrame.SetActive(false);
        CvCountFrame.SetActive(false);
    }

    //好感度をハートで表示
    public void ShowIntimacy(){
        // Clears the label and redraws the hearts from the values cached by ShowInfo.
        IntimacyFrame.SetActive(true);
        CvCountFrame.SetActive(false);
        LabelText.text = "";
        UpdateIntimacy(cardIntimacy, cardRarity, cardCvCount);
    }

    //装備CVをジュエルで表示
    public void ShowCVCount(){
        // Clears the label and draws the jewels from the CV count cached by ShowInfo.
        CvCountFrame.SetActive(true);
        IntimacyFrame.SetActive(false);
        LabelText.text = "";
        UpdateCVCount(cardCvCount);
    }

    //属性をグループ表示に変更
    public void SwitchInfos(bool eventheld){
        // Starts with the element image visible and the group image transparent, so the fades
        // begin from a known state.
        ElementImage.color = colorOn;
        GroupImage.color = colorOff;
        seq = DOTween.Sequence();

        // Both branches build the same element/group loop; with eventheld set, the bonus images
        // also start their own loop.
        if (eventheld) {
            BonusImage.color = colorOn;
            BonusSelectedImage.color = colorOff;

            SwitchBonusImages();

            // One cycle waits 2 s, fades the element out over 0.5 s and the group in over 0.5 s,
            // waits 2 s, then fades the group out and the element in: 6 s in all. SetLoops(-1)
            // repeats it without end.
            seq.Append(ElementImage.DOFade(0, 0.5f).SetDelay(2));
            seq.Append(GroupImage.DOFade(1, 0.5f));
            seq.Append(GroupImage.DOFade(0, 0.5f).SetDelay(2));
            seq.Append(ElementImage.DOFade(1, 0.5f));
            seq.SetLoops(-1);

        } else {
            seq.Append(ElementImage.DOFade(0, 0.5f).SetDelay(2));
            seq.Append(GroupImage.DOFade(1, 0.5f));
            seq.Append(GroupImage.DOFade(0, 0.5f).SetDelay(2));
            seq.Append(ElementImage.DOFade(1, 0.5f));
            seq.SetLoops(-1);
        }
        
    }

    void SwitchBonusImages() {
        seq2 = DOTween.Sequence();
        // BonusImageとBonusTextを非表示に それと同時にBonusSelectedImageを表示
        seq2.Append(BonusImage.DOFade(0, 0.5f).SetDelay(1));
        seq2.Join(BonusText.DOFade(0, 0.5f));
        seq2.Join(BonusSelectedImage.DOFade(1, 0.5f));
        // 待ってから、BonusSelectedImageを非表示に それと同時にBonusImageとBonusTextを表示
        seq2.Append(BonusSelectedImage.DOFade(0, 0.5f).SetDelay(1));
        seq2.Join(BonusImage.DOFade(1, 0.5f));
        seq2.Join(BonusText.DOFade(1, 0.5f));
        seq2.SetLoops(-1);
    }

    //ピッキング時にボーナス値を非表示する
    public void HideBonus(){
        // Hides the badge now and sets the flag that later ShowInfo and SwitchSelectedMark calls
        // read.
        Bonus.SetActive(false);
        hideBonus = true;
    }

    public void ShowBonusAgain(){
        // Turns the badge on whatever the current bonus value is; the next ShowInfo applies the
        // bonus > 0 rule again.
        Bonus.SetActive(true);
        hideBonus = false; 
    }

    //好感度変更
    public void UpdateIntimacy(int intimacy, int rarity, int cvCount)
    {
        //ハートの総量を表示
        for(int i = 0; i < rarity + cvCount/5; i++)
        {
            // The number of visible hearts is rarity + cvCount/5 in integer division; for example,
            // rarity 3 and cvCount 7 give 4 hearts. The next loop hides slots up to index 4, so
            // five slots are expected.
            Hearts[i].SetActive(true);
        }
        for(int i = rarity + cvCount/5; i < 5; i++)
        {
            Hearts[i].SetActive(false);
        }

        //好感度1000ごとにハート1つ分として表示
        for(int i = 0; i < intimacy/1000; i++)
        {
            // Each full 1000 intimacy is a complete heart, shown by its Hearts_m overlay with the
            // fill image emptied.
            HeartImages[i].fillAmount = 0;
            Hearts_m[i].SetActive(true);
        }
        // The remainder partly fills the next heart when one is left. For example, intimacy 2500
        // with 4 hearts makes slots 0 and 1 full, sets slot 2 to 0.5 and leaves slot 3 empty.
        if(intimacy/1000 < rarity + cvCount/5)
        {
            HeartImages[intimacy/1000].fillAmount = (intimacy%1000)/1000.0f;
            Hearts_m[intimacy/1000].SetActive(false);
        }
        // Slots after the partial heart are cleared.
        for(int i = intimacy/1000 + 1; i < rarity + cvCount/5; i++)
        {
            HeartImages[i].fillAmount = 0;
            Hearts_m[i].SetActive(false);
        }
    }

    //装備CV数変更
    public void UpdateCVCount(int cvCount){
        //ジュエルを表示
        for(int i = 0; i < cvCount; i++){
            // Shows the first cvCount jewels and hides the rest up to index 4; for example, 2
            // shows jewels 0 and 1.
            Jewels[i].SetActive(true);
        }
        for(int i = cvCount; i < 5; i++){
            Jewels[i].SetActive(false);
        }
    }

    public void Select(int n){
        // n is the selection order number shown in the frame, and 0 clears the selection. The
        // selected flag set here drives OnClick's choice between select and unselect.
        if (n == 0){
            SelectFrame.SetActive(false);
            selected = false;
        }
        else{
            selectNumText.text = "" + n;
            SelectFrame.SetActive(true);
            selected = true;
        }

    }

    //単体選択フレーム
    public void SingleSelect(bool isOn){
        if(isOn){
            SingleSelectFrame.SetActive(true);
        }else{
            SingleSelectFrame.SetActive(false);
        }
    }

    public void ChangeSelectNum(int n){
        // Changes the displayed number only; the selected flag stays as it is.
        selectNumText.text = "" + n;
    }

    public void StopAnimation(){
        // Kills only the element/group loop; the bonus loop in seq2 keeps running.
        seq.Kill();
    }
}
