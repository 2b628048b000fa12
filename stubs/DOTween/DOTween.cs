// Stand-in for the DOTween tweening library (DG.Tweening): the shortcuts and settings the game's
// scripts call. Tweens advance with the frames, eased, from the value at their start; an updater
// object kept across scenes drives them. Written from the callers; not the library's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    /// <summary>
    /// Only four eases exist here, against the many in DOTween's Ease. Any value that Eased does
    /// not match gets OutQuad's curve, which is also DOTween's default ease.
    /// </summary>
    public enum Ease { Linear, OutQuad, OutBack, InBack }
    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal Action<float> apply;
        internal TweenCallback onUpdate, onComplete;

        static float Eased(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                default: return 1 - (1 - t) * (1 - t);
            }
        }

        /// <summary>Moves on by dt; true once complete.</summary>
        internal bool Advance(float dt)
        {
            elapsed += dt;
            // DOTween treats SetLoops(-1) as looping forever. In this stub, -1 makes total
            // negative, so the tween jumps to its end value and completes on its first Advance.
            float total = duration * loops;
            bool done = elapsed >= total;
            float t;
            if (done) t = loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1;
            else
            {
                int loop = (int)(elapsed / duration);
                t = elapsed / duration - loop;
                if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
            }
            apply(Eased(ease, t));
            onUpdate?.Invoke();
            if (done) onComplete?.Invoke();
            return done;
        }
    }

    public class Tweener : Tween { }

    public class DOTweenUpdater : MonoBehaviour
    {
        internal static DOTweenUpdater inst;
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Add(UnityEngine.Object target, float duration, Action<float> apply)
        {
            if (inst == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                inst = go.AddComponent<DOTweenUpdater>();
                tweens.Clear();
            }
            var t = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(t);
            return t;
        }

        void Update()
        {
            foreach (var t in tweens.ToList())
            {
                if (!tweens.Contains(t)) continue;
                // A tween whose target is gone stops.
                if (t.target == null || t.Advance(Time.deltaTime)) tweens.Remove(t);
            }
        }

        internal static int Kill(UnityEngine.Object target, bool complete)
        {
            var killed = tweens.Where(t => ReferenceEquals(t.target, target)).ToList();
            foreach (var t in killed)
            {
                tweens.Remove(t);
                if (complete) t.Advance(t.duration * t.loops);
            }
            return killed.Count;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            var start = target.position;
            return DOTweenUpdater.Add(target, duration, p => target.position = start + (endValue - start) * p);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            var start = target.position.x;
            return DOTweenUpdater.Add(target, duration, p => target.position = new Vector3(start + (endValue - start) * p, target.position.y, target.position.z));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            var start = target.position.y;
            return DOTweenUpdater.Add(target, duration, p => target.position = new Vector3(target.position.x, start + (endValue - start) * p, target.position.z));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            var start = target.localScale;
            return DOTweenUpdater.Add(target, duration, p => target.localScale = start + (Vector3.one * endValue - start) * p);
        }

        public static Tweener DOVerticalNormalizedPos(this ScrollRect target, float endValue, float duration)
        {
            var start = target.verticalNormalizedPosition;
            return DOTweenUpdater.Add(target, duration, p => target.verticalNormalizedPosition = start + (endValue - start) * p);
        }

        /// <summary>Kills this target's tweens; with complete they first jump to their end and complete.</summary>
        public static int DOKill(this Component target, bool complete = false) => DOTweenUpdater.Kill(target, complete);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
