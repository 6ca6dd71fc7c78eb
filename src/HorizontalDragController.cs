/*
 * Drags a content object sideways with the mouse and, once the drag ends, turns the net
 * displacement into a page step. BeginDrag records the start x, Update moves the content while
 * dragging, and EndDrag or StopDrag records the end x. The next Update compares the distance with
 * PageChange's threshold, calls ChangePage and plays a slide sound if the page moves.
 */
using System;
using AudioSystem;
using fentaNor;
using UnityEngine;
using V2Load;

public class HorizontalDragController : MonoBehaviour
{
	private void Start()
	{
		this.dragged = false;
		this.dragendded = false;
		// Read once here, so later changes to the threshold in PageChange are not seen.
		this.thretholdDistX = this._PageChange.ThresholdDistX;
		this.addition = 0;
		this.ScreenWidth = Screen.width;
		Debug.Log(this.ScreenWidth);
	}

	public void BeginDrag()
	{
		this.dragged = true;
		this.startPosX = this.Content.transform.localPosition.x;
	}

	public void EndDrag()
	{
		this.dragged = false;
		this.dragendded = true;
		this.endPosX = this.Content.transform.localPosition.x;
	}

	public void StopDrag()
	{
		this.dragged = false;
		this.dragendded = true;
		// Zero displacement, so the next Update calls ChangePage with 0 and plays no sound.
		this.endPosX = this.startPosX;
	}

	private void Update()
	{
		if (this.dragged)
		{
			this.contentPos = this.Content.transform.localPosition;
			// Moves by the frame's mouse axis delta times 10.
			this.contentPos.x = this.contentPos.x + Input.GetAxis("Mouse X") * 10f;
			this.Content.transform.localPosition = this.contentPos;
			return;
		}
		if (this.dragendded)
		{
			// With threshold 100 and start 0: end -150 gives 150 > 100, so +1; end 150 gives -150
			// < -100, so -1; an end within ±100 gives 0.
			this.addition = ((this.startPosX - this.endPosX > this.thretholdDistX) ? 1 : ((this.startPosX - this.endPosX < this.thretholdDistX * -1f) ? -1 : 0));
			this._PageChange.ChangePage(this.addition, true);
			if (this.addition != 0)
			{
				SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("slide_se", delegate(UnityEngine.Object obj)
				{
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj, null);
				}, false);
			}
			this.dragendded = false;
		}
	}

	public GameObject Content;

	public PageChange _PageChange;

	private bool dragged;

	private bool dragendded;

	private Vector3 contentPos;

	private float startPosX;

	private float endPosX;

	private float thretholdDistX;

	private int addition;

	private int ScreenWidth;
}
