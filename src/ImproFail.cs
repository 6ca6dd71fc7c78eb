/*
 * Shows a pop-up announcing an obtained item. Callers fill in the icon, rarity frame, name and
 * counts through the setters, then Init enables the pop-up and scales it up. Every button shares
 * one handler, which sets isFinished, plays a sound and scales the pop-up to zero before
 * deactivating it. A caller can run waitTillConfirmIsPressed as a coroutine to get a callback once
 * that happens.
 */
using fentaNor;
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using V2Load;

public class ImproFail : MonoBehaviour
{

    //フェイル画面
    [SerializeField]
    Image m_itemImage;

    [SerializeField]
    Button[] m_activeButtons;

    const string itemName = "item_icon_illust_";

    [SerializeField]
    GameObject[] m_frames;

    [SerializeField]
    Text m_itemName;

    [SerializeField]
    Text m_currentlyHave;

    int achieveAmount;

    [SerializeField]
    Text m_achieveAmount;

    [SerializeField]
    Text m_smallAchieveAmount;

    /// <summary>
    /// -1 means no frame is chosen; OnDisable hides a frame only when the index is in range.
    /// </summary>
    int rarityID = -1;

    private void OnEnable()
    {
        ImproSceneManager.Instance.SetCurtainState(false);

        // Every button gets the same close handler, added only the first time the pop-up is
        // enabled. Nothing in this class removes them.
        for (int i = 0; !m_listenersAdded && i < m_activeButtons.Length; i++)
        {
            m_activeButtons[i].onClick.AddListener(() =>
            {
                isFinished = true;

                //SE ok再生
                ImproSceneManager.Instance.PlayTouchSEMenu();

                // The pop-up is deactivated only after the 0.3 second shrink finishes, and
                // deactivation in turn runs OnDisable.
                base.gameObject.GetComponent<RectTransform>().DOScale(0, 0.3f).OnComplete(() =>
                {
                    base.gameObject.SetActive(false);
                });

            });
        }
        m_listenersAdded = true;

    }

    bool m_listenersAdded;

    public void Init()
    {
        base.gameObject.SetActive(true);
        // Scales from whatever scale the pop-up currently has; after a close that scale is 0, so
        // this grows it back.
        base.gameObject.GetComponent<RectTransform>().DOScale(1, 0.3f);
    }


    public void SetItemImage(ref string itemCode)
    {
        //画像ファイル
        string fileName = itemName + itemCode;
        // The sprite is applied whenever the resource manager invokes the callback.
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(fileName, (_) => {

            m_itemImage.sprite = _;

        }, false);

    }

    public void SetItemFrame(ref int rarity)
    {
        // Rarity is 1-based, so rarity 1 shows m_frames[0]; a rarity of 0 or one past the array
        // shows no frame.
        rarityID = rarity - 1;
        if (rarityID < 0 || rarityID >= m_frames.Length)
        {
            return;
        }
        m_frames[rarityID].SetActive(true);
    }

    private void OnDisable()
    {
        if (rarityID < m_frames.Length && rarityID >= 0)
        {
            // Hides the frame shown by SetItemFrame, so the next item does not show two frames.
            m_frames[rarityID].SetActive(false);
        }
    }

    public void SetItemName(ref string itemName)
    {
        //獲得したらを繋げる
        string _colorFont2 = "を獲得しました！";

        m_itemName.text = GetPinkColor(ref itemName) + GetBlackColor(ref _colorFont2);
    }

    bool isFinished;
    public IEnumerator waitTillConfirmIsPressed(UnityAction _callback)
    {
        // WaitUntil checks the flag once per frame. The flag is cleared after the callback so the
        // next wait blocks again.
        yield return new WaitUntil(() => isFinished == true);
        _callback();
        this.isFinished = false;
    }


    public void SetCurrentlyHave(ref int current)
    {
        // The achieved count is one more than the count held. For example, holding 4 shows 所持数 4
        // and a pink 5.
        this.achieveAmount = current + 1;
        string _colorFonts = "所持数　";
        string current_ = current.ToString();

        //＋）現在の持ち数を取得して表示,今の意味は獲得したアイテムの数を表示,
        m_currentlyHave.text = GetBlueColor(ref _colorFonts) + GetBlackColor(ref current_);

        SetAchieveInfo();
    }

    private void SetAchieveInfo()
    {

        string achB = this.achieveAmount.ToString();
        m_achieveAmount.text = GetPinkColor(ref achB);
    }

    public void SetSmallAchieveText(ref int value)
    {
        m_smallAchieveAmount.text = value.ToString();
    }

    private string GetPinkColor(ref string pinkFont)
    {
        return IFCode.ColorStartPink + pinkFont + IFCode.ColorEnd;
    }

    private string GetBlueColor(ref string blueFont)
    {
        return IFCode.ColorStartDarkBlue + blueFont + IFCode.ColorEnd;
    }

    private string GetBlackColor(ref string blackFont)
    {
        return IFCode.ColorStartBlack + blackFont + IFCode.ColorEnd;
    }

    public void OnOkTap()
    {
        // Raises the same shared close handler as a real click on button 0, so the array needs at
        // least one button.
        Button m_btn = m_activeButtons[0];
        m_btn.onClick.Invoke();
    }
}
