/*
 * Turns the vertical offset of a card grid's content into the index of the top visible row and
 * asks CardListDirector to shift cards whenever that row changes. AdjustContentHeight must run
 * first, since it sets the column count, the content height and the largest allowed top row.
 * ChangeViewArea is then called on each view change and plays a slide sound once per movement.
 * Update re-arms the sound after the counter passes 20 and the content stops moving.
 */
using AudioSystem;
using fentaNor;
using UnityEngine;
using V2Load;

public class CardListScrollController : MonoBehaviour
{
	public CardListDirector _CardListDirector;

	public RectTransform ContentRect;

	private int upperRow;

	private int upperRowLimit;

	private int upperRowTmp;

	private int columnCount;

	private bool isPlaying;

	private float posYbefore;

	private int count;

	public void ChangeViewArea()
	{
		if (!isPlaying && Mathf.Abs(ContentRect.localPosition.y - posYbefore) > 40f && ContentRect.localPosition.y != 0f)
		{
			PlaySlideSound();
		}
		else
		{
			isPlaying = true;
		}
		// Rows are 115 units tall after a 10-unit margin; for example, y = 240 gives (230) / 115 =
		// row 2.
		upperRowTmp = ((int)ContentRect.localPosition.y - 10) / 115;
		if (upperRowTmp < 0)
		{
			upperRowTmp = 0;
		}
		else if (upperRowTmp > upperRowLimit)
		{
			upperRowTmp = upperRowLimit;
		}
		if (upperRowTmp > upperRow)
		{
			// Reaching the last allowed row uses the director's bottom handling instead of a plain
			// reposition.
			if (upperRowTmp == upperRowLimit)
			{
				_CardListDirector.ScrollAroundBottom(upperRow, upperRowTmp);
				upperRow = upperRowTmp;
				return;
			}
			_CardListDirector.ChangeCardPos(upperRow, upperRowTmp, move_flag: true);
			upperRow = upperRowTmp;
		}
		else if (upperRowTmp < upperRow)
		{
			_CardListDirector.ChangeCardPos(upperRow, upperRowTmp, move_flag: false);
			upperRow = upperRowTmp;
		}
	}

	public void AdjustContentHeight(int contentid, int showncardnum)
	{
		upperRow = 0;
		// Content IDs 3, 6 and 8 lay cards out in 6 columns; all others use 8.
		columnCount = ((contentid == 3 || contentid == 6 || contentid == 8) ? 6 : 8);
		// Height is 5 plus 115 per row, rounding rows up; 20 cards in 8 columns gives 19 / 8 + 1 =
		// 3 rows, so 350.
		ContentRect.sizeDelta = new Vector2(0f, 5f + (float)((showncardnum - 1) / columnCount + 1) * 115f);
		// The four rows below the top one already fill the view; in that 20-card example, 19 / 8 -
		// 4 = -2, which is clamped to 0.
		upperRowLimit = (showncardnum - 1) / columnCount - 4;
		if (upperRowLimit < 0)
		{
			upperRowLimit = 0;
		}
	}

	private void PlaySlideSound()
	{
		isPlaying = true;
		SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("slide_se", delegate(Object obj)
		{
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
		});
	}

	private void Update()
	{
		if (isPlaying)
		{
			count++;
			if (count > 20 && ContentRect.localPosition.y == posYbefore)
			{
				isPlaying = false;
			}
			else if (count > 20)
			{
				posYbefore = ContentRect.localPosition.y;
			}
		}
	}
}
