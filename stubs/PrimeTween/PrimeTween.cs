// Stand-in for PrimeTween: tweens and sequences run on the stand-in engine's frames. Each tween reads
// its start value when it starts, interpolates along its ease, sets the end value exactly, then calls
// OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PrimeTween
{
    public enum Ease
    {
        Default,
        InSine,
        OutSine,
        InOutSine,
        OutElastic,
        InBack
    }

    public class Tween
    {
        private readonly float duration;
        private readonly Ease ease;
        private readonly Func<Action<float>> begin;
        private Action<float> apply;
        private float elapsed;
        private bool finished;
        private Action onComplete;
        internal bool inSequence;

        private Tween(float duration, Ease ease, Func<Action<float>> begin)
        {
            this.duration = duration;
            this.ease = ease;
            this.begin = begin;
            TweenRunner.Run(deltaTime => inSequence || Advance(deltaTime));
        }

        public Tween OnComplete(Action onComplete)
        {
            this.onComplete += onComplete;
            return this;
        }

        internal bool Advance(float deltaTime)
        {
            if (finished)
                return true;

            apply ??= begin();
            elapsed += deltaTime;
            float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
            apply(t < 1 ? Evaluate(ease, t) : 1);
            finished = t >= 1;
            if (finished)
                onComplete?.Invoke();
            return finished;
        }

        private static float Evaluate(Ease ease, float t) => ease switch
        {
            Ease.InSine => 1 - MathF.Cos(t * MathF.PI / 2),
            Ease.OutSine => MathF.Sin(t * MathF.PI / 2),
            Ease.InOutSine => (1 - MathF.Cos(t * MathF.PI)) / 2,
            Ease.OutElastic => MathF.Pow(2, -10 * t) * MathF.Sin((t * 10 - 0.75f) * MathF.PI * 2 / 3) + 1,
            Ease.InBack => 2.70158f * t * t * t - 1.70158f * t * t,
            _ => 1 - (1 - t) * (1 - t)
        };

        private static Tween Make<T>(Func<T> get, Action<T> set, T endValue, Func<T, T, float, T> lerp, float duration, Ease ease)
        {
            return new Tween(duration, ease, () =>
            {
                T startValue = get();
                return t => set(t == 1 ? endValue : lerp(startValue, endValue, t));
            });
        }

        private static float Lerp(float a, float b, float t) => a + (b - a) * t;

        internal static Tween Delay(float duration) => new Tween(duration, Ease.Default, () => t => { });

        public static Tween LocalPosition(Transform target, Vector3 endValue, float duration, Ease ease = Ease.Default)
            => Make(() => target.localPosition, v => target.localPosition = v, endValue, Vector3.LerpUnclamped, duration, ease);

        public static Tween LocalPositionX(Transform target, float endValue, float duration, Ease ease = Ease.Default)
            => LocalPosition(target, new Vector3(endValue, target.localPosition.y, target.localPosition.z), duration, ease);

        public static Tween LocalPositionZ(Transform target, float endValue, float duration, Ease ease = Ease.Default)
            => LocalPosition(target, new Vector3(target.localPosition.x, target.localPosition.y, endValue), duration, ease);

        public static Tween Position(Transform target, Vector3 endValue, float duration, Ease ease = Ease.Default)
            => Make(() => target.position, v => target.position = v, endValue, Vector3.LerpUnclamped, duration, ease);

        public static Tween PositionY(Transform target, float endValue, float duration, Ease ease = Ease.Default)
            => Position(target, new Vector3(target.position.x, endValue, target.position.z), duration, ease);

        public static Tween LocalRotation(Transform target, Quaternion endValue, float duration, Ease ease = Ease.Default)
            => Make(() => target.localRotation, q => target.localRotation = q, endValue, Quaternion.LerpUnclamped, duration, ease);

        public static Tween LocalRotation(Transform target, Vector3 endValue, float duration, Ease ease = Ease.Default)
            => LocalRotation(target, Quaternion.Euler(endValue), duration, ease);

        // Euler angles from start to end, so a turn may pass 360 degrees.
        public static Tween LocalEulerAngles(Transform target, Vector3 startValue, Vector3 endValue, float duration, Ease ease = Ease.Default)
            => Make(() => startValue, v => target.localRotation = Quaternion.Euler(v), endValue, Vector3.LerpUnclamped, duration, ease);

        // Shakes about the start rotation, dying away to it.
        public static Tween PunchLocalRotation(Transform target, Vector3 strength, float duration, int frequency)
            => new Tween(duration, Ease.Default, () =>
            {
                Quaternion startValue = target.localRotation;
                return t => target.localRotation = startValue * Quaternion.Euler(strength * (MathF.Sin(t * frequency * MathF.PI * 2) * (1 - t)));
            });

        public static Tween AudioVolume(AudioSource target, float endValue, float duration, Ease ease = Ease.Default)
            => Make(() => target.volume, v => target.volume = v, endValue, Lerp, duration, ease);

        public static Tween CameraFieldOfView(Camera target, float endValue, float duration, Ease ease = Ease.Default)
            => Make(() => target.fieldOfView, v => target.fieldOfView = v, endValue, Lerp, duration, ease);
    }

    // Runs its items in order; a Group item runs alongside the item before it.
    public class Sequence
    {
        private readonly List<List<Tween>> steps = new List<List<Tween>>();
        private int current;
        private Action onComplete;

        public static Sequence Create()
        {
            Sequence sequence = new Sequence();
            TweenRunner.Run(sequence.Advance);
            return sequence;
        }

        public Sequence Chain(Tween tween)
        {
            tween.inSequence = true;
            steps.Add(new List<Tween> { tween });
            return this;
        }

        public Sequence Group(Tween tween)
        {
            if (steps.Count == 0)
                return Chain(tween);

            tween.inSequence = true;
            steps[steps.Count - 1].Add(tween);
            return this;
        }

        public Sequence ChainDelay(float duration) => Chain(Tween.Delay(duration));

        public Sequence ChainCallback(Action callback) => Chain(Tween.Delay(0).OnComplete(callback));

        public Sequence OnComplete(Action onComplete)
        {
            this.onComplete += onComplete;
            return this;
        }

        private bool Advance(float deltaTime)
        {
            while (current < steps.Count)
            {
                bool done = true;
                foreach (Tween tween in steps[current])
                    done &= tween.Advance(deltaTime);
                if (!done)
                    return false;

                current++;
                deltaTime = 0;
            }
            onComplete?.Invoke();
            return true;
        }
    }

    // PrimeTween's updater: one object in the scene whose Update advances every running tween.
    internal class TweenRunner : MonoBehaviour
    {
        private static TweenRunner instance;
        private readonly List<Func<float, bool>> running = new List<Func<float, bool>>();

        internal static void Run(Func<float, bool> advance)
        {
            // The scene's clearing destroys the runner with everything else.
            if (instance == null || !instance.gameObject.activeInHierarchy)
                instance = new GameObject("PrimeTween").AddComponent<TweenRunner>();
            instance.running.Add(advance);
        }

        private void Update()
        {
            foreach (Func<float, bool> advance in running.ToArray())
            {
                if (advance(Time.deltaTime))
                    running.Remove(advance);
            }
        }
    }
}
