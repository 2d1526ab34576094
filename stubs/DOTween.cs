// Stand-in for the DOTween tweening plug-in: each tween runs from the value at its start to its end
// over its duration on its eased curve, advanced by the engine stand-in's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace DG.Tweening {
    public enum Ease {
        Linear, OutQuad, OutQuint, OutElastic
    }

    /// <summary>Incremental adds the change again on each loop.</summary>
    public enum LoopType {
        Restart, Incremental
    }

    public enum RotateMode {
        FastBeyond360
    }

    public class Tweener {
        internal bool paused, killed;
        readonly Object _target;
        readonly float _duration;
        readonly Func<Action<float>> _begin;
        readonly int _frame = Engine.frame;
        Action<float> _apply;
        float _elapsed;
        Ease _ease = Ease.OutQuad;
        int _loops = 1, _loop;
        LoopType _loopType;
        Action _onComplete;

        /// <summary>
        /// The tween starts in the frame after it is made: begin then reads the start values and
        /// returns what applies the eased progress, 0 to 1 on the first loop. A destroyed target
        /// ends it.
        /// </summary>
        internal Tweener(Object target, float duration, Func<Action<float>> begin) {
            _target = target;
            _duration = duration;
            _begin = begin;
            DOTween.Tweens.Add(this);
        }

        public Tweener OnComplete(Action action) {
            _onComplete = action;
            return this;
        }

        public Tweener SetEase(Ease ease) {
            _ease = ease;
            return this;
        }

        /// <summary>-1 loops for ever.</summary>
        public Tweener SetLoops(int loops, LoopType loopType) {
            _loops = loops;
            _loopType = loopType;
            return this;
        }

        internal void Advance(float time) {
            if (killed || paused || _frame == Engine.frame) {
                return;
            }
            if (_target != null && !_target) {
                killed = true;
                return;
            }
            _elapsed += time;
            while (_elapsed >= _duration) {
                _elapsed -= _duration;
                _loop++;
                if (_loops >= 0 && _loop >= _loops) {
                    Complete();
                    return;
                }
            }
            Apply((_loopType == LoopType.Incremental ? _loop : 0) + Eased(_elapsed / _duration));
        }

        void Apply(float progress) {
            _apply = _apply ?? _begin();
            _apply(progress);
        }

        internal void Complete() {
            killed = true;
            Apply(_loopType == LoopType.Incremental ? Math.Max(_loops, 1) : 1);
            _onComplete?.Invoke();
        }

        float Eased(float t) {
            switch (_ease) {
                case Ease.Linear:
                    return t;
                case Ease.OutQuint:
                    return 1 - (float)Math.Pow(1 - t, 5);
                case Ease.OutElastic:
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * 2 * Math.PI / 3) + 1);
                default:
                    return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public static class DOTween {
        internal static readonly List<Tweener> Tweens = new List<Tweener>();

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration) {
            return new Tweener(null, duration, () => {
                var start = getter();
                return p => setter(start + (endValue - start) * p);
            });
        }

        internal static void Advance(float time) {
            foreach (var tween in Tweens.ToArray()) {
                tween.Advance(time);
            }
            Tweens.RemoveAll(tween => tween.killed);
        }
    }

    public static class TweenExtensions {
        public static Tweener DOScale(this Transform transform, float endValue, float duration) => transform.DOScale(Vector3.one * endValue, duration);

        public static Tweener DOScale(this Transform transform, Vector3 endValue, float duration) {
            return To(transform, () => transform.localScale, v => transform.localScale = v, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform transform, Vector3 endValue, float duration, bool snapping) {
            return To(transform, () => transform.localPosition, v => transform.localPosition = v, endValue, duration);
        }

        static Tweener To(Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration) {
            return new Tweener(target, duration, () => {
                var start = getter();
                return p => setter(start + (endValue - start) * p);
            });
        }

        public static Tweener DORotate(this Transform transform, Vector3 endValue, float duration, RotateMode mode) {
            return new Tweener(transform, duration, () => {
                var start = transform.angle;
                return p => transform.angle = start + (endValue.z - start) * p;
            });
        }

        /// <summary>Swings about the start scale, less each time, and ends where it began.</summary>
        public static Tweener DOPunchScale(this Transform transform, Vector3 punch, float duration, int vibrato, float elasticity) {
            return new Tweener(transform, duration, () => {
                var start = transform.localScale;
                return p => {
                    var swing = (float)Math.Sin(p * vibrato * Math.PI) * (1 - p);
                    transform.localScale = start + punch * (swing < 0 ? swing * elasticity : swing);
                };
            });
        }

        /// <summary>Jumps about the start position by up to strength and ends where it began.</summary>
        public static Tweener DOShakePosition(this Transform transform, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut) {
            return new Tweener(transform, duration, () => {
                var start = transform.localPosition;
                return p => {
                    var reach = p >= 1 ? 0 : fadeOut ? strength * (1 - p) : strength;
                    transform.localPosition = start + new Vector3(Random.Range(-reach, reach), Random.Range(-reach, reach));
                };
            });
        }

        public static Tweener DOFade(this SpriteRenderer renderer, float endValue, float duration) {
            return new Tweener(renderer, duration, () => {
                var start = renderer.color.a;
                return p => renderer.color = new Color(renderer.color.r, renderer.color.g, renderer.color.b, start + (endValue - start) * p);
            });
        }

        /// <summary>Kill, Pause and Play do nothing on a null tweener.</summary>
        public static void Kill(this Tweener tween, bool complete) {
            if (tween != null && !tween.killed) {
                if (complete) {
                    tween.Complete();
                }
                tween.killed = true;
            }
        }

        public static void Pause(this Tweener tween) {
            if (tween != null) {
                tween.paused = true;
            }
        }

        public static void Play(this Tweener tween) {
            if (tween != null) {
                tween.paused = false;
            }
        }
    }
}
