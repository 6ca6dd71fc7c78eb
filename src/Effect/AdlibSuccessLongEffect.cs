/*
 * Plays the long ad-lib success effect: an intro video on back_player, a looping video on
 * front_player, and a confetti particle. InitializeResources loads the particle first and only in
 * its completion callback fetches both video files, handing end to that second load. Initialize
 * points the players at the cached files and gives both a 1380×778 render texture and the
 * impro.additive material. StartEffect then runs PlayVideo, which cross-fades from the intro to
 * the loop and finally calls EndEffect.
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
	public class AdlibSuccessLongEffect: ImproEffect
	{
        // 動画リソース呼び出しようリスト
        List<string> necessaryResources = new List<string>()
        {
            "adlib_success_confetti_long_par",
        };
        List<string> necessaryVideos = new List<string>()
        {
            "impro_adlib_chall_suc_lay_in.mp4",
            "impro_adlib_suc_lay_long.mp4",
        };
        RawImage front_player_img;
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
            effectState = ImproEffectManager.EffectState.Adlib_success_long;
            Debug.Log(effectState + " Init");
		    
            MakeBackPlayer(1380, 778);
            if(back_player && front_player)
            {
                // Looping keeps the second video running for the whole 2.4 s it stays visible,
                // whatever its own length.
                front_player.isLooping = true;
                back_player.url = SingletonMonoBehaviour<Network.NetworkManager>.Instance.pathmanager.NetworkGetCachePath() + necessaryVideos[0];
                front_player.url = SingletonMonoBehaviour<Network.NetworkManager>.Instance.pathmanager.NetworkGetCachePath() + necessaryVideos[1];

                impro.SetVideoRenderTexture(effectState + "_back_video", back_player, 1380, 778);
                impro.SetVideoRenderTexture(effectState + "_front_video", front_player, 1380, 778);
                front_player_img = front_player.GetComponent<RawImage>();
                back_player_img = back_player.GetComponent<RawImage>();
                if (front_player_img)
                {
                    front_player_img.material = impro.additive;
                }
                if (back_player_img)
                {
                    back_player_img.material = impro.additive;
                }
            }
		}
        public override void TakeFrontPlayerSize()
        {
            video_width = 1380;
            // Matches the 1380×778 passed to MakeBackPlayer and to both SetVideoRenderTexture
            // calls.
            video_height = 778;
        }

        public override void StartEffect()
        {
            MakeBackPlayer(1380, 778);
            StartCoroutine(PlayVideo());
        }

        IEnumerator PlayEffect()
        {
            yield return null;
        }

        IEnumerator PlayVideo()
        {
            PlayVideoPlayer(back_player);

            if (beforeVideoPlayCallback != null)
            {
                beforeVideoPlayCallback();
            }

            GameObject confetti = Instance("adlib_success_confetti_long_par");
            if (confetti != null)
            {
                confetti.transform.localPosition = confetti_pos;
                ParticleSystem confettiParticleSystem = confetti.GetComponent<ParticleSystem>();
                if(confettiParticleSystem)
                {
                    confettiParticleSystem.Play();
                }
            }

            // Timeline: the intro and confetti start at 0 s. At 0.3 s the loop starts and the
            // intro image fades out over 0.5 s, so both videos overlap until 0.8 s. The loop fades
            // over 2.7–3.2 s, and EndEffect runs at 3.4 s.
            yield return new WaitForSeconds(0.3f);
            PlayVideoPlayer(front_player);
            if(back_player_img)
            {
                back_player_img.DOFade(0, 0.5f);
            }

            yield return new WaitForSeconds(2.4f);
            if(front_player_img)
            {
                front_player_img.DOFade(0, 0.5f);
            }

            yield return new WaitForSeconds(0.7f);
            EndEffect();
        }
    }
}
