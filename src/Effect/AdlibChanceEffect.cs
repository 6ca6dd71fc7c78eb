/*
 * Plays a timed effect sequence. InitializeResources loads four prefabs and then one video,
 * Initialize points the front video player at the cached video, and StartEffect runs PlayVideo.
 * PlayVideo spawns a white curtain and a star group and staggers five sparkle bursts. It then
 * starts the video, fades the curtain in and ends the effect about 1.92 s after starting. Every
 * coroutine shares the stop_effect flag: StopEffect sets it so pending steps return instead of
 * acting, and StartEffect clears it so the effect can run again.
 */
using System.Collections;
using System.Collections.Generic;
using fentaNor;
using Network;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using V2Load;
using DG.Tweening;

namespace Effect
{
	public class AdlibChanceEffect : ImproEffect
	{
		bool stop_effect = false;

	    List<string> necessaryResources = new List<string>()
		{
			"adlib_chance_anim",
			"white_curtain",
			"adlib_chance_kira",
			"adlib_star_after_pass_group"
		};

	    List<string> necessaryVideos = new List<string>()
		{
			"impro_adlib_chance_explosion.mp4"
		};

		/// <summary>
		/// Sorting orders a sparkle switches between: 150 while it draws in front, 99 while it
		/// draws behind.
		/// </summary>
		int order_front = 150;
		int order_back = 99;

		public override void InitializeResources(UnityAction end)
		{
			// The video load starts only inside the completion callback of the prefab load, so end
			// runs after both lists have loaded.
			SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadAllResourcesbyList(0, necessaryResources, () =>
			{
				SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadAllNormalFilesbyList(0, necessaryVideos, end);
			});
		}

		public override void Initialize()
		{
			this.effectState = ImproEffectManager.EffectState.Adlib_chance;
			Debug.Log(this.effectState + " Init");

			if (front_player)
			{
				// Joins the cache directory with the one name in necessaryVideos, the same file
				// InitializeResources loads.
				front_player.url = SingletonMonoBehaviour<NetworkManager>.Instance.pathmanager.NetworkGetCachePath() + necessaryVideos[0];
				impro.SetVideoRenderTexture(this.effectState + "_front_video", front_player);
				var front_raw_image = front_player.GetComponent<RawImage>();
				if (front_raw_image)
				{
					front_raw_image.material = impro.additive;
				}
			}
		}

        public override void StartEffect()
		{
			this.stop_effect = false;
			base.StartCoroutine(PlayVideo());
		}

		IEnumerator PlayEffect()
		{
			yield return null;
		}

		IEnumerator PlayVideo()
        {
            var white_img = Instance("white_curtain");
            Instance("adlib_star_after_pass_group");
            base.StartCoroutine(DelayStar());
            this.beforeVideoPlayCallback?.Invoke();

            // Timeline: the video starts after 1.167 s, the curtain fade starts 0.6 s later and
            // lasts 0.15 s, so EndEffect runs about 1.917 s after start. The stop flag is checked
            // only after the first and the last wait.
            yield return new WaitForSeconds(1.167f);

            if (this.stop_effect) yield break;

            PlayVideoPlayer(this.front_player);

            yield return new WaitForSeconds(0.6f);
            if (white_img)
            {
                var white_img_image = white_img.GetComponent<Image>();
                if (white_img_image)
                {
                    white_img_image.DOFade(1, 0.15f);
                }
            }
            yield return new WaitForSeconds(0.15f);

            if (this.stop_effect) yield break;

            this.EndEffect();
        }

        IEnumerator DelayStar()
        {
            // Five bursts, each followed by a random gap of 0 to 0.14 s, so the last one starts at
            // most 0.56 s after the first.
            for (int i = 0; i < 5; i++)
            {
                if (this.stop_effect) yield break;

                base.StartCoroutine(InstanceKira());
                yield return new WaitForSeconds(Random.Range(0.0f, 0.14f));
            }
        }

        IEnumerator InstanceKira()
        {
            var obj = Instance("adlib_chance_kira");
            if (obj)
            {
                var mainRend = obj.GetComponent<ParticleSystemRenderer>();
                ParticleSystemRenderer childRend = null;
                // One seed is shared by the parent and its first child, so both particle systems
                // draw the same random sequence. Negative ints wrap when cast to uint, e.g. -1
                // becomes 4294967295.
                uint seed = (uint)Random.Range(-3246254, 129234423);

                var par = obj.GetComponent<ParticleSystem>();
                if (par)
                {
                    par.randomSeed = seed;
                }
                // Expects the sparkle prefab to have a child at index 0.
                var child = obj.transform.GetChild(0);
                if (child)
                {
                    var childPar = child.GetComponent<ParticleSystem>();
                    if (childPar)
                    {
                        childPar.randomSeed = seed;
                    }
                    childRend = child.GetComponent<ParticleSystemRenderer>();
                }
                par.Play();
                if (mainRend)
                {
                    mainRend.sortingOrder = order_front;
                }
                if (childRend)
                {
                    childRend.sortingOrder = order_front;
                }

                yield return new WaitForSeconds(0.4f);
                if (mainRend)
                {
                    mainRend.sortingOrder = order_back;
                }
                if (childRend)
                {
                    childRend.sortingOrder = order_back;
                }

                yield return new WaitForSeconds(0.35f);
                if (mainRend)
                {
                    mainRend.sortingOrder = order_front;
                }
                if (childRend)
                {
                    childRend.sortingOrder = order_front;
                }
            }
        }

		public override void StopEffect()
		{
			// The flag is set before EndEffect so coroutines that are still waiting see it and
			// return.
			this.stop_effect = true;
			this.EndEffect();
		}
	}
}
