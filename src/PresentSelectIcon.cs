/*
 * Turns a held press into a long tap: while pressed, each FixedUpdate adds one, and after 60
 * consecutive steps the item detail opens once; releasing or leaving the icon resets the count.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class PresentSelectIcon : MonoBehaviour,IPointerDownHandler,IPointerExitHandler,IPointerUpHandler
{
	public PresentManager _PresentManager;
	private int longTap;
	bool pressed;
	void FixedUpdate () {
		if(pressed)longTap++;
		else longTap = 0;
		if(longTap>60)
		{
			pressed = false;
			longTap = 0;
			_PresentManager.ShowItemDetail();
		}
	}
	public void OnPointerDown(PointerEventData eventData) {
		pressed = true;
	}
	public void OnPointerUp(PointerEventData eventData) {
		pressed = false;
	}
	public void OnPointerExit(PointerEventData eventData) {
		pressed = false;
	}
}
