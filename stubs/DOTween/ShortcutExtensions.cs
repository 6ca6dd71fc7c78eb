// Stand-in for DOTween's shortcuts on the engine's transforms (DOMove, DOScale, DORotate, DOLocalPath...) and
// materials (DOFloat), and DOKill: each makes a tween that sets the value, with the component or material as its
// target. A tween on one axis sets that axis only, each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return Vector3.LerpUnclamped(a, b, t); }

        static Vector2 Lerp(Vector2 a, Vector2 b, float t) { return Vector2.LerpUnclamped(a, b, t); }

        static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }

        static float Snap(float v, bool snapping) { return snapping ? (float)Math.Round(v) : v; }

        static Tweener Vector(Component target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool snapping = false)
        {
            return Tweener.Of(target, get, v => set(Snap(v, snapping)), s => end, duration, Lerp);
        }

        static Tweener Axis(Component target, Func<float> get, Action<float> set, float end, float duration, bool snapping = false)
        {
            return Tweener.Of(target, get, v => set(Snap(v, snapping)), s => end, duration, Lerp);
        }

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.position, v => target.position = v, endValue, duration, snapping);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.position.x, x => { var p = target.position; target.position = new Vector3(x, p.y, p.z); }, endValue, duration, snapping);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.position.y, y => { var p = target.position; target.position = new Vector3(p.x, y, p.z); }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.localPosition.x, x => { var p = target.localPosition; target.localPosition = new Vector3(x, p.y, p.z); }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.localPosition.y, y => { var p = target.localPosition; target.localPosition = new Vector3(p.x, y, p.z); }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.localPosition.z, z => { var p = target.localPosition; target.localPosition = new Vector3(p.x, p.y, z); }, endValue, duration, snapping);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.localScale.x, x => { var s = target.localScale; target.localScale = new Vector3(x, s.y, s.z); }, endValue, duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.localScale.y, y => { var s = target.localScale; target.localScale = new Vector3(s.x, y, s.z); }, endValue, duration);
        }

        public static Tweener DOScaleZ(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.localScale.z, z => { var s = target.localScale; target.localScale = new Vector3(s.x, s.y, z); }, endValue, duration);
        }

        // Fast turns each axis the short way to the end angle; FastBeyond360 turns from the angle it has to the
        // given one, whole turns included.
        static Tweener Rotate(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration, RotateMode mode)
        {
            Func<Vector3, Vector3> end = s => mode == RotateMode.FastBeyond360 ? endValue
                : new Vector3(s.x + Turn(s.x, endValue.x), s.y + Turn(s.y, endValue.y), s.z + Turn(s.z, endValue.z));
            return Tweener.Of(target, get, set, end, duration, Lerp);
        }

        static float Turn(float from, float to)
        {
            var d = (to - from) % 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, mode);
        }

        // Shakes the rotation by up to the strength on each axis, vibrato times, dying out when fadeOut, and
        // ends where it began. The shake is the same on every run (no randomness), so runs repeat.
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            var start = Vector3.zero;
            var t = new Tweener(target, duration, () => start = target.localEulerAngles, (e, loop) =>
            {
                var wave = (float)Math.Sin(2.0 * Math.PI * vibrato * e) * (fadeOut ? 1f - e : 1f);
                target.localEulerAngles = start + strength * wave;
            });
            return DOTween.Add(t).SetEase(Ease.Linear);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return target.DOShakeRotation(duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);
        }

        // Jumps to the end position in numJumps arcs of the given height.
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            var start = Vector3.zero;
            int jumps = Math.Max(1, numJumps);
            var t = new Tweener(target, duration, () => start = target.position, (e, loop) =>
            {
                var p = Lerp(start, endValue, e);
                var f = e * jumps - (float)Math.Floor(e * jumps);
                if (e >= 1f) f = 0f;
                p.y += 4f * jumpPower * f * (1f - f);
                target.position = Snap(p, snapping);
            });
            // The returned sequence has no target of its own, and the jump tweener inside it is
            // taken off DOTween's list when appended. So DOKill or DOTween.Kill on the transform
            // does not reach the jump, whereas DOTween sets the transform as the sequence's
            // target. The jump still ends when the transform is destroyed (NestedTargetGone).
            return DOTween.Sequence().Append(DOTween.Add(t).SetEase(Ease.Linear));
        }

        // Moves along the path from where the transform is, at an even speed (CatmullRom: a smooth curve through
        // the points, sampled resolution times a segment).
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // pathMode and gizmoColor are not read in this stub; in DOTween, gizmoColor colours
            // the path drawn as a gizmo in the editor.
            var points = new List<Vector3>();
            var lengths = new List<float>();
            var t = new Tweener(target, duration, () =>
            {
                var waypoints = new List<Vector3> { target.localPosition };
                waypoints.AddRange(path);
                points.Clear();
                points.Add(waypoints[0]);
                int steps = pathType == PathType.CatmullRom ? Math.Max(1, resolution) : 1;
                for (int i = 0; i + 1 < waypoints.Count; i++)
                {
                    var p0 = waypoints[Math.Max(0, i - 1)];
                    var p1 = waypoints[i];
                    var p2 = waypoints[i + 1];
                    var p3 = waypoints[Math.Min(waypoints.Count - 1, i + 2)];
                    for (int k = 1; k <= steps; k++)
                    {
                        float u = (float)k / steps;
                        points.Add(steps == 1 ? p2 : CatmullRom(p0, p1, p2, p3, u));
                    }
                }
                lengths.Clear();
                lengths.Add(0f);
                for (int i = 1; i < points.Count; i++) lengths.Add(lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]));
            }, (e, loop) =>
            {
                var total = lengths[lengths.Count - 1];
                var d = Mathf.Clamp01(e) * total;
                int i = 1;
                while (i < points.Count - 1 && lengths[i] < d) i++;
                var seg = lengths[i] - lengths[i - 1];
                target.localPosition = points.Count == 1 ? points[0] : Lerp(points[i - 1], points[i], seg > 0f ? (d - lengths[i - 1]) / seg : 1f);
            });
            return DOTween.Add(t);
        }

        static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float u)
        {
            float u2 = u * u, u3 = u2 * u;
            return 0.5f * ((2f * p1) + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
        }

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            return Tweener.Of(target, () => target.GetFloat(property), v => target.SetFloat(property, v), s => endValue, duration, Lerp);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration, snapping);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration, snapping);
        }

        public static Tweener DOPivot(this RectTransform target, Vector2 endValue, float duration)
        {
            return Tweener.Of(target, () => target.pivot, v => target.pivot = v, s => endValue, duration, Lerp);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Tweener.Of(target, () => target.sizeDelta, v => target.sizeDelta = snapping ? new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y)) : v, s => endValue, duration, Lerp);
        }
    }
}
