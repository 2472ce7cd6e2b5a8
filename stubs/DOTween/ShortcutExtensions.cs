// Replaces DOTween: the shortcuts that tween a Transform or a SpriteRenderer.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float p) { return p == 1 ? b : a + (b - a) * p; }

        static Vector3 Lerp(Vector3 a, Vector3 b, float p) { return p == 1 ? b : Vector3.Lerp(a, b, p); }

        static Tweener Vector(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            Vector3 start = Vector3.zero;
            return Tween.Make(target, duration, () => start = get(), p => set(Lerp(start, end, p)));
        }

        internal static Tweener Float(UnityEngine.Object target, float duration, Func<float> get, Action<float> set, float end)
        {
            float start = 0;
            return Tween.Make(target, duration, () => start = get(), p => set(Lerp(start, end, p)));
        }

        /// <summary>
        /// The snapping argument is ignored here, as it is in the other Move and Jump shortcuts.
        /// DOTween rounds the tweened values to whole numbers when snapping is true.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(t, duration, () => t.position, v => t.position = v, endValue);
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Float(t, duration, () => t.position.x, x => t.position = new Vector3(x, t.position.y, t.position.z), endValue);
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Float(t, duration, () => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z), endValue);
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Float(t, duration, () => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z), endValue);
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Float(t, duration, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), endValue);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return Vector(t, duration, () => t.localScale, v => t.localScale = v, endValue);
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform t, float endValue, float duration)
        {
            return Float(t, duration, () => t.localScale.x, x => t.localScale = new Vector3(x, t.localScale.y, t.localScale.z), endValue);
        }

        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
        {
            return Float(t, duration, () => t.localScale.y, y => t.localScale = new Vector3(t.localScale.x, y, t.localScale.z), endValue);
        }

        // Turns by the shortest way to the end angles.
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero, turn = Vector3.zero;
            return Tween.Make(t, duration, () =>
            {
                start = t.eulerAngles;
                turn = new Vector3(Turn(start.x, endValue.x), Turn(start.y, endValue.y), Turn(start.z, endValue.z));
            }, p => t.eulerAngles = p == 1 ? endValue : start + turn * p);
        }

        static float Turn(float from, float to) { return ((to - from) % 360 + 540) % 360 - 180; }

        // Moves to the end value in arcs of the given height: at least one jump.
        public static Tweener DOJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            int jumps = Math.Max(1, numJumps);
            return Tween.Make(t, duration, () => start = t.position, p =>
            {
                float f = p * jumps % 1;
                t.position = Lerp(start, endValue, p) + Vector3.up * (p == 1 ? 0 : jumpPower * 4 * f * (1 - f));
            });
        }

        /// <summary>
        /// The complete argument is ignored in this stub, so the tweens stop where they are.
        /// DOTween, with complete set to true, first brings them to their end values and calls
        /// their OnComplete.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenRunner.Kill(t => ReferenceEquals(t.target, target));
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            Color start = Color.white;
            return Tween.Make(target, duration, () => start = target.color, p => target.color = p == 1 ? endValue : Color.Lerp(start, endValue, p));
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Float(target, duration, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue);
        }
    }
}
