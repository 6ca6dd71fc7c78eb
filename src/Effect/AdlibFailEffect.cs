/*
 * Plays the ad-lib failure effect from two transparent video clips and one particle prefab.
 * InitializeResources loads the particle list and then the local clips before calling end.
 * Initialize binds the clips to back_player and front_player, gives each player a render texture
 * and a position, and caches the back player's RawImage. StartEffect launches the PlayVideo
 * coroutine, which drives the whole timeline and ends by calling EndEffect, so the players only
 * have clips if Initialize has run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;
using fentaNor;
using V2Load;
using DG.Tweening;

namespace Effect
{
	public class AdlibFailEffect: ImproEffect
	{
        // 動画リソース呼び出しようリスト
        List<string> necessaryResources = new List<string>()
        {
            "adlib_fail_nyoro_par",
        };
        /// <summary>
        /// Order matters: index 0 is bound to back_player and index 1 to front_player in
        /// Initialize.
        /// </summary>
        List<string> transparentVideos = new List<string>()
        {
            "impro_adlib_fail_manpu_down",
            "impro_adlib_fail_manpu",
        };
        RawImage back_player_img;
        Vector3 back_player_pos = new Vector3(0, 42);
        /// <summary>
        /// The nyoro particle is also placed at this position, so it appears where the front video
        /// sits.
        /// </summary>
        Vector3 front_player_pos = new Vector3(119, 321);

        public override void InitializeResources(UnityAction end)
        {
            SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.LoadAllResourcesbyList
            (
                0,
                necessaryResources,
                () =>
                {
                    SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.LoadLocalResources(transparentVideos);
                    // end() runs straight after LoadLocalResources returns, with no completion
                    // callback of its own, so the GetObjectDirect lookups in Initialize depend on
                    // the clips being available by then; if they are not, the null checks there
                    // leave the players without clips.
                    end();
                }
            );
        }

		public override void Initialize()
		{
            effectState = ImproEffectManager.EffectState.Adlib_fail;
            Debug.Log(effectState + " Init");
		    
            MakeBackPlayer(1280, 720);
            if(back_player && front_player)
            {
                UnityEngine.Object back_video_object = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObjectDirect(transparentVideos[0]);
                if(back_video_object)
                {
                    // This is a hard cast: an object of another type throws InvalidCastException
                    // rather than being skipped.
                    back_player.clip = (VideoClip)back_video_object;
                }
                UnityEngine.Object front_video_object = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObjectDirect(transparentVideos[1]);
                if(front_video_object)
                {
                    front_player.clip = (VideoClip)front_video_object;
                }

                impro.SetVideoRenderTexture(effectState + "_back_video", back_player, 1280, 720);
                // The 140×224 size must match what TakeFrontPlayerSize reports.
                impro.SetVideoRenderTexture(effectState + "_front_video", front_player, 140, 224);
                back_player.transform.localPosition = back_player_pos;
                front_player.transform.localPosition = front_player_pos;
                back_player_img = back_player.GetComponent<RawImage>();
            }
		}
        public override void TakeFrontPlayerSize()
        {
            video_width = 140;
            video_height = 224;
        }

        public override void StartEffect()
        {
            MakeBackPlayer(1280, 720);
            StartCoroutine(PlayVideo());
        }

        IEnumerator PlayEffect()
        {
            yield return null;
        }

        IEnumerator PlayVideo()
        {
            PlayVideoPlayer(back_player);
            PlayVideoPlayer(front_player);
            if (beforeVideoPlayCallback != null)
            {
                beforeVideoPlayCallback();
            }
            // Timeline from the start of playback: the back video pauses at 0.35 s and the
            // particle starts then, the front player hides at 0.55 s, the back image fades over
            // 1.55–1.85 s, and EndEffect runs at 1.95 s.
            yield return new WaitForSeconds(0.35f);
            if(back_player)
            {
                back_player.Pause();
            }

            GameObject nyoro = Instance("adlib_fail_nyoro_par");
            if (nyoro != null)
            {
                nyoro.transform.localPosition = front_player_pos;
                ParticleSystem nyoro_p = nyoro.GetComponent<ParticleSystem>();
                if(nyoro_p)
                {
                    nyoro_p.Play();
                }
            }
            yield return new WaitForSeconds(0.2f);
            if(front_player)
            {
                front_player.gameObject.SetActive(false);
            }

            yield return new WaitForSeconds(1.0f);
            if(back_player_img)
            {
                back_player_img.DOFade(0, 0.3f);
            }
            yield return new WaitForSeconds(0.4f);
            EndEffect();
        }
    }
}
