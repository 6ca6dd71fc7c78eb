/*
 * Gives a dorm top button a squash-and-stretch hover effect and, on click, swaps which groups of
 * objects are shown. PointerEnter plays a short scale sequence that sets isMoving while it runs.
 * The click coroutine waits for that flag to clear, then plays a tap sound, hides disappear, shows
 * appear, resets the scale and can switch the button to its off image.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AudioSystem;
using fentaNor;
using DG.Tweening;
using UnityEngine;
using V2Load;

public class DormTopButton : MonoBehaviour
{
	public void OnClick(bool changecolor)
	{
		base.StartCoroutine(this.Click(changecolor));
	}

	private IEnumerator Click(bool change)
	{
		// Waits for any hover bounce to finish so the swap never happens mid-animation; one more
		// frame passes after it.
		while (this.isMoving)
		{
			yield return null;
		}
		yield return null;
		SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("tap_small_se", delegate(UnityEngine.Object obj)
		{
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj, null);
		}, false);
		GameObject[] array = this.disappear;
		for (int i = 0; i < array.Length; i++)
		{
			array[i].SetActive(false);
		}
		array = this.appear;
		for (int i = 0; i < array.Length; i++)
		{
			array[i].SetActive(true);
		}
		this.PointerExit();
		if (change)
		{
			this.ChangeImage(false);
		}
		yield break;
	}

	private void Start()
	{
		this.smallScale = new Vector3(0.9f, 1.1f, 1f);
		this.largeScale = new Vector3(1.1f, 1f, 1f);
		this.initScale = new Vector3(1f, 1f, 1f);
	}

	public void PointerEnter()
	{
		this.seq = DOTween.Sequence();
		this.seq.AppendCallback(delegate()
		{
			this.isMoving = true;
		});
		// Two steps of 0.07s, so isMoving clears about 0.14s after entry, leaving the button at
		// largeScale until PointerExit.
		this.seq.Append(this.button.DOScale(this.smallScale, 0.07f));
		this.seq.Append(this.button.DOScale(this.largeScale, 0.07f));
		this.seq.AppendCallback(delegate()
		{
			this.isMoving = false;
		});
	}

	public void PointerExit()
	{
		// Returns to (1,1,1) over 0.15s; the click also calls this.
		this.button.DOScale(this.initScale, 0.15f);
	}

	public void ChangeImage(bool topink)
	{
		// false shows ButtonOff and true shows ButtonOn; either way only one of the two stays
		// active.
		if (!topink)
		{
			this.ButtonOn.SetActive(false);
			this.ButtonOff.SetActive(true);
			return;
		}
		this.ButtonOff.SetActive(false);
		this.ButtonOn.SetActive(true);
	}

	public GameObject[] disappear;

	public GameObject[] appear;

	public GameObject ButtonOn;

	public GameObject ButtonOff;

	public Transform button;

	private Vector3 smallScale;

	private Vector3 largeScale;

	private Vector3 initScale;

	private Sequence seq;

	private bool isMoving;
}
