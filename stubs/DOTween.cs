// Stand-in for the DOTween tweening library (DG.Tweening): a small working replacement, linear
// easing only, with just the tweens and settings the game's scripts call. It is not DOTween.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Linear }
    public enum LoopType { Restart, Yoyo }
    public enum PathType { CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D }

    public class Tweener
    {
        internal Transform target;
        internal Action<float> apply;
        internal Func<float> length;
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool speedBased;
        internal TweenCallback onComplete;

        public Tweener SetEase(Ease ease) { return this; }
        public Tweener SetLookAt(float lookAhead) { return this; }
        public Tweener SetLoops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
        /// <summary>The duration given is read as a speed in units per second.</summary>
        public Tweener SetSpeedBased(bool isSpeedBased = true) { speedBased = isSpeedBased; return this; }

        /// <summary>Advances the tween; false once it has ended.</summary>
        internal bool Advance(float dt)
        {
            if (target == null) return false;
            if (speedBased) { duration = length() / duration; speedBased = false; }
            elapsed += dt;
            float t = duration <= 0 ? 1f : elapsed / duration;
            if (loops < 0 || t < loops)
            {
                int cycle = (int)Math.Floor(t);
                float frac = t - cycle;
                apply(loopType == LoopType.Yoyo && cycle % 2 == 1 ? 1 - frac : frac);
                return true;
            }
            apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f);
            try { onComplete?.Invoke(); }
            catch (Exception e) { Engine.LogException(e); }
            return false;
        }
    }

    public static class DOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();

        internal static Tweener Add(Transform target, float duration, Action<float> apply, Func<float> length = null)
        {
            Tweener tw = new Tweener { target = target, duration = duration, apply = apply, length = length ?? (() => duration) };
            tweens.Add(tw);
            return tw;
        }

        internal static void Tick()
        {
            float dt = Time.deltaTime;
            foreach (Tweener tw in tweens.ToArray())
                if (!tw.Advance(dt)) tweens.Remove(tw);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = t.position;
            return DOTween.Add(t, duration, k => t.position = Vector3.Lerp(from, endValue, k));
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
        {
            float from = t.position.y;
            return DOTween.Add(t, duration, k => t.position = new Vector3(t.position.x, from + (endValue - from) * k, t.position.z));
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            Vector3 from = t.localScale;
            return DOTween.Add(t, duration, k => t.localScale = Vector3.Lerp(from, Vector3.one * endValue, k));
        }

        /// <summary>Moves along an arc of jumpPower above the straight line, numJumps times.</summary>
        public static Tweener DOJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector3 from = t.position;
            return DOTween.Add(t, duration, k =>
            {
                float u = k * numJumps % 1f;
                if (k >= 1f) u = 0f;
                t.position = Vector3.Lerp(from, endValue, k) + new Vector3(0, 4 * jumpPower * u * (1 - u), 0);
            });
        }

        /// <summary>Moves through the start and each waypoint in turn, along straight segments.</summary>
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution = 10)
        {
            Vector3[] points = new[] { t.position }.Concat(path).ToArray();
            float[] lengths = new float[points.Length];
            for (int i = 1; i < points.Length; i++) lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
            float total = lengths[points.Length - 1];
            return DOTween.Add(t, duration, k =>
            {
                float d = k * total;
                int i = 1;
                while (i < points.Length - 1 && lengths[i] < d) i++;
                float seg = lengths[i] - lengths[i - 1];
                t.position = Vector3.Lerp(points[i - 1], points[i], seg <= 0 ? 1f : (d - lengths[i - 1]) / seg);
            }, () => total);
        }
    }
}
