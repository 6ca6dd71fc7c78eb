/*
 * Holds one shop's products keyed by product ID. Products can be looked up by ID, or by position
 * in ascending ID order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Data
{
/// <summary>
/// ショップ(仕事場)ごとに持っているデータ
/// データの区分はshopIDを1つの単位とするが
/// 実際にここの中身は大抵ショップが持つ商品のリストということになる
/// </summary>

public class ShopData
{
	private int ID;
	public Dictionary<int, ShopProductData> ShopProducts;

	public ShopData(int ID)
	{
		// Initialize creates the dictionary before Refresh clears it, and only afterwards is the
		// ID set.
		Initialize();
		SetID(ID);
	}

	public void Refresh()
	{
		ID = -1;
		ShopProducts.Clear();
	}

	public void Initialize()
	{
		ShopProducts = new Dictionary<int, ShopProductData>();
		Refresh();
	}

	public ShopProductData GetShopProductByID(int id)
	{
		ShopProductData result;
		if (ShopProducts.TryGetValue(id, out result))
		{
			return result;
		}
		else
		{
			return null;
		}
	}

	public int GetShopProductCount()
	{
		return ShopProducts.Count;
	}

	public ShopProductData GetShopProductByPos(int pos)
	{
		// Sorts a fresh copy on each call. For product IDs 30, 10 and 20, position 0 returns ID 10
		// and position 3 returns null.
		List <ShopProductData> list_Sorted = ShopProducts.Values.ToList().OrderBy(o => o.GetID()).ToList();

		if (pos < 0 || pos >= list_Sorted.Count)
		{
			return null;
		}
		else
		{
			return list_Sorted[pos];
		}
	}

	public void SetID(int inID)
	{
		ID = inID;
	}

	public int GetID()
	{
		return ID;
	}
}
}
