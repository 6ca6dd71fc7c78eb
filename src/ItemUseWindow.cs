/*
 * Runs a four-panel popup that spends one recovery item to restore one of two stamina values.
 * Setup reads the item's possession count and type parameters, picks IP or AP as the target, fills
 * every panel's text in advance, then activates the object and opens the detail panel. The use
 * button leads to the failure panel if stamina is already at or above its max, and to the confirm
 * panel otherwise. OK starts UseItem, which calls the recovery API, refreshes cached rank data,
 * runs the caller's callback and opens the completion panel. Each close handler turns the
 * GameObject off only from its panel's Close callback.
 */
using System.Collections;
using Data;
using fentaNor;
using AudioSystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using V2Load;

public class ItemUseWindow : MonoBehaviour
{
    [SerializeField]
    private SystemWindow _detailWindow;

    [SerializeField]
    private SystemWindow _confirmWindow;

    [SerializeField]
    private SystemWindow _completeWindow;

    [SerializeField]
    private SystemWindow _failureWindow;

    [SerializeField]
    private Image _detailWindowImage;

    [SerializeField]
    private Text _detailWindowName;

    [SerializeField]
    private Text _detailWindowDescription;

    [SerializeField]
    private Image _confirmWindowImage;

    [SerializeField]
    private Text _confirmWindowTitleText;

    [SerializeField]
    private Text _confirmWindowDescription;

    [SerializeField]
    private Text _confirmWindowItemName;

    [SerializeField]
    private Text _confirmWIndowItemNumBefore;

    [SerializeField]
    private Text _confirmWindowItemNumAfter;

    [SerializeField]
    private Text _confirmWindowParamName;

    [SerializeField]
    private Text _confirmWindowParamBefore;

    [SerializeField]
    private Text _confirmWindowParamAfter;

    [SerializeField]
    private Text _completeWindowText;

    [SerializeField]
    private Text _completeWindowTitleText;

    [SerializeField]
    private PlayerRankController _playerRankController;
    /// <summary>
    /// Kept by Setup so the OK handler can pass it to UseItem.
    /// </summary>
    private int _itemId;
    /// <summary>
    /// Taken from ItemTypeParam2 and only used to build the confirm panel's preview texts.
    /// </summary>
    private int _recoverNum;
    private bool _isIP; //IPを回復するときがtrue
    private UnityAction<int> _afterUseItemAction; //道具を使って何かのパラメータが変更された場合に行う処理

    /// <summary>
    /// Must run before any click handler, since they all read _isIP, _itemId and
    /// _afterUseItemAction set here.
    /// </summary>
    public void Setup(int itemId, string name, string description, UnityAction<int> afterUseItemAction)
    {
        _itemId = itemId;
        _afterUseItemAction = afterUseItemAction;

        //大事なデータを取得
        TotalDataTake takeData = TotalDataManager.Instance.TakeData;

        // Item data is keyed by the item id as a string.
        int possessionCount = takeData.TakeInt("ItemInfo", "PossessionCount", itemId.ToString());
		string itemTypeParam1 = takeData.Take("ItemTableData", "ItemTypeParam1", itemId.ToString(), null, null, null);
		int itemTypeParam2 = takeData.TakeInt("ItemTableData", "ItemTypeParam2", itemId.ToString(), null, null, null);

        Debug.Log("itemID : " + itemId + " param1 : " + itemTypeParam1 + " param2 : " + itemTypeParam2);
        
        // Only the exact string "1" selects IP; any other value of ItemTypeParam1 makes the item
        // target AP.
        _isIP = itemTypeParam1 == "1" ? true : false;
        _recoverNum = itemTypeParam2;

        // The G1 getters back IP and the G2 getters back AP.
        int currentUserParam = _isIP ? _playerRankController.GetG1Stamina() : _playerRankController.GetG2Stamina();
        int maxUserParam = _isIP ? _playerRankController.GetG1StaminaMax() : _playerRankController.GetG2StaminaMax();

        string targetParamName = _isIP ? "IP" : "AP";

        ///////////
        ///詳細ウィンドウの初期化
        ///////////
        
        //アイテムのスプライトをセット
        V2ResourceManager.Instance.GetSprite("item_icon_illust_" + itemId, (Sprite obj) => {
            // The sprite is set whenever the resource manager invokes this callback, not
            // necessarily before the panel opens.
            _detailWindowImage.sprite = obj;
        }, false);

        //アイテム名をセット
        _detailWindowName.text = name;

        //アイテムの説明文をセット
        _detailWindowDescription.text = description;

        ///////////
        ///使用確認ウィンドウの初期化
        ///////////

        //アイテムのスプライトをセット
        V2ResourceManager.Instance.GetSprite("item_icon_illust_" + itemId, (Sprite obj) => {
            _confirmWindowImage.sprite = obj;
        }, false);

        //タイトルテキストをセット
        _confirmWindowTitleText.text = targetParamName + "回復";

        //説明文テキストをセット
        _confirmWindowDescription.text = string.Format(IFCode.ColorStartPink + "{0}</color>を消費して\n{1}を" + IFCode.ColorStartPink + "{2}</color>回復しますか？", name, targetParamName, _recoverNum);

        //アイテム名のテキストをセット
        _confirmWindowItemName.text = name;

        //アイテム所持数のテキストをセット
        _confirmWIndowItemNumBefore.text = possessionCount.ToString();
        // Shows the count after one item is used, for example 3 owned shows 3 then 2.
        _confirmWindowItemNumAfter.text = (possessionCount - 1).ToString();

        //ステータス名テキストをセット
        _confirmWindowParamName.text = targetParamName;

        //ステータスの現在値テキスト
        _confirmWindowParamBefore.text = currentUserParam.ToString() + "/" + maxUserParam.ToString();
        // The preview adds the full recovery amount without limiting it to the max, so current 95,
        // max 100 and recovery 10 shows 105/100.
        _confirmWindowParamAfter.text = IFCode.ColorStartPink + (currentUserParam + _recoverNum).ToString() + "</color>/" + maxUserParam.ToString();

        ///////////
        ///回復完了ウィンドウの初期化
        ///////////

        //タイトルテキストをセット
        _completeWindowTitleText.text = targetParamName + "回復";

        //回復完了メッセージテキストをセット
        _completeWindowText.text = targetParamName + "を" + IFCode.ColorStartPink + "回復</color>しました!";

        ///////////
        ///初期化操作
        ///////////

        //GameObjectを有効化
        this.gameObject.SetActive(true);

        //詳細ウィンドウ表示
        _detailWindow.Open();
    }

