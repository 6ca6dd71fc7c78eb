/*
 * Shows an explanation line for the current dorm screen and opens the matching hint on request.
 * ChangeText picks the text by index and stores that index; DormHint later uses it to choose which
 * hint to display.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExpTextChange : MonoBehaviour
{
	private void Start()
	{
		// Positions matter: ChangeText and DormHint share these indices, and only the first seven
		// have hint cases.
		this.Explanations = new string[]
		{
			"ユニット編成、レッスンなどが行えます",
			"アイコンをタップすると、詳細を確認できます",
			"レアピースと交換するカードを選んでください",
			"レッスンを行う声優を選んでください",
			"編成したい声優をタップしてください",
			"CVレッスンを行う声優を選んでください",
			"アイテムを差し入れする声優を選んでください",
			"レッスンパートナーを選択してください",
			"レッスンアイテムを選択してください",
			"声優に差し入れするアイテムを選んでください"
		};
		this.ExpText.text = this.Explanations[0];
	}

	public void ChangeText(int id)
	{
		// An id outside 0–9 throws here, before HintIndex is updated.
		this.ExpText.text = this.Explanations[id];
		this.HintIndex = id;
		Debug.LogError("HintIndex:" + this.HintIndex, this);
		// Indices 7 to 9 have no case in DormHint, so the hint object is hidden for them.
		if (this.HintIndex >= 7)
		{
			this._hintsdata.gameObject.SetActive(false);
			return;
		}
		this._hintsdata.gameObject.SetActive(true);
	}

	public void DormHint()
	{
		switch (this.HintIndex)
		{
		case 0:
			this._hintsdata.DispHint_Dorm();
			return;
		case 1:
			this._hintsdata.DispHint_VoiceActorList();
			return;
		case 2:
			this._hintsdata.DispHint_Retake();
			return;
		case 3:
			this._hintsdata.DispHint_Lesson();
			return;
		case 4:
			this._hintsdata.DispHint_UnitChoice();
			return;
		case 5:
			this._hintsdata.DispHint_CVLesson();
			return;
		case 6:
			this._hintsdata.DispHint_Inserting();
			return;
		default:
			return;
		}
	}

	public Text ExpText;

	public HintsData _hintsdata;

	public string[] Explanations;

	private int HintIndex;
}
