// Stand-in for DOTween (Demigiant, DG.Tweening): the tween engine core. Tweens run in the frame
// loop: a hidden "[DOTween]" object's Update advances every live tween by Time.deltaTime.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum ScrambleMode
    {
        None,
        All,
        Uppercase,
        Lowercase,
        Numerals,
        Custom
    }

    /// <summary>A running tween. It starts (reads its start value) at its first update.</summary>
    public abstract class Tween
    {
        /// <summary>Called once, when the tween reaches its end.</summary>
        public TweenCallback onComplete;
        /// <summary>The object the tween animates; a destroyed UnityEngine.Object target kills it.</summary>
        public object target;
        internal float duration;
        internal float elapsed;
        internal bool started;
        internal bool killed;

        internal abstract void Begin();

        /// <summary>Sets the value for the eased progress f in 0..1; f = 1 gives the end value exactly.</summary>
        internal abstract void Apply(float f);
    }

    public abstract class Tweener : Tween
    {
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent updater;

        static DOTween()
        {
            EngineHost.OnReset += () => tweens.Clear();
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, Lerp));
        }

        public static TweenerCore<string, string, StringOptions> To(DOGetter<string> getter, DOSetter<string> setter, string endValue, float duration)
        {
            TweenerCore<string, string, StringOptions> t = null;
            t = new TweenerCore<string, string, StringOptions>(getter, setter, endValue, duration,
                (s, e, f) => Reveal(e, f, t.plugOptions.richTextEnabled));
            t.plugOptions.richTextEnabled = true;
            return Add(t);
        }

        /// <summary>Kills every tween whose target is the given object; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || !Equals(t.target, targetOrId))
                {
                    continue;
                }
                n++;
                if (complete)
                {
                    Finish(t);
                }
                t.killed = true;
            }
            tweens.RemoveAll(t => t.killed);
            return n;
        }

        internal static T Add<T>(T t) where T : Tween
        {
            if (updater == null)
            {
                GameObject go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideAndDontSave;
                UnityEngine.Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
            return t;
        }

        /// <summary>One frame of every tween alive at its start (tweens made meanwhile wait a frame).</summary>
        internal static void Step(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed)
                {
                    continue;
                }
                UnityEngine.Object o = t.target as UnityEngine.Object;
                if (t.target is UnityEngine.Object && o == null)
                {
                    t.killed = true;
                    continue;
                }
                try
                {
                    if (!t.started)
                    {
                        t.started = true;
                        t.Begin();
                    }
                    t.elapsed += dt;
                    if (t.elapsed < t.duration)
                    {
                        float f = t.elapsed / t.duration;
                        t.Apply(f * (2f - f)); // Ease.OutQuad, DOTween's default ease
                        continue;
                    }
                }
                catch (Exception e)
                {
                    // As DOTween's safe mode: a tween whose getter or setter fails is killed; the
                    // error is reported as the engine reports script errors.
                    t.killed = true;
                    EngineHost.Report(e);
                    continue;
                }
                Finish(t);
            }
            tweens.RemoveAll(t => t.killed);
        }

        private static void Finish(Tween t)
        {
            if (t.killed)
            {
                return;
            }
            t.killed = true;
            try
            {
                if (!t.started)
                {
                    t.started = true;
                    t.Begin();
                }
                t.Apply(1f);
                if (t.onComplete != null)
                {
                    t.onComplete();
                }
            }
            catch (Exception e)
            {
                EngineHost.Report(e);
            }
        }

        // a*(1-f)+b*f is exact at both ends (f = 0 gives a, f = 1 gives b).
        internal static float Lerp(float a, float b, float f)
        {
            return a * (1f - f) + b * f;
        }

        internal static Vector2 Lerp(Vector2 a, Vector2 b, float f)
        {
            return new Vector2(Lerp(a.x, b.x, f), Lerp(a.y, b.y, f));
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float f)
        {
            return new Vector3(Lerp(a.x, b.x, f), Lerp(a.y, b.y, f), Lerp(a.z, b.z, f));
        }

        /// <summary>The first part of the end string; with rich text on, a tag is shown whole or not at all.</summary>
        private static string Reveal(string end, float f, bool richText)
        {
            end = end ?? "";
            int n = Math.Min(end.Length, (int)(end.Length * f));
            if (richText && n > 0 && n < end.Length)
            {
                int lt = end.LastIndexOf('<', n - 1);
                int gt = lt < 0 ? -1 : end.IndexOf('>', lt);
                if (gt >= n)
                {
                    n = gt + 1;
                }
            }
            return end.Substring(0, n);
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>The hidden updater DOTween makes: advances all tweens each frame.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Step(Time.deltaTime);
        }
    }
}
