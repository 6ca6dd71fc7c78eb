/*
 * Shows the selection count as text and draws two money amounts with digit objects, each amount in
 * two matching sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectNumController : MonoBehaviour {
	public Text selectNumText;
	public GameObject[] MoneyFigA;
	public GameObject[] PostMoneyFigA;
	public GameObject[] MoneyFigB;
	public GameObject[] PostMoneyFigB;
	// Use this for initialization
	void Start () {
		
	}
	
	public void ChangeSelectNum(int selectnum) {
		selectNumText.text = selectnum.ToString();
	}

	/// <summary>
	/// Each array holds ten objects per digit place, at index 10*place+digit, with place 0 for the
	/// ones. All objects are hidden first, then one is shown per place. E.g. 305 shows indices 5,
	/// 10 and 23; 0 shows index 0 alone.
	/// </summary>
	public void ChangeObtainMoney (int money, int postMoney) {
		foreach (GameObject i in MoneyFigA) {
			i.SetActive(false);
		}
		foreach (GameObject i in PostMoneyFigA) {
			i.SetActive(false);
		}
		foreach (GameObject i in MoneyFigB) {
			i.SetActive(false);
		}
		foreach (GameObject i in PostMoneyFigB) {
			i.SetActive(false);
		}

		int counter = 0;
		int counter2 = 0;

		bool toggle = true;
		bool toggle2 = true;

		while (toggle) {
			MoneyFigA[10 * counter + money % 10].SetActive(true);
			MoneyFigB[10 * counter + money % 10].SetActive(true);
			counter++;

			if (money / 10 == 0) {
				toggle = false;
			}
			else {
				money = money / 10;
			}
		}

		while (toggle2) {
			PostMoneyFigA[10 * counter2 + postMoney % 10].SetActive(true);
			PostMoneyFigB[10 * counter2 + postMoney % 10].SetActive(true);
			counter2++;

			if (postMoney / 10 == 0) {
				toggle2 = false;
			}
			else {
				postMoney = postMoney / 10;
			}
		}
	}
}
