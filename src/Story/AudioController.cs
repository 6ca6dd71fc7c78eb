using System;
using System.Collections;
using UnityEngine;

namespace Story
{
    /// <summary>
    /// One sound slot of the story player (Music_Slot_BGM, _VO, _SE): the AudioSource on its object,
    /// the volume fades and the clip reset that the story's music acts call.
    /// </summary>
    public class AudioController : MonoBehaviour
    {
        public AudioSource source;

        void Awake()
        {
            source = GetComponent<AudioSource>();
        }

        /// <summary>
        /// Fades the volume to `to` over `time` seconds, from `from`, or from the volume it has now
        /// when flagChangeFromCurrent is 1; a time of 0 sets it at once. Then calls back.
        /// </summary>
        public IEnumerator ChangeVolume(float from, float to, float time, int flagChangeFromCurrent = 0, Action callback = null)
        {
            float start = flagChangeFromCurrent == 1 ? source.volume : from;
            for (float passed = 0f; passed < time; passed += Time.deltaTime)
            {
                source.volume = Mathf.Lerp(start, to, passed / time);
                yield return null;
            }
            source.volume = to;
            if (callback != null) callback();
        }

        public void ResetClip()
        {
            source.clip = null;
        }
    }
}
