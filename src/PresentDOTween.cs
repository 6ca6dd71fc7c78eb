/*
 * Animates the intimacy gauge when presents are given, with five Gage images holding 1000 points
 * each. GetCardInfo loads the current total and the number of unlocked segments. HeartMove (one
 * present, +300) and MultiPresentPerfomance (50 per item) each cap the new total and build a
 * DOTween fill sequence from the old segment and remainder to the new ones. IntimacyUpdate copies
 * the new values into the current ones. MultiPresentPerfomance calls it itself, but after
 * HeartMove it comes through AnimationEnd, so it must run before the next animation or that one
 * starts from old values.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PresentDOTween : MonoBehaviour{
	public GameObject Heart;
	public GameObject ItemIcon;
	public GameObject Panel2;
	public GameObject[] GageFrame;
	public GameObject[] Gage;
	public PresentNumberDirector _PresentNumberDirector;

	int intimacy;
	int intimacyDiv;
	int intimacyRem;
	int postIntimacyDiv;
	int postIntimacyRem;
	int intimacyLimit;
	int intimacyIncrease;

	Vector3 endScale;
	Vector3 startScale;
	Vector3 heartScale;
	Vector3 endPos;
	Vector3 startPos;
	Sequence seq;
	Sequence seq2;
	public GameObject MultiParticleSystem;
	public ParticleSystem VariableParticle;

	void Start () {
		endScale  = new Vector3 (0f, 0f, 0f);
		startScale= new Vector3 (1f, 1f, 1f);
		heartScale= new Vector3 (0.5f, 0.5f, 1f);
		startPos  = new Vector3 (0f, 0f, 0f);
	}

	/// <summary>
	/// ハートをゲージへ移動させ、親密度ゲージを増やす
	/// </summary>
	public void HeartMove(){
		// The target is picked from intimacy before the increase and moves 0.47 left per thousand,
		// so a total of 1500 gives -8.195.
		if (intimacy < 1001) {
			endPos.x = -7.725f;
		} else if (intimacy < 2001) {
			endPos.x = -8.195f;
		} else if (intimacy < 3001) {
			endPos.x = -8.665f;
		} else if (intimacy < 4001) {
			endPos.x = -9.135f;
		} else {
			endPos.x = -9.605f;
		}
		endPos.y = -3.505f;
		endPos.z = 0f;
		intimacyIncrease = 300;

		// The total is capped at intimacyLimit full segments, so 2900 with a limit of 3 becomes
		// 3000, not 3200.
		if (intimacy + intimacyIncrease <= intimacyLimit * 1000) {
			intimacy += intimacyIncrease;
		} else {
			intimacy = intimacyLimit * 1000;
		}

		postIntimacyDiv = intimacy / 1000;
		postIntimacyRem = intimacy % 1000;
		seq = DOTween.Sequence ();
		seq.Append (Heart.transform.DOScale (startScale, 0f));
		seq.Append (ItemIcon.transform.DOScale (endScale, 1f));
		seq.Append (Heart.transform.DOMove (endPos, 1f).SetDelay (1f));
		seq.Join (Heart.transform.DOScale (heartScale, 1f));
		seq.Append (Heart.transform.DOScale (endScale, 0.5f));
		// Fill durations are points / 2000 seconds. For example, 1200 plus 300 stays in segment 1
		// and fills it from 0.2 to 0.5 in 0.15 s.
		if (postIntimacyDiv == intimacyDiv) {
			seq.Join (Gage [intimacyDiv].GetComponent<Image> ().DOFillAmount (postIntimacyRem / 1000f, (postIntimacyRem - intimacyRem) / 2000f).SetDelay (0.1f));
		} else {
			//一旦満タンにしてから
			seq.Join ((Gage [intimacyDiv].GetComponent<Image> ().DOFillAmount (1f, (1000 - intimacyRem) / 2000f)).SetDelay (0.1f));
			//満タン数分満タンにしていく
			for (int i = 1; i < postIntimacyDiv - intimacyDiv; i++) {
				// Going from 1900 to 2200 fills segment 1 to full in 0.05 s, skips this loop, then
				// fills segment 2 to 0.2 in 0.1 s; only segments strictly between the old and new
				// ones are filled whole here.
				seq.Append (Gage [intimacyDiv + i].GetComponent<Image> ().DOFillAmount (1f, 0.5f));
			}
			//余り分だけ増加量を少なくする
			if (postIntimacyRem != 0) {
				seq.Append(Gage [postIntimacyDiv].GetComponent<Image> ().DOFillAmount (postIntimacyRem / 1000f, postIntimacyRem / 2000f));
			}
		}
	}
	public void HeartMoveEnd(){
		// Jumps every tween in the single-present sequence to its end state.
		seq.Complete ();
	}
	public void AnimationEnd(){
		ItemIcon.transform.localScale = startScale;
		Heart.transform.localPosition = startPos;
		Panel2.SetActive (false);
		gameObject.SetActive(false);
		IntimacyUpdate ();
	}

	public void GetCardInfo(int[] info){
		intimacy = info [0];
		// info[0] is the total, and info[1] plus info[2] is the number of unlocked segments, which
		// sets both the frames shown and the cap.
		intimacyLimit = info [1] + info [2];
		intimacyDiv = info [0] / 1000;
		intimacyRem = info [0] % 1000;
		for (int i = 0; i < 5; i++) {
			GageFrame [i].SetActive (false);
		}
		for (int i = 0; i < 5; i++) {
			Gage [i].GetComponent<Image> ().fillAmount = 0f;
		}
		for (int i = 0; i < intimacyLimit; i++) {
			GageFrame [i].SetActive (true);
		}
		for (int i = 0; i < intimacyDiv; i++) {
			Gage [i].GetComponent<Image> ().fillAmount = 1f;
		}
		if (intimacyRem != 0) {
			Gage[intimacyDiv].GetComponent<Image> ().fillAmount = intimacyRem / 1000f;
		}
		Debug.Log(info[0] + " " + info[1] + " " + info[2]);
	}

	public void IntimacyUpdate(){
		intimacyRem = postIntimacyRem;
		intimacyDiv = postIntimacyDiv;
		Debug.Log("update" + intimacy);

	}

	public void MultiPresentPerfomance(){
		int num = _PresentNumberDirector.itemNum;
		if (num > 0) {
			Panel2.SetActive (true);
			var emission =VariableParticle.emission;
			if (num < 101) {
				// Emission grows from 5 to 15 with the quantity; for example, 40 items give 9.
				emission.rateOverTimeMultiplier = 5 + (num / 10f);
			} else {
				emission.rateOverTimeMultiplier = 15;
			}
			intimacyIncrease = 50 * num;
			if (intimacy + intimacyIncrease <= intimacyLimit * 1000) {
				intimacy += intimacyIncrease;
			} else {
				intimacy = intimacyLimit * 1000;
			}

			postIntimacyDiv = intimacy / 1000;
			postIntimacyRem = intimacy % 1000;
			seq2 = DOTween.Sequence();
			seq2.PrependCallback (() => {
				MultiParticleSystem.SetActive(true);
			});
			if (postIntimacyDiv == intimacyDiv) {
				seq2.Append (Gage [intimacyDiv].GetComponent<Image> ().DOFillAmount (postIntimacyRem / 1000f, (postIntimacyRem - intimacyRem) / 2000f).SetDelay(1.5f));
			} else {
				//一旦満タンにしてから
				seq2.Append (Gage [intimacyDiv].GetComponent<Image> ().DOFillAmount (1f, (1000 - intimacyRem) / 2000f).SetDelay(1.5f));
				//満タン数分満タンにしていく
				for (int i = 1; i < postIntimacyDiv - intimacyDiv; i++) {
					seq2.Append (Gage [intimacyDiv + i].GetComponent<Image> ().DOFillAmount (1f, 0.5f));
				}
				//余り分だけ増加量を少なくする
				if (postIntimacyRem != 0) {
					seq2.Append(Gage [postIntimacyDiv].GetComponent<Image> ().DOFillAmount (postIntimacyRem / 1000f, postIntimacyRem / 2000f));
				}
			}
			// This runs after every fill; the panel then hides, and the quantity resets to 1 and
			// is refreshed.
			seq2.AppendCallback (()=>{
				IntimacyUpdate();
			});
			// This is placed at 2.5 s on the timeline, independent of where the appended fills
			// end.
			seq2.InsertCallback(2.5f, () =>{
				MultiParticleSystem.SetActive (false);
			});
			seq2.AppendCallback (()=>{
				Panel2.SetActive(false);
			});
			seq2.AppendCallback (()=>{
				_PresentNumberDirector.itemNum = 1;
			});
			seq2.AppendCallback (()=>{
				_PresentNumberDirector.ChangeUseNum ();
			});
		}
	}
}
