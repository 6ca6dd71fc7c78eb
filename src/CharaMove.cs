/*
 * Slides a character and a mask across the screen, then opens one of three result screens and
 * plays a voice clip. Start builds two-point paths from the serialized start and end positions and
 * loads the mask texture. MoveCharaPosition runs both tweens together; when the character move
 * ends, OpenResultFrame picks a manager by the stored resultMode and plays the requested clip. The
 * clip's AudioSource is kept so StopPlayingVoice can stop it, and ResetCharaPosition puts both
 * objects back at their start points so the move can run again.
 */
using System;
using AudioSystem;
using fentaNor;
using DG.Tweening;
using ToJ2;
using UnityEngine;
using V2Load;

public class CharaMove : MonoBehaviour
{
	private void Start()
	{
		// With two points and a linear path type, the tween is a straight line, by default from
		// (0,-50,0) to (-320,-50,0).
		this.path = new Vector3[]
		{
			this.initPos,
			this.endPos
		};
		this.maskpath = new Vector3[]
		{
			this.initMaskPos,
			this.endMaskPos
		};
		SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("dormitory_effect_ui_mask", delegate(UnityEngine.Sprite obj)
		{
			this.MSK.MainTex = obj.texture;
		}, false);
	}

	public void MoveCharaPosition(string voicefilename, int resultmode)
	{
		this.ResultAnimationFrame.SetActive(true);
		this._squareAnimation.StartAnimation();
		this.resultMode = resultmode;
		this.seq = DOTween.Sequence();
		this.seq.Append(this.maskTransform.DOLocalPath(this.maskpath, this.maskMoveSpan, PathType.Linear, PathMode.Full3D, 10, null));
		// Join starts the character tween at the same moment as the mask tween, though by default
		// the mask runs 1s and the character 0.5s.
		this.seq.Join(this.Character.transform.DOLocalPath(this.path, this.moveSpan, PathType.Linear, PathMode.Full3D, 10, null));
		// Fires at moveSpan, so the result frame opens as the character stops while the mask may
		// still be moving (0.5s more by default).
		this.seq.InsertCallback(this.moveSpan, delegate()
		{
			this.OpenResultFrame(voicefilename);
		});
	}

	private void OpenResultFrame(string voicefileName)
	{
		// Any other value starts no result animation, but the voice still plays.
		switch (this.resultMode)
		{
		case 0:
			this._LessonManager.StartResultAnimation();
			break;
		case 1:
			this._CVLessonManager.StartResultAnimation();
			break;
		case 2:
			this._PresentManager.StartResultAnimation();
			break;
		}
		SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(voicefileName, delegate(UnityEngine.Object obj)
		{
			// Kept so StopPlayingVoice can stop this exact source.
			this.playingVoiceSource = SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice((AudioClip)obj, null);
		}, false);
	}

	public void StopPlayingVoice()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.StopVoice(this.playingVoiceSource, true, null, false);
	}

	public void ResetCharaPosition()
	{
		this.Character.transform.localPosition = this.initPos;
		this.maskTransform.localPosition = this.initMaskPos;
	}

	public GameObject ResultAnimationFrame;

	public GameObject Character;

	public Transform maskTransform;

	[SerializeField]
	private Mask2 MSK;

	private Sequence seq;

	private Vector3[] path;

	private Vector3[] maskpath;

	private int resultMode;

	public LessonManager _LessonManager;

	public CVLessonManager _CVLessonManager;

	public PresentManager _PresentManager;

	public SquareAnimation _squareAnimation;

	private AudioSource playingVoiceSource;

	[SerializeField]
	private Vector3 initPos = new Vector3(0f, -50f, 0f);

	[SerializeField]
	private Vector3 endPos = new Vector3(-320f, -50f, 0f);

	[SerializeField]
	private Vector3 initMaskPos = new Vector3(1280f, 0f, 0f);

	[SerializeField]
	private Vector3 endMaskPos = new Vector3(-1280f, 0f, 0f);

	[SerializeField]
	private float moveSpan = 0.5f;

	[SerializeField]
	private float maskMoveSpan = 1f;
}
