/*
 * Plays the "heion2_bgm" clip through the shared AudioManager after loading it from
 * V2ResourceManager. Both methods load the same clip but pass different flags to the loader and to
 * PlayBgm.
 */
using AudioSystem;
using UnityEngine;
using UnityEngine.Events;
using fentaNor;
using V2Load;

public class DormBGMManager : SingletonMonoBehaviour<DormBGMManager>
{
    // Start is called before the first frame update
    void Start()
    {
    }

    public void PlayBGM(){
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("heion2_bgm", delegate (Object obj)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlayBgm((AudioClip)obj, false);
        }, true);
    }

    /// <summary>
    /// Stops the current BGM first and plays the clip only in the stop callback, passing true to
    /// PlayBgm where PlayBGM passes false.
    /// </summary>
    public void PlayBGMFromStart(){
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("heion2_bgm", delegate (Object obj)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.StopBgm(false, delegate()
			{

        		SingletonMonoBehaviour<AudioManager>.Instance.PlayBgm((AudioClip)obj, true);

			});
            
        }, false);
    }
}
