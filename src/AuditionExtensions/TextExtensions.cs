using System;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;

namespace AuditionExtensions
{
	//テキストの数値アニメーション
	public static class TextExtensions
	{
		/// <summary>
		/// Counts the text's number from "from" to "to" over duration, showing each value through
		/// format; callback (may be null) is invoked when the count ends.
		/// </summary>
		public static Tweener DOTextInt(this Text text, int from, int to, float duration, Func<int, string> format, UnityEvent callback = null)
		{
			int value = from;
			return DOTween.To(() => value, it => { value = it; text.text = format(it); }, to, duration)
				.OnComplete(() => { if (callback != null) callback.Invoke(); });
		}
	}
}
