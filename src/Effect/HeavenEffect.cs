/*
 * Plays the heaven effect: a curtain fade and an intro video on front_player, with no particle.
 * InitializeResources loads only the video file before calling end. PlayVideo raises
 * impro.isDoingHeaven and fades the curtain in, then starts PlayVideoPlayer. That coroutine waits
 * for the video to start, fires beforeVideoPlayCallback and runs AfterVideoPlay in parallel, which
 * clears the flag and swaps the curtains.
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
	public class HeavenEffect: ImproEffect
	{
        // 動画リソース呼び出しようリスト
        List<string> necessaryVideos = new List<string>()
        {
            "impro_heaven_in_add.mp4",
        };

        public override void InitializeResources(UnityAction end)
        {
            SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.LoadAllNormalFilesbyList(0, necessaryVideos, end);
        }

		public override void Initialize()
		{
            effectState = ImproEffectManager.EffectState.Heaven;
		    
            if(front_player)
            {
                front_player.url = SingletonMonoBehaviour<Network.NetworkManager>.Instance.pathmanager.NetworkGetCachePath() + necessaryVideos[0];
                impro.SetVideoRenderTexture(effectState + "impro_front_video", front_player, 1280, 720);
                RawImage img = front_player.GetComponent<RawImage>();
                if (img)
                {
                    img.material = impro.additive;
                }
                Canvas canvas = front_player.GetComponent<Canvas>();
                if (canvas)
                {
                    // Gives the video canvas an explicit sorting order; a player without a Canvas
                    // keeps its existing order.
                    canvas.sortingOrder = 43;
                }
            }
		}

        public override void StartEffect()
        {
            StartCoroutine(PlayVideo());
        }

        IEnumerator PlayVideo()
        {
            // Stays true from here until 3.3 s after the callback. EndEffect is reached later, so
            // the flag is already cleared by then.
            impro.isDoingHeaven = true;
                CurtainFadeIn();
            yield return null;

            //動画の再生
            StartCoroutine(PlayVideoPlayer());
        }

        IEnumerator AfterVideoPlay()
        {
            yield return new WaitForSeconds(3.3f);
            impro.isDoingHeaven = false;
            FrontCurtainFadeOutBackFadeIn();
        }

        IEnumerator PlayVideoPlayer()
        {
            float wait_time = 3.5f;
            PlayVideoPlayer(front_player);
            if (front_player)
            {
                float ff_test = 0;
                while (!front_player.isPlaying && ff_test < 0.8f)
                {
                    yield return null;
                    ff_test += Time.deltaTime;
                }
            }

            if (beforeVideoPlayCallback != null)
            {
                beforeVideoPlayCallback();
            }
            StartCoroutine(AfterVideoPlay());
            // Counted from the callback: the flag is cleared and the curtains swap at 3.3 s, the
            // render is torn down at 3.5 s, and EndEffect runs at 4.0 s.
            yield return new WaitForSeconds(wait_time);

            DestroyVideoPlayerRender(ref front_player);
            yield return new WaitForSeconds(0.5f);
            EndEffect();
        }
    }
}
