/*
 * One member slot of the unit shown at the lower left while editing. Clicking it, unless dragged
 * is set, hides the dorm panels when InDorm is set, shows the list controls, passes the slot
 * number to the card list and the editor, and plays the tap sound. Holding for more than 60 fixed
 * steps opens this slot's card detail instead. UpdateShownInfo draws rarity, element, group,
 * hearts and bonus from a packed list, and SwitchInfos loops a fade between two icons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using fentaNor;
using V2Load;
using AudioSystem;

/// <summary>ユニット編成時の左下にあるユニットの1人を司る</summary>
public class UnitCard : MonoBehaviour, IPointerDownHandler, IPointerExitHandler, IPointerUpHandler  {
    public CardListDirector _CardListDirector;
    public UnitEditor _UnitEditor;
    public CardDetailManager _CardDetailManager;
    public GameObject Button;
    public GameObject ShowBase;
    public GameObject OuterFrames;
    public GameObject UnitScrollView;
    public GameObject InFrame;
    public GameObject UnitNameInput;
    public GameObject SortButton;
    public GameObject OrderButton;
    public GameObject PossessNumImage;
    public GameObject LargeFrame;
    public GameObject BackButton1;
    public GameObject BackButton2;
    public GameObject Bonus;
    public GameObject FavoriteFrame;
    public int UnitCardNum;
    public StudioAPIController _StudioAPI;
    public GameObject[] Hearts;
    public Image[] HeartImages;
    public Sprite HeartSprite;
    public Sprite HeartSprite_m;
    public Text ctText;
    public Text bonusText;
    public GameObject[] Stars;
    public GameObject Element;
    public GameObject Group;
    public Image RarityFrame;
    public Image ElementImage;
    public Image GroupImage;
    /// <summary>
    /// Serialized variant flags: IsImpro allows the event bonus badge, IsFavorite skips the number
    /// and heart display and hides FavoriteFrame on click, InDorm hides the dorm panels on click,
    /// and InStudioAudition sets the audition bonus icon.
    /// </summary>
    [SerializeField] private bool IsImpro;
    [SerializeField] private bool IsFavorite;
    [SerializeField] private bool InDorm = true;
    [SerializeField] private bool InStudioAudition;
    public Sprite[] BonusIcon = new Sprite[2];
    private int groupCode;
    private int longTap;
    /// <summary>
    /// pressed is cleared on pointer up and also when the pointer leaves, so sliding off the card
    /// cancels a long press.
    /// </summary>
    private bool pressed = false;
    private bool dragged = false;
    private DG.Tweening.Sequence seq;
    private Color colorOn = new Color(1f, 1f, 1f, 1f);
    private Color colorOff = new Color(1f, 1f, 1f, 0f);

    // Start is called before the first frame update
    void Start() {
        longTap = 0;
        pressed = false;
        dragged = false;
    }

    /// <summary>クリックされた際の挙動</summary>
    public void OnClick() {
        if(!dragged) {
            if(InDorm) {
                Button.SetActive(false);
                ShowBase.SetActive(false);
                OuterFrames.SetActive(false);
                UnitScrollView.SetActive(false);
                InFrame.SetActive(false);
                UnitNameInput.SetActive(false);
                BackButton1.SetActive(false);
            }
            SortButton.SetActive(true);
            OrderButton.SetActive(true);
            PossessNumImage.SetActive(true);
            BackButton2.SetActive(true);
            _CardListDirector.SelectedUnitCardNum = UnitCardNum;
            _CardListDirector.ContentPositionChange();
            _UnitEditor.UnitCardSelected(UnitCardNum);
            if(IsFavorite) {
                FavoriteFrame.SetActive(false);
            }
            LargeFrame.SetActive(true);
            V2ResourceManager.Instance.GetObject(
                "tap_small_se",
                (obj) => AudioManager.Instance.PlaySe((AudioClip)obj),
                false
            );
        }
    }

    /// <summary>マウスを押し込んだ時の処理</summary>
    public void OnPointerDown(PointerEventData eventData) {
        pressed = true;
    }

    /// <summary>マウスを離した時の処理</summary>
    public void OnPointerUp(PointerEventData eventData) {
        pressed = false;
    }

    /// <summary>マウスが離れた時の処理</summary>
    public void OnPointerExit(PointerEventData eventData) {
        pressed = false;
    }

    void FixedUpdate() {
        if(pressed) {
            longTap++;
        }else {
            longTap = 0;
        }
        // 61 fixed steps is about 1.2 seconds at the default 0.02 s step; resetting the counter
        // opens the detail once per hold.
        if(longTap > 60) {
            pressed = false;
            if(dragged) {
                dragged = false;
            }
            longTap = 0;
            // The slot holds a card UID, and its position in UIDini is the card number that
            // ShowCardDetail takes; IndexOf gives -1 if the UID is absent.
            int orinalofnum = _UnitEditor.UnitMemberCardUID[UnitCardNum];
            int cardNum = _CardListDirector.UIDini.IndexOf(orinalofnum);
            _CardDetailManager.ShowCardDetail(cardNum, true);
        }
    }

    /// <summary>画像表示の更新を行う</summary>
    public void UpdateShownInfo(List<int> InfoList) {//cardid,rarity,attribute,group,grade,exp,bonus
        foreach(GameObject g in Stars) {
            g.SetActive(false);
        }
        // Rarity, attribute and group are 1-based and index sprite arrays at value − 1.
        Stars[InfoList[1]-1].SetActive(true);
        RarityFrame.sprite = _UnitEditor.FrameSprites[InfoList[1]-1];
        ElementImage.sprite = _UnitEditor.ElementSprites[InfoList[2]-1];
        GroupImage.sprite = _UnitEditor.GroupSprites[InfoList[3]-1];
        if(InStudioAudition) {
            groupCode = InfoList[3];
            ShowBonusFlag(_StudioAPI.CurrentAudition);
        }
        
        if(!IsFavorite) {
            ctText.text = InfoList[0].ToString();
            // Visible hearts = rarity + grade / 5 in integer division, so rarity 3 and grade 7
            // give 4 hearts. The rest up to 5 are hidden, so the sum must not go above 5.
            for(int i=0;i<InfoList[1]+InfoList[4]/5;i++) {
                Hearts[i].SetActive(true);
            }
            for(int i=InfoList[1]+InfoList[4]/5;i<5;i++) {
                Hearts[i].SetActive(false);
            }
            // Each 1000 exp fills one heart. With exp 2350, hearts 0 and 1 are full with the
            // alternate sprite, heart 2 is 35% filled, and any later visible hearts are emptied.
            for(int i=0;i<InfoList[5]/1000;i++) {
                HeartImages[i].fillAmount = 1.0f;
                HeartImages[i].sprite = HeartSprite_m;
            }
            if(InfoList[5]/1000 < InfoList[1]+InfoList[4]/5) {
                HeartImages[InfoList[5]/1000].fillAmount = (InfoList[5]%1000)/1000f;
                HeartImages[InfoList[5]/1000].sprite = HeartSprite;
            }
            for(int i=InfoList[5]/1000+1;i<InfoList[1]+InfoList[4]/5;i++) {
                HeartImages[i].fillAmount = 0.0f;
            }
        }
        // The event badge appears only for the impro version during an event and outside the
        // regular studio; UpdateBonusInStudio handles the regular studio.
        if(IsImpro && _UnitEditor.eventHeld) {
            if(InfoList[6] > 0 && !_UnitEditor.inRegularStudio) {
                Bonus.SetActive(true);
                bonusText.text = "+" + InfoList[6] + "%";
            }else {
                Bonus.SetActive(false);
            }
        }
    }

    public void UpdateBonusInStudio(int bonus) {
        if(bonus > 0 && _UnitEditor.inRegularStudio) {
            Bonus.SetActive(true);
            bonusText.text = "+" + bonus + "%";
        }else {
            Bonus.SetActive(false);
        }
    }

    public void ShowBonusFlag(int currentaudition) {
        if(groupCode == currentaudition) {
            // Finds the child named "Bonus" on every call; icon 1 marks a group that matches the
            // current audition.
            transform.Find("Bonus").GetComponent<Image>().sprite = BonusIcon[1];
        }else {
            transform.Find("Bonus").GetComponent<Image>().sprite = BonusIcon[0];
        }
    }

    /// <summary>属性と称号を交互に表示させる（アニメーション）</summary>
    public void SwitchInfos() {
            // The element icon starts visible and the group icon hidden. Each 6-second cycle waits
            // 2 s, fades the element out and the group in over 0.5 s each, then does the same in
            // reverse. It repeats until StopAnimation kills it.
            ElementImage.color = colorOn;
            GroupImage.color = colorOff;
            seq = DOTween.Sequence();
            seq.Append(ElementImage
                .DOFade(0f, 0.5f)
                .SetDelay(2f)
            );
            seq.Append(GroupImage
                .DOFade(1f, 0.5f)
            );
            seq.Append(GroupImage
                .DOFade(0f, 0.5f)
                .SetDelay(2f)
            );
            seq.Append(ElementImage
                .DOFade(1f, 0.5f)
            );
            seq.SetLoops(-1);
    }

    /// <summary>属性と称号を交互に表示させるアニメーション処理を停止する</summary>
    public void StopAnimation() {
        // Kill(false) stops the loop without jumping to its end, so the images keep their current
        // alpha. seq is assigned only in SwitchInfos.
        seq.Kill(false);
    }
}
