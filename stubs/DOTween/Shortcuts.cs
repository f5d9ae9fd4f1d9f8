// Stand-in for DOTween (Demigiant): TweenSettingsExtensions (OnComplete, SetTarget, SetOptions),
// ShortcutExtensions (Transform shortcuts) and DOTweenModuleUI (uGUI shortcuts).
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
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

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            if (t != null)
            {
                t.target = target;
            }
            return t;
        }

        /// <summary>
        /// This stub ignores scrambleMode and scrambleChars, so text is always revealed plainly. In
        /// DOTween, a mode other than None fills the not-yet-revealed part with random characters.
        /// </summary>
        public static TweenerCore<string, string, StringOptions> SetOptions(this TweenerCore<string, string, StringOptions> t,
            bool richTextEnabled, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            if (t != null)
            {
                t.plugOptions.richTextEnabled = richTextEnabled;
            }
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return V3(target, () => target.localScale, x => target.localScale = x, new Vector3(endValue, endValue, endValue), duration, DOTween.Lerp);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
        {
            return V3(target, () => target.localScale, x => target.localScale = x, new Vector3(0, endValue, 0), duration,
                (s, e, f) => { Vector3 v = target.localScale; v.y = DOTween.Lerp(s.y, e.y, f); return v; });
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return V3(target, () => target.position, x => target.position = x, endValue, duration, DOTween.Lerp);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration)
        {
            return V3(target, () => target.position, x => target.position = x, new Vector3(0, endValue, 0), duration,
                (s, e, f) => { Vector3 v = target.position; v.y = DOTween.Lerp(s.y, e.y, f); return v; });
        }

        private static TweenerCore<Vector3, Vector3, VectorOptions> V3(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter,
            Vector3 endValue, float duration, System.Func<Vector3, Vector3, float, Vector3> lerp)
        {
            return DOTween.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, lerp)).SetTarget(target);
        }
    }

    public static class DOTweenModuleUI
    {
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return V2(target, endValue, duration, DOTween.Lerp);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return V2(target, new Vector2(endValue, 0), duration,
                (s, e, f) => new Vector2(DOTween.Lerp(s.x, e.x, f), target.anchoredPosition.y));
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return V2(target, new Vector2(0, endValue), duration,
                (s, e, f) => new Vector2(target.anchoredPosition.x, DOTween.Lerp(s.y, e.y, f)));
        }

        public static TweenerCore<float, float, FloatOptions> DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = endValue > 1 ? 1 : endValue < 0 ? 0 : endValue;
            return DOTween.Add(new TweenerCore<float, float, FloatOptions>(() => target.fillAmount, x => target.fillAmount = x,
                endValue, duration, DOTween.Lerp)).SetTarget(target);
        }

        /// <summary>Tweens the alpha only; the other channels stay as the graphic has them.</summary>
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Graphic target, float endValue, float duration)
        {
            TweenerCore<Color, Color, ColorOptions> t = new TweenerCore<Color, Color, ColorOptions>(() => target.color, x => target.color = x,
                new Color(0, 0, 0, endValue), duration,
                (s, e, f) => { Color c = target.color; c.a = DOTween.Lerp(s.a, e.a, f); return c; });
            return DOTween.Add(t).SetTarget(target);
        }

        private static TweenerCore<Vector2, Vector2, VectorOptions> V2(RectTransform target, Vector2 endValue, float duration,
            System.Func<Vector2, Vector2, float, Vector2> lerp)
        {
            return DOTween.Add(new TweenerCore<Vector2, Vector2, VectorOptions>(() => target.anchoredPosition, x => target.anchoredPosition = x,
                endValue, duration, lerp)).SetTarget(target);
        }
    }
}
