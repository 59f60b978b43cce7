// Stand-in for DOTween (DG.Tweening): the shortcut tweens, DOTween.To and tween settings the game calls, run by a hidden driver object.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Only four of DOTween's eases exist in this stub; the library has many more, such as InSine
    /// and OutBounce.
    /// </summary>
    public enum Ease { Unset, Linear, OutQuad, OutBack }

    /// <summary>
    /// This stub lacks DOTween's Incremental loop type.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        internal object target;
        internal float duration, delay, delayLeft, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled, autoKill = true, paused, completed, alive = true;
        internal TweenCallback onComplete;
        internal Func<Action<float>> setup; // captures the from-values, returns the setter of an eased 0..1
        Action<float> apply;

        internal bool TargetGone => target is UnityEngine.Object o && o == null;

        internal void Step(float dt)
        {
            if (TargetGone)
            {
                alive = false;
                return;
            }
            if (paused || completed)
            {
                return;
            }
            if (delayLeft > 0)
            {
                delayLeft -= dt;
                if (delayLeft > 0)
                {
                    return;
                }
                dt = -delayLeft;
                delayLeft = 0;
            }
            apply ??= setup();
            elapsed += dt;
            bool done = loops > 0 && elapsed >= duration * loops;
            Render(done ? duration * loops : elapsed);
            if (done)
            {
                Complete();
            }
        }

        void Render(float time)
        {
            float p = 1;
            int loop = 0;
            if (duration > 0)
            {
                loop = (int)(time / duration);
                if (loops > 0 && loop >= loops)
                {
                    loop = loops - 1;
                }
                p = Mathf.Clamp01((time - loop * duration) / duration);
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                p = 1 - p;
            }
            apply(Evaluate(p));
        }

        float Evaluate(float p)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return p;
                case Ease.OutBack:
                    const float s = 1.70158f;
                    p -= 1;
                    return p * p * ((s + 1) * p + s) + 1;
                default: // OutQuad, DOTween's default
                    return -p * (p - 2);
            }
        }

        void Complete()
        {
            completed = true;
            if (autoKill)
            {
                alive = false;
            }
            onComplete?.Invoke();
        }

        internal void DoKill(bool complete)
        {
            if (!alive)
            {
                return;
            }
            if (complete && !completed && loops > 0 && !TargetGone)
            {
                // Jump to the end; infinite loops have none.
                apply ??= setup();
                Render(duration * loops);
                Complete();
            }
            alive = false;
        }

        internal void DoRestart(bool includeDelay)
        {
            if (!alive)
            {
                return;
            }
            elapsed = 0;
            paused = completed = false;
            delayLeft = includeDelay ? delay : 0;
            if (apply != null && !TargetGone)
            {
                Render(0);
            }
        }
    }

    /// <summary>
    /// Empty in this stub; DOTween's Tweener also offers methods such as ChangeEndValue.
    /// </summary>
    public class Tweener : Tween
    {
    }

    // Advances every tween each frame.
    internal class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Tick(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static GameObject driver;

        /// <summary>
        /// Returns a plain Tweener here, where DOTween returns a TweenerCore typed by value and
        /// options.
        /// </summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Float(null, duration, () => getter(), v => setter(v), endValue);

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Make(null, duration, () =>
            {
                int from = getter();
                return e => setter((int)Math.Round(from + (endValue - from) * e));
            });
        }

        // True while a live tween (playing or paused) has this target.
        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            foreach (Tween t in tweens)
            {
                if (t.alive && !t.completed && !t.TargetGone && Equals(t.target, targetOrId) && !(alsoCheckIfIsPlaying && t.paused))
                {
                    return true;
                }
            }
            return false;
        }

        internal static int Kill(object target, bool complete)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.alive && Equals(t.target, target))
                {
                    t.DoKill(complete);
                    n++;
                }
            }
            return n;
        }

        internal static Tweener Float(object target, float duration, Func<float> get, Action<float> set, float endValue) =>
            Make(target, duration, () =>
            {
                float from = get();
                return e => set(from + (endValue - from) * e);
            });

        internal static Tweener Make(object target, float duration, Func<Action<float>> setup)
        {
            if (driver == null)
            {
                // First tween, or the engine was reset: a new driver and no old tweens.
                tweens.Clear();
                driver = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(driver);
                driver.AddComponent<DOTweenComponent>();
            }
            var tween = new Tweener { target = target, duration = duration, setup = setup };
            tweens.Add(tween);
            return tween;
        }

        internal static void Tick(float dt, float unscaledDt)
        {
            // Tweens made during this tick start on the next one.
            foreach (Tween t in tweens.ToArray())
            {
                if (t.alive)
                {
                    t.Step(t.unscaled ? unscaledDt : dt);
                }
            }
            tweens.RemoveAll(t => !t.alive);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            DOTween.Float(target, duration, () => target.alpha, v => target.alpha = v, endValue);

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            DOTween.Float(target, duration, () => target.color.a, v =>
            {
                Color c = target.color;
                c.a = v;
                target.color = c;
            }, endValue);

        public static Tweener DOFillAmount(this Image target, float endValue, float duration) =>
            DOTween.Float(target, duration, () => target.fillAmount, v => target.fillAmount = v, endValue);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) =>
            DOTween.Float(target, duration, () => target.localPosition.x, v =>
            {
                Vector3 p = target.localPosition;
                p.x = v;
                target.localPosition = p;
            }, endValue);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) =>
            DOTween.Float(target, duration, () => target.localPosition.y, v =>
            {
                Vector3 p = target.localPosition;
                p.y = v;
                target.localPosition = p;
            }, endValue);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Make(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return e => target.localScale = from + (endValue - from) * e;
            });

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration) =>
            DOTween.Float(target, duration, () => target.anchoredPosition.x,
                v => target.anchoredPosition = new Vector2(v, target.anchoredPosition.y), endValue);

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration) =>
            DOTween.Float(target, duration, () => target.anchoredPosition.y,
                v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v), endValue);

        // Kills the tweens whose target is this object; complete first jumps them to their end.
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = t.delayLeft = delay;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween
        {
            t.paused = true;
            return t;
        }

        // Back to the from-values and playing again.
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            t.DoRestart(includeDelay);
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            t.DoKill(complete);
        }
    }
}
