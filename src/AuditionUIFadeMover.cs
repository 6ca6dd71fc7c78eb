/*
 * Pops a UI element up or down once: it tints text red or blue and swaps the sprite, grows and
 * fades in while moving half the distance, then shrinks back and fades out while moving the rest,
 * and finally snaps to its starting height. Each half takes duration / 2.
 */
using DG.Tweening;
using UnityEngine;
using Image = UnityEngine.UI.Image;
using Text = UnityEngine.UI.Text;

[RequireComponent( typeof( RectTransform ) )]
public class AuditionUIFadeMover : MonoBehaviour
{
	[SerializeField]
	private Sprite sprUp, sprDown;

	[SerializeField]
	private FadeMoveArgs args;

	public void FadeMove( bool isUp )
	{
		var rect     = GetComponent<RectTransform>();
		var img      = GetComponent<Image>()  != null ? GetComponent<Image>() : null;
		var txt      = GetComponent<Text>()   != null ? GetComponent<Text>() : null;
		// Start position and scale are read at call time, so calling again mid-animation takes the
		// displaced values as the new start.
		var startPosY = rect.localPosition.y;
		Vector3 startScale = rect.localScale;

		if( txt != null )
		{
			txt.color = isUp ? 
				Color.red :
				Color.blue;
		}
		if( img != null )
		{
			img.sprite = isUp ? sprUp : sprDown ;
		}

		//拡大＋アルファ値UP
		var endScale = new Vector3( startScale.x * args.scaleRate, startScale.y * args.scaleRate, startScale.z * args.scaleRate );
		rect.DOScale( endScale, args.duration / 2 ).SetEase( args.scaleInEase );
		if( img != null )
		{
			img.DOFade( 1f, args.duration / 2 ).SetEase( args.fadeInEase );
		}

		if( txt != null )
		{
			txt.DOFade( 1f, args.duration / 2 ).SetEase( args.fadeInEase );
		}

		// With moveDistance 40 and isUp true the element rises to +20 in the first half, reaches
		// +40 in the second, then jumps back to the start.
		var gapY = isUp ? args.moveDistance / 2f : args.moveDistance / -2f;

		//移動位置で制御
		rect.DOLocalMoveY( startPosY + gapY, args.duration / 2, false ).SetEase( args.moveInEase ).OnComplete( () =>
		{
			//縮小＋アルファ値DOWN
			rect.DOScale( startScale, args.duration / 2 ).SetEase( args.scaleOutEase );
			if( img != null )
			{
				img.DOFade( 0f, args.duration / 2 ).SetEase( args.fadeOutEase );
			}

			if( txt != null )
			{
				txt.DOFade( 0f, args.duration / 2 ).SetEase( args.fadeOutEase );
			}

			gapY = isUp ? args.moveDistance : args.moveDistance * -1;
			rect.DOLocalMoveY( startPosY + gapY, args.duration / 2, false ).SetEase( args.moveOutEase ).OnComplete( () =>
			{
				// A zero-length move returns the element to its starting height once it has faded
				// out.
				rect.DOLocalMoveY( startPosY, 0, false );
			} );
		} );
	}
}

/// <summary>
/// Tuning for FadeMove: duration covers both halves, moveDistance is the full rise or drop, and
/// scaleRate multiplies the start scale at the peak.
/// </summary>
[ System.Serializable ]
public class FadeMoveArgs
{
	public float duration;
	public float moveDistance;
	public Ease moveInEase ;
	public Ease moveOutEase ;
	public Ease fadeInEase ;
	public Ease fadeOutEase ;
	public float scaleRate ;
	public Ease scaleInEase ;
	public Ease scaleOutEase ;
}
