/*
 * Runs the shop menu. Open zeroes the monthly age-bracket purchase totals when the stored purchase
 * month differs from now; OpenCo then shows the curtain and age check window, loads the payment
 * list into _storeItems and the player's paid and free crown balances, and closes the menu if
 * either API step leaves an error code. DoAPI_paymentBuy calls the buy API, shows a confirmation
 * popup from the balance loaded earlier, reports revenue to Adjust in product builds, reloads
 * balances and adds the spend to the age-bracket total. The remaining methods are debug tools.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using fentaNor;
using AudioSystem;
using V2Load;
using Data;
using com.adjust.sdk;

/// <summary>
/// タイトル画面で使用・管理するゲームマネージャ
/// </summary>
public class ShopManager : SingletonMonoBehaviour<ShopManager>
{

    // デバッグ表示用の変数(未取得)
    [SerializeField]
    public Text m_debugUse;

    [SerializeField]
    GameObject curtain;

    [SerializeField]
    GameObject shopWindow_crownStar;

    [SerializeField]
    GameObject ageCheckWindow;


    /// <summary>
    /// Captured in OpenCo; DoAPI_paymentList and DebugLogItemList read through it, so OpenCo has to
    /// run before them.
    /// </summary>
    Data.TotalDataTake takeData;



    // ===========画面
    [SerializeField]
    private GameObject debugUIs;
    [SerializeField]
    public GameObject _nothingLeftWarning;
    // ===================================

    [SerializeField]
    private Text free_crown_view;

    [SerializeField]
    private Text paid_crown_view;

    /// <summary>
    /// Paid plus free crowns from the last PersonalAPI call; the purchase popup uses it as the
    /// before-purchase amount.
    /// </summary>
    private int _totalAmountOfCrystal;




    // ===========ショップ用你
    [SerializeField]
    public GameObject _listChild;


    // lazy load 用の配列
    public StoreItem[] _storeItems;

    /// <summary>
    /// Parsed price of the first payment-list entry, set at the end of DoAPI_paymentList.
    /// </summary>
    public float _lowestPrice;


    /// <summary>
    /// Payment sent to the buy API and mapped to an Adjust event token in sendInfoAdjust.
    /// </summary>
    [SerializeField]
    public int paymentId;




    [SerializeField]
    private GameObject _storeConfirmation;

    /// <summary>
    /// Spend of the current purchase, added to the age-bracket running total and sent to Adjust as
    /// JPY revenue.
    /// </summary>
    public float _purchasedAmount;

    // 0 is default // 1 is > 16 to 19 pp // 2 is 15 <<
    public int ageRestrictionFlag;

    /// <summary>
    /// Crowns the popup adds to _totalAmountOfCrystal to show the after-purchase amount.
    /// </summary>
    public int totalCrownStarsAddition;


    [SerializeField] private GameObject pnl_itemList;
    [SerializeField] private Text txt_itemList;

    // ===================================== DEBUGING ABOVE 
    // ===========================
    [SerializeField]
    private GameObject Debug_BuyButton;


    /// <summary>
    /// メニューを開く
    /// </summary>
    public void Open()
    {
        //ここにdebudの日付チェック
        // もし月が変わっていたら0にする
        if (PlayerPrefs.HasKey("lastPurchased"))
        {
            string sMonth = PlayerPrefs.GetString("lastPurchased");
            string cMonth = DateTime.Now.ToString("MM");
            Debug.Log("sMonth:" + sMonth + " cMonth " + cMonth, this);
            // Both sides are two-digit month strings from the "MM" format; stored "03" against
            // current "04" zeroes both bracket totals. Without a lastPurchased key nothing is
            // reset.
            if (sMonth != cMonth)
            {
                Debug.Log("RESET");
                PlayerPrefs.SetFloat("under15Key", 0);
                PlayerPrefs.SetFloat("between16to19Key", 0);
            }   
        }

        StartCoroutine(OpenCo());
    }


    IEnumerator OpenCo()
    {
        // Captured before the payment list loads, because DoAPI_paymentList reads through this
        // field.
        takeData = TotalDataManager.Instance.TakeData;

        curtain.gameObject.SetActive(true);
        ageCheckWindow.SetActive(true);

        if (Util.isDebug)
        {
            debugUIs.SetActive(true);
        }
        else
        {
            debugUIs.SetActive(false);
        }

        // The error code is checked after each API step; a non-zero value closes the menu and
        // skips the rest, including the time-scale reset.
        yield return (StartCoroutine(DoAPI_paymentList()));
        if(ErrorManager.Instance.APIErrorCode != 0)
        {
            Close();
            yield break;
        }

        yield return StartCoroutine(PersonalAPI());
        // Puts Time.timeScale back to 1 and clears the saved debug slider scale.
        ResetTimeScale();
    }


    /// <summary>
    /// メニューを閉じる
    /// </summary>
    public void Close()
    {
        // Plays the cancel sound once the clip is loaded, then hides every shop window however far
        // OpenCo got.
        V2ResourceManager.Instance.GetObject("cancel_se", (UnityEngine.Object obj) =>
        {
            AudioManager.Instance.PlaySe((AudioClip)obj);
        }, true);

        curtain.gameObject.SetActive(false);
        shopWindow_crownStar.SetActive(false);
        ageCheckWindow.SetActive(false);

        debugUIs.SetActive(false);

        // Refreshes the star display only when a ScoutSceneManager instance exists.
        if (ScoutSceneManager.Instance != null)
        {
            ScoutSceneManager.Instance.RefreshStar();
        }

    }





    private IEnumerator PersonalAPI()
    {
        // Uses fresh local references rather than the field, so it does not depend on OpenCo
        // having captured takeData.
        APICall Caller = TotalDataManager.Instance.CallAPI;
        TotalDataTake takeData = TotalDataManager.Instance.TakeData;
        yield return StartCoroutine(Caller.CallHomeAPI());
        if(ErrorManager.Instance.APIErrorCode != 0)
        {
            Close();
            yield break;
        }
        string paidUse = takeData.Take("PlayerBasicInfo", "Money3Paid");
        string freeUse = takeData.Take("PlayerBasicInfo", "Money3Free");

        // Both balances arrive as strings and int.Parse throws on non-numeric text; paid "120" and
        // free "30" give 150.
        _totalAmountOfCrystal = int.Parse(paidUse) + int.Parse(freeUse);

        free_crown_view.text = freeUse;
        paid_crown_view.text = paidUse;
        Debug.Log("how much paid " + paidUse);
        Debug.Log("how much Free " + freeUse);
        yield return null;
    }







    // ================================================ PAYMENT SECTION BELOW 

    //[ラフメモ]ざっくり処理の流れ①
    //1。ショップ一覧画面表示
    //2。ショップ一覧画面にショッピングリストの表示(ショップ一覧表示と、その一部の商品を表示する。)←今回の範囲

    //@@@@@@@@@@@
    //このあとに課金シーケンスが続く

    /// <summary>
    ///  [PartA] you Check number of item, duplicate that, and set info from the data  class that I already have before
    /// </summary>
    public IEnumerator DoAPI_paymentList()
    {

        var childCount = _listChild.transform.childCount;

        yield return StartCoroutine(ShopDataManager.Instance.CallPaymentListAPI());
        // PaymentID (int)　ガシャID ＋　PaymentPrice (int)　ガシャ価格　＋　CountFree (int)	無償の王冠量　＋ CountPayment (int)	有償の王冠量
        int paymentCount = takeData.TakeInt("PaymentListTotalInfo", "PaymentCount");
        Debug.Log("売り物の種類の数:" + paymentCount);

        // Needs _storeItems to hold at least paymentCount entries, each with six _itemInformation
        // slots; slots 0 to 4 take ID, price, paid count, free count and icon name for list row i.
        for (int i = 0; i < paymentCount; i++)
        {
            _storeItems[i]._itemInformation[0] = takeData.Take("PaymentListPaymentInfo", "PaymentID", i.ToString());
            _storeItems[i]._itemInformation[1] = takeData.Take("PaymentListPaymentInfo", "PaymentPrice", i.ToString());
            _storeItems[i]._itemInformation[2] = takeData.Take("PaymentListPaymentInfo", "CountPayment", i.ToString());
            _storeItems[i]._itemInformation[3] = takeData.Take("PaymentListPaymentInfo", "CountFree", i.ToString());
            _storeItems[i]._itemInformation[4] = takeData.Take("PaymentListPaymentInfo", "IconFileName", i.ToString());

            // Slot 5 is a sprite name built from the total crowns; paid 100 plus free 20 gives
            // "shop_crownstar_120".
            var totalCrowSTar = int.Parse(_storeItems[i]._itemInformation[2]) + int.Parse(_storeItems[i]._itemInformation[3]);
            _storeItems[i]._itemInformation[5] = "shop_crownstar_" + totalCrowSTar.ToString();

            // Requests the sprite with no callback, so nothing here waits for it.
            V2ResourceManager.Instance.GetSprite(_storeItems[i]._itemInformation[5], null);
        }

        Debug.Log("we have set you free FLY FREE ");
        _lowestPrice = float.Parse(_storeItems[0]._itemInformation[1]);
        yield return null;
    }





    /// <summary>
    /// [Part B]You had pressed BUY now you are Buying the object
    /// </summary>
    public IEnumerator DoAPI_paymentBuy(string receipt = "0")
    {
        Debug.Log("payment ID " + paymentId);
        yield return StartCoroutine(ShopDataManager.Instance.CallPaymentBuyAPI(paymentId, receipt));
        Debug.Log("購入しました！");

        // Hides m_curtain, then records the current month, which Open compares to decide whether
        // to reset the bracket totals.
        SetActivationItem(false);


        string month = DateTime.Now.ToString("MM");
        PlayerPrefs.SetString("lastPurchased", month);

        //購入確認ポップアップを表示
        GameObject _spawn = _storeConfirmation.gameObject;
        // The popup is spawned as a child of this object's RectTransform.
        GameObject oldItem = Instantiate(_spawn, this.gameObject.GetComponent<RectTransform>());

        // Both amounts are taken before PersonalAPI reloads balances below, so the popup shows the
        // pre-purchase total and that total plus totalCrownStarsAddition; 150 and 100 give 250.
        oldItem.GetComponent<StoreConfirmation>().SetPreviousAmount(ref _totalAmountOfCrystal);

        var afterPurchase = _totalAmountOfCrystal + totalCrownStarsAddition;
        oldItem.GetComponent<StoreConfirmation>().SetAfterAmount(ref afterPurchase);


        sendInfoAdjust(ref paymentId);
          // Reloads _totalAmountOfCrystal and the two balance texts.
          yield return StartCoroutine(PersonalAPI());


        //以下のタイミングで、変数てきに合計額を計算。＋してPlayerprefsに終点する


        float total = 0;
        // Each branch sets the flag to a fixed value; the two restricted branches add
        // _purchasedAmount to their PlayerPrefs running total, so 500 on top of a stored 1200
        // saves 1700. The default branch stores nothing.
        switch (ageRestrictionFlag)
        {

            
            case (int)AgeRestiction.Default:
                ageRestrictionFlag = 0;
                break;
            case (int)AgeRestiction.bw16to19:
                ageRestrictionFlag = 1;
                total = _purchasedAmount + PlayerPrefs.GetFloat("between16to19Key");
                Debug.Log("we are saving " + total);
                PlayerPrefs.SetFloat("between16to19Key", total);
                break;
            case (int)AgeRestiction.U15:
                ageRestrictionFlag = 2;
                total = _purchasedAmount + PlayerPrefs.GetFloat("under15Key");
                Debug.Log("we are saving " + total);
                PlayerPrefs.SetFloat("under15Key", total);
                break;
        }       
        yield return null;
    }

    /// <summary>
    /// Reports the purchase to Adjust only in product builds. Payment IDs 1 to 7 each select their
    /// own event token and any other ID uses "error"; the token and spend are also written to
    /// m_debugUse before the event is tracked with _purchasedAmount as JPY revenue.
    /// </summary>
    private void sendInfoAdjust(ref int _paymentID) { 

        if(!Util.isProduct)
        {
            return; 
        }


        string adjustCode = string.Empty;
        switch (_paymentID)
        {
            case 1:
                adjustCode = "ADJUST_EVENT_TOKEN_1";
                break;
            case 2:
                adjustCode = "ADJUST_EVENT_TOKEN_2";
                break;
            case 3:
                adjustCode = "ADJUST_EVENT_TOKEN_3";
                break;
            case 4:
                adjustCode = "ADJUST_EVENT_TOKEN_4";
                break;
            case 5:
                adjustCode = "ADJUST_EVENT_TOKEN_5";
                break;
            case 6:
                adjustCode = "ADJUST_EVENT_TOKEN_6";
                break;
            case 7:
                adjustCode = "ADJUST_EVENT_TOKEN_7";
                break;
            default:
                adjustCode = "error";
                break;
        }

        ShopManager.Instance.m_debugUse.text = adjustCode;
        
        ShopManager.Instance.m_debugUse.text = adjustCode + " " + ShopManager.Instance._purchasedAmount;

        AdjustEvent adjustEvent = new AdjustEvent(adjustCode);
        // ここで使ったお金を送る。お金を宣言した時の。
        adjustEvent.setRevenue(ShopManager.Instance._purchasedAmount, "JPY");
        Adjust.trackEvent(adjustEvent);
    }






    /// <summary>
    /// Lists owned items into the debug panel when both panel and text are assigned; lines are
    /// appended, so repeated calls keep earlier output.
    /// </summary>
    public void Debug_LogItemList()
    {
        if (txt_itemList != null && pnl_itemList != null)
        {
            pnl_itemList.SetActive(true);
            TotalDataTake TakeData = TotalDataManager.Instance.TakeData;
            var myItemCount = TakeData.TakeInt("ItemInfo", "MyItemCount");
            Debug.Log("myItemCount：" + myItemCount);

            for (int i = 0; i < myItemCount; i++)
            {
                var itemId = TakeData.TakeInt("ItemInfo", "ItemID", i.ToString());
                var itemName = TakeData.TakeInt("ItemTableData", "ItemName", itemId.ToString());

                var posseCount = TakeData.TakeInt("ItemInfo", "PossessionCount", itemId.ToString());
                Debug.Log("アイテムID：" + itemId + ", 名前：" + itemName + "所持数:" + posseCount + ",\n");
                txt_itemList.text += "アイテムID：" + itemId + ", 名前：" + itemName + "所持数:" + posseCount + ",\n";
            }
        }


  

    }


    public void Debug_CrownStarBuy()
    {
        StartCoroutine(DoAPI_ShopBuy());
    }

    /// <summary>
    /// Only logs that the feature has been removed and finishes after one frame.
    /// </summary>
    private IEnumerator DoAPI_ShopBuy()
    {
        Debug.Log("この機能はなくなりました");

        yield return null;
    }




    public void OnValueChanged_InputField_Debug()
    {
        StartCoroutine(DispABSprite());
    }

    [SerializeField]
    private Text txtMainName;

    [SerializeField]
    private Text txtSubName;

    [SerializeField]
    private Image imgDispAB;

    //コンテンツ名表示用オブジェクト
    [SerializeField]
    private GameObject attensionTxt;

    [SerializeField]
    private Text txtMusicMainName;

    /// <summary>
    /// Waits a frame, then loads the sprite named by the txtMainName text and shows it in imgDispAB
    /// when the load callback runs.
    /// </summary>
    public IEnumerator DispABSprite()
    {
        yield return null;


        V2ResourceManager.Instance.GetSprite(txtMainName.text, (Sprite obj) =>
        {
            Debug.Log(obj);
            Debug.LogWarning("Test Download Success " + obj.name);
            imgDispAB.sprite = obj;
        });
    }


    public void OnValueChanged_InputField_DebugMusic()
    {
        Debug.Log("11111");
        StartCoroutine(DispABMusic());
        Debug.Log("22222");
    }

    /// <summary>
    /// Source returned by the last DebugPlayVoice load; DebugStopVoice stops it, and it stays unset
    /// until the first load callback runs.
    /// </summary>
    AudioSource plaingAudioSource;
    public IEnumerator DispABMusic()
    {
        Debug.Log("33333");

        yield return null;

        Debug.Log("44444");

        DebugPlayVoice();
    }





    /// <summary>
    /// Loads the clip named by the txtMusicMainName text, plays it as a voice and keeps the
    /// returned source for DebugStopVoice.
    /// </summary>
    public void DebugPlayVoice()
    {
        Debug.Log("メソッド開始！");

        V2ResourceManager.Instance.GetObject(txtMusicMainName.text, (UnityEngine.Object obj) =>
        {
            Debug.Log("ファイルをABからDL完了！");
            AudioSource audioSource = AudioManager.Instance.PlayVoice((AudioClip)obj, () =>
            {

                Debug.Log("callback:再生完了！");

        });
            plaingAudioSource = audioSource;

        });
    }

    public void DebugStopVoice()
    {
        AudioManager.Instance.StopVoice(plaingAudioSource, false, () => { Debug.Log("callback:停止！"); });
    }


    /// <summary>
    /// Starts the item-list and shop-list coroutines side by side; each calls its own API and
    /// neither waits for the other.
    /// </summary>
    public void OnTap_missionList()
    {

        StartCoroutine(DebugLogItemList());
        StartCoroutine(ShopListCo());
    }

    /// <summary>
    /// After the shop-list API, walks every shop and, for open ones, every product, logging names,
    /// times, icons and the owned count of the reward; shops or products whose Status is "0" are
    /// skipped.
    /// </summary>
    private IEnumerator ShopListCo()
    {
        TotalDataTake TakeData = TotalDataManager.Instance.TakeData;
        APICall Caller = TotalDataManager.Instance.CallAPI;

        yield return StartCoroutine(Caller.CallShopListAPI());

        var shopCount = TakeData.TakeInt("ShopListInfo", "ShopCount");

        for(int index = 0; index < shopCount; index++)
        {
            var shopId = TakeData.TakeInt("ShopListInfo", "ShopID", index.ToString());

            string shopStatus = TakeData.Take("ShopTableData", "Status", shopId.ToString());
            if(shopStatus == "0")
            {
                Debug.Log("shop closed : " + shopId);
                continue;
            }
           
            string shopOpenedTime = TakeData.Take("ShopTableData", "OpenedTime", shopId.ToString());
            string shopClosedTime = TakeData.Take("ShopTableData", "ClosedTime", shopId.ToString());
            Debug.Log("openedTime = " + shopOpenedTime);
            Debug.Log("closedTime = " + shopClosedTime);


            string shopName = TakeData.Take("ShopTableData", "ShopName", shopId.ToString());
            Debug.Log("shopName = " + shopName + " ID : " + shopId);

            var shopProductCount = TakeData.TakeInt("ShopProductListInfo", "ShopProductCount", shopId.ToString());
            Debug.Log("ProductNum = " + shopProductCount);


            for(int index2 = 0; index2 < shopProductCount; index2++)
            {
                var shopProductId = TakeData.TakeInt("ShopProductListInfo", "ShopProductID", shopId.ToString(), index2.ToString());

                string shopProductStatus = TakeData.Take("ShopProductTableData", "Status", shopProductId.ToString());
                if (shopProductStatus == "0")
                {
                    Debug.Log("productClosed : " + shopProductId);
                    continue;
                }

                string iconFileName = TakeData.Take("ShopProductTableData", "IconFileName", shopProductId.ToString());
                string iconFrameFileName = TakeData.Take("ShopProductTableData", "IconFrameFileName", shopProductId.ToString());
                Debug.Log("iconFileNmae : " + iconFileName);
                Debug.Log("iconFrameFileName : " + iconFrameFileName);


                string rewardId = TakeData.Take("ShopProductTableData", "RewardID", shopProductId.ToString());
                Debug.Log("rewardId : " + rewardId);
                var posseCount = takeData.TakeInt("ItemInfo", "PossessionCount", rewardId.ToString());
                Debug.Log("ショップリスト_rewardId: " + rewardId + "、所持数_posseCount" + posseCount);

            }
             
        }
        yield return null;
    }

    /// <summary>
    /// Reads through the takeData field, so OpenCo must have captured it first.
    /// </summary>
    private IEnumerator DebugLogItemList()
    {
        APICall Caller = TotalDataManager.Instance.CallAPI;
        yield return StartCoroutine(Caller.CallItemListAPI());
        var itemCount = takeData.TakeInt("ItemInfo", "MyItemCount");
        for (int i = 0; i < itemCount; i++)
        {
            var itemId = takeData.TakeInt("ItemInfo", "ItemID", i.ToString());
            Debug.Log("itemId：" + itemId);

            var posseCount = takeData.TakeInt("ItemInfo", "PossessionCount", itemId.ToString());
            Debug.Log("posseCount" + posseCount);

            Debug.Log("所持アイテムリスト_itemId: " + itemId + "、所持数_posseCount" + posseCount);
        }
    }





    public void OnTap_haveShopList()
    {
    }



    //=====================================
    // debug スライダーTimeScale
    //=====================================


    [SerializeField]
    Scrollbar scrollbar_TimeScale;

    /// <summary>
    /// Restores the saved slider value, defaulting to 1.0, and applies it.
    /// </summary>
    void SetTimeScale()
    {
        var timeScale = PlayerPrefs.GetFloat("debug_timeScale", 1.0f);
        scrollbar_TimeScale.value = timeScale;
        SetTimeScale(timeScale);
    }

    /// <summary>
    /// Reads the scrollbar value rather than the passed argument.
    /// </summary>
    public void OnValueChanged_TimeScale(float timeScale)
    {
        SetTimeScale(scrollbar_TimeScale.value);
    }

    /// <summary>
    /// The 0 to 1 scrollbar value is scaled by ten, so 0.1 gives normal speed and 0.5 five times
    /// normal; the unscaled value is what gets saved.
    /// </summary>
    void SetTimeScale(float timeScale)
    {
        Time.timeScale = timeScale * 10.0f;
        PlayerPrefs.SetFloat("debug_timeScale", timeScale);
    }

    void ResetTimeScale()
    {
        Time.timeScale = 1.0f;
        PlayerPrefs.DeleteKey("debug_timeScale");
    }


    public void GoGachaEffectScene()
    {
        Debug.Log("ガチャ演出シーンに移動します");
        LoadSceneDataManager.Instance.LoadScene("GachaEffect");
    }

    [SerializeField]
    GameObject m_curtain;

    /// <summary>
    /// カーテンを表示するか
    /// </summary>
    public void SetActivationItem(bool flag)
    {
        Debug.Log("current curtain state " + flag);
        // Calls SetActive only when the state actually changes.
        if (m_curtain.activeSelf != flag)
        {
            m_curtain.SetActive(flag);
        }
    }
}
