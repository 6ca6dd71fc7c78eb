/*
 * Runs a shop screen. Opening it toggles the configured objects, plays a voice and a sound, then
 * rebuilds one scroll list of ShopItem objects per shop from the data tables loaded through the
 * shop list API. Tab buttons switch which list and which currency balance are shown, and _shopIDs
 * turns a tab index into a shop ID. Tapping an item opens either an info window or a purchase
 * window whose quantity stepper is capped by stock and by balance divided by price. Confirming
 * calls the buy API and then refreshes that item's stock, the balance text and the
 * owned-background data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using fentaNor;
using AudioSystem;
using Data;
using V2Load;

/// <summary>
/// Every list field indexed by shop tab (_shopTabButton, both tab sprite lists, _productScrollView
/// and _productScrollViewContent) is read with the position of a shop in ShopListInfo, so their
/// order must match the shop order.
/// </summary>
public class ItemShopManager : MonoBehaviour
{
    /// <summary>
    /// OpenWindow switches these off and switches the _appear objects on.
    /// </summary>
    [SerializeField]
    private List<GameObject> _disappear;

    [SerializeField]
    private List<GameObject> _appear;

    //ショップタブボタン
    [SerializeField]
    private List<GameObject> _shopTabButton;
    /// <summary>
    /// The normal and selected sprites are read with the same tab index as _shopTabButton, so a tab
    /// can be restored or highlighted by index alone.
    /// </summary>
    [SerializeField]
    private List<Sprite> _shopTabButtonSprite;
    [SerializeField]
    private List<Sprite> _shopTabSelectedButtonSprite;

    //アイテムプレハブ
    [SerializeField]
    private ShopItem _shopItemPrefab;

    //商品スクロールビューのオブジェクト
    [SerializeField]
    private List<GameObject> _productScrollView;
    //商品スクロールビューのコンテンツ部分
    [SerializeField]
    private List<Transform> _productScrollViewContent;

    //現在の所持通貨表示用
    [SerializeField]
    private Text _moneyTypeText;
    [SerializeField]
    private Text _moneyNumText;

    //****商品購入ウィンドウ****
    [SerializeField]
    private GameObject _purchaseObject;
    [SerializeField]
    private SystemWindow _purchaseWindow;
    [SerializeField]
    private Image _purchaseWindowIcon;
    [SerializeField]
    private Image _purchaseWindowIconFrame;
    [SerializeField]
    private Text _purchaseWindowProductName;
    [SerializeField]
    private Text _purchaseWindowProductName2;
    [SerializeField]
    private Text _purchaseWindowProductNum;
    [SerializeField]
    private Text _purchaseWindowMoneyName;
    [SerializeField]
    private Text _purchaseWindowMoneyNum;
    [SerializeField]
    private Text _purchaseWindowSelectedNum;
    [SerializeField]
    private Button _purchaseWindowOKButton;
    //****

    //****商品詳細情報ウィンドウ****
    [SerializeField]
    private SystemWindow _infoWindow;
    [SerializeField]
    private Image _infoWindowIcon;
    [SerializeField]
    private Image _infoWindowIconFrame;
    [SerializeField]
    private Text _infoWindowProductName;
    [SerializeField]
    private Text _infoWindowProductDesc;
    //****

    //****購入完了ウィンドウ****
    [SerializeField]
    private SystemWindow _purchaseCompleteWindow;
    //****

    [SerializeField]
    private PlayerRankController _playerRankController;

    //通貨アイコン
    [SerializeField]
    private Sprite _pieceIconSprite;
    [SerializeField]
    private Sprite _rarePieceIconSprit;
    /// <summary>
    /// Not serialized. It is filled asynchronously during the first Setup when a shop is paid in
    /// event points, and it stays null until that load completes.
    /// </summary>
    private Sprite _eventIconSprite;

    //選択しているショップ
    private int _selectedShopIdx = 0;

    //選択している数
    private int _selectedItemNum = 1;

    //選択している商品のID
    private int _selectedProductId = 0;

    //ボタンが長押しされているか
    private bool pButtonClicked = false;   //プラスボタン
    private bool p10ButtonClicked = false; //プラス10ボタン
    private bool mButtonClicked = false;   //マイナスボタン
    private bool m10ButtonClicked = false; //マイナス10ボタン

    /// <summary>
    /// OnClickBackButton toggles these two arrays to show the home screen again, except when it
    /// returns to the event top instead.
    /// </summary>
    [SerializeField]
    private GameObject[] _backButtonDisappearObj;
    [SerializeField]
    private GameObject[] _backButtonAppearObj;

    //購入上限数
    private int _purchaseLimitCount = 0;
    //所持金
    private int _currentMoney = 0;
    //アイテムの値段
    private int _itemPrice = 0;
    //持っている数
    private int _possessItemNum = 0;

    /// <summary>
    /// Counts the frames a stepper button has been held. Update advances it, and each
    /// End...LongClick method resets it to 0.
    /// </summary>
    private int span = 0;

    //進化素材の数を表示するかどうか
    private bool _showNum = false;

    //一度初期化したかどうか
    private bool _isInitialized = false;

    //商品リスト
    private Dictionary<int, Dictionary<int, ShopItem>> _productObjects = new Dictionary<int, Dictionary<int, ShopItem>>();
    //ショップのインデックスとIDの紐づけ
    private Dictionary<int, int> _shopIDs = new Dictionary<int, int>();

    //ショップ内の商品数
    private int _shopItemCount = 0;

    //所持背景IDリスト
    private HashSet<int> _myBGIDList = new HashSet<int>();

    /// <summary>
    /// Set to false when OpenWindow starts and to true only at the end of SetupItems. Anything
    /// polling IsFinishedSetup therefore waits through the API calls and the first sprite preload.
    /// </summary>
    private bool _finishedSetup = false;

    /// <summary>
    /// Resets the setup flag and toggles the screen objects. It then starts the rebuild, activates
    /// this object and requests the shop voice and the open sound, each of which plays when its
    /// clip has loaded.
    /// </summary>
    public void OpenWindow()
    {
        _finishedSetup = false;

        foreach (var obj in _disappear) obj.SetActive(false);
        foreach (var obj in _appear) obj.SetActive(true);

        // Setup runs on MenuSceneManager's coroutine runner and only runs synchronously up to its
        // first yield, the shop list call. Its later StartCoroutine on this component is therefore
        // reached after the next line has activated the object.
        MenuSceneManager.Instance.StartCoroutine(Setup());

        gameObject.SetActive(true);

        //カードのボイスを再生
        int randomNum = Random.Range(0, 5);
        // randomNum is 0 to 4 because the int overload of Random.Range excludes the upper bound.
        // The lookup chain goes from that entry to the member, then to its card and then to the
        // character ID, which selects the voice file; the voice ID is fixed at 1.
        int memberId = TotalDataManager.Instance.TakeData.TakeInt("PartyStatusInfo", "MemberCardUID", "Favorite", "1", randomNum.ToString());
        int cardId = TotalDataManager.Instance.TakeData.TakeInt("CardStatusInfo", "CharacterCardID", memberId.ToString());
        int voiceId = 1;
        int character_id = TotalDataManager.Instance.TakeData.TakeInt("CardTableData", "CharaID", cardId.ToString());
        string fileName = AudioManager.GetVoiceFileName(VoiceCategories.MENU_SHOP, character_id, voiceId);
        V2ResourceManager.Instance.GetObject(fileName, (o) =>
        {
            AudioManager.Instance.PlayVoice((AudioClip)o);
        });

        //タップSEを再生
        V2ResourceManager.Instance.GetObject("menu_open_se", (o) =>
        {
            AudioManager.Instance.PlaySe((AudioClip)o);
        });
    }

    /// <summary>
    /// Polled from outside to learn whether the current open has finished building the lists.
    /// </summary>
    public bool IsFinishedSetup()
    {
        return _finishedSetup;
    }

    /// <summary>
    /// Destroys the previous ShopItem objects so each open rebuilds from fresh data, hides the
    /// third tab until SetupItems finds an event-point shop, and waits for the shop list API. Only
    /// on the first open does it also fetch player item, event and background data and preload
    /// every product's icon and frame sprite. In that case SetupItems runs from the preload
    /// callback; on later opens it is called straight away.
    /// </summary>
    private IEnumerator Setup()
    {
        //生成してある商品を削除
        foreach (var pair in _productObjects)
        {
            foreach (var item in pair.Value)
            {
                Destroy(item.Value.gameObject);
            }
        }
        // Emptying the dictionary is needed because SetupItems only adds a shop's entry when its
        // key is absent, so stale entries would keep pointing at destroyed objects.
        _productObjects.Clear();

        //ピースジェムショップを非表示
        _shopTabButton[2].SetActive(false);

        yield return MenuSceneManager.Instance.StartCoroutine(TotalDataManager.Instance.CallAPI.CallShopListAPI());

        if (_isInitialized == false)
        {
            List<string> Params = new List<string>();
            Params.Add("item");
            Params.Add("event");
            Params.Add("background");
            // This call goes through this component's StartCoroutine rather than
            // MenuSceneManager's, so this object must be active here.
            yield return StartCoroutine(TotalDataManager.Instance.CallAPI.CallPlayerAPI(Params));

            List<string> iconFileList = new List<string>();

            int shopCount = TotalDataManager.Instance.TakeData.TakeInt("ShopListInfo", "ShopCount");
            for (int shopIdx = 0; shopIdx < shopCount; ++shopIdx)
            {
                int shopId = TotalDataManager.Instance.TakeData.TakeInt("ShopListInfo", "ShopID", shopIdx.ToString());

                int productCount = TotalDataManager.Instance.TakeData.TakeInt("ShopProductListInfo", "ShopProductCount", shopId.ToString());
                for (int productIdx = 0; productIdx < productCount; ++productIdx)
                {
                    int productId = TotalDataManager.Instance.TakeData.TakeInt("ShopProductListInfo", "ShopProductID", shopId.ToString(), productIdx.ToString());

                    string iconFileName = TotalDataManager.Instance.TakeData.Take("ShopProductTableData", "IconFileName", productId.ToString());
                    string iconFrameFileName = TotalDataManager.Instance.TakeData.Take("ShopProductTableData", "IconFrameFileName", productId.ToString());

                    iconFileList.Add(iconFileName);
                    iconFileList.Add(iconFrameFileName);
                }

                //通貨がイベントポイントであった場合の処理
                int costType = TotalDataManager.Instance.TakeData.TakeInt("ShopTableData", "CostType", shopId.ToString());
                // The currency icon for an event-point shop is named from the shop's CostID, and
                // the sprite arrives asynchronously in _eventIconSprite.
                if (costType == (int)ShopCostType.EVENT_POINT)
                {
                    string costId = TotalDataManager.Instance.TakeData.Take("ShopTableData", "CostID", shopId.ToString());
                    string eventIconFileName = $"event_{costId}_currency";
                    V2ResourceManager.Instance.GetSprite(eventIconFileName, (s) => { _eventIconSprite = s; });
                }
            }

            // SetupItems waits until all listed sprites have loaded. _isInitialized is set right
            // after the request, not when the callback fires, so a reopen during the load takes
            // the else branch.
            V2ResourceManager.Instance.LoadAllSpritesbyList(0, iconFileList, () => { SetupItems(); }, true);

            _isInitialized = true;
        }
        else
        {
            SetupItems();
        }
    }

    /// <summary>
    /// Walks every shop in ShopListInfo, records its tab index and shop ID, and skips shops whose
    /// Status is 0. For each open product it creates a ShopItem under that tab's scroll content,
    /// leaving out products with Status "0" and background products already owned. Each item gets
    /// the shop's balance, its currency icon and callbacks into OpenPurchaseWindow and
    /// OpenInfoWindow. It is stored in _productObjects under shop ID and product ID so a purchase
    /// can update its stock.
    /// </summary>
    private void SetupItems()
    {
        int shopCount = TotalDataManager.Instance.TakeData.TakeInt("ShopListInfo", "ShopCount");

        for (int shopIdx = 0; shopIdx < shopCount; ++shopIdx)
        {
            int shopId = TotalDataManager.Instance.TakeData.TakeInt("ShopListInfo", "ShopID", shopIdx.ToString());

            //商品購入API用
            if (!_shopIDs.ContainsKey(shopIdx))
            {
                // The pair is added only once, so on later opens the first shop ID recorded for an
                // index is kept. It is recorded before the Status check, so closed shops still
                // have an entry.
                _shopIDs.Add(shopIdx, shopId);
            }

            //ショップのステータス
            int shopStatus = TotalDataManager.Instance.TakeData.TakeInt("ShopTableData", "Status", shopId.ToString());

            Debug.Log("shopID : " + shopId + " shopStatus : " + shopStatus);

            // A closed shop gets no items and no _productObjects entry, but its tab index still
            // maps to its ID.
            if (shopStatus == 0) { Debug.Log("shop closed : " + shopId); continue; }

            string openedTime = TotalDataManager.Instance.TakeData.Take("ShopTableData", "OpenedTime", shopId.ToString());
            string closedTime = TotalDataManager.Instance.TakeData.Take("ShopTableData", "ClosedTime", shopId.ToString());

            Debug.Log("openedTime = " + openedTime);
            Debug.Log("closedTime = " + closedTime);

            string shopName = TotalDataManager.Instance.TakeData.Take("ShopTableData", "ShopName", shopId.ToString());

            Debug.Log("shopName = " + shopName + " ID : " + shopId);

            //ショップボタンを表示するかどうか
            int costType = TotalDataManager.Instance.TakeData.TakeInt("ShopTableData", "CostType", shopId.ToString());
            // One open event-point shop is enough to show the third tab again after Setup hid it.
            if (costType == (int)ShopCostType.EVENT_POINT)
            {
                _shopTabButton[2].SetActive(true);
            }

            // Balance and icon are read once per shop and handed to every item. GetMoneyNum relies
            // on the _shopIDs entry added above.
            int moneyNum = GetMoneyNum(shopIdx);
            Sprite moneyIcon = GetMoneyIconSprite(shopIdx);

            //商品IDのリスト
            Dictionary<int, ShopItem> productIds = new Dictionary<int, ShopItem>();

            int productNum = TotalDataManager.Instance.TakeData.TakeInt("ShopProductListInfo", "ShopProductCount", shopId.ToString());
            Debug.Log("ProductNum = " + productNum);

            //商品数だけ生成
            for (int shopProductIdx = 0; shopProductIdx < productNum; ++shopProductIdx)
            {
                //商品のIDを取得
                int productId = TotalDataManager.Instance.TakeData.TakeInt("ShopProductListInfo", "ShopProductID", shopId.ToString(), shopProductIdx.ToString());

                //商品のステータスを取得
                string productStatus = TotalDataManager.Instance.TakeData.Take("ShopProductTableData", "Status", productId.ToString());
                // Status is compared as a string here, so only the exact text "0" hides a product.
                if (productStatus == "0") { Debug.Log("productClosed : " + productId); continue; }

                //既に持っている背景画像は表示しない
                bool isBackgroundImage = IsBackgroundImage(productId);
                if (isBackgroundImage == true)
                {
                    if (CheckHasBackgroundImage(productId) == true)
                    {
                        Debug.Log("have background : " + productId);
                        continue;
                    }
                }

                // The item is parented under the content object at this tab index.
                ShopItem _obj = Instantiate(_shopItemPrefab, _productScrollViewContent[shopIdx]);

                string iconFileName = TotalDataManager.Instance.TakeData.Take("ShopProductTableData", "IconFileName", productId.ToString());
                string iconFraneFileName = TotalDataManager.Instance.TakeData.Take("ShopProductTableData", "IconFrameFileName", productId.ToString());
                // Icon and frame load in separate coroutines, so an item can appear before its
                // images are set.
                MenuSceneManager.Instance.StartCoroutine(V2ResourceManager.Instance.LoadImageToImage(iconFileName, _obj.IconImage));
                MenuSceneManager.Instance.StartCoroutine(V2ResourceManager.Instance.LoadImageToImage(iconFraneFileName, _obj.IconFrameImage));

                _obj.Setup(shopId, productId, moneyNum, moneyIcon,
                           (int id, int stock) => { OpenPurchaseWindow(id, stock); },
                           (id) => { OpenInfoWindow(id); });

                // If a product ID repeats within a shop, both objects are created but only the
                // first is stored, so only that one receives stock updates after a purchase.
                if (!productIds.ContainsKey(productId))
                {
                    productIds.Add(productId, _obj);
                }
            }

            if (!_productObjects.ContainsKey(shopId))
            {
                _productObjects.Add(shopId, productIds);
            }
        }

        // Only the balance number is refreshed here; _moneyTypeText is set by
        // OnClickShopTabButton.
        _moneyNumText.text = GetMoneyNum(_selectedShopIdx).ToString();

        _finishedSetup = true;
    }

    /// <summary>
    /// Adds every owned background ID without clearing the set first. The HashSet ignores IDs
    /// already present, so calling it again after a purchase simply adds the new ID.
    /// </summary>
    private void SetupMyBGIDList()
    {
        int count = TotalDataManager.Instance.TakeData.TakeInt("PlayerBGInfo", "MyBgCount");
        for (int i = 0; i < count; ++i)
        {
            int bgID = TotalDataManager.Instance.TakeData.TakeInt("PlayerBGInfo", "MyBgID", i.ToString());
            _myBGIDList.Add(bgID);
        }
    }

    /// <summary>
    /// A product counts as a background only when its reward has fewer than two drop entries and
    /// entry 1 has type BACKGROUND_SET. A reward with two or more entries always returns false.
    /// </summary>
    private bool IsBackgroundImage(int productID)
    {
        int rewardID = TotalDataManager.Instance.TakeData.TakeInt("ShopProductTableData", "RewardID", productID.ToString());
        int sequenceNoCount = TotalDataManager.Instance.TakeData.TakeInt("DropTableData", "SequenceNoCount", rewardID.ToString());

        if (sequenceNoCount >= 2) return false;

        int dropTypeCode = TotalDataManager.Instance.TakeData.TakeInt("DropTableDataByGroupIDandNo", "DropTypeCode", rewardID.ToString(), (1).ToString());

        if (dropTypeCode == (int)DropCategories.BACKGROUND_SET) return true;

        return false;
    }

    /// <summary>
    /// Loads owned backgrounds on first use. An empty set also means "not loaded", so a player
    /// owning none reloads on every call. Returns true only for a single-entry background reward
    /// whose target ID is owned, e.g. entry 1 targets background 12 and 12 is in _myBGIDList.
    /// </summary>
    private bool CheckHasBackgroundImage(int productID)
    {
        if (_myBGIDList.Count == 0) SetupMyBGIDList();

        int rewardID = TotalDataManager.Instance.TakeData.TakeInt("ShopProductTableData", "RewardID", productID.ToString());
        int sequenceNoCount = TotalDataManager.Instance.TakeData.TakeInt("DropTableData", "SequenceNoCount", rewardID.ToString());

        if (sequenceNoCount >= 2) return false;

        int dropTypeCode = TotalDataManager.Instance.TakeData.TakeInt("DropTableDataByGroupIDandNo", "DropTypeCode", rewardID.ToString(), (1).ToString());

        if (dropTypeCode == (int)DropCategories.BACKGROUND_SET)
        {
            int targetID = TotalDataManager.Instance.TakeData.TakeInt("DropTableDataByGroupIDandNo", "TargetID", rewardID.ToString(), (1).ToString());
            Debug.Log("backgroundID : " + targetID);
            if (_myBGIDList.Contains(targetID))
            {
                return true;
            }
        }

        return false;
    }

    //ショップタブのボタンがクリックされた時
    //ボタンを選択状態にして該当の商品スクロールビューを表示する
    public void OnClickShopTabButton(int idx)
    {
        // Tapping the current tab again does nothing, not even a sound. The old tab's view is
        // hidden and its normal sprite restored before the new tab is shown, and _selectedShopIdx
        // is updated last because the restore step reads the old index.
        if (idx != _selectedShopIdx)
        {
            _productScrollView[_selectedShopIdx].SetActive(false);
            _shopTabButton[_selectedShopIdx].GetComponent<Image>().sprite = _shopTabButtonSprite[_selectedShopIdx];

            _productScrollView[idx].SetActive(true);
            _shopTabButton[idx].GetComponent<Image>().sprite = _shopTabSelectedButtonSprite[idx];

            _moneyTypeText.text = GetMoneyTypeString(idx);
            _moneyNumText.text = GetMoneyNum(idx).ToString();

            _selectedShopIdx = idx;

            V2ResourceManager.Instance.GetObject("tap_small_se", (o) =>
            {
                AudioManager.Instance.PlaySe((AudioClip)o);
            });
        }
    }

    //商品の購入ウィンドウを開く
    private void OpenPurchaseWindow(int productID, int stock)
    {
        // Fills the purchase window for one product and resets the quantity to 1.
        // OnClickPurchaseOKButton later buys _selectedProductId from the shop of the current tab,
        // while the stock argument only feeds the limit calculation below.
        Debug.Log("productID : " + productID);
        _selectedProductId = productID;

        //アイコン画像の読み込み
        string iconFileName = TotalDataManager.Instance.TakeData.Take("ShopProductTableData", "IconFileName", productID.ToString());
        string iconFraneFileName = TotalDataManager.Instance.TakeData.Take("ShopProductTableData", "IconFrameFileName", productID.ToString());
        MenuSceneManager.Instance.StartCoroutine(V2ResourceManager.Instance.LoadImageToImage(iconFileName, _purchaseWindowIcon));
        MenuSceneManager.Instance.StartCoroutine(V2ResourceManager.Instance.LoadImageToImage(iconFraneFileName, _purchaseWindowIconFrame));

        // Balance and price are cached so the stepper buttons and ChangeProductAndMoneyNumText can
        // recompute without reading the tables again.
        _currentMoney = GetMoneyNum(_selectedShopIdx);

        _itemPrice = TotalDataManager.Instance.TakeData.TakeInt("ShopProductTableData", "CostCount", productID.ToString());

        _selectedItemNum = 1;

        //進化素材だった場合の処理
        int rewardId = TotalDataManager.Instance.TakeData.TakeInt("ShopProductTableData", "RewardID", productID.ToString());

        int sequenceNoCount = TotalDataManager.Instance.TakeData.TakeInt("DropTableData", "SequenceNoCount", rewardId.ToString());
        // Owned counts are shown only for single-entry rewards, and the loop below also clears
        // _showNum if an entry is not an ITEM.
        if (sequenceNoCount >= 2)
        {
            _showNum = false;
        }
        else
        {
            _showNum = true;
        }

        Debug.Log("sequenceNoCount : " + sequenceNoCount);

        // Drop entries are numbered from 1, hence i + 1. _shopItemCount and _possessItemNum end up
        // holding the last entry's values. When an entry is not an ITEM, _possessItemNum keeps its
        // earlier value and _showNum goes false, which blanks the owned-count text.
        for (int i = 0; i < sequenceNoCount; ++i)
        {
            int dropTypeCode = TotalDataManager.Instance.TakeData.TakeInt("DropTableDataByGroupIDandNo", "DropTypeCode", rewardId.ToString(), (i + 1).ToString());

            string targetId = TotalDataManager.Instance.TakeData.Take("DropTableDataByGroupIDandNo", "TargetID", rewardId.ToString(), (i + 1).ToString());

            int targetCount = TotalDataManager.Instance.TakeData.TakeInt("DropTableDataByGroupIDandNo", "TargetCount", rewardId.ToString(), (i + 1).ToString());

            Debug.Log("dropTypeCode : " + dropTypeCode);
            Debug.Log("targetID : " + targetId);
            Debug.Log("targetCount : " + targetCount);

            //1回の購入で増える数
            _shopItemCount = targetCount;

            if (dropTypeCode == (int)DropCategories.ITEM)
            {
                _possessItemNum = TotalDataManager.Instance.TakeData.TakeInt("ItemInfo", "PossessionCount", targetId.ToString());
            }
            else
            {
                _showNum = false;
            }
        }

        Debug.Log("possessItemNum : " + _possessItemNum);
        Debug.Log("iconFileName : " + iconFileName);

        //個数セレクトの初期化
        _purchaseWindowSelectedNum.text = "1";

        //***購入上限数の計算***

        //その商品の購入上限数
        int itemPurchaseLimitCount = TotalDataManager.Instance.TakeData.TakeInt("ShopProductTableData", "PurchaseLimitCount", productID.ToString());

        // shopLimitCount is balance divided by price using integer division, e.g. 1000 / 300 = 3,
        // and a price of 0 or less gives int.MaxValue. When the product's PurchaseLimitCount is 0
        // only that figure applies; otherwise the smaller of stock and shopLimitCount wins, e.g.
        // stock 2 with 3 affordable gives 2. With a limit of 0 the quantity still shows 1, and the
        // price check then disables OK.
        Debug.Log("shopStock " + stock);

        //所持金と比較して購入上限値を算出
        int shopLimitCount = _itemPrice > 0 ? (int)_currentMoney / _itemPrice : int.MaxValue;

        //商品ごとの上限がない場合
        if (itemPurchaseLimitCount == 0)
        {
            //所持金での購入上限のみになる
            _purchaseLimitCount = shopLimitCount;
        }
        else//ある場合
        {
            //商品ごとの上限が所持金での購入上限よりも小さい場合
            if (stock < shopLimitCount)
            {
                //商品ごとの上限が購入上限値になる
                _purchaseLimitCount = stock;
            }
            else//それ以上の場合
            {
                //所持金での購入上限のみになる
                _purchaseLimitCount = shopLimitCount;
            }
        }

        //商品名の登録
        string productName = TotalDataManager.Instance.TakeData.Take("ShopProductTableData", "ProductName", productID.ToString());

        _purchaseWindowProductName.text = productName;
        // The second name label is blanked whenever owned counts are hidden.
        _purchaseWindowProductName2.text = _showNum == true ? productName : string.Empty;

        _purchaseWindowMoneyName.text = GetMoneyTypeString(_selectedShopIdx);

        // Must run after price, balance, owned count, units per purchase and _showNum are set,
        // because it builds the texts and the OK state from them.
        ChangeProductAndMoneyNumText();

        // _purchaseObject stays active until the close callback of either the purchase window or
        // the completion window turns it off.
        _purchaseObject.SetActive(true);

        _purchaseWindow.Open();

        //タップSEを再生
        V2ResourceManager.Instance.GetObject("menu_open_se", (o) =>
        {
            AudioManager.Instance.PlaySe((AudioClip)o);
        });
    }

    /// <summary>
    /// Loads icon and frame asynchronously and fills the name and description from
    /// ShopProductTableData. It stores no selection, so it leaves the purchase window's state
    /// untouched.
    /// </summary>
    private void OpenInfoWindow(int productID)
    {
        //アイコン画像の読み込み
        string iconFileName = TotalDataManager.Instance.TakeData.Take("ShopProductTableData", "IconFileName", productID.ToString());
        MenuSceneManager.Instance.StartCoroutine(V2ResourceManager.Instance.LoadImageToImage(iconFileName, _infoWindowIcon));

        string iconFraneFileName = TotalDataManager.Instance.TakeData.Take("ShopProductTableData", "IconFrameFileName", productID.ToString());
        MenuSceneManager.Instance.StartCoroutine(V2ResourceManager.Instance.LoadImageToImage(iconFraneFileName, _infoWindowIconFrame));

        //商品名とdescの登録
        string productName = TotalDataManager.Instance.TakeData.Take("ShopProductTableData", "ProductName", productID.ToString());

        string productDesc = TotalDataManager.Instance.TakeData.Take("ShopProductTableData", "ProductDesc", productID.ToString());

        _infoWindowProductName.text = productName;

        _infoWindowProductDesc.text = productDesc;

        _infoWindow.Open();

        //タップSEを再生
        V2ResourceManager.Instance.GetObject("menu_open_se", (o) =>
        {
            AudioManager.Instance.PlaySe((AudioClip)o);
        });
    }

    //購入OKが押された時
    public void OnClickPurchaseOKButton()
    {
        _purchaseWindow.Close();

        // The purchase window closes without the callback that hides _purchaseObject, so that
        // object stays active until OnClickCompleteWindowCloseButton. The shop ID comes from the
        // current tab through _shopIDs, and the count comes from the stepper.
        MenuSceneManager.Instance.StartCoroutine(BuyProduct(_shopIDs[_selectedShopIdx], _selectedProductId, _selectedItemNum));
    }

    /// <summary>
    /// Waits for the buy API, and any nonzero APIErrorCode ends the coroutine before any flag or
    /// text changes. On success it flags the card list for reloading, opens the completion window,
    /// passes the bought count to the item's UpdateStock, re-reads the balance and updates the
    /// player rank display.
    /// </summary>
    private IEnumerator BuyProduct(int shopId, int productId, int purchaseCount)
    {
        Debug.Log("shopId " + shopId);
        Debug.Log("productId " + productId);
        Debug.Log("purchaseCount " + purchaseCount);

        //購入APIを呼ぶ
        yield return MenuSceneManager.Instance.StartCoroutine(
            TotalDataManager.Instance.CallAPI.CallShopBuyAPI(shopId, productId, purchaseCount)
        );

        if (ErrorManager.Instance.APIErrorCode != 0)
        {
            yield break;
        }

        LoadSceneDataManager.Instance.callCardListApi = true;

        _purchaseCompleteWindow.Open();

        // Indexes by shop ID and then product ID; the Dictionary indexer throws if either was not
        // stored by SetupItems.
        _productObjects[shopId][productId].UpdateStock(purchaseCount);
        _moneyNumText.text = GetMoneyNum(_selectedShopIdx).ToString();

        StartCoroutine(_playerRankController.UpdateUserRankShortNotCallAPI());

        // A bought background stays listed for now. Only MenuSceneManager's flag is set and the
        // owned set gains the new ID, so CheckHasBackgroundImage hides the item on the next
        // rebuild.
        if (IsBackgroundImage(productId) == true)
        {
            MenuSceneManager.Instance.BuyBackgroundImage = true;
            SetupMyBGIDList();
        }

        //タップSEを再生
        V2ResourceManager.Instance.GetObject("menu_open_se", (o) =>
        {
            AudioManager.Instance.PlaySe((AudioClip)o);
        });
    }

    //購入ウィンドウの閉じるボタンが押された時
    public void OnClickPurchaseCloseButton()
    {
        // Hiding _purchaseObject waits for the window's close callback.
        _purchaseWindow.Close(() => {
            _purchaseObject.SetActive(false);
        });

        //キャンセルSEを再生
        V2ResourceManager.Instance.GetObject("cancel_se", (o) =>
        {
            AudioManager.Instance.PlaySe((AudioClip)o);
        });
    }

    //商品購入完了ウィンドウの閉じるボタンが押されたら
    public void OnClickCompleteWindowCloseButton()
    {
        // Closes the completion window and then hides _purchaseObject, which has stayed active
        // since OK was pressed.
        _purchaseCompleteWindow.Close(() => {
            _purchaseObject.SetActive(false);
        });

        //タップSEを再生
        V2ResourceManager.Instance.GetObject("tap_small_se", (o) =>
        {
            AudioManager.Instance.PlaySe((AudioClip)o);
        });
    }

    //商品詳細情報ウィンドウの閉じるボタンが押された時
    public void OnClickInfoWindowCloseButton()
    {
        _infoWindow.Close();

        //キャンセルSEを再生
        V2ResourceManager.Instance.GetObject("cancel_se", (o) =>
        {
            AudioManager.Instance.PlaySe((AudioClip)o);
        });
    }

    //+ボタンが押された時
    public void OnClickPlusButton()
    {
        // Increments only while below _purchaseLimitCount. At the limit nothing happens and no
        // sound plays.
        if(_selectedItemNum < _purchaseLimitCount)
        {
            ++_selectedItemNum;

            ChangeProductAndMoneyNumText();

            //選択SEを再生
            V2ResourceManager.Instance.GetObject("slide_se", (o) =>
            {
                AudioManager.Instance.PlaySe((AudioClip)o);
            });
        }
    }

    //+ボタンが長押しされている時
    public void BeginPlusButtonLongClick()
    {
        // Repeating starts only if the count can still rise. Update then calls OnClickPlusButton,
        // which stops at the limit by itself.
        if (_selectedItemNum < _purchaseLimitCount)
        {
            pButtonClicked = true;
        }
    }

    //+ボタンを離した時
    public void EndPlusButtonLongClick()
    {
        // Resetting span makes the next hold wait the full initial delay again.
        pButtonClicked = false;
        span = 0;
    }

    //+10ボタンが押された時
    public void OnClickPlus10Button()
    {
        if (_selectedItemNum < _purchaseLimitCount)
        {
            // Clamped to the limit, e.g. 5 with a limit of 12 becomes 15 and then 12.
            _selectedItemNum += 10;
            if (_selectedItemNum > _purchaseLimitCount)
            {
                _selectedItemNum = _purchaseLimitCount;
            }

            ChangeProductAndMoneyNumText();

            //選択SEを再生
            V2ResourceManager.Instance.GetObject("slide_se", (o) =>
            {
                AudioManager.Instance.PlaySe((AudioClip)o);
            });
        }
    }

    //+10ボタンが長押しされている時
    public void BeginPlus10ButtonLongClick()
    {
        // Sets the held flag only while the count is below the limit; Update then repeats
        // OnClickPlus10Button.
        if (_selectedItemNum < _purchaseLimitCount)
        {
            p10ButtonClicked = true;
        }
    }

    //+10ボタンを離した時
    public void EndPlus10ButtonLongClick()
    {
        p10ButtonClicked = false;
        span = 0;
    }

    //-ボタンが押された時
    public void OnClickMinusButton()
    {
        // The quantity never goes below 1.
        if (_selectedItemNum > 1)
        {
            --_selectedItemNum;

            ChangeProductAndMoneyNumText();

            //選択SEを再生
            V2ResourceManager.Instance.GetObject("slide_se", (o) =>
            {
                AudioManager.Instance.PlaySe((AudioClip)o);
            });
        }
    }

    //-ボタンが長押しされている時
    public void BeginMinusButtonLongClick()
    {
        // Sets the held flag only while the count is above 1; Update then repeats
        // OnClickMinusButton.
        if (_selectedItemNum > 1)
        {
            mButtonClicked = true;
        }
    }

    //-ボタンを離した時
    public void EndMinusButtonLongClick()
    {
        mButtonClicked = false;
        span = 0;
    }

    //-10ボタンが押された時
    public void OnClickMinus10Button()
    {
        if (_selectedItemNum > 1)
        {
            // Clamped at 1, e.g. 7 becomes -3 and then 1.
            _selectedItemNum -= 10;
            if (_selectedItemNum < 1)
            {
                _selectedItemNum = 1;
            }

            ChangeProductAndMoneyNumText();

            //選択SEを再生
            V2ResourceManager.Instance.GetObject("slide_se", (o) =>
            {
                AudioManager.Instance.PlaySe((AudioClip)o);
            });
        }
    }

    //-10ボタンが長押しされている時
    public void BeginMinus10ButtonLongClick()
    {
        // Sets the held flag only while the count is above 1; Update then repeats
        // OnClickMinus10Button.
        if (_selectedItemNum > 1)
        {
            m10ButtonClicked = true;
        }
    }

    //-10ボタンを離した時
    public void EndMinus10ButtonLongClick()
    {
        m10ButtonClicked = false;
        span = 0;
    }

    private void ChangeProductAndMoneyNumText()
    {
        // Remaining balance is balance minus quantity times price, e.g. 1000 − 3 × 300 = 100,
        // shown as "1000 → 100". A negative result is shown as 0 and disables OK. When owned
        // counts are shown, they go from owned to owned + quantity × units per purchase, e.g. 5 →
        // 5 + 3 × 2 = 11.
        int result = _currentMoney - (_selectedItemNum * _itemPrice);

        //選択個数の変更
        _purchaseWindowSelectedNum.text = _selectedItemNum.ToString();

        //所有数の変更
        _purchaseWindowProductNum.text = _showNum == true ? (_possessItemNum.ToString() + " → " + (_possessItemNum + (_selectedItemNum * _shopItemCount)).ToString()) : string.Empty;

        //所持金と買う時の必要金額を計算する

        _purchaseWindowMoneyNum.text = _currentMoney + " → " + (result >= 0 ? result.ToString() : "0"); ;

        //所持金より高い場合、OKを押せないようにする
        if (result < 0)
        {
            _purchaseWindowOKButton.interactable = false;
        }
        else
        {
            _purchaseWindowOKButton.interactable = true;
        }

        V2ResourceManager.Instance.GetObject("slide_se", (o) =>
        {
            AudioManager.Instance.PlaySe((AudioClip)o);
        });
    }

    /// <summary>
    /// Only one held button is handled per frame, in the order plus, minus, plus 10, minus 10. The
    /// first repeat fires when span passes 40, on the 41st frame of holding. Resetting span to 38
    /// then makes each further repeat fire every third frame, so the repeat rate follows the frame
    /// rate.
    /// </summary>
    private void Update()
    {
        //プラスボタンが押されている時
        if (pButtonClicked)
        {
            ++span;
            if (span > 40)
            {
                OnClickPlusButton();
                span = 38;
            }
        }
        else if (mButtonClicked)
        {
            ++span;
            if (span > 40)
            {
                OnClickMinusButton();
                span = 38;
            }
        }
        else if (p10ButtonClicked)
        {
            ++span;
            if (span > 40)
            {
                OnClickPlus10Button();
                span = 38;
            }
        }
        else if (m10ButtonClicked)
        {
            ++span;
            if (span > 40)
            {
                OnClickMinus10Button();
                span = 38;
            }
        }
    }

    //ホームに戻るボタンが押された時
    public void OnClickBackButton()
    {
        // The cancel sound plays in both branches. When MenuSceneManager marks a return to the
        // event top, the flag is cleared, PlayerPrefs key ToEventTop is set to 1 and the Studio
        // scene loads, skipping the home-object toggle.
        V2ResourceManager.Instance.GetObject("cancel_se", (o) =>
        {
            AudioManager.Instance.PlaySe((AudioClip)o);
        });

        //イベントトップから来ていたら
        if (MenuSceneManager.Instance.ReturnEventTop == true)
        {
            MenuSceneManager.Instance.ReturnEventTop = false;
            PlayerPrefs.SetInt("ToEventTop", 1);
            LoadSceneDataManager.Instance.LoadScene("Studio");
            return;
        }

        //ホーム画面を再表示
        foreach (var obj in _backButtonDisappearObj) obj.SetActive(false);
        foreach (var obj in _backButtonAppearObj) obj.SetActive(true);
    }

    //ショップの通貨の所持数を返す
    private int GetMoneyNum(int shopIdx)
    {
        // The tab index must already be in _shopIDs, which SetupItems fills, or the indexer
        // throws. Cost types map to a PlayerBasicInfo field, to an item's possession count by
        // CostID, or to a stamina value from the rank controller; any type not matched returns 0.
        int shopId = _shopIDs[shopIdx];

        int costType = TotalDataManager.Instance.TakeData.TakeInt("ShopTableData", "CostType", shopId.ToString());
        //ピース
        if (costType == (int)ShopCostType.PEACE)
        {
            return TotalDataManager.Instance.TakeData.TakeInt("PlayerBasicInfo", "Money1");
        }
        //レアピース
        else if (costType == (int)ShopCostType.RARE_PEACE)
        {
            return TotalDataManager.Instance.TakeData.TakeInt("PlayerBasicInfo", "Money2");
        }
        //クラウンスター
        else if (costType == (int)ShopCostType.CHITOSE_CANDY)
        {
            return TotalDataManager.Instance.TakeData.TakeInt("PlayerBasicInfo", "Money3");
        }
        //クラウンスター(有償)
        else if (costType == (int)ShopCostType.CHITOSE_CANDY_WITH_CHARGE)
        {
            return TotalDataManager.Instance.TakeData.TakeInt("PlayerBasicInfo", "Money3Paid");
        }
        //イベントポイント
        else if (costType == (int)ShopCostType.EVENT_POINT)
        {
            return TotalDataManager.Instance.TakeData.TakeInt("PlayerBasicInfo", "EventPoint");
        }
        //進化素材
        else if (costType == (int)ShopCostType.ITEM)
        {
            int costID = TotalDataManager.Instance.TakeData.TakeInt("ShopTableData", "CostID", shopId.ToString());
            return TotalDataManager.Instance.TakeData.TakeInt("ItemInfo", "PossessionCount", costID.ToString());
        }
        //IP
        else if (costType == (int)ShopCostType.IP)
        {
            return _playerRankController.GetG1Stamina();
        }
        //AP
        else if (costType == (int)ShopCostType.AP)
        {
            return _playerRankController.GetG2Stamina();
        }

        return 0;
    }

    //表示する通貨名を返す
    private string GetMoneyTypeString(int shopIdx)
    {
        // Uses the same index lookup as GetMoneyNum. Event-point names come from the event table
        // row for CostID and item names from ItemTableData, while unmatched types give an empty
        // string.
        int shopId = _shopIDs[shopIdx];

        int costType = TotalDataManager.Instance.TakeData.TakeInt("ShopTableData", "CostType", shopId.ToString());
        if (costType == (int)ShopCostType.PEACE)
        {
            return "ピース";
        }
        else if (costType == (int)ShopCostType.RARE_PEACE)
        {
            return "レアピース";
        }
        else if (costType == (int)ShopCostType.CHITOSE_CANDY)
        {
            return "クラウンスター";
        }
        else if (costType == (int)ShopCostType.CHITOSE_CANDY_WITH_CHARGE)
        {
            return "クラウンスター(有償)";
        }
        else if (costType == (int)ShopCostType.EVENT_POINT)
        {
            int eventID = TotalDataManager.Instance.TakeData.TakeInt("ShopTableData", "CostID", shopId.ToString());
            MST_Event_Table et = TotalDataManager.Instance.Table_Events;
            return et.LineData(eventID).event_point_name;
        }
        else if (costType == (int)ShopCostType.ITEM)
        {
            int costID = TotalDataManager.Instance.TakeData.TakeInt("ShopTableData", "CostID", shopId.ToString());
            return TotalDataManager.Instance.TakeData.Take("ItemTableData", "ItemName", costID.ToString());
        }
        //IP
        else if (costType == (int)ShopCostType.IP)
        {
            return "IP";
        }
        //AP
        else if (costType == (int)ShopCostType.AP)
        {
            return "AP";
        }

        return string.Empty;
    }

    //通貨アイコンのspriteを返す
    private Sprite GetMoneyIconSprite(int shopIdx)
    {
        // Only three cost types have icons, and the event sprite is whatever Setup's asynchronous
        // load has stored, possibly still null. Every other type returns null.
        int shopId = _shopIDs[shopIdx];

        int costType = TotalDataManager.Instance.TakeData.TakeInt("ShopTableData", "CostType", shopId.ToString());
        if (costType == (int)ShopCostType.PEACE)
        {
            return _pieceIconSprite;
        }
        else if (costType == (int)ShopCostType.RARE_PEACE)
        {
            return _rarePieceIconSprit;
        }
        else if (costType == (int)ShopCostType.CHITOSE_CANDY)
        {
            return null;
        }
        else if (costType == (int)ShopCostType.CHITOSE_CANDY_WITH_CHARGE)
        {
            return null;
        }
        else if (costType == (int)ShopCostType.EVENT_POINT)
        {
            return _eventIconSprite;
        }
        else if (costType == (int)ShopCostType.ITEM)
        {
            return null;
        }
        //IP
        else if (costType == (int)ShopCostType.IP)
        {
            return null;
        }
        //AP
        else if (costType == (int)ShopCostType.AP)
        {
            return null;
        }

        return null;
    }
}
