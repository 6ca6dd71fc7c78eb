/*
 * Shows a confirmation pop-up for an ADLIB CHANCE attempt, paid with one of three currencies read
 * from the player's saved basic info. OnEnable reads the scene manager's mode and cost strings and
 * works out the balance after paying. It sets a shortage flag, then lets NormalInit or
 * CrownstarInit write the message and pick the button sprite from that flag. It then wires the OK
 * button to a coroutine that starts the challenge or, for the crown cost when short, opens the
 * shop. OnDisable undoes the listener, cost icon, flags and button layout so the next enable
 * starts fresh.
 */
using UnityEngine;
using UnityEngine.UI;
using fentaNor;
using Data;
using V2Load;
using System.Collections;

public class ImproACConfirmation : MonoBehaviour
{

    //ジュエル、ピース

    [SerializeField]
    Text[] _modifableText;

    [SerializeField]
    Button okButton;

    [SerializeField]
    GameObject[] m_costTypes;

    string _type = string.Empty;

    /// <summary>
    /// Button positions restored in OnDisable, after the shortage path of NormalInit has moved and
    /// hidden the buttons.
    /// </summary>
    Vector2 m_okOrgPos = new Vector2(-136, -137);
    Vector2 m_cancelOrgPos = new Vector2(136, -137);

    bool flag;
    /// <summary>
    /// Index into m_costTypes; OnDisable uses it to hide the same icon that OnEnable showed.
    /// </summary>
    int costCode;
    /// <summary>
    /// Set in OnEnable when the balance would drop below zero, read by the Init methods and by the
    /// OK listener at click time, and cleared in OnDisable.
    /// </summary>
    bool isSmallerCrown;
    bool isSmallerPeace;

    private void OnEnable()
    {
        // The buttons become interactable only after the 0.4 second delay in changeActivation.
        StartCoroutine(changeActivation());
        this.flag = ImproSceneManager.Instance._isNormal;
        var totalData = TotalDataManager.Instance;
        costCode = 0;

        if (this.flag)
        {
            // A cost type string of at most three characters is charged from Money1 (costCode 0);
            // any longer one is charged from Money2 (costCode 1).
            _type = ImproSceneManager.Instance.costType;

            //確認のトーストのコストを表示
            if (_type.Length <= 3)
            {
                //ピース
                Debug.Log("WE ARE IN PIECE :");
                var hasPeice = totalData.TakeData.TakeInt("PlayerBasicInfo", "Money1");
                // int.Parse throws FormatException if costCount is not an integer string. For
                // example, holding 50 against a cost of "30" leaves 20; holding 10 leaves -10,
                // which marks the shortage.
                var test = hasPeice - int.Parse(fentaNor.SingletonMonoBehaviour<ImproSceneManager>.Instance.costCount);

                if (test < 0)
                {
                    isSmallerPeace = true;
                }

                // The after-payment value is shown even when it is negative, e.g. "-10".
                _modifableText[2].text = hasPeice.ToString();
                _modifableText[3].text = (hasPeice - int.Parse(fentaNor.SingletonMonoBehaviour<ImproSceneManager>.Instance.costCount)).ToString();
                costCode = 0;
            }
            else
            {
                Debug.Log("WE ARE IN RARE PIECE :");
                var hasRarePeice = totalData.TakeData.TakeInt("PlayerBasicInfo", "Money2");
                var test1 = hasRarePeice - int.Parse(fentaNor.SingletonMonoBehaviour<ImproSceneManager>.Instance.costCount);

                if (test1 < 0)
                {
                    isSmallerPeace = true;
                }

                _modifableText[2].text = hasRarePeice.ToString();
                _modifableText[3].text = (hasRarePeice - int.Parse(fentaNor.SingletonMonoBehaviour<ImproSceneManager>.Instance.costCount)).ToString();
                costCode = 1;
            }

            // NormalInit must run after the shortage flag is set, because it picks the message and
            // layout from it.
            this.NormalInit();
            // The flag is read when the button is clicked, not when the listener is added.
            // OnDisable removes the listener, so re-enabling does not stack handlers.
            okButton.onClick.AddListener(() =>
            {
                StartCoroutine(localCallNormal(isSmallerPeace));

            });
        }
        else
        {
            // Crown mode ignores costType. It always uses this name and compares the Money3
            // balance against chrystalCount.
            _type = "クラウンスター";


            var hasCrownStar = totalData.TakeData.TakeInt("PlayerBasicInfo", "Money3");
            _modifableText[2].text = hasCrownStar.ToString();

            var test = hasCrownStar - int.Parse(fentaNor.SingletonMonoBehaviour<ImproSceneManager>.Instance.chrystalCount);

            if (test < 0)
            {
                isSmallerCrown = true;
            }

            _modifableText[3].text = (hasCrownStar - int.Parse(fentaNor.SingletonMonoBehaviour<ImproSceneManager>.Instance.chrystalCount)).ToString();
            costCode = 2;
            
            this.CrownstarInit();
            okButton.onClick.AddListener(() =>
            {
                StartCoroutine(localCallCrys(isSmallerCrown));
            });
        }

        // The chosen icon is shown here and hidden again in OnDisable through the same costCode.
        m_costTypes[costCode].SetActive(true);
        Debug.Log("cost type code " + costCode);

    }

