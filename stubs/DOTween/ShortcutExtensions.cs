// Stand-in for DOTween (DG.Tweening): a small working replacement of the members this game calls.
// The DO* shortcuts on Transform, RectTransform, Image, Text, CanvasGroup and SpriteRenderer, DOPath and DOKill.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Only two of DOTween's four rotate modes are here; the axis-add modes of the library are
    /// absent.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }
    public enum PathType { Linear, CatmullRom }
    // The path mode only orients the target along the path; nothing here orients, so it is not used.
    public enum PathMode { Ignore, Full3D, TopDown2D }

    public static class ShortcutExtensions
    {
        // A tween whose start value is read from the target when it starts.
        private static Tweener To<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            return new Tweener(target, duration, () =>
            {
                T start = get();
                return p => set(lerp(start, end, p));
            });
        }

        private static float Lerp(float a, float b, float p) => a + (b - a) * p;
        private static Vector2 Lerp(Vector2 a, Vector2 b, float p) => a + (b - a) * p;
        private static Vector3 Lerp(Vector3 a, Vector3 b, float p) => a + (b - a) * p;
        private static Color Lerp(Color a, Color b, float p) =>
            new Color(Lerp(a.r, b.r, p), Lerp(a.g, b.g, p), Lerp(a.b, b.b, p), Lerp(a.a, b.a, p));

        private static Color WithAlpha(Color c, float a)
        {
            c.a = a;
            return c;
        }

        /// <summary>
        /// Takes no complete argument, unlike DOTween's DOKill, whose optional complete flag
        /// finishes the tweens before killing them.
        /// </summary>
        public static int DOKill(this Component target)
        {
            return DOTweenComponent.Kill(target);
        }

        // Transform

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.position, v => target.position = v, endValue, duration, Lerp);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Lerp);
        }

        // The axis shortcuts change only their axis, so an X and a Y tween can run on one transform at once.
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return To(target, () => target.localPosition.x, x =>
            {
                Vector3 v = target.localPosition;
                v.x = x;
                target.localPosition = v;
            }, endValue, duration, Lerp);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return To(target, () => target.localPosition.y, y =>
            {
                Vector3 v = target.localPosition;
                v.y = y;
                target.localPosition = v;
            }, endValue, duration, Lerp);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.localScale, v => target.localScale = v, endValue, duration, Lerp);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return To(target, () => target.localScale.x, x =>
            {
                Vector3 v = target.localScale;
                v.x = x;
                target.localScale = v;
            }, endValue, duration, Lerp);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return To(target, () => target.localScale.y, y =>
            {
                Vector3 v = target.localScale;
                v.y = y;
                target.localScale = v;
            }, endValue, duration, Lerp);
        }

        // FastBeyond360 turns through the raw angles; Fast takes the shortest way on each axis.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localEulerAngles, end = endValue;
                if (mode == RotateMode.Fast)
                    end = start + new Vector3(Shortest(start.x, end.x), Shortest(start.y, end.y), Shortest(start.z, end.z));
                return p => target.localEulerAngles = Lerp(start, end, p);
            });
        }

        private static float Shortest(float from, float to)
        {
            float d = (to - from) % 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }

        // Moves the world position from where it is through the waypoints, at even speed along the path.
        // CatmullRom is sampled into `resolution` straight pieces between each two waypoints.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            return new Tweener(target, duration, () =>
            {
                var points = new List<Vector3> { target.position };
                points.AddRange(path);
                if (pathType == PathType.CatmullRom)
                    points = CatmullRom(points, Math.Max(resolution, 1));
                var lengths = new float[points.Count];
                for (int i = 1; i < points.Count; i++)
                    lengths[i] = lengths[i - 1] + (points[i] - points[i - 1]).magnitude;
                return p => target.position = PointAt(points, lengths, Math.Min(Math.Max(p, 0f), 1f));
            });
        }

        private static List<Vector3> CatmullRom(List<Vector3> w, int resolution)
        {
            var result = new List<Vector3> { w[0] };
            for (int i = 0; i < w.Count - 1; i++)
            {
                Vector3 p0 = w[Math.Max(i - 1, 0)], p1 = w[i], p2 = w[i + 1], p3 = w[Math.Min(i + 2, w.Count - 1)];
                for (int s = 1; s <= resolution; s++)
                {
                    float u = (float)s / resolution, u2 = u * u, u3 = u2 * u;
                    result.Add((p1 * 2f + (p2 - p0) * u + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * u2
                        + (p1 * 3f - p0 - p2 * 3f + p3) * u3) * 0.5f);
                }
            }
            return result;
        }

        private static Vector3 PointAt(List<Vector3> points, float[] lengths, float p)
        {
            float d = p * lengths[lengths.Length - 1];
            for (int i = 1; i < points.Count; i++)
            {
                if (d <= lengths[i])
                {
                    float piece = lengths[i] - lengths[i - 1];
                    return piece <= 0f ? points[i] : Lerp(points[i - 1], points[i], (d - lengths[i - 1]) / piece);
                }
            }
            return points[points.Count - 1];
        }

        // RectTransform

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return To(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, Lerp);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, () => target.anchoredPosition.x, x =>
            {
                Vector2 v = target.anchoredPosition;
                v.x = snapping ? (float)Math.Round(x) : x;
                target.anchoredPosition = v;
            }, endValue, duration, Lerp);
        }

        /// <summary>
        /// Takes no snapping argument, unlike DOTween's DOAnchorPosY. Likewise, DOMove,
        /// DOLocalMove, the axis moves and DOAnchorPos take none here; only DOAnchorPosX rounds.
        /// </summary>
        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return To(target, () => target.anchoredPosition.y, y =>
            {
                Vector2 v = target.anchoredPosition;
                v.y = y;
                target.anchoredPosition = v;
            }, endValue, duration, Lerp);
        }

        // Graphic (Image, Text), CanvasGroup, SpriteRenderer: a fade changes only the alpha of the colour it finds.

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return To(target, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue, duration, Lerp);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return To(target, () => target.color, c => target.color = c, endValue, duration, Lerp);
        }

        /// <summary>
        /// The end value is not clamped to the 0 to 1 range here, unlike DOTween, which clamps it
        /// before tweening.
        /// </summary>
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return To(target, () => target.fillAmount, f => target.fillAmount = f, endValue, duration, Lerp);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return To(target, () => target.alpha, a => target.alpha = a, endValue, duration, Lerp);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return To(target, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue, duration, Lerp);
        }
    }
}
