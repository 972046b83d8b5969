// Stands in for DOTween's shortcut extensions (DOMove, DOScale, DORotate, DOColor, DOAnchorPos,
// DOPath, DOKill, DOPause, DOPlay, DORestart). A plain, small stand-in written for this project:
// each shortcut captures its start value when the tween starts (after any delay) and writes the
// eased value every frame.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Every shortcut goes through Make, which stores the target, the duration and the start and
    /// apply callbacks on a new tween. DOKill, DOPause, DOPlay and DORestart reach only the tweens
    /// whose target is the very object passed to them.
    /// </summary>
    public static class ShortcutExtensions
    {
        static float L(float a, float b, float t) => a + (b - a) * t;
        static Vector3 L(Vector3 a, Vector3 b, float t) => new Vector3(L(a.x, b.x, t), L(a.y, b.y, t), L(a.z, b.z, t));
        static Vector3 Snap(Vector3 v) => new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));

        static T Make<T>(T tw, object target, float duration, Action startup, Action<float> apply) where T : Tween
        {
            tw.target = target;
            tw.duration = duration;
            tw.startup = startup;
            tw.apply = apply;
            return tw;
        }

        static Tweener V3(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end, bool snapping)
        {
            Vector3 start = default;
            return Make(new Tweener(), target, duration, () => start = get(),
                t => { var v = L(start, end, t); set(snapping ? Snap(v) : v); });
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => V3(target, duration, () => target.position, v => target.position = v, endValue, snapping);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => V3(target, duration, () => target.localScale, v => target.localScale = v, endValue, false);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = default, end = default;
            return Make(new Tweener(), target, duration, () =>
            {
                start = target.eulerAngles;
                end = endValue;
                if (mode == RotateMode.Fast)
                {
                    // Shortest way round on each axis.
                    end = new Vector3(start.x + Wrap(endValue.x - start.x), start.y + Wrap(endValue.y - start.y), start.z + Wrap(endValue.z - start.z));
                }
            }, t => target.eulerAngles = L(start, end, t));
        }

        static float Wrap(float d)
        {
            d %= 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 start = default;
            return Make(new Tweener(), target, duration, () => start = target.anchoredPosition,
                t => target.anchoredPosition = new Vector2(L(start.x, endValue.x, t), L(start.y, endValue.y, t)));
        }

        static Tweener Col(object target, float duration, Func<Color> get, Action<Color> set, Color end)
        {
            Color s = default;
            return Make(new Tweener(), target, duration, () => s = get(),
                t => set(new Color(L(s.r, end.r, t), L(s.g, end.g, t), L(s.b, end.b, t), L(s.a, end.a, t))));
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
            => Col(target, duration, () => target.color, c => target.color = c, endValue);

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
            => Col(target, duration, () => target.color, c => target.color = c, endValue);

        /// <summary>
        /// Moves through the waypoints, starting from the current position as DOTween does. Time is
        /// shared among the segments by their straight length (a rough constant speed); the path is
        /// a CatmullRom curve through the points.
        /// </summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType)
        {
            var wps = (Vector3[])path.Clone();
            Vector3[] pts = null;
            float[] cum = null;
            return Make(new TweenerCore<Vector3, Path, PathOptions>(), target, duration, () =>
            {
                var list = new List<Vector3> { target.position };
                list.AddRange(wps);
                pts = list.ToArray();
                cum = new float[pts.Length];
                for (int i = 1; i < pts.Length; i++)
                {
                    var d = pts[i] - pts[i - 1];
                    cum[i] = cum[i - 1] + (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
                }
            }, t =>
            {
                if (pts.Length == 1) { target.position = pts[0]; return; }
                int n = pts.Length - 1;
                float total = cum[n];
                int seg; float u;
                if (total <= 0f) { seg = Math.Min((int)(t * n), n - 1); u = t * n - seg; }
                else
                {
                    float s = t * total;
                    seg = 0;
                    while (seg < n - 1 && cum[seg + 1] < s) seg++;
                    float len = cum[seg + 1] - cum[seg];
                    u = len <= 0f ? 1f : Mathf.Clamp01((s - cum[seg]) / len);
                }
                Vector3 p0 = seg > 0 ? pts[seg - 1] : pts[0];
                Vector3 p3 = seg + 2 <= n ? pts[seg + 2] : pts[n];
                target.position = CatmullRom(p0, pts[seg], pts[seg + 1], p3, u);
            });
        }

        static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float u)
        {
            float u2 = u * u, u3 = u2 * u;
            float C(float a, float b, float c, float d) =>
                0.5f * (2f * b + (-a + c) * u + (2f * a - 5f * b + 4f * c - d) * u2 + (-a + 3f * b - 3f * c + d) * u3);
            return new Vector3(C(p0.x, p1.x, p2.x, p3.x), C(p0.y, p1.y, p2.y, p3.y), C(p0.z, p1.z, p2.z, p3.z));
        }

        /// <summary>Kills (never completes, unless asked) every tween on the target.</summary>
        public static int DOKill(this Component target, bool complete = false) => TweenManager.ForTarget(target, t => t.Kill(complete));

        public static int DOPause(this Component target) => TweenManager.ForTarget(target, t => t.playing = false);

        public static int DOPlay(this Component target) => TweenManager.ForTarget(target, t => t.playing = true);

        public static int DORestart(this Component target, bool includeDelay = true) => TweenManager.ForTarget(target, t => t.Restart(includeDelay));
    }
}
