/*
 * Keeps the item list's scroll content usable while items are picked. It reports over-scroll past
 * either end, shifts the content so a tapped item stays visible, and plays the slide sound once
 * per movement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fentaNor;
using UnityEngine.UI;
using DG.Tweening;

public class ItemContentDragController : MonoBehaviour {
	public GameObject ItemContent;
	public ScrollRect scrollview;
	[SerializeField]
	float contentHeight;
	Vector3 contentPos;
	float posYbefore;
	bool isPlaying;
	int count;
	[SerializeField]
	float scrollViewHeight = 350f;
	[SerializeField]
	float upperPosY = 2.4f;
	[SerializeField]
	float lowerPosY = -1.2f;

	// Use this for initialization
	void Start()
	{
		
	}

	/// <summary>
	/// 惰性を一旦解除してから再度つける
	/// 端で続けてスクロールすると動けなくならないように
	/// </summary>
	/// <returns>The scroll.</returns>
	IEnumerator CanselScroll()
	{
		scrollview.inertia = false;
		yield return null;
		scrollview.inertia = true;
	}

	/// <summary>
	/// 画面からコンテンツが下にはみ出ているかを判断
	/// </summary>
	/// <returns><c>true</c>, if bounded was, <c>false</c> otherwise.</returns>
	public bool IsBounding()
	{
		contentPos = ItemContent.transform.localPosition;
		contentHeight = ItemContent.GetComponent<RectTransform>().sizeDelta.y;
		// Example: content 500 high in a 350 view gives contentBottom 150, so a y from -3 to 153
		// counts as in range.
		float contentBottom = contentHeight > scrollViewHeight ? contentHeight - scrollViewHeight : 0f;
		if (contentPos.y < -3f || contentPos.y > (contentBottom + 3f)) {
			return true;
		}
		return false;
	}


	/// <summary>
	///  選択したアイテムが画面からはみ出表されるのを防ぐ
	/// </summary>
	/// <param name="localposY">Localpos y.</param>
	/// <param name="posY">Position y.</param>
	public void AdjustContentPosition(float localposY, float posY)
	{
		if (posY > upperPosY) {
			contentPos = ItemContent.transform.localPosition;
			// An item whose world y is above 2.4 moves the content to minus its local y, minus 60,
			// so an item at local -400 puts the content at 340.
			contentPos.y = localposY * -1f - 60f;
			ItemContent.transform.localPosition = contentPos;
		} else if (posY < lowerPosY) {
			contentPos = ItemContent.transform.localPosition;
			contentPos.y = localposY * -1f - 265f;
			ItemContent.transform.localPosition = contentPos;
		}

		StartCoroutine(CanselScroll());
	}

	public void ResetContentPosition()
	{
		ItemContent.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// スライド音を再生する
	/// </summary>
	public void PlaySlideSound() {
		if (isPlaying == false) {
			isPlaying = true;
			// The sound needs more than 40 units of travel since the last check and a nonzero y,
			// so a jump back to zero plays nothing.
			if(Mathf.Abs(ItemContent.transform.localPosition.y - posYbefore) > 40) {
				if(ItemContent.transform.localPosition.y != 0) {
					fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetObject("slide_se", (obj) => {
						fentaNor.SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe((AudioClip)obj, null);
					}, false);
				}
			}
		}
	}

	void Update() {
		if (isPlaying) {
			count += 1;
			// Once past 20 frames, each frame either clears isPlaying when the content has stopped
			// or records its new y, so one sound covers a whole slide.
			if (count > 20) {
				if (ItemContent.transform.localPosition.y == posYbefore) {
					isPlaying = false;
				} else {
					posYbefore = ItemContent.transform.localPosition.y;
				}
			}
		}
	}
}
