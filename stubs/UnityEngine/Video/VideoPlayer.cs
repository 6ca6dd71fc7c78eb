// Stand-in for Unity's VideoPlayer and VideoClip: nothing is shown, but playback runs on the engine's clock.
// A playing video advances its frame with unscaled time and reaches its end after its clip's length; a video
// set by url (or a clip whose art is missing) lasts UrlClipLength seconds at FrameRate frames a second.
using System.Collections.Generic;
using System.Linq;
using EngineStandIn;

namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        public double length { get; internal set; } = VideoPlayer.UrlClipLength;
        /// <summary>
        /// The frame rate is fixed at FrameRate here, unlike Unity, where a clip reports its own
        /// rate.
        /// </summary>
        public double frameRate { get { return VideoPlayer.FrameRate; } }
        public ulong frameCount { get { return (ulong)(length * frameRate); } }
        public uint width { get; internal set; }
        public uint height { get; internal set; }
    }

    public sealed class VideoPlayer : Behaviour
    {
        public const double UrlClipLength = 3.0;
        public const double FrameRate = 30.0;

        static readonly List<VideoPlayer> playing = new List<VideoPlayer>();

        static VideoPlayer() { Host.Updated += Tick; }

        string source;
        VideoClip videoClip;
        double time;
        bool paused;

        public VideoClip clip { get { return videoClip; } set { videoClip = value; time = 0; } }
        public string url { get { return source; } set { source = value; time = 0; } }
        public bool isLooping { get; set; }
        public bool waitForFirstFrame { get; set; } = true;
        public float playbackSpeed { get; set; } = 1f;
        public RenderTexture targetTexture { get; set; }
        public bool isPlaying { get { return playing.Contains(this) && !paused; } }

        double Length { get { return videoClip != null ? videoClip.length : UrlClipLength; } }
        public ulong frameCount { get { return (ulong)(Length * FrameRate); } }

        public long frame
        {
            get { return (long)(time * FrameRate); }
            set { time = value / FrameRate; }
        }

        /// <summary>
        /// Prepare does nothing in this stub, unlike Unity, where it starts loading the source and
        /// later raises prepareCompleted.
        /// </summary>
        public void Prepare() { }

        public void Play()
        {
            if (!isActiveAndEnabled) return;
            paused = false;
            if (!playing.Contains(this)) playing.Add(this);
        }

        public void Pause() { paused = true; }

        public void Stop()
        {
            playing.Remove(this);
            paused = false;
            time = 0;
        }

        void OnDisable() { Stop(); }

        static void Tick()
        {
            foreach (var p in playing.ToArray())
            {
                if (p == null || !p.isActiveAndEnabled) { playing.Remove(p); continue; }
                if (p.paused) continue;
                p.time += Time.unscaledDeltaTime * p.playbackSpeed;
                if (p.time < p.Length) continue;
                if (p.isLooping) p.time -= p.Length > 0 ? p.Length : p.time;
                else
                {
                    p.time = p.Length;
                    playing.Remove(p);
                }
            }
        }
    }
}
