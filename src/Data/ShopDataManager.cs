/*
 * Keeps the shop and payment dictionaries and runs the shop list, shop buy, payment list and
 * payment buy requests as coroutines. Each request builds a Network API object with this manager,
 * renews its outgoing data, adds parameters and then waits on CallAPIProcess(0). When a
 * TextController is given, the request's DebugMessage is shown after the request finishes. Lookups
 * read the dictionaries: by ID, by position in ascending ID order for shops, and in enumeration
 * order for payments.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Data
{
public class ShopDataManager : fentaNor.SingletonMonoBehaviour<ShopDataManager> {

	public Dictionary<int, ShopData> TotalShops;
	/// <summary>
	/// Set before the buy request is sent, so these two fields hold the requested IDs even if the
	/// request then fails.
	/// </summary>
	public int LastBuyShopID; // 마지막으로 구매한 상점 ID
	public int LastButProductID; // 마지막으로 구매한 상품 ID

	// 충전 가격별 정보
	public Dictionary<int, PaymentData> TotalPayments;

	public ShopDataManager()
	{
		Initialize();
	}

	public ShopDataManager GetSelf()
	{
		return this;
	}

	public void ClearTotalShops()
	{
		TotalShops.Clear();
	}

	public void ClearTotalPayments()
	{
		TotalPayments.Clear();
	}

	public IEnumerator CallShopListAPI(TextController tc = null)
	{
		Network.ShopListAPI Caller = new Network.ShopListAPI(this);
		Caller.RenewDataSentToAPIServer();

		// Yielding on StartCoroutine makes this coroutine wait until the request process ends
		// before the text is set.
		yield return StartCoroutine(Caller.CallAPIProcess(0));

		if (null != tc)
		{
			tc.SetText(Caller.DebugMessage);
		}
	}

	public IEnumerator CallShopBuyAPI(int ShopID, int ProductID, int PurchaseCount, TextController tc = null)
	{
		Network.ShopBuyAPI Caller = new Network.ShopBuyAPI(this);
		Caller.RenewDataSentToAPIServer();
		LastBuyShopID = ShopID;
		LastButProductID = ProductID;
		Caller.AddDataSentToAPIServerInt("shopId", ShopID);
		Caller.AddDataSentToAPIServerInt("productId", ProductID);
		Caller.AddDataSentToAPIServerInt("purchaseCount", PurchaseCount);

		yield return StartCoroutine(Caller.CallAPIProcess(0));

		if (null != tc)
		{
			tc.SetText(Caller.DebugMessage);
		}
	}

	public IEnumerator CallPaymentListAPI(TextController tc = null)
	{
		Network.PaymentListAPI Caller = new Network.PaymentListAPI(this);
		Caller.RenewDataSentToAPIServer();

		yield return StartCoroutine(Caller.CallAPIProcess(0));

		if (null != tc)
		{
			tc.SetText(Caller.DebugMessage);
		}
	}

	public IEnumerator CallPaymentBuyAPI(int PaymentID, string receipt, TextController tc = null)
	{
		// The OS code is 1 on iOS and 2 otherwise; in the editor it is 3, because the editor check
		// overrides the platform result.
		int OSCode = (Util.isiOS) ? 1 : 2;

		if (Util.isEditor)
		{
			OSCode = 3;
		}

		Network.PaymentBuyAPI Caller = new Network.PaymentBuyAPI(this);
		Caller.RenewDataSentToAPIServer();
		Caller.AddDataSentToAPIServerInt("paymentId", PaymentID);
		// The receipt is sent as a string, unlike the integer parameters.
		Caller.AddDataSentToAPIServer("receipt", receipt);
		Caller.AddDataSentToAPIServerInt("os", OSCode);

		yield return StartCoroutine(Caller.CallAPIProcess(0));

		if (null != tc)
		{
			tc.SetText(Caller.DebugMessage);
		}
	}

	public void Initialize()
	{
		// The API objects receive this manager, so both dictionaries must exist before any request
		// is started.
		TotalShops = new Dictionary<int, ShopData>();
		TotalPayments = new Dictionary<int, PaymentData>();
	}

	public List<ShopData> GetTotalShops()
	{
		// Returns a new list, so callers can change the list without altering TotalShops, although
		// the ShopData objects are shared.
		List<ShopData> result = new List<ShopData>();
		result.Clear();
		foreach (ShopData X in TotalShops.Values)
		{
			result.Add(X);
		}
		return result;
	}

	public int GetShopCount()
	{
		return TotalShops.Count;
	}

	public ShopData GetShopByID(int id)
	{
		ShopData result;
		if (TotalShops.TryGetValue(id, out result))
		{
			return result;
		}
		else
		{
			return null;
		}
	}

	public ShopData GetShopbyPos(int pos)
	{
		// Positions follow ascending shop ID, so a given shop keeps the same position across calls
		// while the dictionary is unchanged.
		List<ShopData> List_Sorted = TotalShops.Values.ToList().OrderBy(o => o.GetID()).ToList();

		if (pos < 0 || pos >= List_Sorted.Count)
		{
			return null;
		}
		else
		{
			return List_Sorted[pos]; 
		}
	}

	public List<PaymentData> GetTotalPayments()
	{
		List<PaymentData> result = new List<PaymentData>();
		result.Clear();

		foreach (PaymentData X in TotalPayments.Values)
		{
			result.Add(X);
		}
		return result;
	}

	public int GetPaymentCount()
	{
		return TotalPayments.Count;
	}

	public PaymentData GetPaymentWithPos(int Pos)
	{
		// Unlike GetShopbyPos, positions here follow the dictionary's enumeration order, not
		// payment ID order.
		List<PaymentData> List_Check = new List<PaymentData>();

		List_Check.Clear();

		foreach (PaymentData X in TotalPayments.Values)
		{
			List_Check.Add(X);
		}
		// Negative or too-large positions return null instead of throwing.
		if (Pos < 0 || Pos >= List_Check.Count)
		{
			return null;
		}
		else
		{
			return List_Check[Pos];
		}
	}
}
}
