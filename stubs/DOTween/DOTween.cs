/*
 * Stand-in for DOTween (DG.Tweening), a small working replacement. Tweens start at once and advance
 * on Time.deltaTime each frame, driven by a component that the stand-in puts into the scene. A
 * tween reads its from-value when it begins. Sequences run their items one after another. Eases
 * are Linear, InExpo, OutQuart and OutQuad, the default. Kill stops a tween for good, and a tween
 * whose target was destroyed stops. There are no yoyo loops, delays, paths, joins, inserts, speed
 * based tweens or callbacks other than AppendCallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InExpo,
        OutQuad,
        OutQuart,
    }

    public enum RotateMode
    {
        FastBeyond360,
        LocalAxisAdd,
    }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal bool killed;
        internal Transform target;

        public void Kill()
        {
            killed = true;
        }

        // Runs for the given time and returns what is left of it once the tween is complete, or
        // a negative number while it still runs.
        internal abstract float Run(float time);
    }

    public class Tweener : Tween
    {
        private readonly float duration;
        private readonly Action begin;
        private readonly Action<float> apply;
        private Ease ease = Ease.OutQuad;
        private int loops = 1;
        private float elapsed;
        private bool begun;

        internal Tweener(Transform target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        // -1 loops forever, restarting from the from-value.
        public Tweener SetLoops(int loops)
        {
            this.loops = loops;
            return this;
        }

        internal override float Run(float time)
        {
            if (target is not null && target.gameObject.destroyed)
            {
                killed = true;
            }
            if (killed)
            {
                return -1f;
            }
            if (!begun)
            {
                begun = true;
                begin?.Invoke();
            }
            elapsed += time;
            if (loops < 0)
            {
                elapsed %= duration;
            }
            else if (elapsed >= duration * loops)
            {
                apply?.Invoke(1f);
                return elapsed - duration * loops;
            }
            apply?.Invoke(Evaluate(elapsed % duration / duration));
            return -1f;
        }

        private float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InExpo:
                    return t == 0f ? 0f : MathF.Pow(2f, 10f * (t - 1f));
                case Ease.OutQuart:
                    return 1f - MathF.Pow(1f - t, 4f);
                default:
                    return 1f - (1f - t) * (1f - t);
            }
        }
    }

    public class Sequence : Tween
    {
        private readonly List<Tween> items = new List<Tween>();

        public Sequence Append(Tween tween)
        {
            DOTweenComponent.Driver.tweens.Remove(tween);
            items.Add(tween);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            return Append(new Tweener(null, interval, null, null));
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            return Append(new Tweener(null, 0f, () => callback(), null));
        }

        internal override float Run(float time)
        {
            while (!killed && items.Count > 0)
            {
                time = items[0].Run(time);
                if (items[0].killed)
                {
                    Kill();
                }
                else if (time < 0f)
                {
                    return -1f;
                }
                else
                {
                    items.RemoveAt(0);
                }
            }
            return killed ? -1f : time;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return DOTweenComponent.Driver.Add(new Sequence());
        }
    }

    public static class ShortcutExtensions
    {
        // FastBeyond360 turns from the current local angles to the end angles without wrapping;
        // LocalAxisAdd adds the end angles to the local rotation.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Vector3 from = default(Vector3);
            Quaternion start = default(Quaternion);
            return Start(target, duration, () =>
            {
                from = target.localRotation.eulerAngles;
                start = target.localRotation;
            }, t =>
            {
                target.localRotation = mode == RotateMode.LocalAxisAdd
                    ? start * Quaternion.Euler(endValue * t)
                    : Quaternion.Euler(from + (endValue - from) * t);
            });
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default(Vector3);
            return Start(target, duration, () => from = target.position, t => target.position = from + (endValue - from) * t);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return Start(target, duration, () => from = target.position.y, t =>
            {
                Vector3 position = target.position;
                position.y = from + (endValue - from) * t;
                target.position = position;
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return Start(target, duration, () => from = target.localPosition.x, t => target.localPosition.x = from + (endValue - from) * t);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default(Vector3);
            return Start(target, duration, () => from = target.localScale, t => target.localScale = from + (endValue - from) * t);
        }

        // Kills the running tweens of this target that are not inside a sequence.
        public static void DOKill(this Transform target)
        {
            DOTweenComponent.Driver.tweens.Where(tween => tween.target == target).ToList().ForEach(tween => tween.Kill());
        }

        private static Tweener Start(Transform target, float duration, Action begin, Action<float> apply)
        {
            return DOTweenComponent.Driver.Add(new Tweener(target, duration, begin, apply));
        }
    }

    // The object that runs every tween, put into the scene the first time one is made.
    public class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent driver;
        internal readonly List<Tween> tweens = new List<Tween>();

        internal static DOTweenComponent Driver
        {
            get
            {
                if (driver == null)
                {
                    driver = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
                }
                return driver;
            }
        }

        internal T Add<T>(T tween) where T : Tween
        {
            tweens.Add(tween);
            return tween;
        }

        private void Update()
        {
            foreach (Tween tween in tweens.ToList())
            {
                if (tween.killed || tween.Run(Time.deltaTime) >= 0f || tween.killed)
                {
                    tweens.Remove(tween);
                }
            }
        }

        private void OnDestroy()
        {
            driver = null;
        }
    }
}
