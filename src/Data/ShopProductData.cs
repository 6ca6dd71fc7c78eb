/*
 * Holds one shop product's ID and the total number of past purchases. The ID is set by the
 * constructor, and the count stays -1 until it is assigned.
 */
using UnityEngine;

namespace Data
{
/// <summary>
/// 仕事場ごとに持っている商品データ
/// </summary>

public class ShopProductData
{
	private int ID;
	private int TotalPurchaseCount; // 以前の商品購入回数の合計

	public ShopProductData(int ID)
	{
		Initialize();
		SetID(ID);
	}

	/// <summary>
	/// リフレッシュ
	/// </summary>
	public void Refresh()
	{
		ID = -1;
		// -1 separates "not yet known" from a real count of 0.
		TotalPurchaseCount = -1;
	}

	/// <summary>
	/// イニシャライズ
	/// </summary>
	public void Initialize()
	{
		Refresh();
	}

	public void SetID(int inID)
	{
		ID = inID;
	}

	public int GetID()
	{
		return ID;
	}
	
	public void SetTotalPurchaseCount(int inTotalPurchaseCount)
	{
		TotalPurchaseCount = inTotalPurchaseCount;
	}

	public int GetTotalPurchaseCount()
	{
		return TotalPurchaseCount;
	}
}
}
