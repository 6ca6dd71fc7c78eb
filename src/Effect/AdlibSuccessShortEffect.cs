/*
 * Plays the short ad-lib success effect using only front_player and a confetti particle.
 * InitializeResources loads the particle, then the single video file, and only then calls end.
 * Initialize points front_player at the cached video and gives it a 1380×778 render texture.
 * StartEffect runs PlayVideo, which plays the video, fires the confetti, fades the image and calls
 * EndEffect.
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
	public class AdlibSuccessShortEffect: ImproEffect
	{
        // 動画リソース呼び出しようリスト
        List<string> necessaryResources = new List<string>()
        {
            "adlib_success_confetti_shor_par",
        };
        List<string> necessaryVideos = new List<string>()
        {
            "impro_adlib_chall_suc_lay_in.mp4",
        };
        /// <summary>
        /// Set from front_player's RawImage in Initialize; this is the image faded in PlayVideo.
        /// </summary>
        RawImage back_player_img;
        Vector3 confetti_pos = new Vector3(0, 423);

        public override void InitializeResources(UnityAction end)
        {
            SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.LoadAllResourcesbyList
            (
                0,
                necessaryResources,
                () =>
                {
                    SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.LoadAllNormalFilesbyList(0, necessaryVideos, end);
                }
            );
        }

		public override void Initialize()
		{
            effectState = ImproEffectManager.EffectState.Adlib_success_short;
            Debug.Log(effectState + " Init");

            // Without front_player nothing is bound, and the later fade is skipped because
            // back_player_img stays unset.
            if(front_player)
            {
                front_player.url = SingletonMonoBehaviour<Network.NetworkManager>.Instance.pathmanager.NetworkGetCachePath() + necessaryVideos[0];
                impro.SetVideoRenderTexture(effectState + "_back_video", front_player, 1380, 778);
                back_player_img = front_player.GetComponent<RawImage>();
                if (back_player_img)
                {
                    back_player_img.material = impro.additive;
                }
            }
		}

        public override void TakeFrontPlayerSize()
        {
            video_width = 1380;
            video_height = 778;
        }

        /// <summary>
        /// There is no MakeBackPlayer call here: only front_player is used.
        /// </summary>
        public override void StartEffect()
        {
            StartCoroutine(PlayVideo());
        }

        IEnumerator PlayEffect()
        {
            yield return null;
        }

        IEnumerator PlayVideo()
        {
            PlayVideoPlayer(front_player);

            if (beforeVideoPlayCallback != null)
            {
                beforeVideoPlayCallback();
            }

            GameObject confetti = Instance("adlib_success_confetti_shor_par");
            if (confetti != null)
            {
                confetti.transform.localPosition = confetti_pos;
                ParticleSystem confettiParticleSystem = confetti.GetComponent<ParticleSystem>();
                if(confettiParticleSystem)
                {
                    confettiParticleSystem.Play();
                }
            }

            // Timeline: the video and confetti start at 0 s, the image fades to transparent over
            // 0.3–0.5 s, and EndEffect runs at 2.3 s.
            yield return new WaitForSeconds(0.3f);
            if(back_player_img)
            {
                back_player_img.DOFade(0, 0.2f);
            }

            yield return new WaitForSeconds(2.0f);
            EndEffect();
        }

    }
}
