/*
 * Shows a character card with a row of heart meters for intimacy, each heart holding 1000 points,
 * plus blinking glow overlays for the points earned. Init hides every heart frame and reveals as
 * many as the card's rarity and class-up allow. It then fills the hearts and glows from the values
 * passed in, builds the card frame and requests the card icon. CleanUp later rearranges the
 * layout, hides the glows and adds the earned intimacy onto the hearts, pulsing each heart that
 * grows. Both methods read shared state from ImproCardDadaFrame.Instance and
 * ImproSceneManager.Instance.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using UniRx;

public class ImproItemIntimicy : MonoBehaviour
{
    [SerializeField]
    private Image _characterCard;
    [SerializeField]
    private GameObject m_title;
    [SerializeField]
    private cardFrameFactory factoryFrame;

    private int achieveAmount;

    [SerializeField] private Image[] imgIntimacyFrame;
    [SerializeField] private Image[] imgIntimacy;
    [SerializeField] private Image[] imgGlow;
    private int intimacy;

    /// <summary>
    /// Points held by one heart; fill amounts are the total divided by this, with one unit less
    /// passed to each following heart.
    /// </summary>
    const float k_heartValue = 1000;

    [SerializeField] private Sprite sprMaxHeart;
    [SerializeField] private Sprite sprNotMaxHeart;

    [SerializeField]
    private RectTransform _semiTitle;
    [SerializeField]
    private RectTransform _heartGroup;

    public void Init(ref int currentIntimicy,ref int achieve)
    {
        Debug.Log("current " + currentIntimicy);
        resetHeart();
        // Rarity 1 to 4 shows that many heart frames; any other rarity leaves every frame hidden
        // after resetHeart.
        switch (ImproCardDadaFrame.Instance.charRarity)
        {
            case 1:
                setHearts(1);
              break;
            case 2:
                setHearts(2);
                break;
            case 3:
                setHearts(3);
                break;
            case 4:
                setHearts(4);
                break;
            default:
                break;
        }
        SetIntimacy(currentIntimicy,false);
        SetGlow(achieve,false);
        // Read only by the log line in CleanUp.
        achieveAmount = achieve;

        var frame = Instantiate(factoryFrame, _characterCard.GetComponent<RectTransform>());
        var rarity = ImproCardDadaFrame.Instance.charRarity;
        /// <summary>
        /// create frames
        /// erase item populated over
        /// </summary>
        frame.CreateFrame(rarity);
        frame.EraseDiamonds(rarity);

        /// <summary>
        /// GET CHARACTER CARD SPRITE AND SET THE BUILDING BASED
        ///ON THE CHARACTER RARITY
        /// </summary>
        string result = "card_icon_" + ImproCardDadaFrame.Instance.cardId + ImproCardDadaFrame.Instance.GetClassUpImage();
        // The sprite arrives through the callback, so the card image can still show its earlier
        // sprite when Init returns.
        V2Load.V2ResourceManager.Instance.GetSprite(result, delegate (Sprite jon) {
            _characterCard.sprite = jon;        
        }, false);
    }

    /// <summary>
    /// Intimacy Methods
    /// </summary>
    /// <param name="_intimacy"></param>
    /// <param name="_isUpdate"></param>
    private void SetIntimacy(int _intimacy, bool _isUpdate)
    {
        // When updating, the gain adds to the stored total; otherwise it replaces it. SetGlow
        // leaves this field alone, so CleanUp's update adds onto the current intimacy.
        intimacy = _isUpdate ? intimacy + _intimacy : _intimacy;
        // Example: intimacy 2500 gives 2.5, 1.5, 0.5 and -0.5 across four hearts; Unity's Image
        // clamps these to 1, 1, 0.5 and 0, so the first two hearts are full.
        float fillAmount = intimacy / k_heartValue;

        for (int i = 0; i < imgIntimacy.Length; i++)
        {
            if (_isUpdate)
            {
                // Pulses a heart that was not already full and still gets a positive share of the
                // new total.
                if (imgIntimacy[i].fillAmount != 1 && fillAmount > 0)
                {
                    EmphasisImtimacy(i);
                }
            }

            imgIntimacy[i].fillAmount = fillAmount;
            // Reads back the stored, clamped fill, so any share of 1 or more picks the full-heart
            // sprite.
            SetHeartSprite(imgIntimacy[i], imgIntimacy[i].fillAmount);

            fillAmount--;

        }
    }

    private void setHearts(int amount)
    {
        // A class-up level of 5 or more adds one frame, so imgIntimacyFrame needs one entry more
        // than the highest rarity, five for rarity 4.
        if(ImproCardDadaFrame.Instance.classUp >= 5)
        {
            amount = amount + 1;
        }
        for (int i = 0; i < amount; i++)
        {
            imgIntimacyFrame[i].gameObject.SetActive(true);
        }
    }
    private void resetHeart()
    {
        for (int i = 0; i < imgIntimacyFrame.Length; i++)
        {
            imgIntimacyFrame[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Glow Methods
    /// </summary>
    /// <param name="_intimacy"></param>
    /// <param name="_isUpdate"></param>
    private void SetGlow(int _intimacy, bool _isUpdate)
    {
        // Unlike SetIntimacy, the sum computed here is not stored, so the intimacy field stays as
        // it was.
        int glowValue = _isUpdate ? intimacy + _intimacy : _intimacy;
        float fillAmount = glowValue / k_heartValue;
        for (int i = 0; i < imgGlow.Length; i++)
        {
            if (_isUpdate)
            {
                if (imgGlow[i].fillAmount != 1 && fillAmount > 0)
                {
                    EmphasisImtimacy(i);
                }
            }
            imgGlow[i].fillAmount = fillAmount;

            fillAmount--;
            // Each glow fades to transparent and back every 0.5 seconds with no end, until CleanUp
            // hides it.
            imgGlow[i].DOFade(0, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }
    }

    private void EmphasisImtimacy(int intiNum)
    {
        var heart = imgIntimacyFrame[intiNum].GetComponent<RectTransform>();
        // Two yoyo loops scale the frame toward one over 0.5 seconds and then back to the scale it
        // started from.
        heart.DOScale(Vector3.one * 1, 0.5f).SetLoops(2, LoopType.Yoyo);
    }

    private void SetHeartSprite(Image imgHeart, float fillAmount)
    {
        if (fillAmount >= 1)
        {
            imgHeart.sprite = sprMaxHeart;
        }
        else
        {
            imgHeart.sprite = sprNotMaxHeart;
        }
    }

    /// <summary>
    /// move the position
    /// deactivate all glows
    /// </summary>
    public void CleanUp()
    {
        Debug.Log("achievement get " + achieveAmount);
        m_title.SetActive(false);

        ImproSceneManager.Instance.PlaySubParaUpSE();
        _characterCard.GetComponent<RectTransform>().localPosition = new Vector2(0,50);
        _semiTitle.localPosition = new Vector2(-106, -38);
        _heartGroup.localPosition = new Vector2(-51, -41);

        for (int i = 0; i < imgGlow.Length; i++)
        {
            imgGlow[i].gameObject.SetActive(false);
        }

        // achieveIntimicy is the total after the gain, so only what it adds onto the intimacy set
        // by Init is added; Init must run before CleanUp.
        SetIntimacy(ImproSceneManager.Instance.achieveIntimicy - intimacy, true);
    }

}
