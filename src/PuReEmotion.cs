/*
 * Plays short emotion icon animations on UI elements assigned in the Inspector, using DOTween for
 * fades, shakes and moves. Each Play method shows its icons, animates them and hides them when
 * done, except PlayImpatience, a coroutine that must be run with StartCoroutine.
 */
using UnityEngine;
using DG.Tweening;

public class PuReEmotion : MonoBehaviour
{
	/// <summary>
	/// All fields default to null and are set in the Inspector; each Play method touches only its
	/// own field.
	/// </summary>
	[Header("angry")] [SerializeField] private UnityEngine.UI.Image m_angry = null;
	[Header("happy")] [SerializeField] private UnityEngine.UI.Image[] m_happy = null;
	[Header("Impatience")] [SerializeField] private GameObject[] m_impatience = null;
	[Header("notice")] [SerializeField] private UnityEngine.UI.Image m_notice = null;
	[Header("question")] [SerializeField] private RectTransform m_question = null;
	[Header("shock")] [SerializeField] private RectTransform m_shock = null;
	[Header("sigh")] [SerializeField] private RectTransform m_sigh = null;
	[Header("star")] [SerializeField] private UnityEngine.UI.Image[] m_star = null;
	[Header("suprise")] [SerializeField] private UnityEngine.UI.Image m_suprise = null;
	[Header("sweat")] [SerializeField] private RectTransform m_sweat = null;

	/// <summary>
	/// The Vector2 converts to a Vector3 with z set to 0, so any depth offset on this object is
	/// cleared.
	/// </summary>
	public void SetPos(Vector2 _pos)
	{
		gameObject.GetComponent<RectTransform>().localPosition = _pos;
	}


	public void PlayAngry()
	{
		m_angry.gameObject.SetActive(true);
		// Fades alpha to 0 over 0.5 seconds, then the second yoyo loop fades back to the starting
		// alpha. The icon is hidden after one second with its alpha restored for the next call.
		m_angry.DOFade(0, 0.5f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
		{
			m_angry.gameObject.SetActive(false);
		});
	}

	public void PlayHappy()
	{
		for (int i = 0; i < m_happy.Length; i++)
		{
			// Copies i so that each completion callback hides its own image, not the value i holds
			// after the loop ends.
			var index = i;
			m_happy[i].gameObject.SetActive(true);
			m_happy[i].DOFade(0, 0.5f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
			{
				m_happy[index].gameObject.SetActive(false);
			});
		}
	}
	/// <summary>
	/// With n objects this shows them one by one, hides them one by one, shows them again, then
	/// hides all at once. Each of the first three passes waits 0.1 seconds per object, so three
	/// objects take about 0.9 seconds.
	/// </summary>
	public System.Collections.IEnumerator PlayImpatience()
	{
		for (int i = 0; i < m_impatience.Length; i++)
		{
			m_impatience[i].SetActive(true);
			yield return new WaitForSeconds(0.1f);
		}
		for (int i = 0; i < m_impatience.Length; i++)
		{
			m_impatience[i].SetActive(false);
			yield return new WaitForSeconds(0.1f);
		}
		for (int i = 0; i < m_impatience.Length; i++)
		{
			m_impatience[i].SetActive(true);
			yield return new WaitForSeconds(0.1f);
		}
		for (int i = 0; i < m_impatience.Length; i++)
		{
			m_impatience[i].SetActive(false);
		}

	}
	public void PlayNotice()
	{
		m_notice.gameObject.SetActive(true);
		m_notice.DOFade(0, 0.5f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
		{
			m_notice.gameObject.SetActive(false);
		});
	}
	public void PlayQuestion()
	{
		m_question.gameObject.SetActive(true);
		m_question.DOShakeRotation(0.5f, strength: 50f, vibrato: 10, randomness: 90f).OnComplete(() =>
		{
			m_question.gameObject.SetActive(false);
		});
	}
	public void PlayShock()
	{
		// The target is read from the starting position, and the icon is moved back there when the
		// tween completes, so each call starts from the same place.
		m_shock.DOKill(true);
		// DOKill(true) above completes any running move, which runs its OnComplete and restores
		// the position before start is read.
		var start = m_shock.localPosition;
		var target = start.y - 20;
		m_shock.gameObject.SetActive(true);
		m_shock.DOLocalMoveY(target, 0.5f).OnComplete(() =>
		{
			m_shock.localPosition = start;
			m_shock.gameObject.SetActive(false);
		});
	}
	public void Playsigh()
	{
		// Moves 15 units left and down from the starting position, which is restored when the
		// tween completes so the offset does not stack.
		m_sigh.DOKill(true);
		m_sigh.gameObject.SetActive(true);
		var start = m_sigh.localPosition;
		var target = new Vector2(start.x - 15, start.y - 15);
		m_sigh.DOLocalMove(target, 0.5f).OnComplete(() =>
		{
			m_sigh.localPosition = start;
			m_sigh.gameObject.SetActive(false);
		});
	}
	public void PlayStar()
	{
		for (int i = 0; i < m_star.Length; i++)
		{
			var index = i;
			m_star[i].gameObject.SetActive(true);
			m_star[i].DOFade(0, 0.5f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
			{
				m_star[index].gameObject.SetActive(false);
			});
		}
	}
	public void PlaySuprise()
	{
		m_suprise.gameObject.SetActive(true);
		m_suprise.DOFade(0, 0.5f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
		{
			m_suprise.gameObject.SetActive(false);
		});
	}
	public void PlaySweat()
	{
		// Like PlayShock, the icon drops 20 units from its starting position and is moved back
		// when the tween completes, so repeated calls start from the same place.
		m_sweat.DOKill(true);
		m_sweat.gameObject.SetActive(true);
		var start = m_sweat.localPosition;
		var target = start.y - 20;
		m_sweat.DOLocalMoveY(target, 0.5f).OnComplete(() =>
		{
			m_sweat.localPosition = start;
			m_sweat.gameObject.SetActive(false);
		});
	}
}
