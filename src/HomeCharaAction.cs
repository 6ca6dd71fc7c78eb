/*
 * Shows the home characters as a swipeable carousel. ToStart clones one scroll view until there is
 * one per character, shows only the one at index center, and passes each view's "Image" child to
 * CharaSetter. While IsDragging is set, Update watches the shown view's content offset. Once that
 * offset passes Power in either direction, Update switches to the next or previous character,
 * wrapping around at the ends, and plays its voice through CharaSetter.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using fentaNor;
using Data;

public class HomeCharaAction : MonoBehaviour {

	public GameObject CharaScrollView;
	public HomeCharacterCtrl CharaSetter;

	List<GameObject> CharaScrollViews;
	RectTransform ContainerNow;
    List<RectTransform> Containers;

	public int Power = 100;

	public bool IsDragging;
	public bool IsRandomStart = true;


	public static int CHARACOUNT = 5;
	int randomCount;


	/// <summary>
	/// Index of the visible view. It stays 0 when IsRandomStart is false.
	/// </summary>
	int center;
	#region  Start Event

	public IEnumerator ToStart()
	{
		CharaScrollViews = new List<GameObject> ();
		Containers = new List<RectTransform> ();

		CharaScrollViews.Add (CharaScrollView);
		var ParentTransform = CharaScrollView.transform.parent;

		for (var i = 1; i < CHARACOUNT; i++)
		{
			var CharaScrollViewClone = Instantiate (CharaScrollView);
			// The clones share the original's parent and are reset to unit scale at the origin, so
			// they sit exactly on top of it.
			CharaScrollViewClone.transform.SetParent (ParentTransform);
			CharaScrollViewClone.transform.localScale = new Vector3 (1, 1, 1);
			CharaScrollViewClone.transform.localPosition = new Vector3 (0, 0, 0);

			CharaScrollViews.Add (CharaScrollViewClone);
		}

        if (IsRandomStart)
        {
            randomCount = UnityEngine.Random.Range(0, CHARACOUNT);

            CharaSetter.CharaNoNow = randomCount;
            CharaSetter.SetCharaVoice(randomCount);
            center = randomCount;
        }

        for (var i = 0; i < CHARACOUNT; i++) {
			
			// Containers[i] is the content of view i, and its offset is what Update measures.
			Containers.Add(CharaScrollViews[i].GetComponent<ScrollRect>().content);

			if (i == center)
			{
				CharaScrollViews [i].SetActive (true);

			}
			else
			{
				CharaScrollViews [i].SetActive (false);
			}
			  
     
			var ImageObjectChildren = Containers [i].transform.Find ("Image").gameObject;
			CharaSetter.ToSetCharacter (i, ImageObjectChildren);

		}
        yield return null;
	}

	#endregion

	void Update()
    {
		if (IsDragging)
        {
			// With Power 100 and center 4, dragging to x = -120 hides view 4, resets its content,
			// and wraps center to 0.
			if (Containers [center].anchoredPosition.x <= (-1 * Power))
            {
				
				CharaScrollViews [center].SetActive (false);
				// Resetting the offset makes the view start centred the next time it is shown.
				Containers [center].anchoredPosition = new Vector2 ( 0, 0);

				center++;

				if (center >= CHARACOUNT)
                {
					center = 0;
				}

				CharaScrollViews [center].SetActive (true);
				CharaSetter.SetCharaVoice(center);
				CharaSetter.SetVoice(center);
			}
            else if (Containers [center].anchoredPosition.x >= Power)
            {  
				CharaScrollViews [center].SetActive (false);
				Containers [center].anchoredPosition = new Vector2 ( 0, 0);

				center--;

				if (center < 0)
                {
					// Moving back from the first character wraps to the last one, index CHARACOUNT
					// - 1.
					center = CHARACOUNT -1;
				}

				CharaScrollViews [center].SetActive (true);
				CharaSetter.SetCharaVoice(center);
				CharaSetter.SetVoice(center);
                
			}

		}
	}
}