    private void OnDisable()
    {
        okButton.onClick.RemoveAllListeners();
        //costの削除のため
        m_costTypes[costCode].SetActive(false);

        isSmallerCrown = false;
        isSmallerPeace = false;

        // Reverses the shortage layout of NormalInit: element 0 goes back to the position in
        // m_cancelOrgPos, and element 1 goes back to its place and is shown again.
        m_activeButtonPos[0].localPosition = m_cancelOrgPos;
        m_activeButtonPos[1].localPosition = m_okOrgPos;
        m_activeButtonPos[1].gameObject.SetActive(true);
    }

    /// <summary>
    /// Sets interactable on the Button component of every RectTransform in m_activeButtonPos, so
    /// each of them must carry a Button.
    /// </summary>
    public void SetInteractiveButton(bool activation)
    {
        for (int i = 0; i < m_activeButtonPos.Length; i++)
        {
            Button m_self = m_activeButtonPos[i].GetComponent<Button>();
            m_self.interactable = activation;
        }
    }

    private IEnumerator changeActivation()
    {
        // WaitForSeconds uses scaled time, so the delay stretches if the time scale is lowered.
        yield return new WaitForSeconds(0.4f);
        SetInteractiveButton(true);
    }

    [SerializeField]
    GameObject m_curtain;

    [SerializeField]
    S3UIChild m_animationChild;

    //std
    private void NormalInit()
    {
        string m_costs = ImproSceneManager.Instance.costCount;
        // Wraps the cost in the pink colour tag with the 個 counter, e.g. "30個" in pink.
        string _colorFont = IFCode.ColorStartPink + m_costs + "個</color>";

        //コストが足りないの場合
        if (!this.isSmallerPeace)
        {
            _modifableText[0].text = _type + "を" + _colorFont + "使って\n ADLIB CHANCEに挑戦しますか？";
            _modifableText[1].text = _type;
            SetButtonContext(ref ok);
        }
        else
        {
            _modifableText[0].text = IFCode.ColorStartPink + _type + "</color>が不足しています！";
            _modifableText[1].text = _type;
            // When the currency is short, the second button is hidden and element 0 is centred at
            // x 0, leaving a single button; the sprite stays the OK one.
            m_activeButtonPos[0].localPosition = new Vector2(0, -137);
            m_activeButtonPos[1].gameObject.SetActive(false);
            SetButtonContext(ref ok);
        }

    }

    //crown
    private void CrownstarInit()
    {
        string m_costs = ImproSceneManager.Instance.chrystalCount;
        string _colorFont = IFCode.ColorStartPink + m_costs + "個</color>";

        //コストが足りない場合
        if (!this.isSmallerCrown)
        {
            _modifableText[0].text = _type + "を" + _colorFont + "使って\n ADLIB CHANCEに挑戦しますか？";
            _modifableText[1].text = _type;
            SetButtonContext(ref ok);
        }
        else
        {
            _modifableText[0].text = IFCode.ColorStartPink + _type + "</color>が不足しています！";
            _modifableText[1].text = _type;
            // In crown mode a shortage keeps both buttons and switches the OK sprite to the shop
            // one, matching localCallCrys, which opens the shop.
            SetButtonContext(ref shop);
        }

    }

    [SerializeField]
    Text[] m_buttonText;

    [SerializeField]
    RectTransform[] m_activeButtonPos;

    string ok = "OK";
    string shop = "ショップへ";

    [SerializeField]
    Sprite[] m_buttonImgs;

    [SerializeField]
    Image okButtonIgm;

    /// <summary>
    /// The parameter shadows the field ok, so the field is reached through this.ok. String ==
    /// compares contents: "OK" picks sprite 0, "ショップへ" picks sprite 1, and any other value leaves
    /// the sprite as it is.
    /// </summary>
    void SetButtonContext(ref string ok)
    {
        if (ok == this.ok)
        {
            okButtonIgm.sprite = m_buttonImgs[0];
        }
        else if (ok == shop)
        {
            okButtonIgm.sprite = m_buttonImgs[1];
        }


    }

    [SerializeField]
    ShopManagerOpener m_shop;

    /// <summary>
    /// With enough currency this asks the scene manager to start the normal-mode challenge (false).
    /// When short it does nothing, and the pop-up stays open.
    /// </summary>
    IEnumerator localCallNormal(bool flag)
    {
        if (!flag)
        {
            ImproSceneManager.Instance.SetChallengeType(false);
        }
        else
        {
            yield return null;
        }


    }

    /// <summary>
    /// With enough crown currency this starts the challenge with true; otherwise it opens the shop
    /// through m_shop.
    /// </summary>
    IEnumerator localCallCrys(bool flag)
    {
        if (!flag)
        {
            ImproSceneManager.Instance.SetChallengeType(true);
        }
        else
        {
            m_shop.OpenShop();
            yield return null;
        }
    }
}
