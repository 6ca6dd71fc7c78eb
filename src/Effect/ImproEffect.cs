/*
 * Base MonoBehaviour for impro effects that play on a front and a back video player parented under
 * the ImproEffectManager singleton. Init or PrepareEffect creates or resizes the front player,
 * then runs the overridable InitializeResources and Initialize before signalling the caller.
 * Objects spawned through Instance are tracked so that EndEffect can destroy them, fade the
 * players out and report the effect state back to the manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;
using V2Load;
using System.IO;
using DG.Tweening;
using fentaNor;

namespace Effect
{
	public class ImproEffect : MonoBehaviour
	{
		protected ImproEffectManager.EffectState effectState;
		protected VideoPlayer back_player;
		protected VideoPlayer front_player;
		protected UnityAction beforeVideoPlayCallback;
		/// <summary>
		/// Guards one-time setup. Init sets it after its callback runs; PrepareEffect sets it
		/// before its asynchronous load begins.
		/// </summary>
		private bool isPrepared = false;

		/// <summary>
		/// Holds objects from Instance with addResource true. DestroyResources destroys them and
		/// replaces the list.
		/// </summary>
		private List<GameObject> usedResources = new List<GameObject>();
		protected List<GameObject> loopParticle = new List<GameObject>();

		protected int video_width = 1280;
		protected int video_height = 720;

		protected ImproEffectManager impro { get { return ImproEffectManager.instance; } }

		public void Init(UnityAction end, UnityAction beforeCallback, ImproEffectManager.EffectState eff)
		{
			// With no manager singleton the method returns without calling end, so the caller's
			// callback never fires.
			if(impro == null)
			{
				return;
			}

			effectState = eff;
			beforeVideoPlayCallback = beforeCallback;

			if(IsLowEnd())
			{
				InitializeResourcesLowEnd(() => {
					end();
					isPrepared = true;
				});
				return;
			}

			SetUpVideoPlayer();
			// After PrepareEffect, isPrepared is already true, so this call only resizes the front
			// player and calls end at once, without waiting for that earlier load.
			if (isPrepared)
			{
				end();
				return;
			}

			InitializeResources(() =>
			{
				Initialize();
				end();
				isPrepared = true;
			});
		}

		public void PrepareEffect(UnityAction end)
		{
			if (IsLowEnd())
			{
				return;
			}
			if (!isPrepared)
			{
				isPrepared = true;
				SetUpVideoPlayer();
				InitializeResources(() =>
				{
					Initialize();
					if (front_player)
					{
						front_player.Prepare();
					}
					if (back_player)
					{
						back_player.Prepare();
					}
					if (end != null)
					{
						end();
					}
				});
			}
		}

		//低スペック機か
		private bool IsLowEnd()
		{
			// Returns false as written, so every low-end branch in this class is skipped.
			return false;
		}

		public virtual void StopEffect() { }


		public virtual void InitializeResources(UnityAction end)
		{}

		private void InitializeResourcesLowEnd(UnityAction end)
		{
			//前演出のシートロード
			string particle_name = effectState + "_par_low_end";
			SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(particle_name, (obj) => {
				end();
			});
		}

		protected void LowEndEffect()
		{

		}

		public virtual void Initialize()
		{ }

		public virtual void StartEffect()
		{ }

		public virtual void TakeFrontPlayerSize()
		{ }

		/// <summary>
		/// Reloads resources through the subclass and starts the loop particles only once that load
		/// reports completion.
		/// </summary>
		public void RestoreLoopParticle()
		{
			InitializeResources(() => {
				StartLoopParticle();
			});
		}

		public void DestroyLoopParticle()
		{
			foreach (GameObject go in loopParticle)
			{
				UnityEngine.GameObject.Destroy(go);
			}

			loopParticle.Clear();
		}

		/// <summary>
		/// Reuses an existing back player by resizing and rewinding it. Otherwise it instantiates
		/// the manager's video player template and binds it to the "impro_back_video" render
		/// texture at the given size.
		/// </summary>
		protected void MakeBackPlayer(int width, int height)
		{
			if (back_player)
			{
				SetDeltaSize(back_player, width, height);
			}
			else
			{

				GameObject composition = GameObject.Instantiate(impro.impro_effect_video_player
					, Vector3.zero, Quaternion.identity, impro.transform);

				if (composition)
				{
					back_player = composition.GetComponent<VideoPlayer>();
					impro.SetVideoRenderTexture("impro_back_video", back_player, width, height);
				}
			}
		}

		protected virtual void StartLoopParticle()
		{ }

		protected void PlayVideoPlayer(VideoPlayer vp)
		{
			if (IsLowEnd())
			{
				PlayLowEndParticle();
				return;
			}
			if (vp)
			{
				if (!vp.gameObject.activeSelf)
				{
					vp.gameObject.SetActive(true);
				}

				RawImage rawimage = vp.GetComponent<RawImage>();
				if (rawimage)
				{
					// Opaque white undoes the transparent color that SetDeltaSize applies, so the
					// frame becomes visible as playback starts.
					rawimage.color = Color.white;
				}
				vp.Play();
			}

		}

		private void PlayLowEndParticle()
		{
			string particle_name = effectState + "_par_low_end";
			Debug.Log(particle_name);
		}

		protected void DestroyVideoPlayerRender(ref VideoPlayer vp, bool destroy_image = true)
		{
			if (vp != null)
			{
				// Pauses the player and fades its RawImage alpha to 0 over 0.3 seconds with
				// DOTween; the player object stays in place.
				vp.Pause();

				RawImage rawimage = vp.GetComponent<RawImage>();
				if (rawimage)
				{
					rawimage.DOFade(0f, 0.3f);
				}
			}
		}

		protected void CurtainFadeIn()
		{
			if (impro.GetFrontCurtain)
			{
				// Sets fade range 4 and maximum alpha 0.75, then the manager's coroutine, run on
				// this component, animates _AlphaValue from 0 to 1.
				impro.GetFrontCurtain.material.SetFloat("_FadeRange", 4f);
				impro.GetFrontCurtain.material.SetFloat("_MaxAlpha", 0.75f);
				StartCoroutine(impro.FadeImageFloat(impro.GetFrontCurtain, "_AlphaValue", 0f, 1f, 0.2f, 0f));
			}
		}

		protected void FrontCurtainFadeOutBackFadeIn()
		{
			if (impro.GetFrontCurtain)
			{
				// Fade range drops to 0.81 while _AlphaValue returns from 1 to 0, and the back
				// curtain is then faded in by the manager.
				impro.GetFrontCurtain.material.SetFloat("_FadeRange", 0.81f);
				StartCoroutine(impro.FadeImageFloat(impro.GetFrontCurtain, "_AlphaValue", 1f, 0f, 1.5f, 0f));
			}

			impro.BackCurtainFadeIn();
		}

		protected GameObject Instance(string filename, int makeerror = 0, bool addResource = true)
		{
			GameObject obj = null;

			UnityEngine.Object resource = GetResource(filename, 0);

			if (resource)
			{
				obj = (GameObject)UnityEngine.GameObject.Instantiate(resource, Vector3.zero, Quaternion.identity, impro.transform);
				if (obj)
				{
					obj.AddComponent<shaderFixer>();
					obj.transform.localPosition = Vector3.zero;
					if (addResource)
					{
						usedResources.Add(obj);
					}
				}
			}

			return obj;
		}

		protected UnityEngine.Object GetResource(string filename, int make_error)
        {
			UnityEngine.Object obj = V2ResourceManager.Instance.GetObjectDirect(filename);
			return obj;
		}

		protected void PlayVideo(VideoPlayer vp)
		{
			try
			{
				// && binds tighter than ||, so playback starts when the clip has more than two
				// frames or the url names an existing file. A two-frame clip with an empty url is
				// not played, and exceptions are logged rather than thrown.
				if (vp.clip != null && vp.clip.frameCount > 2 || (!string.IsNullOrEmpty(vp.url) && File.Exists(vp.url)))
				{
					vp.Play();
				}
			}
			catch(Exception e)
			{
				Debug.LogError(e);
			}
		}

		protected void PrepareVideo(VideoPlayer vp)
		{
			try
			{
				if (vp.clip != null && vp.clip.frameCount > 2 || (!string.IsNullOrEmpty(vp.url) && File.Exists(vp.url)))
				{
					vp.Prepare();
				}
			}
			catch (Exception e)
			{
				Debug.LogError(e);
			}
		}

		protected void SetDeltaSize(VideoPlayer vp, int width, int height)
		{
			if (vp)
			{
				// Rewinds to frame 0 and resizes the RectTransform only when the size differs. It
				// also hides the image with fully transparent white until PlayVideoPlayer shows
				// it.
				vp.frame = 0;

				RectTransform rect = vp.GetComponent<RectTransform>();
				if (rect)
				{
					if (rect.sizeDelta.x != width || rect.sizeDelta.y != height)
					{
						rect.sizeDelta = new Vector2(width, height);
					}
				}

				RawImage image = vp.GetComponent<RawImage>();
				if (image)
				{
					image.color = new Color(1f, 1f, 1f, 0f);
				}
			}
		}

		protected void EndEffect()
		{
			DestroyResources();
			impro.EndEffect(effectState);
		}

		private void SetUpVideoPlayer()
		{
			// Runs first so an override can set video_width and video_height (default 1280 by 720)
			// before they size or create the front player.
			TakeFrontPlayerSize();

			if (front_player)
			{
				SetDeltaSize(front_player, video_width, video_height);
			}
			else
			{
				GameObject composition = GameObject.Instantiate(impro.impro_effect_video_player
					, Vector3.zero, Quaternion.identity, impro.transform);
				if (composition)
				{
					front_player = composition.GetComponent<VideoPlayer>();
					impro.SetVideoRenderTexture("impro_front_video", front_player, video_width, video_height);
				}
			}
		}

		private void DestroyResources()
		{
			DestroyVideoPlayerRender(ref back_player);
			DestroyVideoPlayerRender(ref front_player);

			foreach (GameObject obj in usedResources)
			{
				if (obj)
				{
					GameObject.Destroy(obj);
				}
			}

			usedResources = null;
			usedResources = new List<GameObject>();
		}
	}
}
