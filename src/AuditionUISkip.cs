/*
 * Skip handler: completes or kills every running DOTween tween, optionally fades this CanvasGroup
 * out over 0.5 s, deactivating it and restoring alpha and interactability for reuse, and closes
 * the S3UIChild.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent( typeof( S3UIChild ) )]
[RequireComponent( typeof(CanvasGroup) )]
[RequireComponent( typeof( RectTransform ) )]
public class AuditionUISkip : MonoBehaviour
{
	[SerializeField]
	private bool isCompleteAll;
	
	[SerializeField]
	private bool isFadeOut = true;
	
	public void SkipAnimation()
	{
		if( isCompleteAll )
		{
			DOTween.CompleteAll();
		}
		else
		{
			DOTween.KillAll();
		}

		if( isFadeOut )
		{
			var c = GetComponent<CanvasGroup>();
			c.interactable = false;
			// Created after the global complete or kill, so this fade still runs.
			c.DOFade( 0, 0.5f ).OnComplete( () =>
			{
				gameObject.SetActive( false );
				c.alpha = 1;
				c.interactable = true;
			} );
		}
		
		var child = GetComponent<S3UIChild>();
		child.Close();
	}
}
