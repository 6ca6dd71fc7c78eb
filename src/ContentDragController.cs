/*
 * Drives a card list's scrolling by hand: while dragging, the content follows vertical mouse
 * movement, and after release it coasts with decaying speed. BeginDrag records the visible height
 * for the current content ID and the content height, which bound the coasting.
 */
using UnityEngine;

public class ContentDragController : MonoBehaviour
{
	public GameObject MainContent;

	public CardListDirector _CardListDirector;

	private bool dragged;

	private float scrollSpeed;

	private float contentHeight;

	private float scrollViewHeight;

	private int contentID;

	private Vector3 contentPos;

	private bool isPlaying;

	private int screenHight;

	private void Start()
	{
		dragged = false;
	}

	public void BeginDrag()
	{
		dragged = true;
		contentID = _CardListDirector.contentID;
		// Content IDs outside 0–7 keep the height from the previous drag.
		switch (contentID)
		{
		case 0:
			scrollViewHeight = 390f;
			break;
		case 1:
			scrollViewHeight = 390f;
			break;
		case 2:
			scrollViewHeight = 390f;
			break;
		case 3:
			scrollViewHeight = 350f;
			break;
		case 4:
			scrollViewHeight = 390f;
			break;
		case 5:
			scrollViewHeight = 320f;
			break;
		case 6:
			scrollViewHeight = 350f;
			break;
		case 7:
			scrollViewHeight = 390f;
			break;
		}
		contentHeight = MainContent.GetComponent<RectTransform>().sizeDelta.y;
	}

	public void EndDrag()
	{
		dragged = false;
	}

	public void StopScroll()
	{
		scrollSpeed = 0f;
	}

	private void Update()
	{
		if (dragged)
		{
			// The last drag frame's speed becomes the momentum once EndDrag clears the flag.
			scrollSpeed = Input.GetAxis("Mouse Y") * 10f;
			contentPos = MainContent.transform.localPosition;
			contentPos.y += scrollSpeed;
			MainContent.transform.localPosition = contentPos;
		}
		else if (scrollSpeed > 0.5f)
		{
			// Speed shrinks by 8% each frame; 10 becomes 9.2, then about 8.46, until it falls to
			// 0.5 or below and is zeroed.
			scrollSpeed *= 0.92f;
			contentPos = MainContent.transform.localPosition;
			// Coasting upward stops once the offset passes content height minus view height;
			// coasting downward stops once the offset goes below 0.
			if (contentPos.y > contentHeight - scrollViewHeight)
			{
				scrollSpeed = 0f;
				return;
			}
			contentPos.y += scrollSpeed;
			MainContent.transform.localPosition = contentPos;
		}
		else if (scrollSpeed < -0.5f)
		{
			scrollSpeed *= 0.92f;
			contentPos = MainContent.transform.localPosition;
			if (contentPos.y < 0f)
			{
				scrollSpeed = 0f;
				return;
			}
			contentPos.y += scrollSpeed;
			MainContent.transform.localPosition = contentPos;
		}
		else
		{
			scrollSpeed = 0f;
		}
	}
}
