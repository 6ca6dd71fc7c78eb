/*
 * Runs the super happy effect, which loads a loop particle prefab and an intro video, points the
 * front video player at the cached file, and plays a curtain fade, the video and the loop particle
 * on a fixed timeline. The video list is only loaded inside the callback of the resource load, and
 * end goes to that second load. StartEffect fades the curtain in, waits a frame and starts
 * playback. From playback start, or after at most 0.8 s, the loop particle follows 1.8 s later,
 * the player is destroyed at 2.0 s and EndEffect runs at 2.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using V2Load;
using Network;
using fentaNor;

namespace Effect
{
	public class SuperHappyEffect : ImproEffect
	{
		private ParticleSystem kirakira;

		// ロードしたファイル名をリストで格納
		private List<string> necessaryResources = new List<string>() {
			"super_happy_loop_par"
		};

		// video files必要なファイルを格納
		private List<string> necessaryVideos = new List<string>() {
			"impro_super_happy_in_add.mp4",
		};


		public override void InitializeResources(UnityEngine.Events.UnityAction end)
		{
			// v2resourcemgrに渡す
			SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadAllResourcesbyList(
				0,
				necessaryResources,
				()=>{
					SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadAllNormalFilesbyList(
						0,
						necessaryVideos,
						end
					);
				}
			);
		}

		public override void Initialize()
		{
			// effectState also names this effect's render texture, keeping it apart from other
			// states'.
			effectState = ImproEffectManager.EffectState.SuperHappy;
			Debug.Log(effectState + " Init");
			if(front_player)
			{
				// Built from the cache directory plus the video name, so the video must already be
				// in the cache when this runs.
				front_player.url = SingletonMonoBehaviour<NetworkManager>.Instance.pathmanager.NetworkGetCachePath() + necessaryVideos[0];
				impro.SetVideoRenderTexture(effectState.ToString() + "impro_front_video", front_player, 1280, 720);
				var rawImage = front_player.GetComponent<UnityEngine.UI.RawImage>();
				if(rawImage)
				{
					rawImage.material = impro.additive;
				}
			}
		}

		public override void StartEffect()
		{
			StartCoroutine(PlayVideo());
		}


		IEnumerator PlayVideo()
		{
			CurtainFadeIn();

			yield return null;
			StartCoroutine(PlayVideoPlayer());
		}


		IEnumerator AfterVideoPlay()
		{
			yield return new WaitForSeconds(1.8f);
			// The curtain swap is skipped while a Heaven effect is registered with the manager;
			// the loop particle starts either way.
			if(!impro.GetEffectDict().ContainsKey(ImproEffectManager.EffectState.Heaven))
			{
				FrontCurtainFadeOutBackFadeIn();
			}
			StartLoopParticle();
			// Ends the plain happy count once the super happy loop is running.
			impro.StopEffectCount(ImproEffectManager.EffectState.Happy);
		}



		IEnumerator PlayVideoPlayer()
		{
			float wait_time = 2.0f;

			PlayVideoPlayer(front_player);

			if(front_player)
			{	// フリーズ防止。0.8sec過ぎたら無理やりこっち
				float ff_test = 0f;
				// Polls each frame until the player is playing, giving up after 0.8 s of
				// accumulated deltaTime; a null player skips the loop.
				while(!front_player.isPlaying && ff_test < 0.8f)
				{
					yield return null;
					ff_test += Time.deltaTime;
				}
			}

			if(beforeVideoPlayCallback != null)
			{
				beforeVideoPlayCallback();
			}

			// Runs in parallel, so the loop particle appears 0.2 s before the player is destroyed
			// at 2.0 s.
			StartCoroutine(AfterVideoPlay());

			yield return new WaitForSeconds(wait_time);

			DestroyVideoPlayerRender(ref front_player);

			yield return new WaitForSeconds(0.5f);

			// This point is reached 2.5 s after the playback check.
			EndEffect();
		}


		protected override void StartLoopParticle()
		{
			ParticleSystem ps = null;
			// The literal matches necessaryResources[0]; if the instance is missing or has no
			// ParticleSystem, nothing is added.
			var tmpInstant = Instance("super_happy_loop_par");
			if(tmpInstant)
			{
				ps = tmpInstant.GetComponent<ParticleSystem>();
			}
			if(ps)
			{
				// Centred under the back canvas and kept in loopParticle with the effect's other
				// loop objects.
				ps.gameObject.transform.SetParent(impro.GetBackCanvas);
				ps.gameObject.transform.localPosition = Vector3.zero;
				ps.Play();
				loopParticle.Add(ps.gameObject);
			}
		}
	}
}
