/*
 * Drives a looping UI animation on Chara1 with DOTween. Start makes its Image fade in and out
 * forever. SetAnimation builds an endless sequence that plays the finite wobble from SetRotate,
 * waits StartDelay, then plays the finite hop from SetJump.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using AudioSystem;

public class AnimeTest : MonoBehaviour {

	[Header("MainObject")]
	public GameObject Chara1;
	public Sprite Icon1;
	public Sprite Icon2;

	private RectTransform Rect;
	private Image CharaIcon;

	[Header("Parameter")]
	public float StartDelay;
	public float RotateDuration;
	public Vector3 RotateDegree;
	public Vector3 MoveHeight;
	public Vector3 OriginHeight;
	public float MoveDuration;

	private Sequence ThisSequence;

	// Use this for initialization
	void Start () {
		// Cached here and read by SetRotate and SetJump, so SetAnimation must not run before
		// Start.
		Rect = Chara1.GetComponent<RectTransform>();
		CharaIcon = Chara1.GetComponent<Image>();

		CharaIcon.DOFade(0f, 0.8f)
			.SetEase(Ease.InOutQuad)
			.SetLoops(-1, LoopType.Yoyo);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetAnimation()
	{
		ThisSequence = DOTween.Sequence();
		ThisSequence.Append(SetRotate())
			.AppendInterval(StartDelay)
			.Append(SetJump())
			.SetLoops(-1);
	}

	/// <summary>
	/// One pass takes 4 × RotateDuration: out to RotateDegree, across to its negative at double
	/// time, then back to zero. With 0.5 that is 2 s per pass and 6 s for the three loops.
	/// </summary>
	public Sequence SetRotate()
	{
		Sequence TmpSequence = DOTween.Sequence();
		TmpSequence.Append(Rect.DOLocalRotate(RotateDegree, RotateDuration))
			.SetEase(Ease.InOutQuad)
			.Append(Rect.DOLocalRotate(-RotateDegree, RotateDuration * 2))
			.SetEase(Ease.InOutQuad)
			.Append(Rect.DOLocalRotate(Vector3.zero, RotateDuration))
            .SetEase(Ease.InOutQuad)
			.SetLoops(3);

		return TmpSequence;
	}

	public Sequence SetJump()
	{
		Sequence TmpSequence = DOTween.Sequence();
		TmpSequence.Append(Rect.DOLocalMove(OriginHeight + MoveHeight, MoveDuration))
			.SetEase(Ease.OutQuad)
			.Append(Rect.DOLocalMove(OriginHeight, MoveDuration).SetEase(Ease.InQuad))
			.SetLoops(2);
		return TmpSequence;
	}
}
