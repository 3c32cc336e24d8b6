// Stand-in for the DOTween plug-in: linear tweens advanced each frame by a kept-alive component.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
    }

    public enum UpdateType
    {
        Normal,
    }

    public delegate void TweenCallback();

    public class Tween
    {
        internal object target;
        internal bool unscaled;
        internal float duration;
        internal float elapsed;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        public Tween SetUpdate(bool isIndependentUpdate)
        {
            unscaled = isIndependentUpdate;
            return this;
        }

        /// <summary>
        /// updateType is ignored and every tween steps in Update, while DOTween can also run tweens
        /// on Late, Fixed or Manual updates.
        /// </summary>
        public Tween SetUpdate(UpdateType updateType, bool isIndependentUpdate)
        {
            return SetUpdate(isIndependentUpdate);
        }

        // Linear, the only ease here, is how every tween runs.
        public Tween SetEase(Ease ease)
        {
            return this;
        }

        public Tween SetTarget(object target)
        {
            this.target = target;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        internal void Complete()
        {
            DOTween.tweens.Remove(this);
            apply(1);
            onComplete?.Invoke();
        }
    }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();
        static DOTweenComponent runner;

        public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            float start = getter();
            return Play(null, duration, t => setter(Mathf.Lerp(start, endValue, t)));
        }

        /// <summary>
        /// Returns nothing in this stub, unlike DOTween's Kill, which returns how many tweens it
        /// killed.
        /// </summary>
        public static void Kill(object targetOrId, bool complete = false)
        {
            foreach (Tween tween in tweens.FindAll(t => t.target == targetOrId))
            {
                if (complete)
                {
                    tween.Complete();
                }
                else
                {
                    tweens.Remove(tween);
                }
            }
        }

        internal static Tween Play(object target, float duration, Action<float> apply)
        {
            // A runner gone with its world takes that world's tweens with it.
            if (runner == null)
            {
                tweens.Clear();
                runner = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(runner.gameObject);
            }
            Tween tween = new Tween { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        internal static void Step()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tweens.Contains(tween))
                {
                    continue;
                }
                if (tween.target is UnityEngine.Object obj && obj == null)
                {
                    tweens.Remove(tween);
                    continue;
                }
                tween.elapsed += tween.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                if (tween.elapsed >= tween.duration)
                {
                    tween.Complete();
                }
                else
                {
                    tween.apply(tween.elapsed / tween.duration);
                }
            }
        }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Step();
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = target.position.x;
            return DOTween.Play(target, duration, t =>
            {
                Vector3 pos = target.position;
                pos.x = Mathf.Lerp(start, endValue, t);
                if (snapping)
                {
                    pos.x = (float)Math.Round(pos.x);
                }
                target.position = pos;
            });
        }

        /// <summary>
        /// Swings the rotation vibrato times around where it was, fading out and ending there;
        /// elasticity scales the swings past the start.
        /// </summary>
        public static Tween DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Vector3 start = target.localEulerAngles;
            return DOTween.Play(target, duration, t =>
            {
                float swing = (float)Math.Sin(t * vibrato * Math.PI) * (1 - t);
                target.localEulerAngles = start + punch * (swing < 0 ? swing * elasticity : swing);
            });
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
}
