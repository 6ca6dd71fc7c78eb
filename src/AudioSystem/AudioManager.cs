using System.Collections;
using System.Collections.Generic;
using fentaNor;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;

namespace AudioSystem
{
    /// <summary>
    /// Plays the BGM, the sound effects and the character voices for every scene. It lives under
    /// OverScenes on an object named "AudioManager", whose own AudioSource is the BGM one (the story
    /// player stops it by that name). Each SE or voice gets a free AudioSource of its kind, added to
    /// this object as needed, and returns it so the caller can stop it. The three volumes are kept
    /// in PlayerPrefs under the keys the story settings read.
    /// </summary>
    public class AudioManager : SingletonMonoBehaviour<AudioManager>
    {
        const string KeyBgm = "volume_BGM";
        const string KeySe = "volume_SE";
        const string KeyVoice = "volume_Voice";
        // The values of the sound settings' default button.
        const float DefaultBgm = 0.15f;
        const float DefaultSe = 0.3f;
        const float DefaultVoice = 0.6f;
        const float FadeTime = 0.5f;

        [SerializeField]
        private AudioMixerGroup mixerVoice = default;

        private AudioSource bgmSource;
        private readonly List<AudioSource> seSources = new List<AudioSource>();
        private readonly List<AudioSource> voiceSources = new List<AudioSource>();
        // The sources that play now, each with the number of its play, so that the end of an old
        // play does not stop or call back a newer one.
        private readonly Dictionary<AudioSource, int> playing = new Dictionary<AudioSource, int>();
        private readonly Dictionary<AudioSource, UnityAction> endCallbacks = new Dictionary<AudioSource, UnityAction>();
        private int playCount;

        private AudioSource BgmSource
        {
            get
            {
                if (bgmSource == null)
                {
                    bgmSource = GetComponent<AudioSource>();
                    if (bgmSource == null) bgmSource = gameObject.AddComponent<AudioSource>();
                    bgmSource.loop = true;
                    bgmSource.volume = GetVolume_BGM();
                }
                return bgmSource;
            }
        }

        /// <summary>
        /// The asset name of a voice: its type code (the scene or use, e.g. 300 profile, 520 audition
        /// skill), the character and the number of the line.
        /// </summary>
        public static string GetVoiceFileName(int typeCode, int charaId, int number)
        {
            return "voice_" + typeCode + "_" + charaId + "_" + number;
        }

        /// <summary>
        /// Starts the clip as the looping BGM. With declare_flag false, the clip that already plays
        /// goes on where it is.
        /// </summary>
        public void PlayBgm(AudioClip clip, bool declare_flag = true)
        {
            var source = BgmSource;
            if (!declare_flag && source.clip == clip && source.isPlaying) return;
            source.Stop();
            source.clip = clip;
            source.volume = GetVolume_BGM();
            source.Play();
        }

        public void StopBgm(bool isFade = false, UnityAction complete = null)
        {
            Stop(BgmSource, isFade, complete, false);
        }

        /// <summary>
        /// callback runs when the clip has played to its end.
        /// </summary>
        public AudioSource PlaySe(AudioClip se, UnityAction callback = null)
        {
            return Play(seSources, se, GetVolume_SE(), callback);
        }

        public void StopSe(AudioSource source)
        {
            Stop(source, false, null, false);
        }

        /// <summary>
        /// callback runs when the clip has played to its end.
        /// </summary>
        public AudioSource PlayVoice(AudioClip voice, UnityAction callback = null)
        {
            var source = Play(voiceSources, voice, GetVolume_Voice(), callback);
            source.outputAudioMixerGroup = mixerVoice;
            return source;
        }

        /// <summary>
        /// Stops the voice (fading out with isFade), then runs complete. With isPlayCallback the
        /// callback given to PlayVoice runs too, as if the voice had ended.
        /// </summary>
        public void StopVoice(AudioSource source, bool isFade = false, UnityAction complete = null, bool isPlayCallback = false)
        {
            Stop(source, isFade, complete, isPlayCallback);
        }

        public AudioMixerGroup GetMixerVoice()
        {
            return mixerVoice;
        }

        public float GetVolume_BGM() { return PlayerPrefs.GetFloat(KeyBgm, DefaultBgm); }
        public float GetVolume_SE() { return PlayerPrefs.GetFloat(KeySe, DefaultSe); }
        public float GetVolume_Voice() { return PlayerPrefs.GetFloat(KeyVoice, DefaultVoice); }

        public void SetVolume(float bgm, float se, float voice)
        {
            SetBGMVolume(bgm);
            SetSEVolume(se);
            SetVoiceVolume(voice);
        }

        public void SetBGMVolume(float volume)
        {
            PlayerPrefs.SetFloat(KeyBgm, volume);
            PlayerPrefs.Save();
            BgmSource.volume = volume;
        }

        public void SetSEVolume(float volume)
        {
            PlayerPrefs.SetFloat(KeySe, volume);
            PlayerPrefs.Save();
            foreach (var source in seSources) source.volume = volume;
        }

        public void SetVoiceVolume(float volume)
        {
            PlayerPrefs.SetFloat(KeyVoice, volume);
            PlayerPrefs.Save();
            foreach (var source in voiceSources) source.volume = volume;
        }

        private AudioSource Play(List<AudioSource> pool, AudioClip clip, float volume, UnityAction callback)
        {
            AudioSource source = pool.Find(s => s != null && !playing.ContainsKey(s));
            if (source == null)
            {
                source = gameObject.AddComponent<AudioSource>();
                pool.Add(source);
            }
            int id = ++playCount;
            playing[source] = id;
            endCallbacks[source] = callback;
            source.clip = clip;
            source.loop = false;
            source.volume = volume;
            source.Play();
            StartCoroutine(WaitEnd(source, id, clip != null ? clip.length : 0f));
            return source;
        }

        private IEnumerator WaitEnd(AudioSource source, int id, float length)
        {
            yield return new WaitForSeconds(length);
            int now;
            if (source == null || !playing.TryGetValue(source, out now) || now != id) yield break;
            Finish(source, true);
        }

        private void Stop(AudioSource source, bool isFade, UnityAction complete, bool isPlayCallback)
        {
            if (source == null)
            {
                if (complete != null) complete();
                return;
            }
            if (isFade)
            {
                StartCoroutine(FadeOut(source, complete, isPlayCallback));
                return;
            }
            source.Stop();
            Finish(source, isPlayCallback);
            if (complete != null) complete();
        }

        private IEnumerator FadeOut(AudioSource source, UnityAction complete, bool isPlayCallback)
        {
            float start = source.volume;
            for (float t = 0f; t < FadeTime && source != null; t += Time.deltaTime)
            {
                source.volume = start * (1f - t / FadeTime);
                yield return null;
            }
            if (source != null)
            {
                source.Stop();
                source.volume = start;
                Finish(source, isPlayCallback);
            }
            if (complete != null) complete();
        }

        // Frees the source for the next play; runs the play's callback when asked.
        private void Finish(AudioSource source, bool runCallback)
        {
            UnityAction callback;
            endCallbacks.TryGetValue(source, out callback);
            playing.Remove(source);
            endCallbacks.Remove(source);
            if (source != bgmSource) source.Stop();
            if (runCallback && callback != null) callback();
        }
    }
}
