/*
 * Plays an open or close animation on this object's RectTransform by passing openArgs or closeArgs
 * to the UiAnim extension. Open, Close and Move start the animation and return at once. The
 * coroutine versions start it, wait one frame, and then yield every frame while
 * Animations.IsExistMovingList still reports the rect. A caller that yields on them therefore
 * resumes after the animation ends. If no RectTransform is found, every method logs an error and
 * starts no animation.
 */
using UnityEngine;
using System.Collections;
using fentaNor;
using S3Extensions;

[RequireComponent(typeof(RectTransform))]
public class S3UIChild : MonoBehaviour {

    /// <summary>
    /// Settings passed to UiAnim by Open and OpenCoroutine; closeArgs plays the same role for the
    /// close methods.
    /// </summary>
    public S3Extensions.EffectArgs openArgs;
    public S3Extensions.EffectArgs closeArgs;

    public void Open()
    {
        if (GetComponent<RectTransform>() != null)
        {
	        GetComponent<RectTransform>().UiAnim(openArgs);            
        }
        else            
        {
            Debug.LogError("RectTransform がアタッチされていません！");
        }
    }

    public void Close()
    {
        if (GetComponent<RectTransform>() != null)
        {
	        GetComponent<RectTransform>().UiAnim(closeArgs);            
        }
        else            
        {
            Debug.LogError("RectTransform がアタッチされていません！");
        }
    }

    public void Move(bool isOpen)
    {
        if (isOpen)
        {
            Open();
        }
        else
        {
            Close();
        }
    }

    public IEnumerator OpenCoroutine()
	{
		if (GetComponent<RectTransform>() != null)
		{
			RectTransform rect = GetComponent<RectTransform>();
			
			rect.UiAnim(openArgs);

			yield return null;

			// Ends once the rect no longer appears in the moving list; nothing limits how long
			// this loop can run.
			while (Animations.IsExistMovingList(rect))
			{
				yield return null;
			}
		}
		else
		{
			Debug.LogError("RectTransform がアタッチされていません！");
		}

		yield return null;
	}

	public IEnumerator CloseCoroutine()
	{
		if (GetComponent<RectTransform>() != null)
		{
			RectTransform rect = GetComponent<RectTransform>();
			
			rect.UiAnim(closeArgs);

			yield return null;

			while (Animations.IsExistMovingList(rect))
			{
				yield return null;
			}
		}
		else
		{
			Debug.LogError("RectTransform がアタッチされていません！");
		}

		yield return null;
	}

	public IEnumerator MoveCoroutine(bool isOpen)
	{
		if (isOpen)
		{
			// Yielding on a nested StartCoroutine makes this coroutine finish only after the
			// chosen open or close wait has finished.
			yield return StartCoroutine(OpenCoroutine());
		}
		else
		{
			yield return StartCoroutine(CloseCoroutine());
		}

		yield return null;
	}
}
