// Stand-in for Unity's AudioSource: a plain holder of its clip and settings. Nothing is heard: a clip that plays
// is playing until its length has passed on the virtual clock (unless it loops); PlayOneShot plays alongside.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        [System.NonSerialized] bool playing;
        [System.NonSerialized] float startedAt, oneShotsEnd;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        // Audio runs on unscaled time, as Unity's does.
        public bool isPlaying
        {
            get
            {
                var now = Time.unscaledTime;
                bool main = playing && clip != null && (loop || now < startedAt + clip.length);
                return main || now < oneShotsEnd;
            }
        }

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            startedAt = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
            oneShotsEnd = 0f;
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            oneShotsEnd = Mathf.Max(oneShotsEnd, Time.unscaledTime + clip.length);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
}
