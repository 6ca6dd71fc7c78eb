/*
 * Wraps Unity IAP for buying consumable crystal packs. Start keeps a single static Instance and
 * begins initialization, and OnInitialized stores the controller and extension provider that
 * IsInitialized checks. A caller sets _shopId through SetShopId, then PurchaseCrystal maps 1 to 7
 * onto a product and starts the store purchase. ProcessPurchase hands the receipt to a coroutine
 * that awaits ShopManager's payment API and then fires OnPaymentAPIFinishedListener.
 * OnPurchaseFailed deactivates the shop item and fires OnPurchaseFailedListener.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;
using System.Collections;
using fentaNor;

public class Purchaser : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// The first Start sets this; any later copy destroys its own GameObject.
	/// </summary>
	public static Purchaser Instance;
	/// <summary>
	/// Both callbacks are optional and are invoked only when non-null.
	/// </summary>
	public UnityEngine.Events.UnityAction OnPaymentAPIFinishedListener = null;
	public UnityEngine.Events.UnityAction OnPurchaseFailedListener = null;

	// Unity IAP objects 
	private IStoreController _storeController;
	private IExtensionProvider _extensionProvider;

	// product identfiers for consumables
	private const string kProductIDCrystal1 				= "crystal1";
	private const string kProductIDCrystal2 				= "crystal2";
	private const string kProductIDCrystal3 				= "crystal3";
	private const string kProductIDCrystal4 				= "crystal4";
	private const string kProductIDCrystal5 				= "crystal5";
	private const string kProductIDCrystal6 				= "crystal6";
	private const string kProductIDCrystal7 				= "crystal7";
	private const string kProductIDCrystal8					= "crystal8";
	private const string kProductIDCrystal9					= "crystal9";
	private const string kProductIDConsumable				= "consumable.test";
	private const string kProductNameGoogleCrystal1         = "com.colyinc.onair.crownstar1";
	private const string kProductNameGoogleCrystal2         = "com.colyinc.onair.crownstar2";
	private const string kProductNameGoogleCrystal3         = "com.colyinc.onair.crownstar3";
	private const string kProductNameGoogleCrystal4         = "com.colyinc.onair.crownstar4";
	private const string kProductNameGoogleCrystal5         = "com.colyinc.onair.crownstar5";
	private const string kProductNameGoogleCrystal6         = "com.colyinc.onair.crownstar6";
	private const string kProductNameGoogleCrystal7         = "com.colyinc.onair.crownstar7";
	private const string kProductNameAppleCrystal1          = "com.colyinc.onair.crownstar1";
	private const string kProductNameAppleCrystal2          = "com.colyinc.onair.crownstar2";
	private const string kProductNameAppleCrystal3          = "com.colyinc.onair.crownstar3";
	private const string kProductNameAppleCrystal4          = "com.colyinc.onair.crownstar4";
	private const string kProductNameAppleCrystal5          = "com.colyinc.onair.crownstar5";
	private const string kProductNameAppleCrystal6          = "com.colyinc.onair.crownstar6";
	private const string kProductNameAppleCrystal7          = "com.colyinc.onair.crownstar7";
	private const string kProductNameAppleConsumable		= "com.unity3d.test.services.purchasing.consumable";

	/// <summary>
	/// Selects the product in PurchaseCrystal; until SetShopId is called it stays 0, which falls to
	/// the error branch.
	/// </summary>
	private int _shopId;
	private const string TRANSACTION_ID		= "transaction";
	private const string SHOP_ID			= "shopid";
	private const string CRYSTAL_PRICE		= "crystal_price";
	private const string PURCHASE_FINISHED_FLUG	= "purchase_finished";

	/// <summary>
	/// Start this instance.
	/// Unity IAPを初期化する
	/// </summary>
	void Start()
	{
		// A second instance removes itself before touching IAP, so only one object ever receives
		// store callbacks.
		if (Instance != null)
		{
			// すでにオブジェクトがある場合はこのオブジェクトをキャンセル
			Destroy(gameObject);
			return;
		}

		// オブジェクトが1つになる
		Instance = this;

		// IAPの初期化
		if (!IsInitialized())
		{
			Debug.Log("we init the purchaser");
			Initialize();
		}
	}

	public void Initialize()
	{
		if (IsInitialized())
		{
			return;
		}


		Debug.Log("CrystalPurchaser_Initialize");
	
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		var googleConfig = builder.Configure<IGooglePlayConfiguration>();

		googleConfig.SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
		
		// Only crystal1 to crystal7 are registered, matching the seven cases in PurchaseCrystal;
		// the same name is passed as both the Apple and Google id.
		SetConsumableBuilderItem(ref builder, kProductIDCrystal1, kProductNameGoogleCrystal1, kProductNameGoogleCrystal1);
		SetConsumableBuilderItem(ref builder, kProductIDCrystal2, kProductNameGoogleCrystal2, kProductNameGoogleCrystal2);
		SetConsumableBuilderItem(ref builder, kProductIDCrystal3, kProductNameGoogleCrystal3, kProductNameGoogleCrystal3);
		SetConsumableBuilderItem(ref builder, kProductIDCrystal4, kProductNameGoogleCrystal4, kProductNameGoogleCrystal4);
		SetConsumableBuilderItem(ref builder, kProductIDCrystal5, kProductNameGoogleCrystal5, kProductNameGoogleCrystal5);
		SetConsumableBuilderItem(ref builder, kProductIDCrystal6, kProductNameGoogleCrystal6, kProductNameGoogleCrystal6);
		SetConsumableBuilderItem(ref builder, kProductIDCrystal7, kProductNameGoogleCrystal7, kProductNameGoogleCrystal7);

		// Completes asynchronously in OnInitialized or OnInitializeFailed; until then Purchase
		// returns without doing anything.
		UnityPurchasing.Initialize(this, builder);
	}

	public void SetConsumableBuilderItem(ref ConfigurationBuilder builder, string bundleId, string appleId, string googleId)
	{
		// IDs maps each store name to its store key, so one internal bundleId resolves to appleId
		// on the App Store and to googleId on Google Play.
		builder.AddProduct( bundleId, ProductType.Consumable, new IDs
			{
				{ appleId, AppleAppStore.Name },
				{ googleId, GooglePlay.Name }
			});
	}

	public bool IsInitialized()
	{
		// OnInitialized sets both fields together, so this is true only after initialization
		// succeeds.
		return _storeController != null && _extensionProvider != null;
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("CrystalPurchaser_OnInitialized");

		_storeController = controller;
		_extensionProvider = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.LogError("CrystalPurchaser_OnInitializeFailed");
	}

	public void SetShopId(ref int shopId)
	{
		// Must be called before PurchaseCrystal; for example, shopId 3 makes PurchaseCrystal buy
		// crystal3.
		_shopId = shopId;
	}

	public void SetTransactionId(ref string transactionId)
	{
	}

	public void SetCrystalPrice(ref int price)
	{
	}

	public void PurchaseCrystal()
	{
		switch (_shopId)
		{
		case 1: Purchase(kProductIDCrystal1); break;
		case 2: Purchase(kProductIDCrystal2); break;
		case 3: Purchase(kProductIDCrystal3); break;
		case 4: Purchase(kProductIDCrystal4); break;
		case 5: Purchase(kProductIDCrystal5); break;
		case 6: Purchase(kProductIDCrystal6); break;
		case 7: Purchase(kProductIDCrystal7); break;
		// Any id outside 1 to 7, including the default 0, only logs an error.
		default: Debug.LogError("PurchaseCrystalError"); break;
		}
	}

	private void Purchase(string productId)
	{
		Debug.Log("Purchase()");

		if (!IsInitialized())
		{
			return;
		}

		try
		{
			// Products outside the configured set are caught here: WithID can return null, and a
			// found product must also be availableToPurchase.
			var product = _storeController.products.WithID(productId);

			if (product != null && product.availableToPurchase)
			{
				_storeController.InitiatePurchase(product);
			}
			else
			{
				Debug.LogError("PurchaseProductError");
			}
		}
		catch (Exception e)
		{
			Debug.LogError("InitiatePurchaseException : "+e);
		}
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		Debug.Log("ProcessPurchase");
		// Falls back to "0" when the event, product or receipt is missing, so the payment API
		// always receives a string.
		var receipt = "0";
		if (e != null && e.purchasedProduct != null && e.purchasedProduct.receipt != null)
		{
			receipt = e.purchasedProduct.receipt;
		}
		StartCoroutine(callEndTransaction(receipt));

		// Complete tells Unity IAP the transaction is finished at once, before the payment
		// coroutine has run to its end.
		return PurchaseProcessingResult.Complete;
	}

	private IEnumerator callEndTransaction(string receipt)
	{
		Debug.Log("callEndTransaction was called");
		
		// Waits for the whole payment API coroutine before firing the finish listener; its outcome
		// is not inspected here.
		yield return StartCoroutine(ShopManager.Instance.DoAPI_paymentBuy(receipt));

		OnPaymentAPIFinish();

		Debug.Log("we are done");
	}
	
	public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
	{
		Debug.LogError("CrystalPurchaser_OnPurchaseFailed");
		// Deactivates the shop item before notifying listeners, so listeners see the item already
		// off.
		ShopManager.Instance.SetActivationItem(false);

		if(OnPurchaseFailedListener != null)
			OnPurchaseFailedListener();
	}

	private void OnPaymentAPIFinish()
	{
		Debug.Log("OnPaymentAPIFinish");

		if(OnPaymentAPIFinishedListener != null)
			OnPaymentAPIFinishedListener();
	}

	private void OnPaymentAPIError(bool isAPIError)
	{
		ShopManager.Instance.SetActivationItem(false);
	}
	
	/// <summary>
	/// 処理中のトランザクションがあるかどうか
	/// </summary>
	private bool IsProcessingTransaction()
	{
		// True only when all three keys exist in PlayerPrefs.
		return (PlayerPrefs.HasKey(SHOP_ID) && PlayerPrefs.HasKey(TRANSACTION_ID) && PlayerPrefs.HasKey(CRYSTAL_PRICE));
	}

	/// <summary>
	/// 処理中課金フラグを削除する
	/// </summary>
	private void RemoveProcessingPurchaseFlag()
	{
		PlayerPrefs.DeleteKey(PURCHASE_FINISHED_FLUG);
	}

	/// <summary>
	/// 課金処理中かどうか
	/// </summary>
	private bool IsProcessingPurchase()
	{
		// GetInt returns 0 for a missing key, so this is true only when the stored value equals
		// YesOrNo.YES.
		return PlayerPrefs.GetInt(PURCHASE_FINISHED_FLUG) == (int)YesOrNo.YES;
	}
	
	private void PostUnfinishedPaymentAPI()
	{
		string log = "unfinishedReceipt";
		Debug.Log(log);
		ShopManager.Instance.SetActivationItem(false);
	}
	
	private void OnUnfinishedPaymentAPIError(bool isAPIError)
	{
		ShopManager.Instance.SetActivationItem(false);
	}


}
