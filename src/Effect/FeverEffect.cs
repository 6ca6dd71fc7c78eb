/*
 * Plays the fever effect: a curtain fade, an intro video on front_player, then a bubble particle
 * with the kirakira particle attached, on the back canvas. InitializeResources loads both particle
 * prefabs, then the video, before calling end. StartEffect runs PlayVideo, which starts
 * PlayVideoPlayer without waiting and keeps its own clock: curtain swap and loop particle at 1.6
 * s, EndEffect at 2.9 s. Meanwhile PlayVideoPlayer fires beforeVideoPlayCallback at once and tears
 * down the video render at 2 s.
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
	public class FeverEffect: ImproEffect
	{
        // 動画リソース呼び出しようリスト
        List<string> necessaryResources = new List<string>()
        {
            "fever_kira_loop_par",
            "fever_bubble_loop_par",
        };
        List<string> necessaryVideos = new List<string>()
        {
            "impro_fever_in_add.mp4",
        };

        List<ParticleSystem> BubbleSpotList;
        /// <summary>
        /// Created once and reused: later StartLoopParticle calls re-parent this same instance
        /// instead of making another.
        /// </summary>
        ParticleSystem kirakira;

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
            effectState = ImproEffectManager.EffectState.Fever;
            Debug.Log(effectState + " Init");
		    
            if(front_player)
            {
                front_player.url = SingletonMonoBehaviour<Network.NetworkManager>.Instance.pathmanager.NetworkGetCachePath() + necessaryVideos[0];
                impro.SetVideoRenderTexture("impro_front_video", front_player, 1280, 720);
                RawImage img = front_player.GetComponent<RawImage>();
                if (img)
                {
                    img.material = impro.additive;
                }
            }
		}

        public override void StartEffect()
        {
            Debug.Log(effectState + " Start");
            StartCoroutine(PlayVideo());
        }

        IEnumerator PlayVideo()
        {
            CurtainFadeIn();
            StartCoroutine(PlayVideoPlayer());

            yield return new WaitForSeconds(1.6f);
            FrontCurtainFadeOutBackFadeIn();
            StartLoopParticle();

            yield return new WaitForSeconds(1.3f);
            EndEffect();
        }

        IEnumerator PlayVideoPlayer()
        {
            float wait_time = 2f;
            PlayVideoPlayer(front_player);
            // Fired immediately, with no wait for the player to report playing, so the callback
            // can come before the first video frame.
            if (beforeVideoPlayCallback != null)
            {
                beforeVideoPlayCallback();
            }
            yield return new WaitForSeconds(wait_time);

            // Passed by ref so DestroyVideoPlayerRender can change the front_player field itself.
            DestroyVideoPlayerRender(ref front_player);
        }

        protected override void StartLoopParticle()
        {
            ParticleSystem BubbleSpot = null;
            GameObject b = Instance(necessaryResources[1], 0, false);
            if(b)
            {
                BubbleSpot = b.GetComponent<ParticleSystem>();
            }
            if(kirakira == null)
            {
                GameObject k = Instance(necessaryResources[0], 0, false);
                if(k)
                {
                    kirakira = k.GetComponent<ParticleSystem>();
                }
            }

            if (BubbleSpot)
            {
                BubbleSpot.transform.SetParent(impro.GetBackCanvas);
                // SetParent keeps the world position by default, so localPosition is zeroed
                // afterwards to put the bubble at the back canvas origin.
                BubbleSpot.transform.localPosition = Vector3.zero;
                if(kirakira)
                {
                    // kirakira follows the bubble as a child. On a second call it moves to the
                    // newest bubble, and if no bubble was made it is left where Instance put it.
                    kirakira.transform.SetParent(BubbleSpot.transform);
                }
                BubbleSpot.Play();
                loopParticle.Add(BubbleSpot.gameObject);
            }
        }
    }
}
