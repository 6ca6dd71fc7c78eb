/*
 * Plays the euphoria effect: a curtain fade, an intro video on front_player, and afterwards a
 * looping particle on the back canvas. InitializeResources loads the particle prefab and then the
 * video file before calling end. StartEffect runs PlayVideo, which fades the curtain in and one
 * frame later starts PlayVideoPlayer. That coroutine waits for the video to start, fires
 * beforeVideoPlayCallback, launches AfterVideoPlay in parallel and calls EndEffect 4.06 s later.
 * AfterVideoPlay swaps the curtains, calls impro.StopEffectCount for SuperHappy and SuperFever,
 * and starts the loop particle.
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
	public class EuphoriaEffect: ImproEffect
	{
        // 動画リソース呼び出しようリスト
        List<string> necessaryResources = new List<string>()
        {
            "euphoria_loop_par",
        };
        List<string> necessaryVideos = new List<string>()
        {
            "impro_euphoria_in_01_add.mp4",
        };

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
            effectState = ImproEffectManager.EffectState.Euphoria;
		    
            if(front_player)
            {
                front_player.url = SingletonMonoBehaviour<Network.NetworkManager>.Instance.pathmanager.NetworkGetCachePath() + necessaryVideos[0];
                impro.SetVideoRenderTexture(effectState + "impro_front_video", front_player, 1280, 720);
                RawImage img = front_player.GetComponent<RawImage>();
                if (img)
                {
                    img.material = impro.additive;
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

            //動画の再生
            StartCoroutine(PlayVideoPlayer());
        }

        IEnumerator AfterVideoPlay()
        {
            // Counted from the callback: the curtain swap happens at 3.8 s and the loop particle
            // starts at 4.06 s. That is the same offset at which PlayVideoPlayer reaches
            // EndEffect, so the two land in about the same frame.
            yield return new WaitForSeconds(3.8f);
            FrontCurtainFadeOutBackFadeIn();
            impro.StopEffectCount(ImproEffectManager.EffectState.SuperHappy);
            impro.StopEffectCount(ImproEffectManager.EffectState.SuperFever);

            yield return new WaitForSeconds(0.26f);
            StartLoopParticle();
        }

        IEnumerator PlayVideoPlayer()
        {
            float wait_time = 4.06f;
            PlayVideoPlayer(front_player);
            if (front_player)
            {
                float ff_test = 0;
                // Waits until the player reports that it is playing, but gives up once about 0.8 s
                // of frame time has passed (roughly 48 frames at 60 fps), so a video that never
                // starts cannot stall the effect. The callback and both timers then start from
                // that moment.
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
            yield return new WaitForSeconds(wait_time);
            EndEffect();
        }

        protected override void StartLoopParticle()
        {
            ParticleSystem particle = null;
            // Each call instantiates a fresh copy; every copy that has a ParticleSystem ends up in
            // loopParticle.
            GameObject p = Instance(necessaryResources[0], 0, false);
            if(p)
            {
                particle = p.GetComponent<ParticleSystem>();
            }
            if (particle)
            {
                ParticleSystemRenderer ren = particle.GetComponent<ParticleSystemRenderer>();
                if(ren)
                {
                    ren.sortingLayerName = "Default";
                    ren.sortingOrder = 3;
                    // This is reached only when the root has a renderer. The prefab must have at
                    // least one child, because GetChild(0) throws otherwise. The first child's
                    // renderer gets the same layer and order so both parts draw together.
                    Transform tmp_ren = particle.transform.GetChild(0);
                    if(tmp_ren)
                    {
                        ren = tmp_ren.GetComponent<ParticleSystemRenderer>();
                        if(ren)
                        {
                            ren.sortingLayerName = "Default";
                            ren.sortingOrder = 3;
                        }
                    }
                }

                // SetParent keeps the world position by default, so localPosition is reset
                // afterwards to place the particle at the back canvas origin.
                particle.transform.SetParent(impro.GetBackCanvas);
                particle.transform.localPosition = Vector3.zero;
                particle.Play();
                loopParticle.Add(particle.gameObject);
            }
        }
    }
}
