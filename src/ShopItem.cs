/*
 * One shop product row. Setup reads the product's name, price, purchase limit and closing time
 * from the product table, plus the purchase count for this shop, shows them, and keeps the product
 * ID, the remaining stock and two click callbacks. The buttons hand the ID, and for purchases also
 * the stock, to those callbacks, and UpdateStock lowers the count after a purchase.
 */
using System;
using Data;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using fentaNor;

public class ShopItem : MonoBehaviour
{
    public Image IconImage;

    public Image IconFrameImage;

    [SerializeField]
    private Text _priceText;

    [SerializeField]
    private Text _nameText;
    
    [SerializeField]
    private Text _remainingText;
    
    [SerializeField]
    private Text _limitText;

    [SerializeField]
    private Button _purchaseButton;

    [SerializeField]
    private Image _pieceImage;

    private int _productID;
    private int _stock;

    public void Setup(
        int shopID,
        int productID,
        int handMoney,
        Sprite moneyIconSprite,
        UnityAction<int, int> purchaseAction,
        UnityAction<int> infoAction
    ) {
        _productID = productID;
        TotalDataTake dataTaker = TotalDataManager.Instance.TakeData;
        string limit = dataTaker.Take("ShopProductTableData", "ClosedTime", productID.ToString());
        string name = dataTaker.Take("ShopProductTableData", "ProductName", productID.ToString());
        int price = dataTaker.TakeInt("ShopProductTableData", "CostCount", productID.ToString());
        int purchaseLimit = dataTaker.TakeInt("ShopProductTableData", "PurchaseLimitCount", productID.ToString());
        int purchasedCount = dataTaker.TakeInt("ShopProductListInfo", "TotalPurchaseCount", shopID.ToString(), productID.ToString());

        // Remaining stock: a limit of 5 with 2 bought leaves 3, shown as "残り 3".
        _stock = purchaseLimit - purchasedCount;

        _nameText.text = name;
        _priceText.text = price.ToString();
        _remainingText.text = "残り " + _stock;
        _pieceImage.sprite = moneyIconSprite;

        // Setup only ever disables the button here, when stock is gone or the money held is below
        // the price.
        if(_stock == 0 || handMoney < price)
        {
            _purchaseButton.interactable = false;
        }

        try
        {
            // An unparsable closing time is only logged, leaving the limit text as it was.
            DateTime closeTime = DateTime.Parse(limit);

            _limitText.text = closeTime.Month + "/" + closeTime.Day + " " + closeTime.Hour + ":" + closeTime.Minute + " まで";
        }
        catch(Exception e)
        {
            Debug.Log("closeTimeParseError : " + e);
        }

        _purchaseAction = purchaseAction;
        _infoAction = infoAction;
    }

    private UnityAction<int, int> _purchaseAction;
    private UnityAction<int> _infoAction;

    public void OnClickPurchaseButton()
    {
        // Clicks before Setup find no callback and do nothing.
        if(_purchaseAction != null)
        {
            _purchaseAction(_productID, _stock);
        }
    }

    public void OnClickInfoButton()
    {
        if(_infoAction != null)
        {
            _infoAction(_productID);
        }
    }

    public void UpdateStock(int purchaseCount)
    {
        _stock -= purchaseCount;
        _remainingText.text = "残り " + _stock;
        // Disables purchasing only when the count reaches exactly zero.
        if(_stock == 0)
        {
            _purchaseButton.interactable = false;
        }
    }



}
