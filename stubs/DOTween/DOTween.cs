// Stand-in for DOTween (DG.Tweening): tweens, sequences and the shortcuts that the scripts call,
// advanced each frame in scaled time. A tween captures its start value when it starts, after its
// delay; one that completes sets its end value, then calls OnComplete.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public enum Ease { Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InQuart, OutBounce }

    public enum LoopType { Restart, Yoyo }

    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, position;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool relative, started, killed, nested;
        internal TweenCallback onStart, onComplete;

        internal float Full { get { return delay + duration * loops; } }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) Finish();
            killed = true;
        }

        internal abstract void Begin();
        internal abstract void Render(float localTime, bool forward);

        /// <summary>Moves to a time that counts from the end of the delay.</summary>
        internal void Goto(float time)
        {
            if (!started)
            {
                started = true;
                Begin();
                onStart?.Invoke();
            }
            int loop = duration <= 0 ? 0 : (int)Math.Floor(time / duration);
            if (loops >= 0 && loop >= loops) loop = loops - 1;
            float local = duration <= 0 ? 0 : Math.Min(time - loop * duration, duration);
            Render(local, loopType == LoopType.Restart || loop % 2 == 0);
        }

        internal void Update(float dt)
        {
            position += dt;
            if (position < delay) return;
            Goto(position - delay);
            if (loops >= 0 && position >= Full) Finish();
        }

        /// <summary>A tween that loops for ever has no end: completing it only kills it.</summary>
        void Finish()
        {
            if (killed) return;
            killed = true;
            if (loops < 0) return;
            Goto(duration * loops);
            onComplete?.Invoke();
        }
    }

    public class Tweener<T> : Tween
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> add;
        T start, end;

        internal Tweener(DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
            this.add = add;
        }

        internal override void Begin()
        {
            start = getter();
            if (relative) end = add(start, end);
        }

        internal override void Render(float localTime, bool forward)
        {
            float u = duration <= 0 ? 1 : localTime / duration;
            setter(lerp(start, end, Curve(ease, forward ? u : 1 - u)));
        }

        static float Curve(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1) / 2;
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - (-2 * t + 2) * (-2 * t + 2) / 2;
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutBounce:
                    const float n = 7.5625f, d = 2.75f;
                    if (t < 1 / d) return n * t * t;
                    if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
                    if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
                    t -= 2.625f / d;
                    return n * t * t + 0.984375f;
                default: return t;
            }
        }
    }

    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        float lastStart;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t) { return Insert(duration, t); }

        public Sequence Join(Tween t) { return Insert(lastStart, t); }

        public Sequence Insert(float atPosition, Tween t)
        {
            t.nested = true;
            items.Add((atPosition, t));
            lastStart = atPosition;
            duration = Math.Max(duration, atPosition + t.Full);
            return this;
        }

        public float Duration() { return loops < 0 ? float.PositiveInfinity : duration * loops; }

        internal override void Begin() { }

        /// <summary>
        /// The Sequence's own ease is never applied here, because children are placed on the raw
        /// timeline. So SetEase on a Sequence has no effect, whereas real DOTween eases the whole
        /// sequence's time.
        /// </summary>
        internal override void Render(float localTime, bool forward)
        {
            float time = forward ? localTime : duration - localTime;
            foreach (var (at, t) in items)
                if (time >= at || t.started)
                {
                    float inner = Math.Clamp(time - at, 0, t.Full);
                    if (inner >= t.delay) t.Goto(inner - t.delay);
                }
        }
    }

    public static class DOTween
    {
        static List<Tween> tweens;

        static List<Tween> Tweens
        {
            get
            {
                if (tweens == null)
                {
                    tweens = new List<Tween>();
                    Engine.Tick += Update;
                }
                return tweens;
            }
        }

        static void Update()
        {
            foreach (var t in tweens.ToList())
            {
                if (t.killed || t.nested) continue;
                if (t.target is UnityEngine.Object o && !o) t.killed = true;
                else t.Update(Time.deltaTime);
            }
            tweens.RemoveAll(t => t.killed || t.nested);
        }

        internal static T Add<T>(T t) where T : Tween
        {
            Tweens.Add(t);
            return t;
        }

        /// <summary>
        /// This does nothing in this stub, whereas real DOTween's Init applies the recycling,
        /// safe-mode and log settings it is given.
        /// </summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) { }

        public static Sequence Sequence() { return Add(new Sequence()); }

        public static Tweener<Vector3> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new Tweener<Vector3>(getter, setter, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b));
        }

        public static int Kill(object target, bool complete = false)
        {
            var found = Tweens.Where(t => !t.killed && !t.nested && ReferenceEquals(t.target, target)).ToList();
            foreach (var t in found) t.Kill(complete);
            return found.Count;
        }

        internal static Tweener<float> Float(object target, DOGetter<float> getter, DOSetter<float> setter, float end, float duration)
        {
            var t = Add(new Tweener<float>(getter, setter, end, duration, (a, b, u) => a + (b - a) * u, (a, b) => a + b));
            t.target = target;
            return t;
        }

        internal static Tweener<Vector3> Vector(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 end, float duration)
        {
            var t = To(getter, setter, end, duration);
            t.target = target;
            return t;
        }

        internal static Tweener<Color> Color(object target, DOGetter<Color> getter, DOSetter<Color> setter, Color end, float duration)
        {
            // The add function returns its first argument, so SetRelative on a color tween makes
            // the end equal the start and nothing changes. Real DOTween adds the given color to
            // the start one.
            var t = Add(new Tweener<Color>(getter, setter, end, duration, UnityEngine.Color.LerpUnclamped, (a, b) => a));
            t.target = target;
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener<Vector3> DOMove(this Transform t, Vector3 end, float duration) { return DOTween.Vector(t, () => t.position, v => t.position = v, end, duration); }

        public static Tweener<float> DOMoveX(this Transform t, float end, float duration)
        {
            return DOTween.Float(t, () => t.position.x, x => t.position = new Vector3(x, t.position.y, t.position.z), end, duration);
        }

        public static Tweener<float> DOMoveY(this Transform t, float end, float duration)
        {
            return DOTween.Float(t, () => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z), end, duration);
        }

        public static Tweener<Vector3> DOLocalMove(this Transform t, Vector3 end, float duration) { return DOTween.Vector(t, () => t.localPosition, v => t.localPosition = v, end, duration); }

        public static Tweener<float> DOLocalMoveX(this Transform t, float end, float duration)
        {
            return DOTween.Float(t, () => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z), end, duration);
        }

        public static Tweener<Vector3> DOScale(this Transform t, Vector3 end, float duration) { return DOTween.Vector(t, () => t.localScale, v => t.localScale = v, end, duration); }

        public static Tweener<Vector3> DOScale(this Transform t, float end, float duration) { return t.DOScale(Vector3.one * end, duration); }

        public static Tweener<float> DOScaleY(this Transform t, float end, float duration)
        {
            return DOTween.Float(t, () => t.localScale.y, y => t.localScale = new Vector3(t.localScale.x, y, t.localScale.z), end, duration);
        }

        /// <summary>
        /// This lerps local Euler angles component by component, with no wrap to the shorter way
        /// round. Real DORotate tweens the world rotation and, by default, takes the shortest path.
        /// </summary>
        public static Tweener<Vector3> DORotate(this Transform t, Vector3 end, float duration) { return DOTween.Vector(t, () => t.localEulerAngles, v => t.localEulerAngles = v, end, duration); }

        public static Tweener<float> DOOrthoSize(this Camera c, float end, float duration) { return DOTween.Float(c, () => c.orthographicSize, s => c.orthographicSize = s, end, duration); }

        public static Tweener<Color> DOColor(this SpriteRenderer r, Color end, float duration) { return DOTween.Color(r, () => r.color, c => r.color = c, end, duration); }

        public static Tweener<Color> DOColor(this Graphic g, Color end, float duration) { return DOTween.Color(g, () => g.color, c => g.color = c, end, duration); }

        public static Tweener<float> DOFade(this CanvasGroup g, float end, float duration) { return DOTween.Float(g, () => g.alpha, a => g.alpha = a, end, duration); }

        public static Tweener<float> DOFade(this Graphic g, float end, float duration)
        {
            return DOTween.Float(g, () => g.color.a, a => g.color = new Color(g.color.r, g.color.g, g.color.b, a), end, duration);
        }

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
    }
}
