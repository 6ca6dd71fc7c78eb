/*
 * Holds one payment price option: an ID fixed at construction, plus a price, paid and free counts
 * and an icon file name, which other code fills through the setters.
 */
using UnityEngine;

namespace Data
{
/// <summary>
/// 가격별 데이터(APIServer로부터 가져오는 데이터)
/// </summary>

public class PaymentData
{
	private int PaymentID;
	private int PaymentPrice;
	private int CountPayment;
	private int CountFree;
	private string IconFileName;

	public PaymentData(int ID)
	{
		// Resets first and then sets the ID, so a new instance has its ID and -1 in every other
		// number field.
		Initialize();
		SetPaymentID(ID);
	}

	/// <summary>
	/// まっさらな状態に戻す
	/// </summary>
	public void Refresh()
	{
		// -1 marks a number not yet set; the icon name uses an empty string instead.
		PaymentID = -1;
		PaymentPrice = -1;
		CountPayment = -1;
		CountFree = -1;
		IconFileName = string.Empty;
	}

	/// <summary>
	/// インスタンスを初期化する
	/// </summary>
	public void Initialize()
	{
		// Only resets, so Initialize and Refresh leave the same state.
		Refresh();
	}

	public void SetPaymentID(int inPaymentID)
	{
		PaymentID = inPaymentID;
	}

	public int GetPaymentID()
	{
		return PaymentID;
	}

	public void SetPaymentPrice(int inPaymentPrice)
	{
		PaymentPrice = inPaymentPrice;
	}

	public int GetPaymentPrice()
	{
		return PaymentPrice;
	}

	public void SetCountPayment(int inCountPayment)
	{
		CountPayment = inCountPayment;
	}

	public int GetCountPayment()
	{
		return CountPayment;
	}

	public void SetCountFree(int inCountFree)
	{
		CountFree = inCountFree;
	}

	public int GetCountFree()
	{
		return CountFree;
	}

	public void SetIconFileName(string inIconFileName)
	{
		IconFileName = inIconFileName;
	}

	public string GetIconFileName()
	{
		return IconFileName;
	}
}
}
