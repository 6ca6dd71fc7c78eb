using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace AuditionExtensions
{
	//テキストのアニメーションに使う引数
	[System.Serializable]
	public class TextArgs
	{
		/// <summary>
		/// Serializable so these settings can be edited in the Inspector.
		/// </summary>
		public NumberType type;
		public float duration;
		public Ease ease;
	}
}