    /// <summary>
    /// Stamina is read again here instead of reusing Setup's values, so the failure or confirm
    /// choice uses the value at click time.
    /// </summary>
    public void OnClickDetailWindowItemUseButton()
    {
        _detailWindow.Close();

        int currentUserParam = _isIP ? _playerRankController.GetG1Stamina() : _playerRankController.GetG2Stamina();
        int maxUserParam = _isIP ? _playerRankController.GetG1StaminaMax() : _playerRankController.GetG2StaminaMax();

        //ユーザーパラメータが最大値以上の場合は失敗ウィンドウを開いて処理を中断する
        if (currentUserParam >= maxUserParam)
        {
            _failureWindow.Open();
        }
        //問題なければ使用確認ウィンドウを開く
        else
        {
            _confirmWindow.Open();
        }

        //決定音再生
        V2ResourceManager.Instance.GetObject("menu_open_se", (Object obj) => {
            // The sound plays whichever panel was opened.
            AudioManager.Instance.PlaySe((AudioClip)obj);
        }, false);
    }

    public void OnClickDetailWindowCloseButton()
    {
        //詳細ウィンドウを閉じる
        _detailWindow.Close(() =>
        {
            // Deactivation waits for the Close callback, so the object stays active while the
            // panel closes.
            this.gameObject.SetActive(false);
        });

        //キャンセル音再生
        V2ResourceManager.Instance.GetObject("cancel_se", (Object obj) => {
            AudioManager.Instance.PlaySe((AudioClip)obj);
        }, false);
    }

    public void OnClickConfirmWindowOKButton()
    {
        _confirmWindow.Close();
        // The confirm panel closes without turning the object off, because a coroutine needs an
        // active GameObject to keep running.
        StartCoroutine(UseItem(_itemId));
    }

    IEnumerator UseItem(int itemId)
    {
        // Checked once more before the API call, in case stamina reached its max after the confirm
        // panel opened.
        int currentUserParam = _isIP ? _playerRankController.GetG1Stamina() : _playerRankController.GetG2Stamina();
        int maxUserParam = _isIP ? _playerRankController.GetG1StaminaMax() : _playerRankController.GetG2StaminaMax();

        //ユーザーパラメータが最大値以上の場合は失敗ウィンドウを開いて処理を中断する
        if (currentUserParam >= maxUserParam)
        {
            _failureWindow.Open();
            // Ends the coroutine early, so no API call, callback or completion panel happens.
            yield break;
        }

        //パラメータ回復APIコール
        yield return StartCoroutine(TotalDataManager.Instance.CallAPI.CallStaminaRecoveryAPI(1, itemId, 1, null));

        //ユーザー情報のキャッシュを更新
        StartCoroutine(_playerRankController.UpdateUserRankShortNotCallAPI());

        //外部の処理を実行(マイページであればスタミナ数を直接変更したりするため)
        _afterUseItemAction?.Invoke(itemId);

        //回復完了ウィンドウを開く
        _completeWindow.Open();

        //回復音再生
        V2ResourceManager.Instance.GetObject("menu_open_se", (Object obj) => {
            AudioManager.Instance.PlaySe((AudioClip)obj);
        }, false);
    }

    public void OnClickConfirmWindowCancelButton()
    {
        //確認ウィンドウを閉じる
        _confirmWindow.Close(() =>
        {
            this.gameObject.SetActive(false);
        });

        //キャンセル音再生
        V2ResourceManager.Instance.GetObject("cancel_se", (Object obj) => {
            AudioManager.Instance.PlaySe((AudioClip)obj);
        }, false);
    }

    public void OnClickCompleteWindowCloseButton()
    {
        //完了ウィンドウを閉じる
        _completeWindow.Close(() =>
        {
            // Like the other close handlers, it plays the cancel sound and turns the object off
            // once the panel's close finishes.
            this.gameObject.SetActive(false);
        });

        //キャンセル音再生
        V2ResourceManager.Instance.GetObject("cancel_se", (Object obj) => {
            AudioManager.Instance.PlaySe((AudioClip)obj);
        }, false);
    }

    //失敗ウィンドウを閉じる
    public void OnClickFailureWindowCloseButton()
    {
        //失敗ウィンドウを閉じる
        _failureWindow.Close(() =>
        {
            // The failure panel closes the whole popup, and the detail panel stays closed from the
            // use button.
            this.gameObject.SetActive(false);
        });

        //キャンセル音再生
        V2ResourceManager.Instance.GetObject("cancel_se", (Object obj) => {
            AudioManager.Instance.PlaySe((AudioClip)obj);
        }, false);
    }
}
