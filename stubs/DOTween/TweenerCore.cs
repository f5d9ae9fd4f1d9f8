// Stand-in for DOTween (Demigiant): DG.Tweening.Core (TweenerCore, DOGetter, DOSetter) and the
// plugin option structs of DG.Tweening.Plugins.Options.
using System;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>A tween of a value of type T1 (kept as T2) with plugin options TPlugOptions.</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public T2 startValue;
        public T2 endValue;
        public TPlugOptions plugOptions;
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;
        private readonly Func<T2, T2, float, T1> lerp;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T2, T2, float, T1> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal override void Begin()
        {
            startValue = (T2)(object)getter();
        }

        internal override void Apply(float f)
        {
            setter(lerp(startValue, endValue, f));
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions
    {
    }

    public struct VectorOptions
    {
    }

    public struct ColorOptions
    {
    }

    public struct StringOptions
    {
        public bool richTextEnabled;
    }
}
