// Stand-in for DOTween (the tween engine): tweens and sequences that run on the engine stand-in's frame clock
// (EngineStandIn.Host.Updated), scaled by Time.timeScale unless made independent of it, with their eases, delays,
// loops and callbacks; they set their target's values. A tween whose target is destroyed stops; a new boot of the
// engine drops every tween.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using EngineStandIn;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo, Incremental }

    /// <summary>
    /// Only two of DOTween's rotate modes; its WorldAxisAdd and LocalAxisAdd modes are absent from
    /// this stub.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }

    public enum PathType { Linear, CatmullRom }

    /// <summary>
    /// Only Full3D exists here; DOTween also has Ignore, TopDown2D and Sidescroller2D.
    /// </summary>
    public enum PathMode { Full3D }

    public abstract class Tween
    {
        internal object target;
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.Unset;
        internal Func<float, float> customEase;
        /// <summary>
        /// This stub has no SetUpdate, so DOVirtual.DelayedCall is the only place here that sets
        /// this; in DOTween, SetUpdate with its independent-update flag makes any tween run on
        /// unscaled time.
        /// </summary>
        internal bool ignoreTimeScale;
        internal Sequence parent;
        internal TweenCallback onStart, onUpdate, onComplete;

        internal float position;
        internal bool active = true, playing = true, started, completed;

        internal virtual Ease DefaultEase { get { return Ease.OutQuad; } }

        // The whole length, delay included; a tween inside a sequence loops a finite number of times.
        internal float Span
        {
            get
            {
                int n = loops < 0 && parent != null ? 1 : loops;
                return n < 0 ? float.PositiveInfinity : delay + duration * n;
            }
        }

        internal float Eased(float x)
        {
            if (customEase != null) return customEase(x);
            return Easing.Evaluate(ease == Ease.Unset ? DefaultEase : ease, x);
        }

        internal virtual void Startup() { }

        // Sets the values for the given loop and the time into it.
        internal abstract void Apply(int loop, float t);

        // Moves the tween to the given time (delay included): starts it when its delay is over, applies its
        // value, and fires its callbacks.
        internal void Goto(float p)
        {
            var span = Span;
            p = Math.Max(0f, Math.Min(p, span));
            position = p;
            if (p < delay && !started) return;
            if (!started)
            {
                started = true;
                Startup();
                Call(onStart);
            }
            bool end = p >= span;
            int count = loops < 0 && parent != null ? 1 : loops;
            int loop;
            float t;
            if (end || duration <= 0f)
            {
                loop = Math.Max(count, 1) - 1;
                t = duration;
            }
            else
            {
                var local = Math.Max(0f, p - delay);
                loop = (int)(local / duration);
                t = local - loop * duration;
            }
            Apply(loop, t);
            Call(onUpdate);
            if (end && !completed)
            {
                completed = true;
                Call(onComplete);
            }
            else if (!end) completed = false;
        }

        internal bool TargetGone()
        {
            var o = target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        // One frame of a tween that is not inside a sequence.
        internal void Tick()
        {
            if (!active || !playing || parent != null) return;
            if (TargetGone())
            {
                KillTween();
                return;
            }
            Goto(position + (ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime));
            // A finished tween is always killed here, because this stub has no SetAutoKill. This
            // matches DOTween only while its autokill is left at the default (on); DOTween can
            // also keep a completed tween alive to be played again.
            if (completed) KillTween();
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal virtual void MarkKilled() { active = false; }

        internal void KillTween(bool complete = false)
        {
            if (!active) return;
            if (complete) Complete();
            MarkKilled();
            DOTween.Remove(this);
        }

        // Sends the tween to its end, firing what lies between; a tween that loops forever has no end.
        public void Complete()
        {
            if (!active || parent != null || float.IsInfinity(Span)) return;
            Goto(Span);
            KillTween();
        }

        public bool IsPlaying() { return active && playing && !completed; }

        public CustomYieldInstruction WaitForCompletion() { return new WaitForTween(this); }

        sealed class WaitForTween : CustomYieldInstruction
        {
            readonly Tween tween;

            public WaitForTween(Tween tween) { this.tween = tween; }

            public override bool keepWaiting { get { return tween.active && !tween.completed; } }
        }
    }

    // A tween of one value from what it is when the tween starts to an end value.
    public class Tweener : Tween
    {
        Action startup;
        Action<float, int> apply;

        internal Tweener(object target, float duration, Action startup, Action<float, int> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        // getter/setter: the value; end: the end value, from the start value; lerp: unclamped interpolation.
        internal static Tweener Of<T>(object target, Func<T> getter, Action<T> setter, Func<T, T> end, float duration, Func<T, T, float, T> lerp)
        {
            T from = default(T), to = default(T);
            return DOTween.Add(new Tweener(target, duration,
                () => { from = getter(); to = end(from); },
                (e, loop) => setter(lerp(from, to, e + loop))));
        }

        internal override void Startup() { startup(); }

        internal override void Apply(int loop, float t)
        {
            var x = duration > 0f ? t / duration : 1f;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) x = 1f - x;
            var e = Eased(x);
            try
            {
                apply(e, loopType == LoopType.Incremental ? loop : 0);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }
    }

    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
        }

        readonly List<Item> items = new List<Item>();
        float lastStart;
        bool rendered;
        int lastLoop;
        float lastTime;

        internal override Ease DefaultEase { get { return Ease.Linear; } }

        Sequence Put(float at, Tween t, TweenCallback callback)
        {
            if (t != null)
            {
                if (!t.active || t.parent != null) return this;
                t.parent = this;
                DOTween.Remove(t);
                duration = Math.Max(duration, at + t.Span);
            }
            else duration = Math.Max(duration, at);
            items.Add(new Item { at = at, tween = t, callback = callback });
            return this;
        }

        public Sequence Append(Tween t)
        {
            lastStart = duration;
            return Put(duration, t, null);
        }

        public Sequence Join(Tween t) { return Put(lastStart, t, null); }

        public Sequence Insert(float atPosition, Tween t)
        {
            lastStart = atPosition;
            return Put(atPosition, t, null);
        }

        public Sequence AppendCallback(TweenCallback callback) { return Put(duration, null, callback); }

        public Sequence InsertCallback(float atPosition, TweenCallback callback) { return Put(atPosition, null, callback); }

        public Sequence PrependCallback(TweenCallback callback) { return Put(0f, null, callback); }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        internal override void MarkKilled()
        {
            base.MarkKilled();
            foreach (var i in items) if (i.tween != null) i.tween.MarkKilled();
        }

        internal bool NestedTargetGone() { return items.Any(i => i.tween != null && (i.tween.TargetGone() || (i.tween is Sequence s && s.NestedTargetGone()))); }

        internal override void Apply(int loop, float t)
        {
            var st = duration > 0f ? duration * Eased(t / duration) : 0f;
            bool yoyo = loopType == LoopType.Yoyo;
            var time = yoyo && loop % 2 == 1 ? duration - st : st;
            if (!rendered)
            {
                rendered = true;
                Render(-1f, time, true);
            }
            else if (loop != lastLoop)
            {
                var endOld = yoyo && lastLoop % 2 == 1 ? 0f : duration;
                Render(lastTime, endOld, true);
                var startNew = yoyo && loop % 2 == 1 ? duration : 0f;
                if (startNew != endOld) Render(endOld, startNew, false);
                Render(startNew == 0f ? -1f : startNew, time, true);
            }
            else Render(lastTime, time, true);
            lastLoop = loop;
            lastTime = time;
        }

        // Moves the nested tweens from one time of the sequence to another, and fires the callbacks passed
        // on the way (from -1: the start, so that those at 0 fire).
        void Render(float from, float to, bool fire)
        {
            bool forward = to >= from;
            var lo = Math.Min(from, to);
            var hi = Math.Max(from, to);
            var order = forward ? items : Enumerable.Reverse(items);
            foreach (var i in order.ToList())
            {
                if (!active) return;
                if (i.tween == null)
                {
                    if (fire && (forward ? i.at > from && i.at <= to : i.at >= to && i.at < from)) Call(i.callback);
                    continue;
                }
                if (!i.tween.active) continue;
                var span = i.tween.Span;
                if (i.at > hi || i.at + span < lo) continue;
                if (!fire && !i.tween.started) continue;
                i.tween.Goto(Math.Max(0f, Math.Min(to - i.at, span)));
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        internal static T Add<T>(T t) where T : Tween
        {
            if (!hooked)
            {
                hooked = true;
                Host.Updated += Update;
                Host.Booted += Clear;
            }
            tweens.Add(t);
            return t;
        }

        internal static void Remove(Tween t) { tweens.Remove(t); }

        static void Clear()
        {
            foreach (var t in tweens) t.MarkKilled();
            tweens.Clear();
        }

        static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (t is Sequence s && s.active && s.NestedTargetGone()) s.Kill();
                else t.Tick();
            }
        }

        static IEnumerable<Tween> Targeting(object target)
        {
            return tweens.Where(t => t.active && t.target != null && Equals(t.target, target)).ToArray();
        }

        public static Sequence Sequence() { return Add(new Sequence()); }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Tweener.Of(null, () => getter(), v => setter(v), s => endValue, duration, (a, b, t) => a + (b - a) * t);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Tweener.Of(null, () => getter(), v => setter(v), s => endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * t));
        }

        /// <summary>
        /// Tweens are matched by target only. DOTween's Kill also matches ids given with SetId, but
        /// this stub keeps no ids.
        /// </summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            var list = Targeting(targetOrId);
            foreach (var t in list) t.Kill(complete);
            return list.Count();
        }

        public static int KillAll()
        {
            var list = tweens.ToArray();
            foreach (var t in list) t.Kill();
            return list.Length;
        }

        public static int CompleteAll()
        {
            var list = tweens.ToArray();
            foreach (var t in list) t.Complete();
            return list.Length;
        }
    }

    public static class DOVirtual
    {
        // Calls back after the delay; by default the delay runs on unscaled time.
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var s = DOTween.Sequence().InsertCallback(delay, callback);
            s.ignoreTimeScale = ignoreTimeScale;
            return s;
        }
    }

    public static class TweenExtensions
    {
        // As DOTween's: a tween that is null (never made) is let be.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null) t.KillTween(complete);
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t.active) t.playing = true;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.playing = false;
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            t.customEase = null;
            return t;
        }

        // The curve is read over its own length of time; a scene would have held one, so none runs straight.
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween
        {
            t.customEase = x =>
            {
                if (curve == null) return x;
                var keys = curve.keys;
                return curve.Evaluate(keys.Length > 0 ? x * keys[keys.Length - 1].time : x);
            };
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return t.SetLoops(loops);
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    // The easing curves: each maps the time fraction (0 to 1) to the value fraction.
    static class Easing
    {
        const float Back = 1.70158f;

        public static float Evaluate(Ease ease, float x)
        {
            const float pi = (float)Math.PI;
            switch (ease)
            {
                case Ease.Linear: return x;
                case Ease.InSine: return 1f - (float)Math.Cos(x * pi / 2f);
                case Ease.InOutSine: return -((float)Math.Cos(pi * x) - 1f) / 2f;
                case Ease.InQuad: return x * x;
                case Ease.OutQuad: return 1f - (1f - x) * (1f - x);
                case Ease.InOutQuad: return x < 0.5f ? 2f * x * x : 1f - Pow(-2f * x + 2f, 2) / 2f;
                case Ease.InCubic: return x * x * x;
                case Ease.OutCubic: return 1f - Pow(1f - x, 3);
                case Ease.InOutCubic: return x < 0.5f ? 4f * x * x * x : 1f - Pow(-2f * x + 2f, 3) / 2f;
                case Ease.InQuart: return x * x * x * x;
                case Ease.InOutQuart: return x < 0.5f ? 8f * x * x * x * x : 1f - Pow(-2f * x + 2f, 4) / 2f;
                case Ease.InCirc: return 1f - Sqrt(1f - x * x);
                case Ease.OutCirc: return Sqrt(1f - (x - 1f) * (x - 1f));
                case Ease.InOutCirc:
                    return x < 0.5f ? (1f - Sqrt(1f - 4f * x * x)) / 2f : (Sqrt(1f - Pow(-2f * x + 2f, 2)) + 1f) / 2f;
                case Ease.InBack: return (Back + 1f) * x * x * x - Back * x * x;
                case Ease.OutBack: return 1f + (Back + 1f) * Pow(x - 1f, 3) + Back * Pow(x - 1f, 2);
                case Ease.InOutBack:
                    {
                        const float c = Back * 1.525f;
                        return x < 0.5f
                            ? (Pow(2f * x, 2) * ((c + 1f) * 2f * x - c)) / 2f
                            : (Pow(2f * x - 2f, 2) * ((c + 1f) * (2f * x - 2f) + c) + 2f) / 2f;
                    }
                case Ease.OutElastic:
                    if (x <= 0f || x >= 1f) return x <= 0f ? 0f : 1f;
                    return (float)Math.Pow(2, -10 * x) * (float)Math.Sin((x * 10f - 0.75f) * (2f * pi / 3f)) + 1f;
                default: return 1f - (1f - x) * (1f - x);
            }
        }

        static float Pow(float x, int n) { return (float)Math.Pow(x, n); }

        static float Sqrt(float x) { return (float)Math.Sqrt(Math.Max(0f, x)); }
    }

    /// <summary>
    /// Holds only some of DOTween's eases (no OutSine, OutQuart, Quint, Expo or Bounce, among
    /// others). From InOutSine on, the numeric values therefore differ from DOTween's, where
    /// OutSine comes before InOutSine.
    /// </summary>
    public enum Ease
    {
        Unset, Linear,
        InSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, InOutQuart,
        InCirc, OutCirc, InOutCirc,
        OutElastic,
        InBack, OutBack, InOutBack
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
