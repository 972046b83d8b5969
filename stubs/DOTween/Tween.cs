// Stands in for DOTween (DG.Tweening): the tween objects, their chained settings and the loop that
// moves them. A plain, small stand-in written for this project, with only what the game calls.
// Tweens live in a static list, are advanced every frame in Engine.LateFrame and cleared on
// Engine.Resetting.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, InOutQuad, OutBounce }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, FastBeyond360 }

    public enum PathType { CatmullRom }

    /// <summary>A running tween. Its value is written through the callbacks that the shortcut gave it.</summary>
    public abstract class Tween
    {
        public float timeScale = 1f;

        internal object target;
        internal float duration;
        internal float delay, delayLeft;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;          // DOTween's default ease
        internal bool independentUpdate;
        internal bool active = true, playing = true, started;
        internal float position;                    // time inside the current loop
        internal int completedLoops;
        internal TweenCallback onComplete;

        internal Action startup;                    // captures start values
        internal Action<float> apply;               // writes the value at eased progress 0..1

        internal Tween() { TweenManager.Add(this); }

        internal bool TargetGone
        {
            get
            {
                if (target is UnityEngine.Object o) return o == null;
                return false;
            }
        }

        internal void Advance(float dt)
        {
            if (!active || !playing) return;
            if (TargetGone) { active = false; return; }
            dt *= timeScale;
            if (delayLeft > 0f)
            {
                delayLeft -= dt;
                if (delayLeft > 0f) return;
                dt = -delayLeft;
                delayLeft = 0f;
            }
            if (!started) { started = true; startup?.Invoke(); }
            position += dt;
            bool finished = false;
            if (duration <= 0f) { position = 0f; completedLoops = loops < 0 ? 0 : loops - 1; finished = loops >= 0; }
            while (!finished && position >= duration)
            {
                if (loops < 0 || completedLoops + 1 < loops) { completedLoops++; position -= duration; }
                else { position = duration; finished = true; }
            }
            Write();
            if (finished)
            {
                active = false;
                onComplete?.Invoke();
            }
        }

        void Write()
        {
            float t = duration <= 0f ? 1f : Mathf.Clamp01(position / duration);
            if (loopType == LoopType.Yoyo && (completedLoops & 1) == 1) t = 1f - t;
            apply?.Invoke(Evaluate(ease, t));
        }

        internal void Kill(bool complete)
        {
            if (!active) return;
            if (complete)
            {
                if (!started) { started = true; startup?.Invoke(); }
                completedLoops = loops < 0 ? 0 : loops - 1;
                position = duration;
                Write();
                active = false;
                onComplete?.Invoke();
            }
            active = false;
        }

        internal void Restart(bool includeDelay)
        {
            if (!active) return;
            position = 0f;
            completedLoops = 0;
            delayLeft = includeDelay ? delay : 0f;
            if (started) Write();
            playing = true;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.OutBounce:
                    if (t < 1f / 2.75f) return 7.5625f * t * t;
                    if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                default: return -t * (t - 2f); // OutQuad
            }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener() { }
    }

    /// <summary>Chained settings, as DOTween's TweenSettingsExtensions.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : (loops < 0 ? -1 : loops);
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; t.delayLeft = delay; return t; }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independentUpdate = isIndependentUpdate; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    /// <summary>The static list of tweens, advanced after each frame's Updates.</summary>
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            Engine.LateFrame += Tick;
            Engine.Resetting += () => { foreach (var t in tweens) t.active = false; tweens.Clear(); };
        }

        internal static void Add(Tween t) => tweens.Add(t);

        static void Tick()
        {
            // Tweens made during this pass (an OnComplete starting another) begin next frame.
            var now = tweens.ToArray();
            foreach (var t in now)
            {
                if (!t.active) continue;
                // As DOTween's safe mode: an error in a tween or its callback is logged, the tween dropped.
                try { t.Advance(t.independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime); }
                catch (Exception e) { t.active = false; Lifecycle.Report(e); }
            }
            tweens.RemoveAll(t => !t.active);
        }

        // A tween counts for a target only when it is on that very object: DOKill on a transform
        // leaves its Text's DOColor running, as in DOTween.
        static bool Matches(Tween t, object target)
        {
            return ReferenceEquals(t.target, target);
        }

        internal static int ForTarget(object target, Action<Tween> act)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (t.active && Matches(t, target)) { act(t); n++; }
            return n;
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>The typed tween that DOTween's shortcuts return; here only DOPath uses it.</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal TweenerCore() { }
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>Named by DOPath's tween type only; no path options are kept here.</summary>
    public struct PathOptions
    {
    }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    /// <summary>Named by DOPath's tween type only; the waypoints live in the tween itself.</summary>
    public class Path
    {
    }
}
