/*
 * Plays the dorm screen's sound effects by loading each clip by name through the resource manager
 * and passing it to the audio manager once it arrives.
 */
using UnityEngine;
using UnityEngine.Events;
using fentaNor;
using V2Load;

public class DormSEController : MonoBehaviour
{
	/// <summary>
	/// Set before the slide clip is requested and cleared in the callback given to PlaySe, so
	/// repeat calls in between are ignored; the other sounds have no such guard.
	/// </summary>
	private bool isPlaying;

	public void PlayOKSound()
	{
		SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("tap_small_se",
			(UnityEngine.Object obj) =>
			{
				SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe((AudioClip)obj, null);
			}
		,false);
	}

	public void PlaySlideSound()
	{
		if (!isPlaying)
		{
			isPlaying = true;
			SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("slide_se",
				(UnityEngine.Object obj) =>
				{
					SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe((AudioClip)obj,
						() =>
						{
							isPlaying = false;
						});
				}
			,false);
		}
	}


	public void PlayPopupSound()
	{
		SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("menu_open_se", 
			(UnityEngine.Object obj)=>
			{
				SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe((AudioClip)obj, null);
			}
		,false);
	}

	public void PlayCanselSound()
	{		
		SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("cancel_se", 
			(UnityEngine.Object obj)=>
			{
				SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe((AudioClip)obj, null);
			}
		,false);
	}
}
