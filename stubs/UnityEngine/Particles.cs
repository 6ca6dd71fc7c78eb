// Stand-in for Unity's ParticleSystem: a plain holder of its settings and of whether it plays; no particles. A
// system that plays is alive for its duration on the virtual clock (for ever when it loops).
using System;

namespace UnityEngine
{
    public enum ParticleSystemGradientMode { Color, Gradient, TwoColors, TwoGradients, RandomColor }

    public sealed class ParticleSystem : Component
    {
        // Unity's modules are views on the system: setting a module's property sets the system's.
        [Serializable]
        sealed class Settings
        {
            public float duration = 5f;
            public bool loop = true;
            public MinMaxGradient startColor = new MinMaxGradient(Color.white);
            public float rateOverTimeMultiplier = 10f;
            public MinMaxCurve sizeY = 1f;
        }

        Settings settings = new Settings();
        [NonSerialized] bool playing, paused;
        [NonSerialized] float startedAt;

        public uint randomSeed { get; set; }

        public MainModule main { get { return new MainModule(settings); } }
        public EmissionModule emission { get { return new EmissionModule(settings); } }
        public SizeOverLifetimeModule sizeOverLifetime { get { return new SizeOverLifetimeModule(settings); } }

        public bool isPlaying { get { return playing && !paused && (settings.loop || Time.time < startedAt + settings.duration); } }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            foreach (var ps in Systems(withChildren))
            {
                // A paused system keeps its start time when it is played again, so here the time
                // spent paused counts toward its duration, while Unity's system does not advance
                // while paused.
                if (!ps.paused || !ps.playing) ps.startedAt = Time.time;
                ps.playing = true;
                ps.paused = false;
            }
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            // The system ends at once, so IsAlive turns false right away; Unity's Stop by default
            // only stops emitting, and IsAlive stays true until the particles already emitted have
            // died.
            foreach (var ps in Systems(withChildren)) ps.playing = ps.paused = false;
        }

        public void Pause() { Pause(true); }

        public void Pause(bool withChildren)
        {
            foreach (var ps in Systems(withChildren)) if (ps.playing) ps.paused = true;
        }

        public bool IsAlive() { return IsAlive(true); }

        public bool IsAlive(bool withChildren)
        {
            foreach (var ps in Systems(withChildren)) if (ps.playing && (ps.paused || ps.isPlaying)) return true;
            return false;
        }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        public struct MainModule
        {
            readonly Settings s;
            internal MainModule(object settings) { s = (Settings)settings; }
            public float duration { get { return s.duration; } set { s.duration = value; } }
            public bool loop { get { return s.loop; } set { s.loop = value; } }
            public MinMaxGradient startColor { get { return s.startColor; } set { s.startColor = value; } }
        }

        public struct EmissionModule
        {
            readonly Settings s;
            internal EmissionModule(object settings) { s = (Settings)settings; }
            public float rateOverTimeMultiplier { get { return s.rateOverTimeMultiplier; } set { s.rateOverTimeMultiplier = value; } }
        }

        public struct SizeOverLifetimeModule
        {
            readonly Settings s;
            internal SizeOverLifetimeModule(object settings) { s = (Settings)settings; }
            public MinMaxCurve y { get { return s.sizeY; } set { s.sizeY = value; } }
        }

        [Serializable]
        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode { get; set; }
            public Color color { get; set; }

            public MinMaxGradient(Color color)
            {
                mode = ParticleSystemGradientMode.Color;
                this.color = color;
            }

            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        [Serializable]
        public struct MinMaxCurve
        {
            public float constant { get; set; }

            public MinMaxCurve(float constant) { this.constant = constant; }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
    }
}
