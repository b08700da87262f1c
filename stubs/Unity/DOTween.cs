// Stand-in for DOTween (DG.Tweening): tweens play by themselves when made and advance once a
// frame (linear ease); a call on a null tween or sequence does nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum Ease
    {
        Linear,
        Flash
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public class Tween
    {
        internal Component target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Func<Action<float>> begin;
        internal Action<float> apply;
        internal TweenCallback onComplete, onPlay;
        internal bool killed;

        internal virtual void Step(float dt)
        {
            if (target == null)
            {
                killed = true;
                return;
            }
            elapsed += dt;
            if (elapsed < delay)
            {
                return;
            }
            if (apply == null)
            {
                apply = begin();
                onPlay?.Invoke();
            }
            float t = duration > 0 ? (elapsed - delay) / duration : loops;
            if (loops >= 0 && t >= loops)
            {
                apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1);
                killed = true;
                onComplete?.Invoke();
                return;
            }
            int loop = (int)t;
            apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - (t - loop) : t - loop);
        }
    }

    public class Tweener : Tween
    {
    }

    public class Sequence : Tween
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        /// <summary>
        /// An empty Step: a sequence never advances. Tweens appended to it run only because
        /// DOTween.To already listed them, so they all start at once from creation. In DOTween, a
        /// sequence plays its tweens one after another.
        /// </summary>
        internal override void Step(float dt)
        {
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static Tweener To(Component target, float duration, Func<Action<float>> begin)
        {
            Tweener tween = new Tweener { target = target, duration = duration, begin = begin };
            tweens.Add(tween);
            return tween;
        }

        internal static void Step(float dt)
        {
            foreach (Tween tween in tweens.ToList().Where(t => !t.killed))
            {
                try
                {
                    tween.Step(dt);
                }
                catch (Exception e)
                {
                    tween.killed = true;
                    UnityEngine.Debug.LogException(e);
                }
            }
            tweens.RemoveAll(t => t.killed);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onComplete = action;
            }
            return t;
        }

        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onPlay = action;
            }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null)
            {
                t.loops = loops;
                t.loopType = loopType;
            }
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null)
            {
                t.delay = delay;
            }
            return t;
        }

        /// <summary>
        /// The ease is ignored, so every tween here runs linearly. DOTween applies the chosen ease,
        /// with OutQuad as its default.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s?.tweens.Add(t);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }

        /// <summary>
        /// complete is ignored: the tween stops where it is and OnComplete never fires. DOTween
        /// with complete true first jumps to the end and calls OnComplete.
        /// </summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null)
            {
                t.killed = true;
                (t as Sequence)?.tweens.ForEach(x => x.killed = true);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(target, duration, () =>
            {
                Vector3 from = target.position;
                return p => target.position = Snap(Vector3.LerpUnclamped(from, endValue, p), snapping);
            });
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(target, duration, () =>
            {
                float from = target.position.x;
                return p => target.position = Snap(new Vector3(from + (endValue - from) * p, target.position.y, target.position.z), snapping);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return p => target.localScale = Vector3.LerpUnclamped(from, Vector3.one * endValue, p);
            });
        }

        /// <summary>
        /// The mode is ignored and Euler angles are interpolated directly, so turning from 350 to
        /// 10 degrees passes through 180. DOTween's Fast mode takes the shorter way.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.To(target, duration, () =>
            {
                Vector3 from = target.eulerAngles;
                return p => target.rotation = Quaternion.Euler(Vector3.LerpUnclamped(from, endValue, p));
            });
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                float from = target.color.a;
                return p => target.color = new Color(target.color.r, target.color.g, target.color.b, from + (endValue - from) * p);
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                float from = target.alpha;
                return p => target.alpha = from + (endValue - from) * p;
            });
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                float from = target.volume;
                return p => target.volume = from + (endValue - from) * p;
            });
        }

        /// <summary>
        /// complete is ignored here too. Matching tweens just stop.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            List<Tween> killed = DOTween.tweens.Where(t => t.target == target && !t.killed).ToList();
            killed.ForEach(t => t.killed = true);
            return killed.Count;
        }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;
        }
    }
}
