/*
 * Plays the happy effect: a curtain fade, an intro video on front_player and, partway through, a
 * looping particle on the back canvas. InitializeResources loads the particle, then the video, and
 * only then calls end. StartEffect runs PlayVideo, which fades the curtain in and one frame later
 * starts PlayVideoPlayer. That coroutine waits for the video to start, fires
 * beforeVideoPlayCallback and launches AfterVideoPlay alongside its own timer.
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
	public class HappyEffect: ImproEffect
	{
        // 動画リソース呼び出しようリスト
        List<string> necessaryResources = new List<string>()
        {
            "happy_loop_par"
        };
        List<string> necessaryVideos = new List<string>()
        {
            "impro_happy_in_add.mp4",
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
            effectState = ImproEffectManager.EffectState.Happy;
            Debug.Log(effectState + " Init");
		    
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

        IEnumerator PlayVideoPlayer()
        {
            float wait_time = 2f;
            PlayVideoPlayer(front_player);
            if (front_player)
            {
                float ff_test = 0;
                // Polls each frame until playback starts or about 0.8 s of frame time has built
                // up, so a stalled video still lets the effect continue.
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
            // Counted from the callback: the curtain swap and loop particle happen at 1.5 s via
            // AfterVideoPlay, the video render is torn down at 2 s, and EndEffect runs at 2.5 s.
            yield return new WaitForSeconds(wait_time);

            // Passing by ref lets the call replace or clear the front_player field.
            DestroyVideoPlayerRender(ref front_player);
            yield return new WaitForSeconds(0.5f);
            EndEffect();
        }

        IEnumerator AfterVideoPlay()
        {
            yield return new WaitForSeconds(1.5f);
            FrontCurtainFadeOutBackFadeIn();
            StartLoopParticle();
        }

        protected override void StartLoopParticle()
        {
            ParticleSystem particle = null;
            // Instantiates a new copy on each call. Only a copy with a ParticleSystem is moved to
            // the back canvas origin, played and tracked in loopParticle.
            GameObject p = Instance(necessaryResources[0], 0, false);
            if(p)
            {
                particle = p.GetComponent<ParticleSystem>();
            }

            if (particle)
            {
                particle.transform.SetParent(impro.GetBackCanvas);
                particle.transform.localPosition = Vector3.zero;
                particle.Play();
                loopParticle.Add(particle.gameObject);
            }
        }

    }
}
