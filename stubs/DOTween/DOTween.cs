// Small working replacement for DOTween (DG.Tweening), written from what this project's scripts call:
// tweens and sequences stepped on the engine's simulated time by one updater object of its own.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only Linear and OutBack exist here, and a tween never given SetEase runs Linear; DOTween's
    /// default ease is OutQuad.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum LogBehaviour
    {
        ErrorsOnly
    }

    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool relative;
        internal bool nested;
        internal bool started;
        readonly int createdFrame = Time.frameCount;
        float elapsed;

        protected Tween()
        {
            DOTween.Add(this);
        }

        public float Duration() => duration;

        /// <summary>Puts the tween at a position inside one loop, 0 to duration.</summary>
        internal abstract void Goto(float position);

        /// <summary>Advances by the frame's time (none in the frame it was made); true once complete.</summary>
        internal bool Step()
        {
            if (Time.frameCount > createdFrame)
            {
                elapsed += Time.deltaTime;
            }
            float total = loops < 0 ? float.PositiveInfinity : loops * duration;
            if (elapsed >= total - 1e-4f)
            {
                Goto(loopType == LoopType.Yoyo && (loops - 1) % 2 == 1 ? 0 : duration);
                return true;
            }
            int loop = (int)(elapsed / duration);
            float local = elapsed - loop * duration;
            Goto(loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - local : local);
            return false;
        }
    }

    public sealed class Tweener : Tween
    {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        Vector3 start;
        Vector3 end;

        internal Tweener(Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
        }

        /// <summary>The start value is taken when the tween starts; a relative end is added to it.</summary>
        internal override void Goto(float position)
        {
            if (!started)
            {
                started = true;
                start = getter();
                end = relative ? start + end : end;
            }
            float t = duration > 0 ? Math.Clamp(position / duration, 0, 1) : 1;
            if (ease == Ease.OutBack)
            {
                const float overshoot = 1.70158f;
                t = 1 + (overshoot + 1) * MathF.Pow(t - 1, 3) + overshoot * MathF.Pow(t - 1, 2);
            }
            setter(start + (end - start) * t);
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
        float lastInsert;

        public Sequence Append(Tween tween) => Insert(duration, tween);

        public Sequence Join(Tween tween) => Insert(lastInsert, tween);

        public Sequence Insert(float atPosition, Tween tween)
        {
            tween.nested = true;
            items.Add(new Item { at = atPosition, tween = tween });
            lastInsert = atPosition;
            duration = Math.Max(duration, atPosition + tween.duration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        /// <summary>Delays everything already in the sequence.</summary>
        public Sequence PrependInterval(float interval)
        {
            items.ForEach(item => item.at += interval);
            lastInsert += interval;
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback) => AddCallback(duration, callback);

        public Sequence PrependCallback(TweenCallback callback) => AddCallback(0, callback);

        Sequence AddCallback(float atPosition, TweenCallback callback)
        {
            items.Add(new Item { at = atPosition, callback = callback });
            return this;
        }

        /// <summary>Parts reached or already started follow the position; a callback fires once, when reached.</summary>
        internal override void Goto(float position)
        {
            started = true;
            foreach (Item item in items.OrderBy(i => i.at).ToList())
            {
                bool reached = position >= item.at - 1e-4f;
                if (item.callback != null && reached)
                {
                    // A fired callback is removed from the sequence, so in a looping sequence it
                    // fires only in the first loop; DOTween calls sequence callbacks again in
                    // every loop.
                    items.Remove(item);
                    item.callback();
                }
                else if (item.tween != null && (reached || item.tween.started))
                {
                    item.tween.Goto(Math.Clamp(position - item.at, 0, item.tween.duration));
                }
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenUpdater updater;

        /// <summary>
        /// The arguments are ignored and nothing is set up, whereas DOTween.Init applies these
        /// settings. Here the updater is made along with the first tween.
        /// </summary>
        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
        {
        }

        public static Sequence Sequence() => new Sequence();

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration) =>
            new Tweener(() => new Vector3(getter(), 0, 0), v => setter(v.x), new Vector3(endValue, 0, 0), duration);

        public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration) =>
            new Tweener(getter, setter, endValue, duration);

        internal static void Add(Tween tween)
        {
            if (updater == null)
            {
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                updater = go.AddComponent<DOTweenUpdater>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            tweens.Add(tween);
        }

        /// <summary>Steps every tween that is not part of a sequence, in the order they were made.</summary>
        internal static void Update()
        {
            foreach (Tween tween in tweens.ToList())
            {
                bool complete = true;
                if (!tween.nested)
                {
                    Engine.Guard(() => complete = tween.Step());
                }
                if (complete)
                {
                    tweens.Remove(tween);
                }
            }
        }
    }

    sealed class DOTweenUpdater : MonoBehaviour
    {
        void Update() => DOTween.Update();
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        public static T SetRelative<T>(this T tween) where T : Tween
        {
            tween.relative = true;
            return tween;
        }

        /// <summary>-1 loops for ever.</summary>
        public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween
        {
            tween.loops = loops;
            tween.loopType = loopType;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            DOTween.To(() => target.localScale.y, v => target.localScale.y = v, endValue, duration);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            DOTween.To(() => target.position, v => target.position = v, endValue, duration);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration) =>
            DOTween.To(() => target.position.x, v => target.position.x = v, endValue, duration);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            DOTween.To(() => target.position.y, v => target.position.y = v, endValue, duration);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) =>
            DOTween.To(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            DOTween.To(() => target.alpha, v => target.alpha = v, endValue, duration);

        public static Tweener DOFade(this AudioSource target, float endValue, float duration) =>
            DOTween.To(() => target.volume, v => target.volume = v, endValue, duration);
    }
}
